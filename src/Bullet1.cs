/*
 * An enemy projectile finds the player's Health at start, flies in the direction and speed given
 * to SetDirection, disappears after 100 units, and lowers the health by one when it hits the
 * Player-tagged object. It is destroyed when the hit object is on any of four layer masks; other
 * hits leave it flying until it goes out of range. FlyingEnemyAI spawns it and calls SetDirection
 * right after Instantiate, before Start runs.
 */
using UnityEngine;
using UnityEngine.VFX;
using UnityEngine.UIElements;
using UnityEngine.InputSystem;
using UnityEngine.XR;
using UnityEngine.UI;
using TMPro;

public class Bullet1 : MonoBehaviour
{
    float speed;
    float range;
    float damage;
    Vector3 startPosition;
    public LayerMask newGround, bigObject, PlayerMask, nonGrappleable;
    public TextMeshProUGUI textMeshProUGUI;
    public Health playerHealth;

    public void Start()
    {
        // This lookup runs once per bullet, so each spawn searches the scene by tag.
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");

        if (playerObject != null)
        {
            playerHealth = playerObject.GetComponent<Health>();
            if (playerHealth != null)
            {
                Debug.Log("Player health component found.");
            }
        }
        else
        {
            Debug.LogError("Player not found. Make sure the player object has the 'Player' tag assigned.");
        }
    }

    public void SetDirection(Vector3 direction, float speed, float damage)
    {
        this.speed = speed;
        // Range is fixed at 100 units whatever the caller passes.
        range = 100;
        this.damage = damage;

        startPosition = transform.position;

        GetComponent<Rigidbody>().velocity = direction * speed;
    }

    private void Update()
    {
        if (Vector3.Distance(startPosition, transform.position) > range)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Subtracts one whatever damage was passed to SetDirection, and relies on playerHealth
            // found in Start.
            playerHealth.health--;
        }
        if ((newGround.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
        if ((PlayerMask.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
        if ((bigObject.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
        if ((nonGrappleable.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
    }
}
