/*
 * Drives a gravity-free, physics-driven drone that stays dormant until the player comes within
 * awakenDistance, then closes in, keeps a standoff distance and fires timed bursts of six
 * projectiles. Each frame Update measures the player distance into a shared field that the
 * movement, return and firing methods all read, so it must be computed before they run. Movement
 * adds velocity to the Rigidbody each frame rather than setting positions, and the drone turns to
 * face the player after each move. Firing compares six timestamps with Time.time to space shots
 * within a burst and between bursts.
 */
using UnityEngine;
using System.Threading;
using System.Timers;
using Unity.Mathematics;
using Timer = System.Timers.Timer;
using UnityEngine.Windows;
using UnityEngine.SceneManagement;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;

public class BigDroneBehaviour : MonoBehaviour
{
    /// <summary>
    /// Start fills this from the object tagged Player when it is left unassigned, so the scene must
    /// contain one.
    /// </summary>
    public Transform player;
    public float moveSpeed = 4f;
    public GameObject projectile;
    public float projectileSpeed = 100f;
    public float firingRange = 100f;
    public float safeDistance = 10f;
    public float firingRate = 1f;
    public Vector3 projectileOffset = new Vector3(0f, 0.5f, 0f);
    /// <summary>
    /// Time.time of the first shot of the next burst; the inspector value sets the delay before the
    /// first burst, and after that it is moved eight seconds past each first shot.
    /// </summary>
    public float nextFireTime = 4.5f;
    public float rayCount = 6f;
    public float rayAngle = 30f;
    public float rayDistance = 40f;
    public float awakenDistance = 100f;
    private float distance;
    /// <summary>
    /// Latches true once the player comes within awakenDistance and is never cleared, so the drone
    /// keeps chasing after the player moves away.
    /// </summary>
    private bool awake;
    public float maxDistanceFromPlayer = 100f;
    public float decelerationDistance = 100f;
    public float spawnHeight = 1f;
    private Rigidbody rb;
    /// <summary>
    /// Offset added to the heading toward the player; it starts at zero.
    /// </summary>
    private Vector3 avoidanceVector = Vector3.zero;
    /// <summary>
    /// Muzzle point for projectiles and the gizmo line; it is only updated while awake.
    /// </summary>
    private Vector3 startPosition;
    /// <summary>
    /// Times of the second to sixth shots in a burst, 0.2 s apart; Start offsets them from
    /// nextFireTime, so with 4.5 they are 4.7, 4.9, 5.1, 5.3 and 5.5.
    /// </summary>
    private float nextFireTime2;
    private float nextFireTime3;
    private float nextFireTime4;
    private float nextFireTime5;
    private float nextFireTime6;

