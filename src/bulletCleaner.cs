/*
 * Destroys the referenced projectile once it is more than endPoint units, 40 by default, from
 * where it stood when this component started.
 */
using UnityEngine;

public class bulletCleaner : MonoBehaviour
{
    private Vector3 startingPoint;
    public float endPoint = 40f;
    public Transform projectile;
    public GameObject bullet;

    void Start()
    {
        startingPoint = projectile.position;
    }


    void Update()
    {
        if (Vector3.Distance(projectile.position, startingPoint) > endPoint)
        {
            Destroy(projectile.gameObject);
        }
    }
}
