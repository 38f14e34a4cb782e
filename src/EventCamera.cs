using UnityEngine;

public class EventCamera : MonoBehaviour {
	
	public Transform  StartPoint;
	public Transform Target;
	public Vector3 Offset;
	public float RotateSpeed ;


	// Use this for initialization
	void Start () 
	{
		// StartPoint is optional; without it the camera begins where it was placed.
		if (StartPoint) {
			transform.SetPositionAndRotation (StartPoint.position, StartPoint.rotation);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// RotateSpeed is in degrees per frame scaled by timeScale, so the orbit stops when paused.
		// Target must be assigned.
		transform.RotateAround (Target.position + Offset, Vector3.up, RotateSpeed * Time.timeScale);
		transform.LookAt (Target.position + Offset);
	}
}
