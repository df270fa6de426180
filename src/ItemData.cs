using UnityEngine;

/// <summary>
/// Stores data and information about an item in a scriptable object.
/// </summary>
[CreateAssetMenu(fileName = "Item Data", menuName = "Item Data", order = 50)]
public class ItemData : ScriptableObject
{
    /// <summary>
    /// The icon sprite to be displayed in the inventory.
    /// </summary>
    public Sprite icon;

    /// <summary>
    /// The name of the item.
    /// </summary>
    public string itemName = "Item Name";
}
