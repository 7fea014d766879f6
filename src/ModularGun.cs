/*
 * Turns left-mouse input into OnGunShoot events, throttled by a countdown that Update lowers by
 * frame time. Automatic weapons fire while the button is held, others once per press.
 */
using UnityEngine;
using UnityEngine.Events;

public class ModularGun : MonoBehaviour
{
    public UnityEvent OnGunShoot;
    public UnityEvent OnReload;

    public float FireCooldown;
    public bool Automatic;
    public float ReloadSpeed;

    private float currentCooldown;

    private void Start()
    {
        currentCooldown = 0;
    }

    private void Update()
    {
        if(currentCooldown > 0)
        {
            currentCooldown -= Time.deltaTime;
        }

        if(Automatic && Input.GetMouseButton(0) && currentCooldown <= 0)
        {
            Shoot();
        }
        else if (!Automatic && Input.GetMouseButtonDown(0) && currentCooldown <= 0)
        {
            Shoot();
        }
    }

    private void Shoot()
    {
        OnGunShoot?.Invoke();
        // This is set after the invoke, so a FireCooldown of 0.3 blocks the next shot until about
        // 0.3 seconds of frames have passed.
        currentCooldown = FireCooldown;
    }
    
    public void Reload()
    {

        OnReload?.Invoke();
    }
}
