/*
 * Stands in for the level's scene file. Build empties the engine, then creates the manager object
 * and its scripts, the HUD and popups, the player, vehicle and cameras, ten level roots and, for
 * the saved key, a chain of three checkpoints, setting their inspector values as it goes. Scripts
 * added there wake only on the next Engine.Frame, so values set after AddComponent are in place
 * for Awake and Start. The host drives the scene with Frame, Wait, Click, Trigger, Key and Watch,
 * and reads Status between commands. A scene load destroys the manager object and makes Ended
 * true; Frame rebuilds when the load was of the level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for the level scene: builds it in code as the scene file would (objects,
/// components, inspector values, button wiring), runs frames and gives it a player's input.
/// </summary>
public class LevelScene
{
    /// <summary>
    /// Engine.Clear makes this the active scene's name, and Frame treats a load of this name as a
    /// reload and builds again.
    /// </summary>
    public const string SceneName = "Level";

    public readonly bool Ride;
    public GameObject GameManagerObject, Player, Vehicle, EventCamera, CutsceneCamera, Barrier, Arrow;
    public GameManager Game;
    public LevelManager Level;
    public HUD_PopupManager Hud;
    public Light DirectionalLight;
    public GameObject[] Roots, Checkpoints, Props;
    public GameObject BeforeAction, AfterAction;
    public Text Message;
    /// <summary>
    /// Holds the buttons from NewButton in creation order, and Click searches it by name; Build
    /// empties it because a rebuild destroys the old buttons.
    /// </summary>
    readonly List<Button> buttons = new List<Button>();

    /// <summary>
    /// Build runs here, so the scene exists at once, but no frame has run and no Awake or Start has
    /// been called.
    /// </summary>
    public LevelScene(bool ride)
    {
        Ride = ride;
        Build();
    }

    /// <summary>True once a scene other than the level is loaded.</summary>
    public bool Ended { get { return !GameManagerObject; } }

    // Loads the level scene: every object of the scene file, built in code.
    public void Build()
    {
        // Destroys every object, drops pending coroutines, Invokes, destroys and keys, and resets
        // the frame count, clock and timeScale, so each Build starts from nothing.
        Engine.Clear(SceneName);
        buttons.Clear();
        GameManagerObject = new GameObject("GameManager") { tag = "GameManager" };
        Game = GameManagerObject.AddComponent<GameManager>();
        Level = GameManagerObject.AddComponent<LevelManager>();
        Hud = GameManagerObject.AddComponent<HUD_PopupManager>();
        var audio = GameManagerObject.AddComponent<AudioManager>();
        var objectives = GameManagerObject.AddComponent<ObjectiveManager>();
        GameManagerObject.AddComponent<levelmanager>();
        GameManagerObject.AddComponent<Level1>();
        GameManagerObject.AddComponent<SettingManager>();
        Game.hudPopupManager = Level.hudPopupManager = Hud;
        Game.AudioManager = Level.AudioManager = audio;
        Game.levelManager = Level;
        Level.gameManager = Game;
        Level.objectiveManager = objectives;
        Level.cutsceneManager = GameManagerObject.AddComponent<CutSceneManager>();
        Level.dialogueManager = GameManagerObject.AddComponent<DialogueManager>();
        audio.SoundManagerGameObject = GameManagerObject.AddComponent<AudioSource>();
        audio.MusicManagerGameObject = GameManagerObject.AddComponent<AudioSource>();
        audio.Click = new AudioClip { name = "Click" };
        audio.Win = new AudioClip { name = "Win" };
        audio.Lose = new AudioClip { name = "Lose" };
        audio.popUpSound = new AudioClip { name = "popUpSound" };
        audio.TaskSound = new AudioClip { name = "TaskSound" };
        SetField(objectives, "objectives", new[]
        {
            new ObjectiveManager.Objectives { ObjectiveName = "Place the crate", ObjectiveDescription = "Carry the crate to the dock", ObjectiveTime = 150 },
            new ObjectiveManager.Objectives { ObjectiveName = "Open the gate", ObjectiveDescription = "Drive to the gate and open it", ObjectiveTime = 120 },
        });
        BuildHud();

        Player = new GameObject("Player") { tag = "Player" };
        Player.AddComponent<Animator>();
        Player.AddComponent<Collider>();
        Player.AddComponent<RCC_EnterExitPlayer>();
        Player.AddComponent<PlayerController>().MaxRay = 10;
        // The player and vehicle start 5 apart on x at z = -20, which is 30 units short of the
        // checkpoints at z = 10.
        Player.transform.position = new Vector3(0, 0, -20);
        Vehicle = new GameObject("Vehicle") { tag = "PlayerVehicle" };
        Vehicle.AddComponent<Collider>();
        Vehicle.transform.position = new Vector3(5, 0, -20);
        Level.Player = Player;
        Level.Playervehicle = Vehicle;
        Level.anim = Player.GetComponent<Animator>();
        SetField(Level, "PlayerStartState", Ride ? PlayerState.onRide : PlayerState.onFoot);
        Level.MovePlayerToTransform = true;
        Level.PlayerInitialPosition = new GameObject("PlayerStart").transform;
        Level.LevelDescription = "Bring the crate to the dock, then drive to the gate.";

        Level.PlayerCamera = new GameObject("PlayerCamera");
        Level.VehiclesCamera = new GameObject("VehicleCamera");
        Level.EventCamera = EventCamera = new GameObject("EventCamera");
        // The object is deactivated before its script is added, so that script gets no Awake,
        // Start or Update until something activates the object.
        EventCamera.SetActive(false);
        var orbit = EventCamera.AddComponent<EventCamera>();
        orbit.Target = Player.transform;
        orbit.Offset = new Vector3(0, 1, 0);
        orbit.RotateSpeed = 1;
        EventCamera.transform.position = new Vector3(0, 3, -26);
        Level.LevelStartCutsceneCamera = Level.LevelStartCutsceneCameraObject = CutsceneCamera = new GameObject("CutsceneCamera");
        CutsceneCamera.AddComponent<Animator>();
        var cutscene = CutsceneCamera.AddComponent<LevelStartCutscene>();
        cutscene.cutSceneType = CutSceneType.rotateAround;
        cutscene.UsePlayerTarget = cutscene.IsSkipAble = true;
        CutsceneCamera.transform.position = new Vector3(0, 5, -30);
        Level.cutsceneame = "LevelStart";
        Level.MotionCapturingCamera = new GameObject[0];
        Level.LevelStartCutSceneTime = 3;
        Level.UseLevelStartCutscene = true;

        DirectionalLight = new GameObject("Directional Light").AddComponent<Light>();
        DirectionalLight.intensity = 0.8f;
        var picker = new GameObject("Levels").AddComponent<lvl>();
        picker.directionallight = DirectionalLight;
        // Ten inactive roots, "Level 1" to "Level 10", sit under the picker, so Roots[k - 1]
        // belongs to key k.
        picker.lvls = Roots = Enumerable.Range(1, 10).Select(i => New("Level " + i, picker.transform, false)).ToArray();
        // Program saves the key before building; key 3 puts the checkpoints under Roots[2], while
        // 0 or 11 builds none.
        int key = PlayerPrefs.GetInt("key");
        if (key >= 1 && key <= 10)
            BuildCheckpoints(Roots[key - 1].transform);
        Arrow = new GameObject("Arrow");
        Arrow.AddComponent<ArrowPointer>();
        Arrow.transform.position = new Vector3(0, 2, -20);
        Hud.faderPrefab = new GameObject("Fader").AddComponent<SquaredScreenFader>();
    }

    /// <summary>
    /// What shows at start follows from which objects begin inactive and from PopCanvas being
    /// disabled; each button calls a GameManager or LevelManager method.
    /// </summary>
    void BuildHud()
    {
        Transform hud = Canvas("HUD").transform;
        Hud.HUD = hud.GetComponent<Canvas>();
        Hud.TimeText = New("TimeText", hud).AddComponent<Text>();
        Message = New("Message", hud, false).AddComponent<Text>();
        SetField(Hud, "SpecialMessage", Message);
        Hud.PauseButton = NewButton("Pause", hud, Game.OnPause);
        Hud.ActionButton = NewButton("Action", hud, null, false);
        Hud.Minimap = New("Minimap", hud);
        Hud.Minimap.AddComponent<MapCanvasController>();
        Hud.PlayerControls = Canvas("PlayerControls");
        Hud.VehicleCanvas = Canvas("VehicleCanvas");
        Hud.VehicleCanvas.gameObject.SetActive(false);

        Hud.PopCanvas = Canvas("PopCanvas");
        // A disabled canvas keeps its children active but makes Shown false for all of them, so no
        // popup button can be clicked until a script enables it.
        Hud.PopCanvas.enabled = false;
        Transform pop = Hud.PopCanvas.transform;
        Hud.PausePopup = New("PausePopup", pop, false);
        NewButton("Resume", Hud.PausePopup.transform, Game.OnResume);
        NewButton("Home", Hud.PausePopup.transform, Game.onHome);
        Hud.LevelUpPopup = New("LevelUpPopup", pop, false);
        NewButton("Next", Hud.LevelUpPopup.transform, Game.onNextLevel);
        NewButton("HomeSuccess", Hud.LevelUpPopup.transform, Game.onHomeSuccess);
        // RateUsPopup is active itself, but as a child of the inactive LevelUpPopup it shows only
        // with that popup.
        Hud.RateUsPopup = New("RateUsPopup", Hud.LevelUpPopup.transform);
        NewButton("RateUs", Hud.RateUsPopup.transform, Game.onRateUs);
        NewButton("Later", Hud.RateUsPopup.transform, Game.OnRateUsLater);
        Hud.LevelFailPopup = New("LevelFailPopup", pop, false);
        NewButton("Reload", Hud.LevelFailPopup.transform, Game.onReload);
        NewButton("Skip", Hud.LevelFailPopup.transform, Game.onVideoSkip);
        // This button is also named "Home", like the PausePopup one; Click takes the first that is
        // shown, and both call Game.onHome.
        NewButton("Home", Hud.LevelFailPopup.transform, Game.onHome);
        Hud.StartOKButton = NewButton("StartOK", pop, Game.StartOK, false);
        Hud.LevelDescptionT = New("LevelDescription", pop, false).AddComponent<Text>();
        Hud.ObjectiveList = New("ObjectiveList", pop).AddComponent<Dropdown>();
        // Template starts inactive and holds Item with its background and label; only the label
        // goes to the dropdown as itemText.
        Transform item = New("Item", New("Template", Hud.ObjectiveList.transform, false).transform).transform;
        New("ItemBackground", item).AddComponent<Image>();
        Hud.ObjectiveList.itemText = New("ItemLabel", item).AddComponent<Text>();
        NewButton("HideObjective", pop, Game.onHideObjective);
        Hud.CutSceneSkip = NewButton("CutSceneSkip", Canvas("SkipCanvas").transform, Level.EndCutscene);
    }

    // The chain, first one active: Simple on foot; PickORPlace for objective 1 on foot; SetActive for
    // objective 2 in the vehicle.
    void BuildCheckpoints(Transform root)
    {
        // The chain sits under the level root, which starts inactive, so the whole chain is
        // inactive in the hierarchy until the root is activated.
        Transform chain = New("Checkpoints", root).transform;
        var simple = NewCheckpoint("Checkpoint 1", chain, true, new Vector3(0, 0, 10));
        simple.checkPointType = CheckPoint.Simple;

        var pick = NewCheckpoint("Checkpoint 2", chain, false, new Vector3(10, 0, 10));
        pick.checkPointType = CheckPoint.ObjectiveTask;
        pick.objectiveTaskType = ObjectiveTaskType.PickORPlace;
        pick.ObjectiveName = "Place the crate";
        pick.PostionToCheckpoint = pick.RotationToCheckpoint = true;
        pick.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        New("Marker", pick.transform).AddComponent<MapMarker>();
        // Crate starts active and Placed Crate inactive; the scene keeps both as BeforeAction and
        // AfterAction.
        pick.BeforeActionObject = BeforeAction = New("Crate", root);
        pick.AfterActionObject = AfterAction = New("Placed Crate", root, false);
        pick.ActionAnimationName = "Place";
        pick.ActionDelay = 0.5f;
        pick.ObjectiveCompletionDelay = 2;

        var gate = NewCheckpoint("Checkpoint 3", chain, false, new Vector3(20, 0, 10));
        gate.checkPointType = CheckPoint.SetActive;
        // global:: reaches the enum, because this class's Trigger method hides that name inside
        // it.
        gate.trigger = global::Trigger.Vehicle;
        gate.AutoAction = true;
        gate.ObjectiveName = "Open the gate";
        gate.objectiveTaskType = ObjectiveTaskType.ActionOnly;
        gate.functionname = "goo";
        gate.GM = GameManagerObject;
        // This makes Prop 0 to Prop 4; the test i >= 3 leaves Prop 0, 1 and 2 inactive and Prop 3
        // and 4 active.
        gate.go = Props = Enumerable.Range(0, 5).Select(i => New("Prop " + i, root, i >= 3)).ToArray();
        foreach (GameObject prop in Props)
            prop.AddComponent<Animation>().enabled = false;
        gate.secondperson = New("Guard", root).AddComponent<Animator>();
        gate.secondpersonanim = "Wave";
        Barrier = New("Barrier", root);
        // Barrier starts active, and this single entry pairs it with the state false.
        gate.Objects = new[] { new SetActiveObjects { gameObject = Barrier, state = false } };
        gate.ActionDelay = 0.5f;
        gate.ObjectiveCompletionDelay = 0.5f;
        Checkpoints = new[] { simple.gameObject, pick.gameObject, gate.gameObject };
    }

    CheckPointSystem NewCheckpoint(string name, Transform parent, bool active, Vector3 position)
    {
        var checkpoint = New(name, parent, active).AddComponent<CheckPointSystem>();
        checkpoint.transform.position = position;
        // The three string fields start as empty text rather than null; each caller then fills in
        // what its checkpoint type needs.
        checkpoint.functionname = checkpoint.secondpersonanim = checkpoint.ActionAnimationName = string.Empty;
        return checkpoint;
    }

    static GameObject New(string name, Transform parent = null, bool active = true)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.SetActive(active);
        return obj;
    }

    static Canvas Canvas(string name)
    {
        return new GameObject(name).AddComponent<Canvas>();
    }

    Button NewButton(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var button = New(name, parent, active).AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        buttons.Add(button);
        return button;
    }

    // Sets a private serialized field, as the engine's loader does.
    public static void SetField(object target, string field, object value)
    {
        // GetField looks on the runtime type only, so private fields declared on a base class are
        // not found; an unknown name makes GetField return null and the call throw
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    // On screen: active, and every Canvas above it enabled.
    public static bool Shown(Component part)
    {
        // The Unity bool test is false for both a null part and a destroyed one.
        if (!part || !part.gameObject.activeInHierarchy)
            return false;
        // The walk starts at the part itself, so a Canvas on its own object counts; Resume, under
        // PausePopup under PopCanvas, stays hidden while PopCanvas is disabled.
        for (Transform t = part.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled)
                return false;
        return true;
    }

    public void Wait(float seconds)
    {
        // The frame count is the seconds over the 1/60 s step, rounded: 1.5 s gives 90 and 0.005 s
        // gives 0. A reload keeps the loop going, while another scene stops it.
        for (int i = (int)System.Math.Round(seconds / Engine.StepSeconds); i > 0 && !Ended; i--)
            Frame();
    }

    // One frame; a reload of the level scene builds it again and runs its first frame.
    public void Frame()
    {
        Engine.Frame();
        // Engine.Clear at the frame's end completes a scene load and destroys GameManagerObject;
        // on a load of "Level", the level is built again and one frame wakes and starts its
        // scripts.
        if (Ended && SceneManager.GetActiveScene().name == SceneName)
        {
            Build();
            Engine.Frame();
        }
    }

    /// <summary>Clicks the shown button of that name; false when none is shown.</summary>
    public bool Click(string name)
    {
        // Both the name and Shown must match; the first such button in creation order wins.
        Button button = buttons.FirstOrDefault(b => b.name == name && Shown(b));
        if (button == null)
            return false;
        // The listeners run at once; the frame after them lets Update, coroutines and any scene
        // load they started react.
        button.onClick.Invoke();
        Frame();
        return true;
    }

    /// <summary>The player's or the vehicle's collider reaches ("OnTriggerEnter") or leaves the active checkpoint.</summary>
    public void Trigger(string message, bool vehicle)
    {
        var checkpoint = Object.FindObjectOfType<CheckPointSystem>();
        if (checkpoint)
            checkpoint.SendMessage(message, (vehicle ? Vehicle : Player).GetComponent<Collider>());
        Frame();
    }

    public void Key(KeyCode key)
    {
        // In the next frame, and only that one, Input.GetKeyUp reports the key.
        Engine.ReleaseKey(key);
        Frame();
    }

    public void Watch()
    {
        // The ad stub fires its completed event only while a rewarded video is showing; otherwise
        // just a frame runs.
        ConsoliAds.Instance.WatchRewardedVideo();
        Frame();
    }

    public string Status()
    {
        string saved = " | saved level " + levelmanager.GetLevel();
        if (Ended)
            return "scene " + SceneManager.GetActiveScene().name + saved;
        var parts = new List<string>
        {
            "canvases: " + string.Join(", ", new Component[] { Hud.HUD, Hud.PlayerControls, Hud.VehicleCanvas, Hud.PopCanvas, Hud.CutSceneSkip }.Where(Shown).Select(c => c.name)),
            "popups: " + string.Join(", ", new[] { Hud.PausePopup, Hud.LevelUpPopup, Hud.LevelFailPopup, Hud.RateUsPopup, Hud.LevelDescptionT.gameObject }.Where(p => Shown(p.transform)).Select(p => p.name)),
            "time \"" + Hud.TimeText.text + "\"",
            "objective " + Hud.ObjectiveList.options.ElementAtOrDefault(Hud.ObjectiveList.value)?.text,
        };
        // The check uses activeInHierarchy, not Shown, so the message is listed even while its
        // canvas is disabled.
        if (Message.gameObject.activeInHierarchy)
            parts.Add("message \"" + Message.text + "\"");
        if (Shown(Hud.ActionButton))
            parts.Add("[Action]");
        if (Shown(Hud.StartOKButton))
            parts.Add("[StartOK]");
        parts.Add("checkpoint " + (Object.FindObjectOfType<CheckPointSystem>()?.name ?? "none"));
        return string.Join(" | ", parts) + saved;
    }
}
