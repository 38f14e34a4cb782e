/*
 * Picks one level at scene load from the saved PlayerPrefs integer key: key n from 1 to 10 keeps
 * lvls[n-1], activating it and destroying the other nine. Any other value, including the 0
 * returned when the key was never saved, leaves every level as placed in the scene.
 */
using UnityEngine;

public class lvl : MonoBehaviour
{
	public GameObject[] lvls;
	public Light directionallight;

	/// <summary>
	/// Running in Awake makes the choice before any Start in the scene runs, and destroyed levels
	/// are removed at the end of this frame.
	/// </summary>
	void Awake()
    {
        // Logs the stored value so the chosen branch can be checked in the console.
        Debug.Log(PlayerPrefs.GetInt("key"));
        // Each branch rereads the preference; nothing writes it here, so all reads give the same
        // value.
        if (PlayerPrefs.GetInt("key") == 1)
        {
            // Only keys 1 to 3 set the light: 0.5 for key 1 and 1 for keys 2 and 3, while keys 4
            // to 10 keep whatever intensity it already has.
            directionallight.intensity = 0.5f;
            lvls[0].SetActive(true);
            // lvls holds GameObjects, so .gameObject is the entry itself and the whole level is
            // destroyed.
            Destroy(lvls[1].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 2)
        {
            lvls[1].SetActive(true);
            directionallight.intensity = 1f;
            Destroy(lvls[0].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 3)
        {
            lvls[2].SetActive(true);
            directionallight.intensity = 1f;
            Destroy(lvls[1].gameObject);
            Destroy(lvls[0].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 4)
        {
            // Level 4 is lvls[3]: keys are one-based, while array indices are zero-based.
            lvls[3].SetActive(true);
            Destroy(lvls[1].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[0].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 5)
        {
            lvls[4].SetActive(true);
            Destroy(lvls[1].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[0].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 6)
        {
            lvls[5].SetActive(true);
            Destroy(lvls[1].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[0].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 7)
        {
            lvls[6].SetActive(true);
            Destroy(lvls[1].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[0].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 8)
        {
            lvls[7].SetActive(true);
            Destroy(lvls[1].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[0].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 9)
        {
            lvls[8].SetActive(true);
            Destroy(lvls[1].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[0].gameObject);
            Destroy(lvls[9].gameObject);
        }
        else if (PlayerPrefs.GetInt("key") == 10)
        {
            lvls[9].SetActive(true);
            Destroy(lvls[1].gameObject);
            Destroy(lvls[2].gameObject);
            Destroy(lvls[3].gameObject);
            Destroy(lvls[4].gameObject);
            Destroy(lvls[5].gameObject);
            Destroy(lvls[6].gameObject);
            Destroy(lvls[7].gameObject);
            Destroy(lvls[8].gameObject);
            Destroy(lvls[0].gameObject);
        }
    }

    /// <summary>
    /// Update does nothing; all the work happens once in Awake.
    /// </summary>
    void Update () 
	{

    }
}
