/*
 * Moves a deer along six scene waypoints by NavMeshAgent until Dead() is called, then plays the
 * death animation, reports one kill to GameManager and removes the deer after three seconds.
 */
using UnityEngine;

public class BuckRun : MonoBehaviour
{
    Animator anim;
    NavMeshAgent agent;
    public bool isDead;
    int indexTarget;
    int counter = 0;
    bool togle;
    // Use this for initialization
    void Start()
    {
        togle = true;
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead)
        {
            Walk();

        }
        else
        {
            agent.speed = 0;
        }

    }
    public void Dead()
    {
        isDead = true;
        agent.speed = 0;
        GetComponent<Rigidbody>().isKinematic = true;
        anim.GetComponent<Animator>().speed = 1.5f;
        anim.GetComponent<Animator>().SetBool("dead", true);
        Destroy(gameObject, 3f);
        // togle makes sure the kill is counted once, so repeated calls to Dead still add only one
        // to killed.
        if (togle)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().killed++;
            print("dead in BuckRUn");
            togle = false;
        }
    }
    void Walk()
    {
        // The six waypoints are looked up by name on every frame, which ties movement to those
        // objects staying in the scene.
        GameObject[] waypoint = new GameObject[6];
        for (int i = 0; i < waypoint.Length; i++)
        {
            waypoint[i] = GameObject.Find("Way7" + (i + 1));
        }
        float mindistance = 2;
        anim.GetComponent<Animator>().speed = 0.5f;
        // counter picks the current waypoint: within 2 units it advances, otherwise the agent is
        // sent there, and after the sixth it wraps to 0 so the route loops.
        if (counter < waypoint.Length)
        {
            if (Vector3.Distance(waypoint[counter].transform.position, transform.position) < mindistance)
            {
                counter++;
            }
            else
            {
                agent.SetDestination(waypoint[counter].transform.position);
                agent.speed = 0.5f;
            }
        }
        else
        {
            counter = 0;
        }


    }

}
