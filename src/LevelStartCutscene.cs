/*
 * Moves this object, usually a camera, through a level-start cutscene chosen by cutSceneType.
 * Start can retarget to the tagged Player or to a new point offset from it, and enables the
 * Animator in Animated mode; Update then aims at Target and moves for the remaining types, doing
 * nothing for Linear or Animated.
 */
using UnityEngine;

public class LevelStartCutscene : MonoBehaviour {
	[Tooltip ("set the CutScene Camera best Initial position for best Cutscene effect")]
	public CutSceneType cutSceneType;
	public Transform Target;
	public float Speed = 1f;
	public float StopDistance;
	public bool UsePlayerTarget;
	public bool UseLookAt;
	public bool IsSkipAble;
	public Vector3 offset;

	void Start () {
		if (GameObject.FindGameObjectWithTag ("Player") && UsePlayerTarget) {
			Target = GameObject.FindGameObjectWithTag ("Player").transform;
			if (UseLookAt) {
				// A new point at the player's position plus offset, so the player itself stays put.
				Transform player = Target;
				Target = new GameObject ("CutsceneTarget").transform;
				Target.position = player.position + offset;
			}
		}
		if (cutSceneType == CutSceneType.Animated) {
			GetComponent<Animator> ().enabled = true;
		}
	}

	void Update () {
		if (cutSceneType != CutSceneType.Linear && cutSceneType != CutSceneType.Animated) {
			transform.LookAt (Target);
			switch (cutSceneType) {
				case CutSceneType.lerpFwd:
					if (Vector3.Distance (transform.position, Target.position) > StopDistance) {
						// t is Speed*0.1*deltaTime: Speed 1 at 60 fps gives about 0.0017, so each
						// frame closes that fraction of the remaining gap, slowing as it nears
						// StopDistance.
						transform.position = Vector3.Lerp (transform.position, Target.position, Speed * .1f * Time.deltaTime);
					}
					break;
				case CutSceneType.lerpBwd:
					// Needs a child at index 0, and has no stop distance.
					transform.position = Vector3.Lerp (transform.position, transform.GetChild (0).position, Speed * .1f * Time.deltaTime);
					break;
				case CutSceneType.slerp:
					if (Vector3.Distance (transform.position, Target.position) > StopDistance) {
						transform.position = Vector3.Slerp (transform.position, Target.position, Speed * .1f * Time.deltaTime);
					}
					break;
				case CutSceneType.rotateAround:
					// Speed 1 orbits 10 degrees per second around world up through Target.
					transform.RotateAround (Target.position, Vector3.up, Speed * 10f * Time.deltaTime);
					break;

			}
		}
	}
}
