/*
 * Sets the parent Animator's MainDoor integer to value when any collider enters the trigger, and
 * sets it back to 0 three seconds after one leaves.
 */
using System.Collections;
using UnityEngine;

public class MainDoor : MonoBehaviour
{
    private Animator MainDoorAnim;

    // Use this for initialization
    void Start ()
    {
        MainDoorAnim = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
            // Cancels any pending Close, so an earlier exit cannot reset the door after this
            // entry.
            StopAllCoroutines();
            MainDoorAnim.SetInteger("MainDoor", value);
    }


    public void OnTriggerExit(Collider other)
    {
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(3);
        MainDoorAnim.SetInteger("MainDoor", 0);
    }


    public int value;
}
