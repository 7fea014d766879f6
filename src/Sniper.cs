/*
 * Prepares a sibling ModularGun as a semi-automatic weapon with the 3 second cooldown that slot 2
 * gets in DefaultGunValues. Shoot and reload events go to the DamageGun and DefaultGunValues
 * fetched in Awake, and DamageGun receives this prefab and muzzle.
 */
using UnityEngine;
using UnityEngine.Events;



public class Sniper : MonoBehaviour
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

        modularGun.FireCooldown = 3f;
        modularGun.Automatic = false;
        modularGun.ReloadSpeed = 3f;

        damageGun.BulletPrefab = BulletPrefab;
        damageGun.MuzzleTransform = MuzzleTransform;

    }
}