    private void Start()
    {
        nextFireTime2 = nextFireTime + 0.2f;
        nextFireTime3 = nextFireTime + 0.4f;
        nextFireTime4 = nextFireTime + 0.6f;
        nextFireTime5 = nextFireTime + 0.8f;
        nextFireTime6 = nextFireTime + 1f;
        rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        // The drone is kinematic while dormant so physics does not move it; Update clears this on
        // waking.
        rb.isKinematic = !awake;
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    private void Update()
    {
        distance = Vector3.Distance(transform.position, player.position);
        if (distance < awakenDistance)
        {
            awake = true;
            rb.isKinematic = false;
        }
        else if (!awake)
        {
            // Cancels any velocity on a dormant drone each frame.
            rb.velocity = Vector3.zero;
        }

        if (awake) {
            // The offset is in local space and is taken before MoveTowardsPlayer calls LookAt, so
            // it uses the previous frame's facing.
            startPosition = transform.position + transform.TransformDirection(projectileOffset);
            MoveTowardsPlayer();
            TryToFireProjectile();
        }

        // Checked even while dormant; when awake and beyond both maxDistanceFromPlayer and
        // decelerationDistance, this adds to the full-speed push from MoveTowardsPlayer, so with
        // moveSpeed 4 velocity grows by 4 + 8 = 12 units per second per second toward the player.
        if (distance > maxDistanceFromPlayer)
        {
            RushBackToPlayer();
        }
    }


    private void MoveTowardsPlayer()
    {
        Vector3 moveDirection = (player.position - transform.position + avoidanceVector).normalized;

        // At exactly safeDistance neither branch runs, so the drone coasts on its current
        // velocity.
        if (distance > safeDistance)
        {
            // slow down as it moves in towards the player
            float adjustedMoveSpeed = moveSpeed;
            if (distance < decelerationDistance)
            {
                // Example: at distance 50 with decelerationDistance 100 and moveSpeed 4, the speed
                // gain drops to 2; it reaches zero only at the player.
                adjustedMoveSpeed *= distance / decelerationDistance;
            }
            // VelocityChange ignores mass, and scaling by Time.deltaTime makes the velocity added
            // per second independent of frame rate; speed keeps building until the drone reaches
            // safeDistance.
            rb.AddForce(moveDirection * adjustedMoveSpeed * Time.deltaTime, ForceMode.VelocityChange);
        }
        else if (distance < safeDistance)
        {
            // Direct line away from the player, ignoring avoidanceVector.
            Vector3 retreatDirection = (transform.position - player.position).normalized;
            rb.AddForce(retreatDirection * moveSpeed * Time.deltaTime, ForceMode.VelocityChange);
        }
        transform.LookAt(player.position);
    }

    // when the player is too far, this makes it come back quicker
    private void RushBackToPlayer()
    {
        Vector3 rushDirection = (player.position - transform.position).normalized;
        // Twice moveSpeed straight toward the player, with no deceleration.
        rb.AddForce(rushDirection * moveSpeed * 2f * Time.deltaTime, ForceMode.VelocityChange);
        transform.LookAt(player.position);
    }

    private void TryToFireProjectile()
    {
        // Each burst is timed from its first shot, so after a long pause the drone fires one
        // burst, not every overdue shot.
        if (distance <= firingRange && Time.time > nextFireTime)
        {
            Debug.Log("Fired");
            FireProjectile();
            // Example: a first shot at 4.51 moves the next first shot to 12.51 and the rest to
            // 4.71 through 5.51, so they follow in later frames as each time passes.
            nextFireTime = Time.time + 8f;
            nextFireTime2 = Time.time + 0.2f;
            nextFireTime3 = Time.time + 0.4f;
            nextFireTime4 = Time.time + 0.6f;
            nextFireTime5 = Time.time + 0.8f;
            nextFireTime6 = Time.time + 1f;
        }
        if (distance <= firingRange && Time.time > nextFireTime2)
        {
            Debug.Log("Fired2");
            FireProjectile();
            // Pushes this shot past the coming burst; the next first shot overwrites it with a
            // fresh offset anyway.
            nextFireTime2 += 8f;
        }
        if (distance <= firingRange && Time.time > nextFireTime3)
        {
            Debug.Log("Fired3");
            FireProjectile();
            nextFireTime3 += 8f;
        }
        if (distance <= firingRange && Time.time > nextFireTime4)
        {
            Debug.Log("Fired4");
            FireProjectile();
            nextFireTime4 += 8f;
        }
        if (distance <= firingRange && Time.time > nextFireTime5)
        {
            Debug.Log("Fired5");
            FireProjectile();
            nextFireTime5 += 8f;
        }
        if (distance <= firingRange && Time.time > nextFireTime6)
        {
            Debug.Log("Fired6");
            FireProjectile();
            nextFireTime6 += 8f;
        }
    }

    private void FireProjectile()
    {
        // The projectile prefab needs a Rigidbody; it spawns at the muzzle with no rotation.
        Rigidbody projectileRigidbody = Instantiate(projectile, startPosition, Quaternion.identity).GetComponent<Rigidbody>();
        // Aimed from the drone's centre rather than the muzzle, so the shot runs parallel to the
        // centre-to-player line.
        Vector3 shootDirection = (player.position - transform.position).normalized;
        // Velocity is set directly at projectileSpeed, with no SetDirection call.
        projectileRigidbody.velocity = shootDirection * projectileSpeed;
        
    }

    /// <summary>
    /// Destroys the whole drone object, not just this component.
    /// </summary>
    public void OnDeath()
    {
        Debug.Log("ded");
        Destroy(gameObject);
    }

    private void OnDrawGizmos()
    {
        if (player != null)
        {
            Gizmos.color = Color.red;
            // Editor-only line from the muzzle to the player; startPosition stays at the origin
            // until the drone first wakes.
            Gizmos.DrawLine(startPosition, player.position);
        }
    }
}
