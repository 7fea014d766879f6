/*
 * A player projectile flies at a fixed speed, removes itself after travelling its range, and on
 * impact damages any Entity it hits before checking the hit object's layer against five masks.
 * SetDirection must be called after spawning, since it sets the velocity and records the start
 * point that Update measures range from.
 */
using UnityEngine;
using UnityEngine.VFX;
using UnityEngine.UIElements;
using UnityEngine.InputSystem;
using UnityEngine.XR;

public class Bullet : MonoBehaviour
{
    float speed;
    float range;
    float damage;
    Vector3 startPosition;
    public LayerMask newGround, bigEnemy, smallEnemy, bigObject, groundLayer;

    public void SetDirection(Vector3 direction, float range, float damage)
    {
        // Speed is always 100 here; the caller controls only direction, range and damage.
        speed = 100;
        this.range = range;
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
        // Damage is applied before any layer check, so a hit on an Entity counts even if the
        // bullet survives it.
        if (collision.gameObject.TryGetComponent(out Entity entity))
        {
            entity.Health -= damage;
        }
        // Layer test: an object on layer 8 gives 1 << 8 = 256, and a mask that includes that layer
        // has bit 256 set, so the AND is non-zero.
        if ((newGround.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
        if ((bigEnemy.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
        if ((smallEnemy.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
        if ((bigObject.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
        if ((groundLayer.value & (1 << collision.gameObject.layer)) > 0)
        {
            Destroy(gameObject);
        }
    }
}
