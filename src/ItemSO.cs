/*
 * Asset holding one weapon's stats, creatable from the asset menu; DefaultGunValues overwrites
 * them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "item", menuName = "Scriptable Object/Item")]
public class ItemSO : ScriptableObject
{
    [Header("Properties")]
        
    public float cooldown;
    public int BulletRange;
    public int Ammo;
    public int MaxAmmo;
    public int reloadSpeed;
    public int Damage;
    public itemType item_type;
    public Sprite item_sprite;
}
