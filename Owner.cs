/*
 * Moves the owner character. In every physics step it turns toward the dog, but it walks only
 * after the dog's first successful dig, and it stands still for barkPause seconds after each bark.
 * The dog's events set this state through the listeners added in Start. Touching any collider
 * whose rigidbody carries Doggy loses the game.
 */
using AdvancedInspector;
using UnityEngine;
using UnityEngine.Events;
using Utilities;

public class Owner : TileWalker
{
    static readonly int AnimWalking = Animator.StringToHash("Walking");
    static readonly int AnimYelling = Animator.StringToHash("Yelling");
    private static readonly Vector3 FlippedVector = new Vector3(-1,1,1);
    
    public float moveSpeed = 1f;
    public float turnSpeed = 90f;
    public float barkPause = 1f;
    public override float HalfModelHeight { get; } = 1f;
    public Transform model;
    public Animator animator;

    private Doggy doggy;
    private Rigidbody rigidbody;
    private bool following;
    public override Transform Model => model;
    private float lastBarkTime;

    public void Start()
    {
        doggy = FindObjectOfType<Doggy>();
        rigidbody = GetComponent<Rigidbody>();
        currentTile = TileUtility.GetTileAtPosition(transform.position);
        
        // Requires a Doggy in the scene when Start runs; the lookup result is used without a null
        // check.
        doggy.onHasDug.AddListener(OnDoggyDug);
        doggy.onBark.AddListener(OnDoggyBarked);
    }

    private void OnDoggyBarked()
    {
        lastBarkTime = Time.time;
    }

    private void OnDoggyDug()
    {
        // Once set, following stays on for the rest of the scene.
        following = true;
    }

    public void FixedUpdate()
    {
        if (!doggy)
            return;
        var diffVector = (doggy.transform.position - transform.position).normalized;
        TurnTowards(Quaternion.LookRotation(diffVector).eulerAngles.y);
        var force = transform.forward * moveSpeed * SlopeFactor;
        if(!following)
            force = Vector3.zero;

        if (Time.time < lastBarkTime + barkPause)
            force = Vector3.zero;

        // Velocity is set directly, so the owner starts and stops at once, with no acceleration.
        rigidbody.velocity = force;
    }
    
    private void TurnTowards(float targetDir)
    {
        var currentDir = transform.eulerAngles.y;
        var angle = Mathf.DeltaAngle(currentDir, targetDir);
        var clampedAngle = Mathf.Clamp(angle, -turnSpeed, turnSpeed);

        // The clamp is in degrees per second and the result is converted to radians. For example,
        // a 120 degree gap with turnSpeed 90 gives 90 deg/s, about 1.57 rad/s.
        rigidbody.angularVelocity = new Vector3(0, clampedAngle * Mathf.Deg2Rad, 0);
    }

    public void OnTriggerEnter(Collider other)
    {
        // Checks the attached rigidbody, so any child collider of the dog also counts.
        if (other.attachedRigidbody && other.attachedRigidbody.GetComponent<Doggy>())
        {
            GameManager.LoseGame();
        }
    }

    public override void Update()
    {
        base.Update();
        UpdateAnimations();
    }

    private void UpdateAnimations()
    {
        animator.SetBool(AnimWalking, rigidbody.velocity.sqrMagnitude > 0.1f);
        // The yelling flag is always cleared.
        animator.SetBool(AnimYelling, false);
        animator.transform.localScale = transform.forward.x >= 0 ? Vector3.one : FlippedVector;
    }
}
