using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks the agent through points in order or at random, picking a new target within 0.5 units of
/// the current one.
/// </summary>
public class NM_Patrol : MonoBehaviour
{
    public Transform[] points;
    int destPoint = 0;
    NavMeshAgent agent;

    public bool MoveToStart;
    public bool isRandom;

    Animator anim;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();

        GotoNextPoint();
    }


    void GotoNextPoint()
    {
        // Returns if no points have been set up
        if (points.Length == 0)
            return;

        // Set the agent to go to the currently selected destination.
        if (isRandom)
        {
            // Random.Range with int bounds excludes the maximum, so every index is reachable and
            // none overflows.
            agent.destination = points[Random.Range(0, points.Length)].position;
        }
        else
        {
            // Without MoveToStart destPoint stays 0, so the agent keeps returning to points[0].
            agent.destination = points[destPoint].position;
        }

        // Choose the next point in the array as the destination,
        // cycling to the start if necessary.
        if (MoveToStart)
        {
            // Modulo wraps the index: with 4 points, 3 becomes 0.
            destPoint = (destPoint + 1) % points.Length;
        }
       
    }


    void Update()
    {
        // Choose the next destination point when the agent gets close to the current one.
        if (!agent.pathPending && agent.remainingDistance < 0.5f)
            GotoNextPoint();

        anim.SetFloat("x", agent.velocity.x);
        anim.SetFloat("y", agent.velocity.z);
    }
}
