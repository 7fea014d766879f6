/*
 * Wires a sibling ModularGun's shoot and reload events to DamageGun and DefaultGunValues, makes it
 * automatic, and gives DamageGun this script's prefab and muzzle. Awake caches the components that
 * Start then uses.
 */
using UnityEngine;
using UnityEngine.Events;

public class LazerBeam : MonoBehaviour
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

        // Matches the cooldown that slot 4 gets in DefaultGunValues; holding the button fires at
        // most about 20 shots a second.
        modularGun.FireCooldown = 0.05f;
        modularGun.Automatic = true;
        modularGun.ReloadSpeed = 10f;

        damageGun.BulletPrefab = BulletPrefab;
        damageGun.MuzzleTransform = MuzzleTransform;

    }
}
