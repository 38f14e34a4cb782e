using UnityEngine;

/// <summary>
/// Casts a ray forward from the start position plus offset each frame.
/// </summary>
public class PlayerController : MonoBehaviour
{
    Animator animator;

    public float MaxRay;
    public Vector3 offset;
    Vector3 startP;

    // Use this for initialization
    void Start ()
    {
        // The origin is captured once, so later player movement does not move the ray start.
        startP = transform.position + offset;
    }

	// Update is called once per frame
	void Update ()
    {
        RaycastHit hit;

        Ray ray = new Ray(startP, transform.TransformDirection(Vector3.forward));
        if (Physics.Raycast(ray, out hit))
        {
        }
    }
}
