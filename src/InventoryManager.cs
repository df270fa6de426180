using UnityEngine;

/// <summary>
/// The farm player's backpack and toolbar; the toolbar has one slot per toolbar key.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public Inventory backpack = new Inventory(27);
    public Inventory toolbar = new Inventory(9);

    public void Add(string inventoryName, Item item)
    {
        if (inventoryName == "Backpack")
        {
            backpack.Add(item);
        }
        else if (inventoryName == "Toolbar")
        {
            toolbar.Add(item);
        }
    }

    /// <summary>
    /// Empties every slot of both inventories that holds the item and returns how many items were in
    /// them.
    /// </summary>
    public int SellItem(Item item)
    {
        int sold = 0;
        foreach (Inventory inventory in new[] { backpack, toolbar })
        {
            foreach (Inventory.Slot slot in inventory.slots)
            {
                while (slot.itemName == item.data.itemName)
                {
                    slot.RemoveItem();
                    sold++;
                }
            }
        }
        return sold;
    }
}
