using UnityEngine;

/// <summary>
/// Right mouse starts and releases a spring-joint grapple on the player; R reels in, and small
/// enemies are yanked toward the player instead of being swung to.
/// </summary>
public class GrappleGun : MonoBehaviour
{
  

    private LineRenderer lr;
    private Vector3 grapplePoint;
    private float maxDistance = 100f;
    public LayerMask whatIsGrappleable;
    public Transform GunTip, camera, player;
    public float maxDampener = 7f, minDampener = 0.7f;
    private SpringJoint joint;
    public bool isGrappled;
    private Vector3 lastVelocity;
    public rotateGun rotateGun;
    public float distance;
    public bool setup;
    public LayerMask bigObject;
    public LayerMask BigEnemy;
    public LayerMask smallEnemy;

    
    private Transform hitTransform; // To store the hit object's transform
    
    // Small Enemy Pulling
    private bool isSmallEnemyGrappled;
    private Rigidbody smallEnemyRb;
    
    void Awake()
    {
        isGrappled = false;
        lr = GetComponent<LineRenderer>();
    }

    void Update()
    {
        // Runs before input each frame, so the damper follows the distance from the previous
        // frame's grapple point.
        DampAdj();
        
        // Starting Grapple
        if (Input.GetMouseButtonDown(1))
        {
            StartGrapple();
        }
        // Letting go of grapple button
        else if(Input.GetMouseButtonUp(1)) 
        {
            // Cached before StopGrapple, which clears both fields, so the enemy can still get its
            // release boost afterwards.
            bool wasSmallEnemyGrappled = isSmallEnemyGrappled;
            Rigidbody releasedEnemyRb = smallEnemyRb;
            StopGrapple();
            // Must run before isGrappled is cleared, because ApplyReleaseForce does nothing when
            // isGrappled is false.
            ApplyReleaseForce();
            isGrappled = false;
            
            // Release force for small enemy
            if (wasSmallEnemyGrappled && releasedEnemyRb != null)
            {
                ApplyEnemyReleaseForce(releasedEnemyRb);
                isSmallEnemyGrappled = false;
            }
        }
        
        // Each frame R is held shrinks maxDistance by 25%, so reeling speed depends on frame rate:
        // ten held frames leave about 5.6% of the rope.
        if (isGrappled && Input.GetKey(KeyCode.R) && !isSmallEnemyGrappled)
        {
            ReelIn();
        }

        // Update the grapple point if the object is moving and attached to an object
        if (isGrappled && hitTransform != null && !isSmallEnemyGrappled)
        {
            UpdateGrapplePoint();
        }
    }

    void LateUpdate() {
        if (isGrappled) {
            // Stored so StopGrapple can restore this velocity and the release boost can use it
            // after the joint is gone.
            lastVelocity = player.GetComponent<Rigidbody>().velocity;
            DrawRope();
        }
    }
    
    void StartGrapple()
    {
        RaycastHit hitInfo;
        bool hitTarget = false;
        
        // Reset small enemy pulling state
        isSmallEnemyGrappled = false;
        // Cleared at every press so a previous small-enemy grab cannot leak into this grapple.
        smallEnemyRb = null;

        // Highlighted targets take priority; the raycasts are only accepted when the first thing
        // hit is that exact highlighted object.
        if (rotateGun.activeHighlight && rotateGun.lastHighlighted != null)
        {
            Vector3 directionToHighlight = rotateGun.lastHighlighted.transform.position - camera.position;

            // Test grappling to the highlighted objects on different layers individually
            if (Physics.Raycast(camera.position, directionToHighlight.normalized, out hitInfo, maxDistance, whatIsGrappleable | bigObject) && hitInfo.collider.gameObject == rotateGun.lastHighlighted.gameObject)
            {
                grapplePoint = hitInfo.point; // Original point
                hitTransform = hitInfo.collider.transform; // Store the object's transform
                hitTarget = true;
                Debug.Log("Grapple to highlighted object at: " + grapplePoint);
            }

            // Big enemies are tried only after grappleable and big-object layers fail, so a nearer
            // terrain hit wins.
            if (!hitTarget && Physics.Raycast(camera.position, directionToHighlight.normalized, out hitInfo, maxDistance, BigEnemy) && hitInfo.collider.gameObject == rotateGun.lastHighlighted.gameObject)
            {
                Debug.Log("BIG ENEMY HIT");
                GameObject hitEnemy = hitInfo.collider.gameObject;
                hitTransform = hitEnemy.transform; // Attach the grapple to the enemy's transform
                // Uses the enemy's pivot rather than the surface hit point, so the rope follows
                // the enemy as it moves.
                grapplePoint = hitTransform.position;
                hitTarget = true;
            }
            
            // Small Enemy Pull 
            if (!hitTarget && Physics.Raycast(camera.position, directionToHighlight.normalized, out hitInfo, maxDistance, smallEnemy) && hitInfo.collider.gameObject == rotateGun.lastHighlighted.gameObject)
            {
                Debug.Log("SMALL ENEMY HIT");
                GameObject smallEnemy = hitInfo.collider.gameObject;
                hitTransform = smallEnemy.transform;
                grapplePoint = hitTransform.position;
                hitTarget = true;
                PullSmallEnemy(smallEnemy);
                // Returns before SetupGrapple, so no joint is created and isGrappled stays false;
                // only the enemy moves.
                return;
            }
        }

        // If not directly targeting a highlighted object, fall back to cursor-based grappling
        if (!hitTarget && rotateGun.cursorOverObject)
        {
            // Reuses rotateGun's hit from its latest Update; when scripts run in a different
            // order, this can be one frame old.
            grapplePoint = rotateGun.cameraHit.point; // Cursor-based point
            hitTransform = null; // No specific object to attach to
            hitTarget = true;
            Debug.Log("Grapple to camera raycast object at: " + grapplePoint);
        }

        if (hitTarget)
        {
            SetupGrapple();
        }
        else
        {
            Debug.Log("No valid grapple target found");
        }
    }
    
