/*
 * Drives the player dog each frame. FixedUpdate moves a rigidbody from axis input, or toward the
 * tile being dug, and adds a forward push that grows while boosting. Update handles the bark, dig
 * and boost buttons, spends and refills BoostEnergy, removes one layer per full unit of dig
 * progress, and feeds the animator. Owner listens to onHasDug and onBark, Mouse reads TileBeingDug
 * and SonarEnabled, and StaminaBar reads BoostEnergy and Boosting.
 */
using AdvancedInspector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Utilities;

public class Doggy : TileWalker
{
    /// <summary>
    /// Animator parameter names are hashed once, so the per-frame Set calls skip the string lookup.
    /// </summary>
    static readonly int AnimDigging = Animator.StringToHash("Digging");
    static readonly int AnimRunning = Animator.StringToHash("Running");
    static readonly int AnimBark = Animator.StringToHash("Bark");
    static readonly int AnimDirectionX = Animator.StringToHash("Direction X");
    static readonly int AnimDirectionY = Animator.StringToHash("Direction Y");

    public Transform model;
    public ParticleSystem digEffect;
    public Animator animator;
    public AudioClip soundBark;
    public AudioClip[] soundPant;
    public AudioClip[] soundDig;
    public AudioClip[] soundStep;
    public AudioClip[] soundBoost;

    public override float HalfModelHeight { get; } = 0.125f;
    internal readonly UnityEvent onHasDug = new UnityEvent();
    internal readonly UnityEvent onBark = new UnityEvent();

    public float turnSpeed = 180f;
    public float moveForce = 1f;
    public float maxMoveSpeed = 1f;
    public float turnDrag = 1f;
    public float moveDrag = 1f;
    public float digSpeed = 1f;

    public float maxBoost = 2f;
    public float minEnergyForBoost = 0.5f;
    public float boostFactor = 2f;

    public float barkCooldown = 0.5f;
    public float barkEnergyCost = 0.5f;
    public float sonarDelay = 0.5f;

    public Tile TileBeingDug { get; private set; }

    private static readonly Vector3 FlippedVector = new Vector3(-1,1,1);

    public float BoostEnergy { get; private set; }
    public bool Boosting { get; private set; }
    private float BoostFactor => Boosting ? boostFactor : 1;
    /// <summary>
    /// True for barkCooldown seconds after a bark; digging and a new bark are refused during that
    /// time.
    /// </summary>
    private bool Barking => Time.time < lastBarkTime + barkCooldown;

    /// <summary>
    /// Turns true only after sonarDelay seconds in which the dog has neither moved, boosted nor
    /// dug, because FixedUpdate resets lastBreakSonarTime in each of those cases.
    /// </summary>
    public bool SonarEnabled => Time.time >= lastBreakSonarTime + sonarDelay;
    public override Transform Model => model;

    private Rigidbody rigidbody;
    private bool isDigging;
    private float digProgress;

    private float lastBarkTime;
    private float lastBreakSonarTime;

    private AudioSource sourcePant;
    private AudioSource sourceDig;
    private AudioSource sourceStep;

