using UnityEngine;

/// <summary>
/// Caches Animator hashes so callers avoid hashing strings each frame.
/// </summary>
public class HashIdsAnim : MonoBehaviour
{
    public int idle;
    public int walk;
    public int walkRight;
    public int walkLeft;
    public int run;
    public int runRight;
    public int runLeft;
    public int walkEat;

    public int layDown;

    public int attack1;
    public int attack2;

    public int die;
    /// <summary>
    /// Filled in Awake so other scripts can read them in Start. Each string must match the Animator
    /// controller's name exactly.
    /// </summary>
    void Awake()
    {
        idle = Animator.StringToHash("idle");
        walk = Animator.StringToHash("walk");
        walkRight = Animator.StringToHash("walkRight");
        walkLeft = Animator.StringToHash("walkLeft");
        run = Animator.StringToHash("run");
        runRight = Animator.StringToHash("runRight");
        runLeft = Animator.StringToHash("runLeft");
        walkEat = Animator.StringToHash("walkEat");
        layDown = Animator.StringToHash("layDown");

        attack1 = Animator.StringToHash("attack1");
        attack2 = Animator.StringToHash("attack2");

        die = Animator.StringToHash("die");

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
