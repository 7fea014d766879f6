/*
 * Moves a Rigidbody player. Update raycasts for ground and reads keys for an airborne ground slam,
 * a dash and a jump. It also swaps collider friction while grappled in the air and eases capsule
 * height and camera toward crouch or stand. FixedUpdate feeds the Horizontal and Vertical axes to
 * ProcessMove, which sets or blends velocity and then has CapSpeed pull speed above 25 back down.
 * grappleGun must be assigned, as Update reads it each frame.
 */
using UnityEngine;

public class PlayerMotor : MonoBehaviour
{
    private Rigidbody rb;
    private CapsuleCollider col;

    public bool isGrounded;
    public GrappleGun grappleGun;
    private bool isDashing = false;
    private float dashEndTime;
    private Vector3 dashDirection;
    /// <summary>
    /// A dash sets velocity to 40 for 0.3 s, about 12 units of travel, before EndDash keeps 20
    /// percent of it.
    /// </summary>
    private float dashSpeed = 40f;
    private float dashDuration = 0.3f;
    public LayerMask groundLayer;
    public LayerMask newground;
    public float speed = 5f;
    public float crouchSpeed = 3f; 
    public float jumpForce = 5f;
    public bool isCrouching = false;
    public float crouchedHeight = 1f;    
    private float originalHeight;         
    private float targetHeight;           
    private float transitionSpeed = 5f;
    private Vector3 targetCenter;
    public Transform cameraTransform;    
    public Transform addedCapsuleTransform; 
    public float standingCameraHeight = 2f;
    public float crouchedCameraHeight = 1f; 
    /// <summary>
    /// Cleared by Jump and restored 0.3 s later by JumpDelay, so only one jump impulse lands in
    /// that window.
    /// </summary>
    public bool jumpDelay = true;
    public bool hadGrappledNoGround = false;
    /// <summary>
    /// Above targetSpeed, CapSpeed opens a 3 s window and blends the speed down to targetSpeed over
    /// its first second.
    /// </summary>
    private bool isSpeedCapped = false;
    private float speedCapEndTime;
    private float speedCapDuration = 3f;    
    private float speedCapLerpDuration = 1f; 
    private float targetSpeed = 25f;
    private bool dashNoGround = false;
    private bool isGroundSlamming = false;
    private float groundSlamSpeed = 50f;
    private float bounceForce = 8f; 
    public LayerMask bigObject;
    public PhysicMaterial normalFriction;
    public PhysicMaterial noFriction;



    void Start()
    {
        if (grappleGun == null)
        {
            Debug.LogError("GrappleGun component not found on the GameObject or its children");
        }

        if (cameraTransform == null)
        {
            cameraTransform = Camera.main.transform; // Assuming the main camera is used
        }

        rb = GetComponent<Rigidbody>(); // Initialize Rigidbody
        col = GetComponent<CapsuleCollider>(); // Initialize col Collider
        originalHeight = col.height; // Store original height
        targetHeight = originalHeight;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        CheckGroundStatus();

        if (Input.GetKeyDown(KeyCode.LeftControl) && !isGrounded && !isGroundSlamming && !grappleGun.isGrappled)
        {
            StartGroundSlam();
        }

        // Shift here dashes even mid-dash; StartDash ends the slam, so the next check may run
        // StartDash again this frame.
        if (isGroundSlamming && Input.GetKeyDown(KeyCode.LeftShift))
        {
            StartDash();
        }

        if (Input.GetKeyDown(KeyCode.LeftShift) && !isDashing)
        {
            StartDash();
        }

        if (isDashing && Time.time >= dashEndTime)
        {
            EndDash();
        }

        // && binds tighter than ||, so this reads grappled and (airborne or dashNoGround);
        // friction is swapped back every frame the condition fails.
        if (grappleGun.isGrappled && !isGrounded || grappleGun.isGrappled && dashNoGround)
        {
            hadGrappledNoGround = true;
            dashNoGround = false;
            col.material = noFriction;
        }
        else
        {
            col.material = normalFriction;
        }

        if (Input.GetKeyDown(KeyCode.Space) && isGrounded && !grappleGun.isGrappled)
        {
            Jump();
        }

        // The collider eases toward targetHeight and stops once within 0.01; camera height moves
        // only during this easing.
        if (Mathf.Abs(col.height - targetHeight) > 0.01f)
        {
            col.height = Mathf.Lerp(col.height, targetHeight, Time.deltaTime * transitionSpeed);
            // The center works out to height/2, keeping the bottom at local y 0: originalHeight 2,
            // height 1 gives 1 - 0.5 = 0.5.
            col.center = new Vector3 (col.center.x, (originalHeight / 2) - (originalHeight - col.height) /2 , col.center.z);
            cameraTransform.localPosition = new Vector3(
                cameraTransform.localPosition.x,
                Mathf.Lerp(cameraTransform.localPosition.y, isCrouching ? crouchedCameraHeight : standingCameraHeight, Time.deltaTime * transitionSpeed),
                cameraTransform.localPosition.z
            );
        }
    }

