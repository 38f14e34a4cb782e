/*
 * When the Player enters the trigger, runs a timed teleport: it starts a fade through the
 * HUD_PopupManager on the LevelManager object, moves the player to TargetLocation's position and
 * rotation, and toggles between OldEnv and NewEnv. It then hands off to the next sibling and
 * starts the fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class Transponder : MonoBehaviour
{
    public Transform TargetLocation;
    public LevelManager LM;

    public GameObject OldEnv;
    public GameObject NewEnv;

    // Use this for initialization
    void Start ()
    {
        LM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<LevelManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            StartCoroutine(Transpond(other));
        }
    }


    // Update is called once per frame
    void Update ()
    {
		
	}

    IEnumerator Transpond(Collider other)
    {
        LM.GetComponent<HUD_PopupManager>().fader.FadeIn(1f);
        yield return new WaitForSeconds(0.5f);
        other.transform.position = TargetLocation.position;
        other.transform.rotation = TargetLocation.rotation;

        // Swaps the environments only when exactly one is active; if both or neither are active,
        // their states are left alone.
        if (!NewEnv.active && OldEnv.activeSelf)
        {
            NewEnv.SetActive(true);
            OldEnv.SetActive(false);
        }
        else if (NewEnv.active && !OldEnv.activeSelf)
        {
            NewEnv.SetActive(false);
            OldEnv.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);
        ActivateNext();
        // Destroy in ActivateNext takes effect after this frame, so this call still runs.
        LM.GetComponent<HUD_PopupManager>().fader.FadeOut(1f);
    }

    public void ActivateNext()
    {
        if (gameObject.transform.parent.childCount > 1)
        {
            gameObject.transform.parent.GetChild(1).gameObject.SetActive(true);
            Destroy(gameObject);
        }
    }

}
