/*
 * Moves the mouse forward each frame and steers it with Perlin noise, with two whisker raycasts
 * against boundaries, and away from the dog when the dog comes within fleeDistance. When the dog
 * is at least popupDistance away and the top layer of the mouse's tile can be dug, the mouse pops
 * up and holds still. It also holds still while the dog digs its tile. The mouse listens to onDug
 * on the tile under it, so digging that tile wins the game. A sonar bleep plays when the dog's
 * SonarEnabled turns true.
 */
using System.Collections.Generic;
using AdvancedInspector;
using IndieMarc.CurvedLine;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using Utilities;

public class Mouse : MonoBehaviour
{
    static readonly int AnimShow = Animator.StringToHash("Show");

    public float speed = 1f;
    public float maxTurnSpeed = 45f;
    public float maxTurnSpeedNoise = 25;
    public float maxTurnSpeedFlee = 25;
    public int noiseScale = 10;
    public float sensorCooldown = 0.5f;
    public LayerMask boundaries;
    public LayerMask tiles;
    public float fleeDistance = 2;
    public float popupDistance = 5;
    public int trailSegmentCount = 20;
    public float trailSegmentDelay=0.1f;
    public float bleepCooldown = 10;

    [Expandable(false)] public CurvedLine3D trail;
    [Expandable(false)] public ParticleSystem sonarBleep;
    [Expandable(false)] public Animator animator;
    
    public AudioClip[] taunt;

    private Doggy doggy;
    /// <summary>
    /// Starting at MinValue keeps both whiskers untriggered until a ray first hits.
    /// </summary>
    private float lastLeftTime = float.MinValue;
    private float lastRightTime = float.MinValue;
    private float lastTrailStep;
    private List<Transform> trailSteps;
    private bool triggeredLeft;
    private bool triggeredRight;
    private bool bleeped;
    private float lastBleepTime;
    private AudioSource sourceTaunt;

