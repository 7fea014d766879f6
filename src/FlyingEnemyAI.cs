/*
 * Drives a smaller gravity-free flying enemy that wakes once the player is within 70 units, then
 * approaches at constant speed, backs off inside safeDistance and fires three-shot bursts of
 * Bullet1 projectiles. Update refreshes the shared distance field and sets the muzzle point, then
 * moves and fires. Movement adds velocity each frame through VelocityChange forces and ends by
 * facing the player. Three timestamps compared with Time.time schedule the shots.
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

public class FlyingEnemyAI : MonoBehaviour
{
    public Transform player;
    public float moveSpeed = 10f;
    public GameObject projectile;
    public float projectileSpeed = 40f;
    public float firingRange = 100f;
    public float safeDistance = 40f;
    public float firingRate = 2f;
    public Vector3 projectileOffset = new Vector3(0f, 0.5f, 0f);
    public float nextFireTime = 4f;
    public float rayCount = 6f;
    public float rayAngle = 30f;
    public float rayDistance = 40f;
    /// <summary>
    /// Private, so the wake radius is fixed at 70 and cannot be edited in the inspector.
    /// </summary>
    private float awakenDistance = 70f;
    /// <summary>
    /// Starts at 100 but is overwritten on the first Update before any use.
    /// </summary>
    private float distance = 100f;
    public float spawnHeight = 1f;
    private Rigidbody rb;
    private Vector3 avoidanceVector = Vector3.zero;
    /// <summary>
    /// Never reset to false once set.
    /// </summary>
    private bool awake = false;
    private Vector3 startPosition;
    private float nextFireTime2;
    private float nextFireTime3;

    private void Start()
    {
        // With nextFireTime 4, the burst is due at 4, 4.5 and 5 seconds.
        nextFireTime2 = nextFireTime + 0.5f;
        nextFireTime3 = nextFireTime + 1f;
        rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        // Dormant enemies are kinematic so physics leaves them still.
        rb.isKinematic = !awake;
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }
    private void Update()
    {
        distance = Vector3.Distance(transform.position, player.position);
        if (awakenDistance > distance)
        {
            awake = true;
            rb.isKinematic = false;
        }
        else if (!awake)
        {
            rb.velocity = Vector3.zero;
        }

        if (awake)
        {
            startPosition = transform.position + transform.TransformDirection(projectileOffset);
            MoveTowardsPlayer();
            TryToFireProjectile();
        }
    }


    private void MoveTowardsPlayer()
    {
        Vector3 moveDirection = (player.position - transform.position + avoidanceVector).normalized;

        if (distance > safeDistance)
        {
            // There is no deceleration here, so with moveSpeed 10 velocity grows by 10 units per
            // second per second until the enemy is inside safeDistance.
            rb.AddForce(moveDirection * moveSpeed * Time.deltaTime, ForceMode.VelocityChange);
        }
        else if (distance < safeDistance)
        {
            // Direct line away from the player, ignoring avoidanceVector.
            Vector3 retreatDirection = (transform.position - player.position).normalized;
            rb.AddForce(retreatDirection * moveSpeed * Time.deltaTime, ForceMode.VelocityChange);
        }
        transform.LookAt(player.position);
    }

    private void TryToFireProjectile()
    {
        // Distance is recomputed here rather than read from the distance field; nothing has moved
        // the transform since Update, so the two agree.
        if (Vector3.Distance(transform.position, player.position) <= firingRange && Time.time > nextFireTime)
        {
            Debug.Log("Fired");
            FireProjectile();
            // Each burst is timed from its first shot, so a drone woken late fires one burst, not
            // every overdue shot.
            nextFireTime = Time.time + 5f;
            // Example: a first shot at 4.01 sets the next first shot to 9.01 and the follow-ups to
            // 4.51 and 5.01.
            nextFireTime2 = Time.time + 0.5f;
            nextFireTime3 = Time.time + 1f;
        }
        if (Vector3.Distance(transform.position, player.position) <= firingRange && Time.time > nextFireTime2)
        {
            Debug.Log("Fired2");
            FireProjectile();
            // Moves this shot five seconds on; the next first shot resets it to half a second
            // after itself anyway.
            nextFireTime2 += 5f;
        }
        if (Vector3.Distance(transform.position, player.position) <= firingRange && Time.time > nextFireTime3)
        {
            Debug.Log("Fired3");
            FireProjectile();
            nextFireTime3 += 5f;
        }
    }

    private void FireProjectile()
    {
        // The prefab must carry Bullet1; otherwise this method gives the spawned object no
        // direction or velocity.
        Bullet1 newProjectile = Instantiate(projectile, startPosition, Quaternion.identity).GetComponent<Bullet1>();
        if (newProjectile != null)
            {
                Vector3 shootDirection = (player.position - transform.position).normalized;
                // The second argument is the speed, and damage is passed as 10.
                newProjectile.SetDirection(shootDirection, projectileSpeed, 10f);
            }
    }

    /// <summary>
    /// Destroys the whole enemy object.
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
            // Editor gizmo from the muzzle to the player; the muzzle stays at the origin until the
            // enemy wakes.
            Gizmos.DrawLine(startPosition, player.position);
        }
    }
}
