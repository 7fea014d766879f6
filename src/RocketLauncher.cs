/*
 * Configures a sibling ModularGun for single presses with a 2 second cooldown, the same value
 * DefaultGunValues gives slot 3. It connects the gun's shoot and reload events to the DamageGun
 * and DefaultGunValues cached in Awake, and supplies DamageGun with the prefab and muzzle.
 */
using UnityEngine;
using UnityEngine.Events;

public class RocketLauncher : MonoBehaviour
{
    private ModularGun modularGun;
    private DamageGun damageGun;
    private DefaultGunValues defaultGunValues;

    
    
    public GameObject BulletPrefab;
    public Transform MuzzleTransform;

    private void Awake()
    {
        modularGun = GetComponent<ModularGun>();
        damageGun = GetComponent<DamageGun>();
        defaultGunValues = GetComponent<DefaultGunValues>();
    }
       

    // Start is called before the first frame update
    void Start()
    {
        modularGun.OnGunShoot.AddListener(damageGun.Shoot);
        modularGun.OnReload.AddListener(defaultGunValues.Reload);

        modularGun.FireCooldown = 2f;
        modularGun.Automatic = false;
        modularGun.ReloadSpeed = 4f;

        damageGun.BulletPrefab = BulletPrefab;
        damageGun.MuzzleTransform = MuzzleTransform;

    }
}
