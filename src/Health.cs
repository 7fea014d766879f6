using UnityEngine;

public class Health : MonoBehaviour
{
    public int health = 1; //define n add as default.
    void Start()
    {
        // Overwrites any Inspector value, so health always starts at 1.
        health = 1; // "default" is actually just current health.
    }
}
