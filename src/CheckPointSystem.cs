/*
 * Runs a trigger-volume checkpoint. When the configured collider (the player on foot or the
 * player's vehicle) enters or exits, it either acts at once or shows the HUD action button, whose
 * click does the same. What the action does depends on checkPointType. Simple, Cutscene and
 * Dialogue checkpoints just hand over to the next sibling checkpoint. ObjectiveTask and SetActive
 * checkpoints first snap and animate the player, swap or toggle objects, and report to
 * LevelManager. Start must run before any trigger, because it caches the LevelManager, the player
 * Animator and the action button that every later step uses.
 */
using System.Collections;
using UnityEngine;

public class CheckPointSystem : MonoBehaviour {

    [Header("CheckPoint Setting")]
    public Trigger trigger;
    public TriggerType triggerType;
    public CheckPoint checkPointType;
    public GameObject externalfunctions;
    public bool AutoAction;
    private UnityEngine.UI.Button ActionTriggerButton;
    public Animator secondperson;
    public string secondpersonanim;

	void Start () {
        LM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<LevelManager>();
        PlayerAnimator = LM.Player.GetComponent<Animator>();
        ActionTriggerButton = LM.hudPopupManager.ActionButton;
        // The "CP" tag is what ArrowPointer searches for, so the arrow turns toward a tagged
        // checkpoint once this one has started.
        this.tag = "CP";
	}

    public GameObject GM;
    // Update is called once per frame
    void Update () {
    }

    public GameObject[] go;

    /// <summary>
    /// Public entry point, so a UI event or another script can start the cinematic sequence.
    /// </summary>
    public void goo()
    {
        StartCoroutine(PlayCinematicByKey());
    }

