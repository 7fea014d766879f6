using UnityEngine;

/// <summary>
/// Links a scene object to its item data.
/// </summary>
public class Items : MonoBehaviour
{
    /// <summary>
    /// Shared asset, so changing its fields changes every object that references it.
    /// </summary>
    public ItemSO itemScriptableObject; // ScriptableObject representing the item

    
}
