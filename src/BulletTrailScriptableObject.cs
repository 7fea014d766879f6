/*
 * A component with empty Start and Update, so attaching it has no effect.
 */
using UnityEngine;

public class BulletTrailScriptableObject : MonoBehaviour
{

    void Start()
    {
        
    }


    void Update()
    {
        
    }
}
