/*
 * Each frame, casts a ray from the player's camera out to distance, 3 units by default, against
 * the mask layers. It logs the promptMessage of any interactable on the hit collider. Start takes
 * the camera from the PlayerLook component.
 */
using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    private Camera cam;
   
    [SerializeField]
    private float distance = 3f;
    [SerializeField]
    private LayerMask mask;
    

    void Start()
    {
        cam = GetComponent<PlayerLook>().cam;
    }

    // Update is called once per frame
    void Update()
    {
        Ray ray = new Ray(cam.transform.position, cam.transform.forward);
        Debug.DrawRay(ray.origin, ray.direction * distance);
        RaycastHit hitInfo;
        if(Physics.Raycast(ray, out hitInfo, distance, mask))
        {
            if (hitInfo.collider.GetComponent<interactable>() != null)
            {
                Debug.Log(hitInfo.collider.GetComponent<interactable>().promptMessage);
            }
        }
    }
}
