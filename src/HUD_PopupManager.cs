/*
 * Holds the scene's HUD and popup widgets and gives other scripts simple show and hide operations
 * over them. On Start it hides the HUD, reuses any SquaredScreenFader already in the scene or
 * instantiates the prefab, and fades out. The control canvas the HUD shows depends on the player
 * state read from a LevelManager on the same GameObject, so both components must sit together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class HUD_PopupManager : MonoBehaviour
{



    [Header("HUD")]
    public Canvas HUD;								//Heads up display.
    public Canvas VehicleCanvas;
    public Canvas PlayerControls;
    public GameObject Minimap;
    public Text ScoreText;
    public Text TimeText;
    [SerializeField] private Text SpecialMessage;
    public Button PauseButton;
    public GameObject Joystick;
    public Button SitInCar;
    public Button GetOutOfCar;
    public Button ActionButton;

    [Header("PopUps")]									//start of Popups region
    public Canvas PopCanvas;							//Popup canvas
    public GameObject PausePopup;
    public GameObject LevelUpPopup;
    public GameObject LevelFailPopup;
    public GameObject RateUsPopup;
    public Button StartOKButton;
    public Text LevelDescptionT;

    [Header("Miscallenous")]
    public SquaredScreenFader faderPrefab;
    [HideInInspector] public Fader fader;
    AudioManager AM;
    public Dropdown ObjectiveList;
    List<string> ml;
    public Button CutSceneSkip;

    void Start()
    {
        onHideHUD();
        // Reusing an existing fader keeps a single instance; the prefab is instantiated only when
        // none is found.
        if (FindObjectOfType<SquaredScreenFader>())
        {
            fader = FindObjectOfType<SquaredScreenFader>();
        }
        else
        {
            fader = Instantiate(faderPrefab);
        }
        fader.FadeOut(1f);
    }

    void Update()
    {

    }
    /// <summary>
    /// Replaces all dropdown options with l and selects index Val; LevelManager passes its
    /// objective descriptions with 0 and later increments value as objectives complete.
    /// </summary>
    public void setObjectiveList(List<string> l, int Val)
    {
        ObjectiveList.ClearOptions();
        ObjectiveList.AddOptions(l);
        ObjectiveList.value = Val;
    }

    //this function shows the HUD
    public void onShowHUD()
    {
        HUD.enabled = true;  //shows actual HUD
        // At most one control canvas is enabled: player controls on foot, the vehicle canvas when
        // riding, and neither for any other state.
        if (GetComponent<LevelManager>().getPlayerState() == PlayerState.onFoot)
            PlayerControls.enabled = true;
        else if (GetComponent<LevelManager>().getPlayerState() == PlayerState.onRide)
            VehicleCanvas.enabled = true;
    }
    //this function hides the HUD
    public void onHideHUD()
    {
        HUD.enabled = false;    //hides actual HUD
        VehicleCanvas.enabled = false;
        PlayerControls.enabled = false;
    }

    public void ShowMessage(string Message, float time)
    {
        SpecialMessage.text = Message;
        SpecialMessage.gameObject.SetActive(true);
        // Invoke looks HideMessage up by name, so renaming that method stops timed messages from
        // hiding; time is in seconds.
        Invoke("HideMessage", time);
    }

    public void ShowMessage(string Message)
    {
        // Changes only the text; the message object keeps whatever active state it already has.
        SpecialMessage.text = Message;
    }

    public void HideMessage()
    {
        SpecialMessage.gameObject.SetActive(false);
    }

    public void onhideControl()
    {
        PlayerControls.enabled = false;
        VehicleCanvas.enabled = false;

    }

    public void onshowcontrol()
    {
        if (GetComponent<LevelManager>().getPlayerState() == PlayerState.onFoot)
        {
            PlayerControls.enabled = true;
            // Unlike onShowHUD, this also activates the GameObject, so it restores foot controls
            // even when that object was deactivated.
            PlayerControls.gameObject.SetActive(true);
        }
        else if (GetComponent<LevelManager>().getPlayerState() == PlayerState.onRide)
            VehicleCanvas.enabled = true;
    }
}
