using UnityEngine;
using UnityEngine.UI;

public class ControlsShift : MonoBehaviour
{
    public Button SitIn;
    public Canvas PersonControl;
    public Canvas RCC_Canvas;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }
    /// <summary>
    /// Only the SitIn button's GameObject is toggled; the canvases are left as they are.
    /// </summary>
    public void ShowButton()
    {
        SitIn.gameObject.SetActive (true);
    }
    public void HideButton()
    {
        SitIn.gameObject.SetActive(false);
    }
}