    public void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        currentTile = TileUtility.GetTileAtPosition(transform.position);
    }

    public void FixedUpdate()
    {
        Vector3 dir;
        // While digging, the dog is steered toward the tile's centre instead of by input.
        if(isDigging && TileBeingDug)
        {
            dir = (TileBeingDug.transform.position - transform.position).normalized;
            lastBreakSonarTime = Time.time;
            
            // A new dig clip starts only when no dig source is held; Unity's bool check also
            // treats a destroyed source as missing.
            if (!sourceDig)
                sourceDig = Managers.SoundManager.Play(soundDig.Random(), transform.position);
        }
        else
        {
            dir = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")).normalized;
        }

        // A boost keeps the dog moving forward even with no input, because the forward term below
        // is non-zero.
        if (dir.sqrMagnitude > 0 || Boosting)
        {
            lastBreakSonarTime = Time.time;
            
            // dir is normalized, so its magnitude is 0 or 1. With input and no boost the forward
            // push is 2-1=1; with input and boostFactor 2 it is 4-1=3; boosting with no input it
            // is 4.
            rigidbody.AddForce(dir * moveForce + (BoostFactor*2-dir.magnitude) * transform.forward);
            // Caps speed after the force is added, so a boost raises the limit by the same factor
            // that it raises the push.
            rigidbody.velocity = Vector3.ClampMagnitude(rigidbody.velocity, maxMoveSpeed * SlopeFactor * BoostFactor);

            // LookRotation needs a non-zero vector, so the dog turns toward its velocity only
            // while it is actually moving.
            if(rigidbody.velocity.sqrMagnitude > float.Epsilon)
                TurnTowards(Quaternion.LookRotation(rigidbody.velocity).eulerAngles.y);
            else
                rigidbody.angularVelocity *= Time.deltaTime / turnDrag;

            if (!sourceStep)
                sourceStep = Managers.SoundManager.Play(soundStep.Random(), transform.position, 0.2f);
        }
        else
        {
            // Lowers speed by moveDrag/36 on each physics step and keeps the direction. With
            // moveDrag 1 and speed 1, the dog stops after about 36 steps.
            rigidbody.velocity = Mathf.MoveTowards(rigidbody.velocity.magnitude, 0, moveDrag /36) * rigidbody.velocity.normalized;
            rigidbody.angularVelocity = Mathf.MoveTowards(rigidbody.angularVelocity.magnitude, 0, turnDrag) * rigidbody.angularVelocity.normalized;

            if (!sourcePant)
                sourcePant = Managers.SoundManager.Play(soundPant.Random(), transform.position, 0.1f);
        }
    }

    private void TurnTowards(float targetDir)
    {
        var currentDir = transform.eulerAngles.y;
        var angle = Mathf.DeltaAngle(currentDir, targetDir);
        // The turn rate is limited to turnSpeed whichever way the target lies; DeltaAngle picks
        // the shorter way around.
        var clampedAngle = Mathf.Clamp(angle, -turnSpeed, turnSpeed);

        rigidbody.angularVelocity = new Vector3(0, clampedAngle, 0);
    }

    public override void Update()
    {
        base.Update();

        // The bark needs at least minEnergyForBoost but costs barkEnergyCost. With both at their
        // default 0.5, energy cannot drop below zero from a bark.
        if (!Boosting && Input.GetButtonDown("Fire3") && BoostEnergy >= minEnergyForBoost && !Barking)
        {
            animator.SetTrigger(AnimBark);
            Managers.SoundManager.Play(soundBark, transform.position);
            BoostEnergy -= barkEnergyCost;
            lastBarkTime = Time.time;
            onBark.Invoke();
            // A bark cancels any dig in progress.
            StopDigging();
        }

        // Release is checked first, so a press and a release in the same frame do not start a dig.
        if (Input.GetButtonUp("Fire1"))
            StopDigging();
        else if (Input.GetButtonDown("Fire1") && !Boosting && !Barking)
            StartDigging();

        if (isDigging)
        {
            digProgress += Time.deltaTime * digSpeed;
            // Each layer takes 1/digSpeed seconds of holding. DigAway returns false for an empty
            // or undiggable tile, so onHasDug fires only when a layer is really removed.
            if (digProgress >= 1f)
            {
                digProgress = 0;
                if (TileBeingDug && TileBeingDug.DigAway())
                    onHasDug.Invoke();
            }
        }

        if (Boosting)
        {
            // Drains one unit per second. The value can dip just below zero for one frame before
            // the else branch clamps it and ends the boost.
            if (BoostEnergy > 0)
            {
                BoostEnergy -= Time.deltaTime;
            }
            else
            {
                BoostEnergy = 0;
                Boosting = false;
            }
        }
        else
        {
            // Refills at half a unit per second. From empty, with the defaults, it reaches the 0.5
            // minimum after 1 s and the cap of 2 after 4 s.
            BoostEnergy += Time.deltaTime * 0.5f;
            if (BoostEnergy > maxBoost)
                BoostEnergy = maxBoost;

            if (Input.GetButtonDown("Fire2") && !isDigging && BoostEnergy >= minEnergyForBoost && !Boosting)
            {
                Boosting = true;
                
                Managers.SoundManager.Play(soundBoost.Random(), transform.position);
            }
        }

        UpdateAnimations();
    }

    private void StartDigging()
    {
        // Tilts the model 45 degrees for the whole dig; StopDigging sets it upright again.
        model.transform.localRotation=Quaternion.Euler(45,0,0);
        isDigging = true;

        // Picks the nearest unlocked tile by centre distance, not the one underneath. This is null
        // when no tiles exist, which leaves the dog steering by input.
        TileBeingDug = TileUtility.GetClosestTile(transform.position);
        var emission = digEffect.emission;
        emission.enabled = true;

        if (TileBeingDug)
            TileBeingDug.StartDigging();
    }

    private void StopDigging()
    {
        model.transform.localRotation=Quaternion.Euler(0,0,0);
        isDigging = false;
        digProgress = 0;
        
        if(TileBeingDug)
            TileBeingDug.StopDigging();
        
        // Clearing the tile hands steering in FixedUpdate back to input.
        TileBeingDug = null;
        var emission = digEffect.emission;
        emission.enabled = false;
        
        if (sourceDig)
        {
            // Fades the dig clip over 0.2 s and drops the reference, so the next dig starts a
            // fresh clip.
            sourceDig.DOFade(0, 0.2f);
            sourceDig = null;
        }
    }

    private void UpdateAnimations()
    {
        animator.SetBool(AnimDigging, isDigging);
        animator.SetBool(AnimRunning, rigidbody.velocity.sqrMagnitude > 0.05f);
        animator.SetFloat(AnimDirectionX, transform.forward.x);
        animator.SetFloat(AnimDirectionY, transform.forward.z);

        // Mirrors the animator's object when the dog faces negative x, so the model faces the way
        // it travels.
        animator.transform.localScale = transform.forward.x >= 0 ? Vector3.one : FlippedVector;
    }
}
