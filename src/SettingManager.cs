using UnityEngine;

/// <summary>
/// Holds settings behaviour; both callbacks are empty.
/// </summary>
public class SettingManager : MonoBehaviour
{
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
