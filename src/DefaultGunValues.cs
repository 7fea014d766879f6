/*
 * Writes per-weapon stats into the ItemSO of the currently selected inventory slot, chosen by slot
 * index 0 to 4. A reload call only refills Ammo and returns early. Any other call resets cooldown,
 * ammo, range, max ammo, reload speed and damage together. DamageGun.Shoot reads Ammo, BulletRange
 * and Damage from an inventory slot in the same way, and decrements Ammo.
 */
using UnityEngine;

public class DefaultGunValues : MonoBehaviour
{

    public PlayerInventory PlayerInventory;
    
    public void UpdateGunValues(bool reload)
    {
        // Slot indices other than 0 to 4 match no case in either switch, so that item keeps its
        // current values.
        int value = PlayerInventory.selectedItem;
        ItemSO tempItem = PlayerInventory.ItemSO_Ref[value];


        // On the reload path, for example, slot 1 gets Ammo = 5, and the return keeps its
        // cooldown, range and damage unchanged.
        if (reload == true)
        {
            switch (value) {
                case 0:
                    tempItem.Ammo = 10;
                    break;
                case 1:
                    tempItem.Ammo = 5;
                    break;
                case 2:
                    tempItem.Ammo = 1;
                    break;
                case 3:
                    tempItem.Ammo = 2;
                    break;
                case 4:
                    tempItem.Ammo = 100;
                    break;
                default:
                    break;
            }
            return;
        }
        
    
        // set values of things like reload time, shoot cool down each time a new gun is selected.
        switch (value) {
            // Every case sets Ammo equal to MaxAmmo, so a newly selected weapon starts with a full
            // clip.
            case 0:
                //pistol
                tempItem.cooldown = 0.3f;
                tempItem.Ammo = 10;
                tempItem.BulletRange = 100;
                tempItem.MaxAmmo = 10;
                tempItem.reloadSpeed = 2;
                tempItem.Damage = 5;
                break;
            case 1:
                //shotgun
                tempItem.cooldown = 1.75f;
                tempItem.Ammo = 5;
                tempItem.BulletRange = 40;
                tempItem.MaxAmmo = 5;
                tempItem.reloadSpeed = 2;
                tempItem.Damage = 5;
                break;
            case 2:
                //sniper
                tempItem.cooldown = 3f;
                tempItem.Ammo = 5;
                tempItem.BulletRange = 100;
                tempItem.MaxAmmo = 5;
                tempItem.reloadSpeed = 3;
                tempItem.Damage = 70;
                break;
            case 3:
                //rocketlauncher
                tempItem.cooldown = 2f;
                tempItem.Ammo = 2;
                tempItem.BulletRange = 200;
                tempItem.MaxAmmo = 2;
                tempItem.reloadSpeed = 4;
                tempItem.Damage = 40;
                break;
            case 4:
                //lazerbeam
                tempItem.cooldown = 0.05f;
                tempItem.Ammo = 100;
                tempItem.BulletRange = 100;
                tempItem.MaxAmmo = 100;
                tempItem.reloadSpeed = 10;
                tempItem.Damage = 1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each weapon script hooks this to ModularGun.OnReload; it passes true so that only ammo is
    /// refilled.
    /// </summary>
    public void Reload()
    {
        UpdateGunValues(true);
    }
}
