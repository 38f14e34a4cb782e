/*
 * Sends the NavMeshAgent toward goal once at start, then every frame passes its world x and z
 * velocity to the Animator's x and y floats.
 */
using UnityEngine;
using UnityEngine.AI;

public class NM_MoveToDes : MonoBehaviour
{
    public Transform goal;

    NavMeshAgent agent;
    Animator anim;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.destination = goal.position;
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        anim.SetFloat("x", agent.velocity.x);
        anim.SetFloat("y", agent.velocity.z);
    }
}
