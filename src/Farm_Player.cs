/*
 * Handles the player's farming and trading. Pressing E reads the tile under the player. Depending
 * on its name and the selected toolbar item, it hoes the tile, plants seeds, waters a planted seed
 * or harvests a grown turnip, keeping FarmManager's day counts in step with the tile. ShopManager
 * calls the buy and sell methods with the day's prices, and these change money and the backpack.
 */
using UnityEngine;

public class Farm_Player : MonoBehaviour 
{
    /// <summary>
    /// Replaced in Awake by the InventoryManager on this same object.
    /// </summary>
    public InventoryManager inventory;
    private TileManager tileManager;
    private FarmManager farmManager;
    public Item turnip;
    public Item turnipSeeds;

    /// <summary>
    /// The amount of game currency this character has.
    /// </summary>
    public int money = 500;

    void Awake() 
    {
        inventory = GetComponent<InventoryManager>();
    }

    void Start()
    {
        tileManager = GameManager.instance.tileManager;
        farmManager = GameManager.instance.farmManager;
    }

    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && tileManager != null)
        {
            // Rounding down keeps negative positions in their own cell, so x = -0.5 maps to cell -1.
            Vector3Int position = new Vector3Int(Mathf.FloorToInt(transform.position.x), Mathf.FloorToInt(transform.position.y), 0);
            string tileName = tileManager.GetTileName(position);

            if (!string.IsNullOrWhiteSpace(tileName))
            {
                // Each branch returns after acting, so one press does one action. Planting resets
                // the count to 0 and only the bed adds to it, so watering needs one night after
                // planting. Watering resets the count again, so FarmManager grows the seed after
                // one more night at the earliest.
                if (tileName == "Interactable" && inventory.toolbar.selectedSlot.itemName == "Hoe")
                {
                    tileManager.SetInteracted(position);
                    farmManager.AddTile(position);
                    return;
                }
                if (tileName == "Summer_Plowed" && inventory.toolbar.selectedSlot.itemName == "Seeds")
                {
                    tileManager.SetPlanted(position);
                    inventory.toolbar.selectedSlot.RemoveItem();
                    farmManager.ResetDayWaited(position);
                    GameManager.instance.uiManager.RefreshAll();
                    return;
                }
                if (tileName == "seed_planted" && inventory.toolbar.selectedSlot.itemName == "Watering Can" && CheckDayWaited(position))
                {
                    tileManager.SetHalfGrown(position);
                    farmManager.ResetDayWaited(position);
                    return;
                }
                // Harvest works with an empty selected slot or one already holding turnips, and
                // puts the turnip into that slot.
                if (tileName == "seed_grown" &&
                    (inventory.toolbar.selectedSlot.itemName == "" 
                    || inventory.toolbar.selectedSlot.itemName == "Turnip"))
                {
                    tileManager.SetInteractable(position);
                    farmManager.RemoveTile(position);
                    inventory.toolbar.selectedSlot.AddItem(turnip);
                    GameManager.instance.uiManager.RefreshAll();
                    return;
                }
            }
            
        }
    }

    public void DropItem(Item item)
    {
        Vector2 spawnLocation = transform.position;
        // The item lands within 1.25 units of the player and is pushed by twice its offset, so
        // farther items fly harder; an offset of (0.5, 0) gives an impulse of (1, 0).
        Vector2 spawnOffset = Random.insideUnitCircle * 1.25f;

        Item droppedItem = Instantiate(item, spawnLocation + spawnOffset, Quaternion.identity);
        droppedItem.rb.AddForce(spawnOffset * 2f, ForceMode2D.Impulse);
    }

    public void DropItem(Item item, int numToDrop)
    {
        for (int i = 0; i < numToDrop; i++)
        {
            DropItem(item);
        }
    }

    private bool CheckDayWaited(Vector3Int position)
    {
        return farmManager.GetDaysWaited(position) > 0;
    }

    public int SellTurnips(int turnipPricing)
    {
        // SellItem returns how many turnips left the inventory; money grows by that count times
        // the price, so 4 sold at 15 add 60.
        int sold = inventory.SellItem(turnip);
        GameManager.instance.uiManager.RefreshAll();
        money += sold * turnipPricing;
        return sold;
    }

    public bool BuyTurnips(int turnipPricing, int buyCount)
    {
        int total = turnipPricing * buyCount;

        // When the total is out of reach, nothing is added or paid. For example, price 12 times 10
        // items costs 120, taking 500 down to 380.
        if (money >= total)
        {
            for (int i = 0; i < buyCount; i++)
            {
                inventory.backpack.Add(turnip);
            }
            money -= total;
            return true;
        }

        return false;
    }

    public bool BuySeeds(int seedPricing, int buyCount)
    {
        int total = seedPricing * buyCount;

        if (money >= total)
        {
            for (int i = 0; i < buyCount; i++)
            {
                inventory.backpack.Add(turnipSeeds);
            }
            money -= total;
            return true;
        }

        return false;
    }
}
