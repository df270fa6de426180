/*
 * Builds a lookup from item name to Item in Awake, from the inspector array.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public Item[] items;

    private Dictionary<string, Item> nameToItemDict = new Dictionary<string, Item>();

    protected void Awake()
    {
        foreach (var item in items)
        {
            AddItem(item);
        }
    }

    private void AddItem(Item item)
    {
        // The first item with a given name wins and later duplicates are skipped; GetItemByName
        // returns null for unknown names.
        if (!nameToItemDict.ContainsKey(item.data.itemName))
        {
            nameToItemDict.Add(item.data.itemName, item);
        }
    }

    public Item GetItemByName(string key)
    {
        if (nameToItemDict.ContainsKey(key))
        {
            return nameToItemDict[key];
        }
        return null;
    }
}
