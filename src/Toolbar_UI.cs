/*
 * Keeps the toolbar's selected slot in step with number keys 1–9 and clicks. Each selection moves
 * the highlight to one Slots_UI and passes the same index to the player's inventory toolbar
 * through GameManager. Start selects the first slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Toolbar_UI : MonoBehaviour
{
    [SerializeField] List<Slots_UI> toolbarSlots = new List<Slots_UI>();
    Slots_UI selectedSlot;

    private void Start()
    {
        SelectSlot(0);
    }

    private void Update()
    {
        CheckAlphaNumericKeys();
    }

    public void SelectSlot(Slots_UI slot)
    {
        // Clicks go through slotID, so each slot's slotID must equal its position in toolbarSlots.
        SelectSlot(slot.slotID);
    }

    public void SelectSlot(int index)
    {
        // Selection is ignored unless exactly nine slots are assigned, which also keeps indexes
        // 0–8 in range.
        if(toolbarSlots.Count == 9) // Number of toolbar slots
        {
            // selectedSlot is null only before the first selection, when there is no previous
            // highlight to clear.
            if (selectedSlot != null)
            {
                selectedSlot.SetHighlight(false);
            }
            selectedSlot = toolbarSlots[index];
            selectedSlot.SetHighlight(true);

            GameManager.instance.player.inventory.toolbar.SelectSlot(index);
        }
        
    }

    /// <summary>
    /// Alpha1 maps to index 0 and Alpha9 to index 8; if several keys go down in the same frame, the
    /// highest one wins because each check runs in turn.
    /// </summary>
    private void CheckAlphaNumericKeys()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SelectSlot(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SelectSlot(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SelectSlot(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            SelectSlot(3);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            SelectSlot(4);
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            SelectSlot(5);
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            SelectSlot(6);
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            SelectSlot(7);
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            SelectSlot(8);
        }
    }
}
