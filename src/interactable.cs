/*
 * BaseInteract forwards to Interact, an overridable method that is empty by default.
 */
using UnityEngine;

public abstract class interactable : MonoBehaviour
{
    public string promptMessage;

    public void BaseInteract()
    {
        Interact();
    }

    protected virtual void Interact()
    {
        
    }
}
