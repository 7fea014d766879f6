/*
 * Keeps five weapon slots, shows only the selected slot's scene object and runs a timed reload for
 * it. Start fills the ScriptableObject, name and slot lists in one order, maps item types to
 * objects and selects slot 0. Each Update, number keys switch slots, cancelling a running reload
 * first. The reload key starts ReloadCoroutine, which waits the gun's ReloadSpeed before calling
 * Reload. UtilityDisplay reads the selected slot and the reload flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInventory : MonoBehaviour
{
    [SerializeField] private KeyCode reloadKey = KeyCode.Q;
    /// <summary>
    /// Maps each item type to its weapon object in the scene; showing, reloading and gun values all
    /// look up the selected slot's object here.
    /// </summary>
    private Dictionary<itemType, GameObject> itemSetActive = new Dictionary<itemType, GameObject>();
    private Dictionary<itemType, GameObject> itemInstantiate = new Dictionary<itemType, GameObject>();

    public List<ItemSO> ItemSO_Ref = new List<ItemSO>();
    public List<string> Names = new List<string>();

    [Header("General")]
    public List<itemType> inventoryList;
    public int selectedItem;
    public float playerReach;
    public bool reload;
    public bool currentlyReloading;

    [Space(20)]
    [Header("Keys")]
    [SerializeField] private KeyCode throwItemKey;

    [Space(20)]
    [Header("Item gameobjects")]
    [SerializeField] private GameObject pistol;
    [SerializeField] private GameObject shotgun;
    [SerializeField] private GameObject sniper;
    [SerializeField] private GameObject rocketLauncher;
    [SerializeField] private GameObject lazerBeam;

    [Space(20)]
    [Header("Item prefabs")]
    [SerializeField] private GameObject pistol_prefab;
    [SerializeField] private GameObject shotgun_prefab;
    [SerializeField] private GameObject sniper_prefab;
    [SerializeField] private GameObject RocketLauncher_prefab;
    [SerializeField] private GameObject LazerBeam_prefab;

    [Space(20)]
    [Header("Item Scriptable Objects")]
    [SerializeField] private ItemSO pistol_SO;
    [SerializeField] private ItemSO shotgun_SO;
    [SerializeField] private ItemSO sniper_SO;
    [SerializeField] private ItemSO rocketLauncher_SO;
    [SerializeField] private ItemSO lazerBeam_SO;

    [Space(20)]
    [SerializeField] private Camera cam;
    private bool isReloading = false;
    /// <summary>
    /// Keyed by slot index, not item type; holds the last reload coroutine started for each slot so
    /// it can be stopped.
    /// </summary>
    private Dictionary<int, Coroutine> reloadCoroutines = new Dictionary<int, Coroutine>();
    /// <summary>
    /// Per-slot flag, set when ReloadCoroutine starts and cleared at its end or when a switch
    /// cancels it.
    /// </summary>
    private Dictionary<int, bool> reloadingStatus = new Dictionary<int, bool>();


    void Start()
    {
        // ItemSO_Ref and Names follow the same order as inventoryList below, so one slot index
        // picks the matching ScriptableObject, name and item type.
        ItemSO_Ref.Add(pistol_SO);
        ItemSO_Ref.Add(shotgun_SO);
        ItemSO_Ref.Add(sniper_SO);
        ItemSO_Ref.Add(rocketLauncher_SO);
        ItemSO_Ref.Add(lazerBeam_SO);

        Names.AddRange(new string[] { "Pistol", "Shotgun", "Sniper", "Rocket Launcher", "Lazerbeam" });

        itemSetActive[itemType.Pistol] = pistol;
        itemSetActive[itemType.Shotgun] = shotgun;
        itemSetActive[itemType.Sniper] = sniper;
        itemSetActive[itemType.RocketLauncher] = rocketLauncher;
        itemSetActive[itemType.LazerBeam] = lazerBeam;

        

        itemInstantiate[itemType.Pistol] = pistol_prefab;
        itemInstantiate[itemType.Shotgun] = shotgun_prefab;
        itemInstantiate[itemType.Sniper] = sniper_prefab;

        inventoryList.Add(itemType.Pistol);
        inventoryList.Add(itemType.Shotgun);
        inventoryList.Add(itemType.Sniper);
        inventoryList.Add(itemType.RocketLauncher);
        inventoryList.Add(itemType.LazerBeam);

        selectedItem = 0;
        UpdateSelectedItem();
        InitializeGunValues();
    }

    void Update()
    {
        HandleItemSelection();

        if (Input.GetKeyDown(reloadKey) && !isReloading)
        {
            ReloadSelectedItem();
        }
    }

    void HandleItemSelection()
    {
        for (int i = 0; i < inventoryList.Count; i++)
        {
            // KeyCode.Alpha1 + i maps key 1 to slot 0, key 2 to slot 1 and so on; the break makes
            // the lowest pressed key win.
            if (Input.GetKeyDown(KeyCode.Alpha1 + i)) 
            {
                // Any slot key cancels a running reload, even for the current slot, so that gun's
                // Reload is not called.
                if (currentlyReloading)
                {
                    StopCoroutine(reloadCoroutines[selectedItem]);
                    reloadingStatus[selectedItem] = false;
                    currentlyReloading = false;
                    isReloading = false; 
                }

                selectedItem = i;
                UpdateSelectedItem();
                InitializeGunValues();

                if (reloadingStatus.ContainsKey(selectedItem) && reloadingStatus[selectedItem])
                {
                    currentlyReloading = true;
                }
                else
                {
                    currentlyReloading = false;
                }

                break;
            }
        }
    }

    void UpdateSelectedItem()
    {
        DeactivateAllItems();

        if (itemSetActive.ContainsKey(inventoryList[selectedItem]))
        {
            itemSetActive[inventoryList[selectedItem]].SetActive(true);
        }
    }

    void DeactivateAllItems()
    {
        foreach (var item in itemSetActive.Values)
        {
            item.SetActive(false);
        }
    }

    void ReloadSelectedItem()
    {
        // Stopping the earlier coroutine for this slot keeps two reload timers from running for
        // one gun.
        if (reloadCoroutines.ContainsKey(selectedItem))
        {
            StopCoroutine(reloadCoroutines[selectedItem]);
        }

        reloadCoroutines[selectedItem] = StartCoroutine(ReloadCoroutine());
    }

    System.Collections.IEnumerator ReloadCoroutine()
    {
        isReloading = true;
        // selectedItem is read again after the wait; a slot switch during the wait stops this
        // coroutine first, so it still names the starting slot.
        reloadingStatus[selectedItem] = true;
        currentlyReloading = true;


        // Without a ModularGun, the flags are set and cleared in the same frame and nothing
        // reloads.
        if (itemSetActive[inventoryList[selectedItem]].TryGetComponent<ModularGun>(out ModularGun modularGun))
        {
            yield return new WaitForSeconds(modularGun.ReloadSpeed);
            modularGun.Reload();
        }

        isReloading = false;
        currentlyReloading = false;
        reloadingStatus[selectedItem] = false;
    }

    void InitializeGunValues()
    {
        // Runs with false whenever a slot becomes selected, at Start and on each switch.
        if (itemSetActive[inventoryList[selectedItem]].TryGetComponent<DefaultGunValues>(out DefaultGunValues gunValues))
        {
            gunValues.UpdateGunValues(false);
        }
    }
}
