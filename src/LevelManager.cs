/*
 * Runs one level: on Start it reads the scene and level number, loads the objective list from
 * ObjectiveManager, places the player, and plays an optional opening cutscene before the level
 * description and start popup. Objectives are done strictly in order: TaskCompleted accepts only
 * the current objective's name, and each objective carries a countdown that Update runs while
 * UseTimer is set. Finishing the last objective calls GameManager.onSuccess, and a timeout or a
 * Failed call reaches GameManager.onFail through TaskFailed. After each GetObjective call,
 * CurrentObjectiveCount points one past the objective in play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    #region Level Management
    [Header("   Level Info   ")]
    public string LevelName;
    int LevelNumber;
    public string LevelDescription;
    [Header("Components")]
    public GameManager gameManager;
    public ObjectiveManager objectiveManager;
    public HUD_PopupManager hudPopupManager;
    public CutSceneManager cutsceneManager;
    public DialogueManager dialogueManager;
    public AudioManager AudioManager;
    #endregion

    #region Player Management
    [Header("Player Properties")]
    public GameObject Player;
    public GameObject Playervehicle;
    [SerializeField] private PlayerState PlayerStartState;
    private PlayerState PlayerCurrentState;
    public bool MovePlayerToTransform;
    public Transform PlayerInitialPosition;
    public Animator anim;
    #endregion Player Management

    #region Camera Managemet
    [Header("Camera Properties")]
    public GameObject PlayerCamera;
    public GameObject VehiclesCamera;
    public GameObject EventCamera;
    public GameObject LevelStartCutsceneCamera;

    public string cutsceneame;
    public GameObject[] MotionCapturingCamera;
    #endregion


    #region misc Variables
    [Header("misc Properties")]
    public GameObject LevelStartCutsceneCameraObject;
    public float LevelStartCutSceneTime;
    public bool UseLevelStartCutscene;
    public bool UseTimer;
    int minute;
    int Seconds;
    [HideInInspector] public int ObjectiveCount;
    [HideInInspector] public int ObjectiveCompleted;
    [HideInInspector] public float ObjectiveTimer;
    [HideInInspector] public string ObjectiveName;
    /// <summary>
    /// Index of the next objective to fetch; Start resets it to 0 and TaskFailed rewinds it.
    /// </summary>
    [HideInInspector] public int CurrentObjectiveCount = -1;
    [HideInInspector] string[] AllDescriptions;
    Coroutine crtn;
    List<string> des = new List<string>();
    #endregion misc variables

    //function to initialize level stuffs like player state, player position, decription on start of level etc.
    void Start()
    {
        // The cutscene animator stays off until StartCutscene enables it.
        LevelStartCutsceneCamera.GetComponent<Animator>().enabled = false;
        Player.SetActive(true);
        // GameManager.onReload loads this name to restart the current scene.
        LevelName = SceneManager.GetActiveScene().name;
        LevelNumber = levelmanager.GetLevel();
        ObjectiveCompleted = 0;
        CurrentObjectiveCount = 0;
        // Order matters here: ObjectiveCount must be read before SetObjectiveList sizes its array,
        // and GetObjective must run before ResetTimer so that the first objective's time is
        // displayed.
        ObjectiveCount = objectiveManager.getObjectivesCount();
        SetObjectiveList();
        SetPlayerStartState();
        GetObjective();
        if (UseLevelStartCutscene)
            crtn = StartCoroutine(StartCutscene(LevelStartCutSceneTime));
        else
            StartCoroutine(StartLevel());
        ResetTimer();
    }

    private void Update()
    {
        if (UseTimer)
        {
            ObjectiveTimer -= Time.deltaTime;
            // For example, ObjectiveTimer 125.7 truncates to 125, giving Seconds 5 and minute 2,
            // shown as " 02 : 05"; seconds below 10 get the extra zero.
            Seconds = (int)ObjectiveTimer % 60;
            minute = (int)(ObjectiveTimer / 60f) % 60;
            if (Seconds >= 10)
            {
                hudPopupManager.TimeText.text = " 0" + minute + " : " + Seconds;
            }
            else
            {
                hudPopupManager.TimeText.text = " 0" + minute + " : 0" + Seconds;
            }
            if (ObjectiveTimer <= 0)
            {
                // Cleared first so the next frame does not report the failure again.
                UseTimer = false;
                TaskFailed(ObjectiveCompleted);

            }
        }
    }
    /// <summary>
    /// gets the current objective from objective manager and increments current objective count.
    /// </summary>
    public void GetObjective()
    {
        // Reads the objective at the current index, 0 on Start, then advances the index to 1 for
        // the next call.
        ObjectiveName = objectiveManager.getObjectiveName(CurrentObjectiveCount);
        ObjectiveTimer = objectiveManager.getObjectiveTime(CurrentObjectiveCount);
        CurrentObjectiveCount++;
    }
    /// <summary>
    /// invoke this function after every completions of task. 
    /// </summary>
    /// <param name="TaskName"></param>
    public void TaskCompleted(string TaskName)
    {
        // Reports with any other name are ignored, including a repeat of an objective already
        // finished, since ObjectiveName has moved on.
        if (TaskName == ObjectiveName)
        {
            ObjectiveCompleted++;
            // For example, with 3 objectives the third matching report ends the level, and the
            // earlier ones load the next objective.
            if (ObjectiveCompleted == ObjectiveCount)
            {
                UseTimer = false;
                EventCamera.SetActive(true);
                gameManager.onSuccess();
                AudioManager.PlaySound(AudioManager.Win);

            }
            else
            {
                GetObjective();
                // Keeps the dropdown selection in step with the objectives, since SetObjectiveList
                // fills the dropdown in objective index order.
                hudPopupManager.ObjectiveList.value++;
                AudioManager.PlaySound(AudioManager.TaskSound);
            }
        }
    }

    public void Failed()
    {
        // Stops the countdown and plays the lose sound; a timeout calls TaskFailed directly,
        // without this sound.
        UseTimer = false;
        TaskFailed(ObjectiveCompleted);
        AudioManager.PlaySound(AudioManager.Lose);
    }

    /// <summary>
    /// call this function if the player failes current task. send Command in failed task number or completed task count as parameter

    /// <param name="FailedTaskNumber"></param>
    void TaskFailed(int FailedTaskNumber)
    {
        // The completed count equals the failed objective's index: with 2 objectives done, the
        // third one, index 2, is the one that failed.
        CurrentObjectiveCount = FailedTaskNumber;
        gameManager.onFail();
    }

    public void ResumeCheckPoint()
    {

    }

    public void SetPlayerState(PlayerState ps)
    {
        PlayerCurrentState = ps;
    }

    public PlayerState getPlayerState()
    {
        return PlayerCurrentState;
    }

    public void SetPlayerStartState()
    {
        // On foot, the player itself is placed, its state recorded and the minimap set to track
        // it; any other start state places the vehicle and seats the player in it through
        // startSitIn.
        if (PlayerStartState == PlayerState.onFoot)
        {
            if (MovePlayerToTransform)
            {
                Player.transform.position = PlayerInitialPosition.position;
                Player.transform.rotation = PlayerInitialPosition.rotation;
            }
            PlayerCurrentState = PlayerStartState;
            hudPopupManager.Minimap.GetComponent<MapCanvasController>().playerTransform = Player.transform;
        }
        else
        {
            if (MovePlayerToTransform)
            {
                Playervehicle.transform.position = PlayerInitialPosition.position;
                Playervehicle.transform.rotation = PlayerInitialPosition.rotation;
            }
            Player.GetComponent<RCC_EnterExitPlayer>().startSitIn(Playervehicle.transform);
        }
    }

    public void SetObjectiveList()
    {
        // Sized from ObjectiveCount, so that value must be read first; descriptions go both to
        // this array and to des, which is handed to the HUD dropdown with the first entry
        // selected.
        AllDescriptions = new string[ObjectiveCount];
        for (int i = 0; i < ObjectiveCount; i++)
        {
            AllDescriptions[i] = objectiveManager.getObjectiveDescription(i);
            des.Add(objectiveManager.getObjectiveDescription(i));

        }
        hudPopupManager.setObjectiveList(des, 0);
    }

    #region cutscene and level start stuffs
    IEnumerator StartCutscene(float time)
    {
        print("inCutscene");
        hudPopupManager.onHideHUD();
        hudPopupManager.StartOKButton.gameObject.SetActive(false);
        // Hides the HUD and start button, then plays the clip named by cutsceneame on the cutscene
        // camera's animator for the given number of seconds.
        LevelStartCutsceneCamera.GetComponent<Animator>().enabled = true;
        LevelStartCutsceneCamera.GetComponent<Animator>().Play(cutsceneame);
        yield return new WaitForSeconds(time);
        EndCutscene();
    }

    public void EndCutscene()
    {
        AudioManager.PlaySound(AudioManager.Click);
        // Stops the stored cutscene coroutine so that a skip does not trigger a second EndCutscene
        // when the wait ends; when the coroutine itself calls this, it stops only itself.
        StopCoroutine(crtn);
        LevelStartCutsceneCamera.GetComponent<Animator>().enabled = false;
        // Fades in over one second, and StartLevel fades out again after its one-second wait.
        hudPopupManager.fader.FadeIn(1f);
        StartCoroutine(StartLevel());
        hudPopupManager.CutSceneSkip.gameObject.SetActive(false);
    }

    public void ResetTimer()
    {
        // Shows the timer's starting value without counting down, so 90 seconds shows " 01 : 30".
        Seconds = (int)ObjectiveTimer % 60;
        minute = (int)(ObjectiveTimer / 60f) % 60;

        hudPopupManager.TimeText.text = " 0" + minute + (Seconds >= 10 ? " : " : " : 0") + Seconds;
    }
    #endregion cutscene and level start stuffs

    public int getLevelNumber()
    {
        return LevelNumber;
    }

    IEnumerator StartLevel()
    {
        // Reveals the level description on the popup canvas, then after five more seconds swaps it
        // for the start button, whose handler GameManager.StartOK starts the countdown.
        yield return new WaitForSeconds(1f);
        hudPopupManager.fader.FadeOut(1f);
        hudPopupManager.LevelDescptionT.text = LevelDescription;
        hudPopupManager.LevelDescptionT.gameObject.SetActive(true);
        hudPopupManager.PopCanvas.enabled = true;
        yield return new WaitForSeconds(5f);
        hudPopupManager.StartOKButton.gameObject.SetActive(true);
        hudPopupManager.LevelDescptionT.gameObject.SetActive(false);
    }
}