    // Small Enemy Pulling
    void PullSmallEnemy(GameObject smallEnemy)
    {
        isSmallEnemyGrappled = true;
        smallEnemyRb = smallEnemy.GetComponent<Rigidbody>();
        
        if (smallEnemyRb != null)
        {
            // Calculate direction from enemy to player
            Vector3 pullDirection = player.position - smallEnemy.transform.position;
            // Set high velocity towards player for a strong pull
            smallEnemyRb.velocity = pullDirection.normalized * 50f;
        }
    }
    
    void UpdateGrapplePoint()
    {
        // Update grapple point based on the object's position
        if (!isSmallEnemyGrappled && hitTransform != null)
        {
            grapplePoint = hitTransform.position; // Update the grapple point to the object's current position
        }
        
    }

    /// <summary>
    /// Adds a new SpringJoint on each call; StopGrapple destroys it, so starting twice without
    /// release would leave an extra joint.
    /// </summary>
    void SetupGrapple() {
        joint = player.gameObject.AddComponent<SpringJoint>();
        joint.autoConfigureConnectedAnchor = false;
        // connectedAnchor is in world space because no connectedBody is set, so later grapplePoint
        // updates do not move the joint.
        joint.connectedAnchor = grapplePoint;

        float distanceFromPoint = Vector3.Distance(player.position, grapplePoint);

        // The rope starts at 80% of the current distance, so the player is pulled in a little on
        // attach: at 50 m, max 40 m and min 0.5 m.
        joint.maxDistance = distanceFromPoint * 0.8f;
        joint.minDistance = distanceFromPoint * 0.01f;

        joint.spring = 4.5f;
        joint.massScale = 4.5f;
        
        lr.positionCount = 2;
        isGrappled = true;
        setup = true;
    }
    
    // adjust the joint damper based on the distance to the grapple point
    void DampAdj()
    {
        if (setup)
        {
            float distToGrapplePoint = Vector3.Distance(GunTip.position, grapplePoint);

            // damper rises smoothly with the distance to the grapple point
            float Damp = 4f + 3 * (float) System.Math.Tanh(0.3f * (distToGrapplePoint - 10f));

            joint.damper = Damp; 
        }
    }
    
    void ReelIn()
    {
        // Reel the player in by decreasing the max distance of the joint
        if (joint != null)
        {
            joint.maxDistance *= 0.75f; // Decrease max distance gradually
        }
    }

    void DrawRope() {
        if (!joint) return;

        lr.SetPosition(0, GunTip.position);
        lr.SetPosition(1, grapplePoint);
    }

    public void StopGrapple() {
        lr.positionCount = 0;
        if (joint != null)
        {
            Rigidbody rb = player.GetComponent<Rigidbody>();

            if (rb != null)
            {
                // Restores the last frame's velocity so destroying the joint does not lose the
                // swing's momentum.
                rb.velocity = lastVelocity;
            }
        
            Destroy(joint);
            setup = false;
        }
        
        
        // Cleared even when no joint exists, which covers the small-enemy pull that never creates
        // one.
        isSmallEnemyGrappled = false;
        smallEnemyRb = null;
    }
    
    // Player boost after releasing
    void ApplyReleaseForce()
    {
        Rigidbody rb = player.GetComponent<Rigidbody>();
        
        if (rb != null && isGrappled)
        {
            // Apply a force in the direction of the last velocity
            Vector3 releaseDirection = lastVelocity.normalized;
            
            // Multiply the force magnitude to create exciting release boost
            float boostMagnitude = lastVelocity.magnitude * 0.75f;
            
            rb.AddForce(releaseDirection * boostMagnitude, ForceMode.VelocityChange);
        }
    }
    
    // Small Enemy Release Boost
    void ApplyEnemyReleaseForce(Rigidbody enemyRb)
    {
        if (enemyRb != null)
        {
            // Get the current velocity of the enemy
            Vector3 releaseDirection = enemyRb.velocity.normalized;
            
            // Apply boost to make the launch more exciting
            float boostMagnitude = enemyRb.velocity.magnitude * 1.5f;  // 150% of current velocity
            
            // Apply the boosted force
            enemyRb.AddForce(releaseDirection * boostMagnitude, ForceMode.VelocityChange);
        }
    }

    // For the small enemy
    public bool IsGrappling()
    {
        // False during a small-enemy pull, since no joint is made then.
        return joint != null;
    }

    // For the small enemy
    public Vector3 GetGrapplePoint()
    {
        return grapplePoint;
    }
   
}