    [UsedImplicitly]
    public void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawSphere(transform.position, 0.25f);
    }

    public Tile CurrentTile { get; private set; }

    public void Start()
    {
        doggy = FindObjectOfType<Doggy>();
        InitTrail();
        animator.SetBool(AnimShow, false);
        SetBleep(false);
    }

    /// <summary>
    /// Plays the bleep once each time show turns true, and only when bleepCooldown has passed since
    /// the last bleep. A false call re-arms it.
    /// </summary>
    private void SetBleep(bool show)
    {
        if (show && !bleeped && Time.time >= lastBleepTime + bleepCooldown)
        {
            sonarBleep.Play();
            bleeped = true;
            lastBleepTime = Time.time;
        }

        if (!show)
            bleeped = false;
    }

    private void InitTrail()
    {
        // Detaches the trail, so it no longer moves as the mouse's child.
        trail.transform.SetParent(null);
        
        trail.auto_refresh_playmode = false;
        trailSteps = new List<Transform>();
        for (var i = 0; i < trailSegmentCount; i++)
        {
            var step = new GameObject("Trail");
            step.transform.position = transform.position;
            // The step objects are hidden and are not saved with the scene.
            step.hideFlags = HideFlags.HideAndDontSave;
            trailSteps.Add(step.transform);
        }

        // Slot 0 of the curve's path is the mouse itself; the other slots hold one entry per trail
        // step.
        trail.paths = new Transform[trailSteps.Count + 1];
        trail.paths[0] = transform;
    }

    public void Update()
    {
        // The whiskers point 30 degrees to each side of forward; each is tested up to 1 unit
        // against the boundaries mask.
        var leftRay = Quaternion.Euler(0,-30f,0) * transform.forward;
        var rightRay = Quaternion.Euler(0,30f,0) * transform.forward;

        var collideLeft = Physics.Raycast(transform.position, leftRay, 1, boundaries);
        var collideRight = Physics.Raycast(transform.position, rightRay, 1, boundaries);

        if(collideLeft)
            lastLeftTime = Time.time;
        if(collideRight)
            lastRightTime = Time.time;

        Debug.DrawRay(transform.position, leftRay, collideLeft ? Color.red : Color.white);
        Debug.DrawRay(transform.position, rightRay, collideRight ? Color.red : Color.white);

        // Maps Perlin output of about 0 to 1 onto about -1.5 to 1.5 and ignores values within 0.5
        // of zero. For example, noise 0.8 gives 0.9, which turns the mouse 0.9 * 25 = 22.5 degrees
        // per second with the defaults.
        var noise =(Mathf.PerlinNoise(transform.position.x * noiseScale, transform.position.z * noiseScale) - 0.5f) * 3;
        if (Mathf.Abs(noise) > 0.5f)
        {
            transform.Rotate(0,noise * maxTurnSpeedNoise * Time.deltaTime,0);
        }

        var tile = TileUtility.GetTileAtPosition(transform.position);
        // Moves the onDug listener to the new tile, so only the tile now under the mouse can end
        // the game.
        if (tile != CurrentTile)
        {
            if(CurrentTile)
                CurrentTile.onDug.RemoveListener(OnCurrentTileDug);
            if(tile)
                tile.onDug.AddListener(OnCurrentTileDug);
            
            CurrentTile = tile;
        }

        // diff points from the dog to the mouse, flattened to the ground plane.
        var diff = transform.position - doggy.transform.position;
        diff.y = 0;

        // No bleep while the mouse is popped up.
        SetBleep(doggy.SonarEnabled && !animator.GetBool(AnimShow));
        
        var holdStill = doggy.TileBeingDug && doggy.TileBeingDug == CurrentTile;
        
        // Far from the dog, the mouse pops up and stays still, unless its tile is dug away. This
        // reads CurrentTile without a null check, so the mouse must be over a tile.
        if (diff.magnitude >= popupDistance && CurrentTile.layers.Count > 0 && CurrentTile.layers[0].canDig)
        {
            holdStill = true;
            SetPopup(true);
        }
        else
        {
            SetPopup(false);
            // Because diff points away from the dog, this target heading is the direction to flee
            // in.
            var targetDir = Quaternion.LookRotation(diff).eulerAngles.y;
            var angle = Mathf.DeltaAngle(transform.eulerAngles.y, targetDir);
            var clampedAngle = Mathf.Clamp(angle, -maxTurnSpeedFlee, maxTurnSpeedFlee);
            // Weight 1 at distance 0 and 0 at fleeDistance or beyond. For example, with
            // fleeDistance 2 and distance 0.5 it is 0.75, so the turn toward fleeing is scaled to
            // three quarters.
            var fleeWeight = Mathf.InverseLerp(fleeDistance,0,diff.magnitude);
            clampedAngle *= fleeWeight;

            transform.Rotate(0, clampedAngle * Time.deltaTime,0);
            
            // A whisker counts as triggered for sensorCooldown seconds after its last hit, so the
            // turn continues for a short time after the ray clears.
            triggeredLeft = Time.time < lastLeftTime + sensorCooldown;
            triggeredRight = Time.time < lastRightTime + sensorCooldown;
            // A positive y rotation turns right, so a hit on the left whisker steers right; the
            // left whisker wins when both are hit.
            if(triggeredLeft)
                transform.Rotate(0,maxTurnSpeed*Time.deltaTime,0);
            else if(triggeredRight)
                transform.Rotate(0,-maxTurnSpeed*Time.deltaTime,0);
        }

        
        
        if(!holdStill)
        {    
            // With both whiskers triggered, the mouse backs up at 0.75 of its speed.
            if (triggeredLeft && triggeredRight)
            {
                var velocity = transform.forward * speed * -0.75f;
                transform.position += velocity * Time.deltaTime;
            }
            else
            {
                var velocity = transform.forward * speed;
                transform.position += velocity * Time.deltaTime;
            }
                
            if (CurrentTile && CurrentTile.layers.Count > 0)
            {
                var pos = transform.position;
                // Keeps the mouse at the tile's top surface or at -0.05, whichever is lower, so it
                // stays below ground level.
                pos.y = Mathf.Min(CurrentTile.TopPosition.y,-0.05f);
                transform.position = pos;
            }
        }
    }

    private void SetPopup(bool show)
    {
        // Plays a taunt only when the shown state changes and no taunt source is still held.
        if (!sourceTaunt && show != animator.GetBool(AnimShow))
            sourceTaunt = Managers.SoundManager.Play(taunt.Random(), transform.position, 0.4f);
        
        animator.SetBool(AnimShow, show);
    }

    /// <summary>
    /// Tile.DigAway raises onDug before it removes the layer, so any successful dig of the mouse's
    /// current tile wins.
    /// </summary>
    private void OnCurrentTileDug(Tile tile)
    {
        GameManager.WinGame();
    }
}
