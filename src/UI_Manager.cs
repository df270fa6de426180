using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws each inventory slot on screen from the inventory slot at its slotID.
/// </summary>
public class UI_Manager : MonoBehaviour
{
    public List<Slots_UI> slots;

    void Start()
    {
        // Draws once at the start, so the starting tools show.
        RefreshAll();
    }

    public void RefreshAll()
    {
        foreach (Slots_UI slotUI in slots)
        {
            Inventory.Slot slot = slotUI.inventory.slots[slotUI.slotID];
            if (slot.itemName != "")
            {
                slotUI.SetItem(slot);
            }
            else
            {
                slotUI.SetEmpty();
            }
        }
    }
}