    void FixedUpdate()
    {

        Vector2 movementInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        ProcessMove(movementInput);

    }

    public void ProcessMove(Vector2 input)
    {
        // Input drives velocity unless the player is grappled after leaving the ground; with no
        // grappleGun it always runs.
        if (grappleGun == null || !grappleGun.isGrappled || !hadGrappledNoGround )
        {
            // Normalizing makes any nonzero input move at full speed and keeps diagonals from
            // being faster; zero input stays zero.
            Vector3 moveDirection = transform.TransformDirection(new Vector3(input.x, 0, input.y)).normalized;
            float currentSpeed = isCrouching ? crouchSpeed : speed;
            Vector3 targetVelocity = moveDirection * currentSpeed;
            if (isGrounded)
            {
                // On ground, horizontal velocity is set outright while vertical velocity is kept
                // for gravity and jumps.
                rb.velocity = new Vector3(targetVelocity.x, rb.velocity.y, targetVelocity.z);
            }
            else if (!hadGrappledNoGround)
            {
                float airControlMultiplier = 1.5f;
                Vector3 airTargetVelocity = new Vector3(targetVelocity.x * airControlMultiplier, rb.velocity.y, targetVelocity.z * airControlMultiplier);
                // fixedDeltaTime × 5 is 0.1 at a 0.02 s step, moving velocity 10 percent toward
                // the target per step.
                rb.velocity = Vector3.Lerp(rb.velocity, airTargetVelocity, Time.fixedDeltaTime * 5f);
            }
            else if (dashNoGround)
            {
                float airControlMultiplier = 0.9f;
                Vector3 airTargetVelocity = new Vector3(targetVelocity.x * airControlMultiplier, rb.velocity.y, targetVelocity.z * airControlMultiplier);
                rb.velocity = Vector3.Lerp(rb.velocity, airTargetVelocity, Time.fixedDeltaTime * 5f);
            }
            else
            {
                rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, rb.velocity.z);
            }
            CapSpeed();
        }
        
    }


    public void CapSpeed()
    {
        float currentSpeed = rb.velocity.magnitude;

        if (currentSpeed > targetSpeed)
        {
            if (!isSpeedCapped)
            {
                isSpeedCapped = true;
                speedCapEndTime = Time.time + speedCapDuration;
            }

            // t ramps from 0 to 1 over the window's first second: at 0.5 s, speed 35 becomes 30;
            // after 3 s the window resets.
            float t = Time.time > speedCapEndTime ? 1 : (Time.time - (speedCapEndTime - speedCapDuration)) / speedCapLerpDuration;
            t = Mathf.Clamp01(t);

            float lerpedSpeed = Mathf.Lerp(currentSpeed, targetSpeed, t);

            rb.velocity = rb.velocity.normalized * lerpedSpeed;

            if (Time.time >= speedCapEndTime)
            {
                isSpeedCapped = false;
            }
        }
        else
        {
            isSpeedCapped = false; // Reset if below target speed
        }
    }



    public void Jump()
    {
        if (isGrounded && jumpDelay)
        {
            Debug.Log("Jumped");
            rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            jumpDelay = false;

            Invoke("JumpDelay", 0.3f);

            if (isCrouching)
            {
                ToggleCrouch();
            }
        }
    }

    public void CheckGroundStatus()
    {
        // The ray starts one radius above the transform and reaches half the collider height plus
        // 0.9 down; any mask hit counts.
        Vector3 rayOrigin = transform.position + Vector3.up * col.radius;
        float rayDistance = col.bounds.extents.y + 0.9f; 
        Debug.DrawRay(rayOrigin, -Vector3.up * rayDistance, Color.red);

        RaycastHit hit;
        if (Physics.Raycast(rayOrigin, -Vector3.up, out hit, rayDistance, groundLayer)
        || Physics.Raycast(rayOrigin, -Vector3.up, out hit, rayDistance, newground) 
        || Physics.Raycast(rayOrigin, -Vector3.up, out hit, rayDistance, bigObject))
        {
            // Landing clears both air-control flags, returning ProcessMove to its ground and
            // normal air branches.
            dashNoGround = false;
            //is Grounded
            hadGrappledNoGround = false;
            isGrounded = true; 
        }
        else
        {
            isGrounded = false; 
        }
    }

    public void JumpDelay()
    {
        jumpDelay = true;
    }

    public void ToggleCrouch()
    {
        isCrouching = !isCrouching;
        targetHeight = isCrouching ? crouchedHeight : originalHeight;
        float heightDifference = (originalHeight - crouchedHeight) / 2f;
        targetCenter = new Vector3(col.center.x, (originalHeight / 2) - heightDifference, col.center.z);
    }

    private void StartDash()
    {
        if (isGroundSlamming)
        {
            isGroundSlamming = false;
        }


        if (grappleGun.isGrappled)
        {
            grappleGun.StopGrapple();
        }

        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        Vector3 inputDirection = new Vector3(horizontal, 0, vertical);

        // Below 0.1 of input the dash follows the camera's flattened forward; otherwise input is
        // turned into camera space and flattened.
        if (inputDirection.magnitude < 0.1)
        {
            dashDirection = new Vector3(cameraTransform.forward.x, 0, cameraTransform.forward.z).normalized;
        }
        else
        {
            dashDirection = cameraTransform.TransformDirection(inputDirection);
            dashDirection.y = 0;  // Keep the dash horizontal
            dashDirection = dashDirection.normalized;
        }

        rb.velocity = dashDirection * dashSpeed;
        isDashing = true;
        dashEndTime = Time.time + dashDuration;
    }

    private void EndDash()
    {
        isDashing = false;
        rb.velocity *= 0.2f;
        if (isGrounded)
        {
            dashNoGround = false;
        }
        else
        {
            // Marks an airborne end; while grappled this also selects the no-friction material in
            // Update.
            dashNoGround = true;
        }
    }

    private void StartGroundSlam()
    {
        isGroundSlamming = true;
        // Horizontal motion is zeroed and the player drops at 50 until OnCollisionEnter ends the
        // slam.
        rb.velocity = new Vector3(0,-groundSlamSpeed,0);
        


    }

    void OnCollisionEnter(Collision collision)
    {
        // Hitting the layer named Ground ends the slam with an upward impulse of 8 added to the
        // post-impact velocity.
        if (isGroundSlamming && collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            isGroundSlamming = false;

            rb.AddForce(Vector3.up * bounceForce, ForceMode.Impulse);
        }
        // Landing on the other ground layers ends the slam without a bounce.
        else if (isGroundSlamming && ((groundLayer | newground | bigObject) & (1 << collision.gameObject.layer)) != 0)
        {
            isGroundSlamming = false;
        }
    }
}
