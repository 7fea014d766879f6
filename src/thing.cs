using UnityEngine;

public class thing : interactable
{
 /// <summary>
 /// Interacting only logs this object's name.
 /// </summary>
 protected override void Interact()
  {
        Debug.Log("Interacted With" + gameObject.name);
  }    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
