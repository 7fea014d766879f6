/*
 * Makes a sibling ModularGun fire once per press with a 1.75 second cooldown, equal to slot 1 in
 * DefaultGunValues. Start subscribes the DamageGun and DefaultGunValues cached in Awake to the
 * shoot and reload events, and assigns the bullet prefab and muzzle.
 */
using UnityEngine;
using UnityEngine.Events;

public class Shotgun : MonoBehaviour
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

        modularGun.FireCooldown = 1.75f;
        modularGun.Automatic = false;
        modularGun.ReloadSpeed = 2f;

        damageGun.BulletPrefab = BulletPrefab;
        damageGun.MuzzleTransform = MuzzleTransform;

    }
}
