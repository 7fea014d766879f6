using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each frame, finds what the camera points at, highlights it with a swapped material and turns the
/// gun toward the aim or grapple point.
/// </summary>
public class rotateGun: MonoBehaviour
{
    public GrappleGun grappling;  // Reference to the grappling script
    public Camera mainCamera;     // Reference to the main camera for raycasting
    public Material highlightMaterial;  // The material to apply when highlighting
    public float detectionRadius = 10f; // Radius for detecting nearby objects within the grappleable layer
    public float maxHighlightDistance = 100f; // Maximum distance to highlight from the camera along the forward vector
    public float minHighlightDistance = 5f; // Minimum distance to highlight, to ensure it's not on the player
    public LayerMask whatIsGrappleable; // Assign the grappleable layer in the inspector
    public LayerMask bigObject;  
    public bool activeHighlight;
    public bool cursorOverObject; 
    public RaycastHit cameraHit;
    public float rayLength = 100f;
    
    public LayerMask BigEnemy;
    public LayerMask smallEnemy;

    private Quaternion desiredRotation;  // Desired rotation based on where the camera is looking
    private float rotationSpeed = 5f;  // Speed at which the gun rotates

    public Renderer lastHighlighted; // The renderer that is currently highlighted
    private Dictionary<Renderer, Material[]> originalMaterials = new Dictionary<Renderer, Material[]>(); // Original materials of the highlighted objects

