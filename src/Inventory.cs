using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed number of slots; adding an item stacks it onto the slot that already holds its name.
/// </summary>
[System.Serializable]
public class Inventory
{
    [System.Serializable]
    public class Slot
    {
        /// <summary>
        /// "" while the slot is empty.
        /// </summary>
        public string itemName = "";
        public int count;
        public Sprite icon;

        public void AddItem(Item item)
        {
            itemName = item.data.itemName;
            icon = item.data.icon;
            count++;
        }

        /// <summary>
        /// Taking out the last item empties the slot again.
        /// </summary>
        public void RemoveItem()
        {
            count--;
            if (count <= 0)
            {
                count = 0;
                itemName = "";
                icon = null;
            }
        }
    }

    public List<Slot> slots = new List<Slot>();
    public Slot selectedSlot;

    public Inventory(int numSlots)
    {
        for (int i = 0; i < numSlots; i++)
        {
            slots.Add(new Slot());
        }
    }

    public void SelectSlot(int index)
    {
        selectedSlot = slots[index];
    }

    /// <summary>
    /// Goes onto the slot holding the same item, else into the first empty slot; a full inventory
    /// takes nothing.
    /// </summary>
    public void Add(Item item)
    {
        Slot slot = slots.Find(s => s.itemName == item.data.itemName) ?? slots.Find(s => s.itemName == "");
        if (slot != null)
        {
            slot.AddItem(item);
        }
    }
}
