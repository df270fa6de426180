using UnityEngine;

/// <summary>
/// In addition to the scriptable object representation of an item, this class gives physical behaviour 
/// to the item and allows other implementations to access the data stored in the scriptable object. 
/// This can also be subclassed for more specialized behaviour like holding food or a weapon.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Item : MonoBehaviour
{
    public ItemData data;
    /// <summary>
    /// Cached in Awake, which runs during Instantiate, so DropItem can push a new item at once.
    /// </summary>
    [HideInInspector]
    public Rigidbody2D rb;
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
}
