using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Fires bullets for whichever inventory item is selected, reading range, damage and ammo from that
/// item's ItemSO.
/// </summary>
public class DamageGun: MonoBehaviour
{
    public Transform PlayerCamera;
    public PlayerInventory PlayerInventory;
    public GameObject BulletPrefab;
    public Transform MuzzleTransform; 
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("functional");
    }
    

    public void Shoot()
    {
        Debug.Log("Working1");
        // take value from item sceriptable objects value located in the players inventory
        int value = PlayerInventory.selectedItem;
        // The selected index is used both to look up the item and, below, to pick shotgun
        // behaviour, so slot order in ItemSO_Ref matters.
        ItemSO tempItem = PlayerInventory.ItemSO_Ref[value];

        // check if their are bullets left in the clip
        if (tempItem.Ammo <= 0)
        {
            // An empty clip fires nothing and leaves ammo untouched; this method never reloads.
            return;
        }
            // extra bullet code for shotgun
            Debug.Log("Heyyy");
            // Slot 1 is treated as the shotgun; moving the shotgun to another slot makes it fire
            // single bullets.
            if (value == 1)
            {
                // for casting 15 bullets at different angles
                int bulletsPerShotgunShot = 15;
                // Each pellet gets its own yaw in [-10, 10] degrees around world up, so the spread
                // is horizontal only.
                float spreadAngle = 10f;

                // All 15 pellets cost one round, since Ammo is decremented once after the branch.
                for (int i = 0; i < bulletsPerShotgunShot; i++)
                {
                    // Instantiate each bullet
                    GameObject newBullet = Instantiate(BulletPrefab, MuzzleTransform.position, MuzzleTransform.rotation);
                    Bullet newBulletScript = newBullet.GetComponent<Bullet>();

                    // Random direction
                    
                    Vector3 randomSpread = Quaternion.AngleAxis(Random.Range(-spreadAngle, spreadAngle), Vector3.up) * PlayerCamera.forward;

                    // Set bullet direction and properties
                    newBulletScript.SetDirection(randomSpread, tempItem.BulletRange, tempItem.Damage);
                }           
            }
            // this else is mainly for other guns that use 1 bullet
            else {
                GameObject BulletObject = Instantiate(BulletPrefab, MuzzleTransform.position, MuzzleTransform.rotation);
                Bullet bullet = BulletObject.GetComponent<Bullet>();
                bullet.SetDirection(PlayerCamera.forward, tempItem.BulletRange, tempItem.Damage);
            }
            // decrement ammo after the bullets have been fired
            tempItem.Ammo--;
    }

    
}