    /// <summary>
    /// Branches on the saved PlayerPrefs value "key". Each branch toggles fixed indexes of go, so
    /// go needs index 3 for keys 2 and 7, and index 4 for keys 4 and 9. Key 5 issues FadeIn and
    /// FadeOut in the same frame with no wait between them.
    /// </summary>
    IEnumerator PlayCinematicByKey()
    {
        GM.GetComponent<HUD_PopupManager>().onHideHUD();
        yield return new WaitForSeconds(0.5f);
        // Any other key value only hides the HUD and logs.
        if (PlayerPrefs.GetInt("key") == 2 || PlayerPrefs.GetInt("key") == 7)
        {
            go[0].SetActive(false);
            go[1].SetActive(false);
            go[2].SetActive(true);
            GM.GetComponent<HUD_PopupManager>().fader.FadeIn(1);
            yield return new WaitForSeconds(1.5f);
            GM.GetComponent<HUD_PopupManager>().fader.FadeOut(1);
            yield return new WaitForSeconds(0.5f);
            go[3].GetComponent<Animation>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("key") == 4 || PlayerPrefs.GetInt("key") == 9)
        {
            GM.GetComponent<HUD_PopupManager>().fader.FadeIn(1);
            yield return new WaitForSeconds(1.5f);
            go[3].SetActive(false);
            go[4].SetActive(false);
            go[0].SetActive(true);
            go[1].SetActive(true);
            go[2].SetActive(true);
            GM.GetComponent<HUD_PopupManager>().fader.FadeOut(1);
        }
        else if (PlayerPrefs.GetInt("key") == 5)
        {
            GM.GetComponent<HUD_PopupManager>().fader.FadeIn(1);
            go[0].GetComponent<Animation>().enabled = true;
            GM.GetComponent<HUD_PopupManager>().fader.FadeOut(1);
            GM.GetComponent<HUD_PopupManager>().onShowHUD();
        }
        else if (PlayerPrefs.GetInt("key") == 6)
        {
            GM.GetComponent<HUD_PopupManager>().fader.FadeIn(1);
            yield return new WaitForSeconds(1.5f);
            go[3].SetActive(false);
            go[2].SetActive(false);
            go[0].SetActive(true);
            go[1].GetComponent<Animation>().enabled = true;
            GM.GetComponent<HUD_PopupManager>().fader.FadeOut(1);
        }
        Debug.Log("gggggggggggggggggggggggg");
    }
    void OnTriggerEnter(Collider other)
    {
		print ("In Trigger Enter" + other.name);
        if (triggerType == TriggerType.Enter)
            if (CheckTriggerType(other))
            {
			// otherTrigger was just set inside CheckTriggerType, so it is non-null here.
			print ("In Trigger Enter with right player" + otherTrigger.name);
                Triggered();
            }
    }
    void OnTriggerStay(Collider other)
    {
        // A matching collider in a Stay checkpoint is accepted, but nothing is done with it.
        if (triggerType == TriggerType.Stay)
            if (CheckTriggerType(other))
            {

            }
    }
    void OnTriggerExit(Collider other)
    {
        if (triggerType == TriggerType.Exit)
            if (CheckTriggerType(other))
            {
                Triggered();
            }
        // Leaving an Enter checkpoint while its button is still shown hides the button and
        // restores the controls, so walking away cancels the pending prompt.
        if (triggerType == TriggerType.Enter)
            if (CheckTriggerType(other) && ActionTriggerButton.IsActive())
            {
                ActionTriggerButton.gameObject.SetActive(false);
                LM.hudPopupManager.onshowcontrol();
            }
    }
    /// <summary>
    /// Checkpoints are siblings under one parent. This activates the parent's second child, which
    /// is the next checkpoint when this one is first. Destroy is deferred to the end of the frame,
    /// so the activated sibling becomes child 0 afterwards. If this is the only child, nothing
    /// happens and this checkpoint stays.
    /// </summary>
    public void ActivateNextCheckPoint()
    {
        if (gameObject.transform.parent.childCount > 1)
        {
            gameObject.transform.parent.GetChild(1).gameObject.SetActive(true);
            Destroy(gameObject);
        }

    }
    public void Triggered()
    {

        if (AutoAction)
        {
            PerformAction();
        }
        else
        {
            ActionTriggerButton.gameObject.SetActive(true);
            // The button can be reused across checkpoints. Clearing its listeners first keeps a
            // click from also running an earlier checkpoint's action.
            ActionTriggerButton.onClick.RemoveAllListeners();
            ActionTriggerButton.onClick.AddListener(() =>
            {
                PerformAction();
            });
        }
    }
    public void PerformAction()
    {
        switch (checkPointType)
        {
            case CheckPoint.Simple:
                ActivateNextCheckPoint();
                break;
            case CheckPoint.ObjectiveTask:
                StartCoroutine(ObjectiveCompletion());
                break;
            case CheckPoint.Cutscene:
                ActivateNextCheckPoint();
                break;
            case CheckPoint.Dialogue:
                ActivateNextCheckPoint();
                break;
            case CheckPoint.SetActive:
                StartCoroutine(OnSetActiveObjects());
                break;
        }
        ActionTriggerButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the accepted collider in otherTrigger for the action coroutines. Example: with
    /// trigger Person, a collider tagged "PlayerVehicle" shows the out-of-vehicle message and
    /// returns false. Any other tag returns false without a message.
    /// </summary>
    bool CheckTriggerType(Collider other)
    {
        if (trigger == Trigger.Person)
            if (other.tag == "Player")
            {
			otherTrigger = other;
                return true;
            }
        if (trigger == Trigger.Vehicle)
            if (other.tag == "PlayerVehicle")
            {
			otherTrigger = other;
                return true;
            }
        if (trigger == Trigger.Person)
            if (other.tag == "PlayerVehicle")
            {
				LM.hudPopupManager.ShowMessage("you need to be out of your vehicle", 2f);
                return false;
            }
        if (trigger == Trigger.Vehicle)
            if (other.tag == "Player")
            {
                LM.hudPopupManager.ShowMessage("you need to be in the vehicle", 2f);
                return false;
            }
        return 
            false;
    }





    //Objective Task
    [Space(5), Header("for ObjectiveTask"), Space(3)]
	public string ObjectiveName;
    public string functionname;
    public ObjectiveTaskType objectiveTaskType;
    public bool PostionToCheckpoint;
    public bool RotationToCheckpoint;
    public GameObject BeforeActionObject;
    public GameObject AfterActionObject;
    public float ActionDelay;
    public GameObject ActionParticle;
    public string ActionAnimationName;
    Animator PlayerAnimator;
    public float ObjectiveCompletionDelay;
    LevelManager LM;
    public MapMarker MapMarker;

    /// <summary>
    /// Destroys this checkpoint's first child before anything else, whichever task type applies.
    /// </summary>
    IEnumerator ObjectiveCompletion()
    {
        Destroy(transform.GetChild(0).gameObject);
        if (objectiveTaskType == ObjectiveTaskType.ActionOnly)
        {
            TaskOK();
        }
        else 
        if(objectiveTaskType == ObjectiveTaskType.PickORPlace)
        {
			if (otherTrigger.tag == "Player") {
				print (otherTrigger.name);
				// TaskOK is scheduled before the waits, so ObjectiveCompletionDelay counts from
				// the trigger, not from the end of the animation. Example: delay 2, both snaps on,
				// ActionDelay 1: the animation starts at 0.7 s, the objects swap at 1.7 s and
				// TaskOK runs at 2 s. A shorter delay destroys this object through
				// ActivateNextCheckPoint, which stops this coroutine early.
				Invoke ("TaskOK", ObjectiveCompletionDelay);

				if (PostionToCheckpoint) {
					otherTrigger.transform.position = transform.position;
					yield return new WaitForSeconds (0.35f);
				}
				if (RotationToCheckpoint) {
					otherTrigger.transform.rotation = transform.rotation;
					print ("rotated" + otherTrigger.transform.rotation + "   " + transform.rotation);
					yield return new WaitForSeconds (0.35f);
				}
				// Plays the animation on Animator layer 5.
				PlayerAnimator.Play (ActionAnimationName, 5);
				yield return new WaitForSeconds (ActionDelay);
				if (AfterActionObject) {
					AfterActionObject.SetActive (true);
				}
				if (ActionParticle) {

					// The particle uses AfterActionObject's position but BeforeActionObject's
					// rotation. It is destroyed after its ParticleSystem duration.
					Destroy (Instantiate (ActionParticle, AfterActionObject.transform.position, BeforeActionObject.transform.rotation), ActionParticle.GetComponent<ParticleSystem> ().duration);

				}
				if (BeforeActionObject) {
					BeforeActionObject.SetActive (false);
				}
			}
        }
        else
		if (objectiveTaskType == ObjectiveTaskType.OnlyAnimation)
		{
			if (otherTrigger.tag == "Player") {
				Invoke ("TaskOK", ObjectiveCompletionDelay);

				if (PostionToCheckpoint) {
					otherTrigger.transform.position = transform.position;
				}
				if (RotationToCheckpoint) {
					otherTrigger.transform.rotation = transform.rotation;
				}
				PlayerAnimator.CrossFadeInFixedTime (ActionAnimationName, 0.1f, 5);

			}
        }
		else
		if (objectiveTaskType == ObjectiveTaskType.CallAFunction)
		{
            // CallAFunction only prints. It neither completes the task nor advances the
            // checkpoint.
            print("not now                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                 ");
		}


    }
    /// <summary>
    /// Last collider accepted by CheckTriggerType. It stays null until a match, and the snapping
    /// code reads it.
    /// </summary>
    Collider otherTrigger;
    /// <summary>
    /// Invoke with a delay of 0 calls the named method of this component by reflection on a later
    /// frame. Timing example: two Objects, ActionDelay 0.5, ObjectiveCompletionDelay 1 give 0.4 +
    /// 0.4 + 0.5×2 + 1 = 2.8 s before the next checkpoint is activated.
    /// </summary>
    public IEnumerator OnSetActiveObjects()
    {
        if (secondperson && secondpersonanim != string.Empty)
        {
            secondperson.CrossFadeInFixedTime(secondpersonanim, 0.1f, 5);
        }
        if (functionname != string.Empty)
        {
            Invoke(functionname, 0);
        }
        if (PostionToCheckpoint)
            {
                otherTrigger.transform.position = transform.position;
            }
            if (RotationToCheckpoint)
            {
                otherTrigger.transform.rotation = transform.rotation;
            }
            yield return new WaitForSeconds(0.4f);
        if (ActionAnimationName != string.Empty)
            {
                PlayerAnimator.CrossFadeInFixedTime(ActionAnimationName, 0.1f, 5);
            }
            yield return new WaitForSeconds(0.4f);
            for (int i = 0; i < Objects.Length; i++)
            {
                Objects[i].gameObject.SetActive(Objects[i].state);
                yield return new WaitForSeconds(ActionDelay);
            }
            yield return new WaitForSeconds(ObjectiveCompletionDelay);
            // Only ActionOnly reports completion here. Every other type advances without reporting
            // to LevelManager.
            if (objectiveTaskType == ObjectiveTaskType.ActionOnly)
            {
                TaskOK();
            }
            ActivateNextCheckPoint();
    }
    /// <summary>
    /// Reports ObjectiveName to LevelManager, advances to the next checkpoint and shows the
    /// controls again.
    /// </summary>
    public void TaskOK()
    {
        LM.TaskCompleted(ObjectiveName);
        ActivateNextCheckPoint();
        LM.hudPopupManager.onshowcontrol();
    }
    //Cutscene
    [Header("for Cutscene")]
    public const string Message = ("Cutscene Data will be added after cutscene mechanism");

    //DialogueSystem
    [Header("for Dialogue")]
    public const string Message1 = ("Cutscene Data will be added after dialogue mechanism");

    //SetActive System
    [Header("for SetActive")]
    public SetActiveObjects[] Objects;
}
