/*
 * Gives an object health that starts at StartingHealth; any assignment that brings health to zero
 * or below destroys the object.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    [SerializeField] private float StartingHealth;
    private float health;

    public float Health
    {
        get => health;
        set
        {
            health = value;
            Debug.Log(health);

            if (health <= 0)
            {
                Debug.Log("??");
                Destroy(this.gameObject);
            }
        }
    }


    private void Start()
    {
        // This writes the field directly and skips the setter, so a StartingHealth of zero leaves
        // the object alive until the next hit.
        health = StartingHealth;
    }

}
