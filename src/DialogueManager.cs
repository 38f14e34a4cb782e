using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state, and Start and Update do nothing.
/// </summary>
public class DialogueManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
