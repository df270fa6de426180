/*
 * Displays one inventory slot as an icon, a quantity label and a highlight toggled when the slot
 * is selected. slotID is the index Toolbar_UI uses for selection.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Slots_UI : MonoBehaviour
{
    public int slotID;
    public Inventory inventory;
    public Image itemIcon;
    public TextMeshProUGUI quantityText;
    [SerializeField] GameObject highlight;

    public void SetItem(Inventory.Slot slot)
    {
        // A null slot leaves whatever was shown before; clearing goes through SetEmpty.
        if (slot != null)
        {
            itemIcon.sprite = slot.icon;
            itemIcon.color = new Color(1f, 1f, 1f, 1f);
            quantityText.text = slot.count.ToString();
        }
    }

    public void SetEmpty()
    {
        itemIcon.sprite = null;
        // Alpha 0 hides the icon image without disabling it.
        itemIcon.color = new Color(1f, 1f, 1f, 0f);
        quantityText.text = "";
    }

    public void SetHighlight(bool isOn)
    {
        highlight.SetActive(isOn);
    }
}
