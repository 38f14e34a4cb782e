using UnityEngine;

public class ArrowPointer : MonoBehaviour
{
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Aims at the first active object tagged "CP"; with none active, the last rotation is
		// kept.
		if (GameObject.FindGameObjectWithTag("CP"))
		transform.LookAt (GameObject.FindGameObjectWithTag("CP").transform.position); 
	}
}