    void Update()
    {
        // Continuously raycast forward on the camera's center
        CastRayFromCamera();

        // Check for any objects that should be highlighted if not in grapple mode
        if (!grappling.IsGrappling() && !cursorOverObject)
        {
            CheckForHighlights();
        }
        else if (grappling.IsGrappling())
        {
            ClearLastHighlight(); // Clear highlight if the player is grappling
        }

        // Check if we are grappling or moving to an object
        if (grappling.IsGrappling())
        {
            // Point the gun towards the grapple point
            desiredRotation = Quaternion.LookRotation(grappling.GetGrapplePoint() - transform.position);
        }
        else
        {
            // Point the gun where the camera is looking
            desiredRotation = Quaternion.LookRotation(mainCamera.transform.forward);
        }

        // Smoothly rotate the gun towards the desired rotation
        transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * rotationSpeed);
    }

    void CastRayFromCamera()
    {
        // Raycast forward from the center of the camera's viewport
        Vector3 rayOrigin = mainCamera.transform.position;
        Vector3 rayDirection = mainCamera.transform.forward;

        // Check for hits in grappleable and big object layers
        bool grappleHit = Physics.Raycast(rayOrigin, rayDirection, out RaycastHit hitInfo, rayLength, whatIsGrappleable | BigEnemy | smallEnemy);
        // A separate ray for big objects lets them be compared by distance with the other layers.
        bool bigObjectHit = Physics.Raycast(rayOrigin, rayDirection, out RaycastHit bigObjectHitInfo, rayLength, bigObject);

        // The nearer hit wins; when only one ray hits, that one is used.
        if (grappleHit && (hitInfo.distance < bigObjectHitInfo.distance || !bigObjectHit))
        {
            cursorOverObject = true;
            cameraHit = hitInfo;  // Store the raycast result
            CheckHitObject(cameraHit.collider);  // Apply highlight if hit object is new
        }
        else if (bigObjectHit)
        {
            cursorOverObject = true;
            cameraHit = bigObjectHitInfo;  // Prioritize the big object hit
            CheckHitObject(cameraHit.collider);  // Apply highlight if hit object is new
        }
        else
        {
            cursorOverObject = false;
            // If no object is hit, revert the highlight if the object is no longer in sight
            if (lastHighlighted != null)
            {
                // RevertMaterial clears lastHighlighted, so activeHighlight can stay true here
                // while nothing is highlighted.
                RevertMaterial(lastHighlighted);
            }
        }
    }
    
    void CheckForHighlights()
    {
        // Capsule end point, maxHighlightDistance along the camera's forward.
        Vector3 capsuleEnd = mainCamera.transform.position + mainCamera.transform.forward * maxHighlightDistance;

        // Collect the colliders in a capsule along the camera's forward direction up to maxHighlightDistance
        Collider[] hits = Physics.OverlapCapsule(
            mainCamera.transform.position,
            capsuleEnd,
            detectionRadius,
            whatIsGrappleable | BigEnemy | smallEnemy
        );

        Renderer closestRenderer = null;
        Vector3 targetPosition = Vector3.zero;
        // The winner is the collider whose closest point lies nearest the centre line of view, not
        // nearest the camera.
        float closestDistanceToRay = float.MaxValue;

        foreach (Collider hit in hits)
        {
            // Find the closest point on the collider to the camera's position
            Vector3 closestPoint = hit.ClosestPoint(mainCamera.transform.position);

            // Calculate the distance from the camera to the closest point
            float distanceToCenter = Vector3.Distance(mainCamera.transform.position, closestPoint);

            // Check if the object or part of the object is within minHighlightDistance and maxHighlightDistance range
            if (distanceToCenter >= minHighlightDistance && distanceToCenter <= maxHighlightDistance)
            {
                // Calculate the closest point on the camera's forward line (center of the screen)
                Vector3 pointOnForwardVector = mainCamera.transform.position + Vector3.Project(closestPoint - mainCamera.transform.position, mainCamera.transform.forward);

                // Calculate the distance from the hit object to the central forward vector
                float distanceToForwardVector = Vector3.Distance(closestPoint, pointOnForwardVector);

                if (distanceToForwardVector < closestDistanceToRay)
                {
                    closestDistanceToRay = distanceToForwardVector;
                    closestRenderer = hit.GetComponent<Renderer>();
                    targetPosition = pointOnForwardVector; // Point the gun along the forward vector
                }
            }
        }

        // Highlight the closest object found
        if (closestRenderer != null && closestRenderer != lastHighlighted)
        {
            ApplyMaterial(closestRenderer);
            activeHighlight = true;
            // This rotation is overwritten later in Update, so it has no lasting effect.
            desiredRotation = Quaternion.LookRotation(targetPosition - transform.position); // Rotate towards the point along the forward vector
        }
        else
        {
            activeHighlight = false;
            desiredRotation = Quaternion.LookRotation(mainCamera.transform.forward); // Default behavior
        }
    }

    void CheckHitObject(Collider collider)
    {
        Renderer hitRenderer = collider.GetComponent<Renderer>();

        // Highlight the object only if it's a new object being hit
        if (hitRenderer != null && hitRenderer != lastHighlighted)
        {
            ApplyMaterial(hitRenderer);
            activeHighlight = true;
        }
    }

    void ApplyMaterial(Renderer renderer)
    {
        // Clear the last highlighted object if any
        ClearLastHighlight();

        // Store the new hit renderer as the last highlighted object
        lastHighlighted = renderer;

        // Store the original materials only if not already stored
        if (!originalMaterials.ContainsKey(renderer))
        {
            // Stored before the swap; if the key already exists, the first saved set is kept so a
            // highlight is never saved as the original.
            originalMaterials[renderer] = renderer.sharedMaterials;
        }

        // Apply the highlight material to the new object
        renderer.materials = new Material[] { highlightMaterial };
    }

    // Revert the material of a specific renderer
    void RevertMaterial(Renderer renderer)
    {
        if (renderer != null && originalMaterials.ContainsKey(renderer))
        {
            renderer.materials = originalMaterials[renderer];  // Revert to original materials
            // Removed so the next highlight saves the materials fresh.
            originalMaterials.Remove(renderer);  // Remove from the dictionary after reverting
            lastHighlighted = null;  // Clear the reference
        }
    }

    void ClearLastHighlight()
    {
        if (lastHighlighted != null)
        {
            RevertMaterial(lastHighlighted);  // Revert the material of the object that was highlighted
            activeHighlight = false;
        }
    }
}
