/*
 * Each frame copies health and the selected slot, and loads the next scene in build order once
 * health is zero or less. It writes health, that slot's ammo and gun name to one text field and a
 * reloading notice to another.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;


public class UtilityDisplay : MonoBehaviour
{
    //Player Ammo & HP
    public int health;
    public int ammo = 10;
    public int maxAmmo = 10;

    public TextMeshProUGUI utilityText;
    public TextMeshProUGUI utilityText2;

    public int gunUp;
    public PlayerInventory PlayerInventory;
    public int InventorySelectedItem;
    public bool fixHealth;
    public Health Health;

    //Update The UI
    void Update(){
        health = Health.health;
        InventorySelectedItem = PlayerInventory.selectedItem;

        if( health <= 0){
            // Reload the scene or load the next level
             SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex+1));
        }

        // One slot index reads both ItemSO_Ref and Names, which PlayerInventory fills in the same
        // order.
        utilityText.text = $"HEALTH : {health} \nAMMO : {PlayerInventory.ItemSO_Ref[InventorySelectedItem].Ammo}" +
            $" \nEQUIPPED GUN: {PlayerInventory.Names[InventorySelectedItem]}";

        if(PlayerInventory.currentlyReloading)
        {
            utilityText2.text = "RELOADING";
        }
        else
        {
            utilityText2.text = "";
        }
    }
}
