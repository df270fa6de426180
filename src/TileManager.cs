using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Sets the farm tiles through their growing states; each state is a tile of its own name.
/// </summary>
public class TileManager : MonoBehaviour
{
    public Tilemap interactableMap;
    public Tile interactableTile;
    public Tile plowedTile;
    public Tile plantedTile;
    public Tile halfGrownTile;
    public Tile grownTile;

    public void SetInteractable(Vector3Int position)
    {
        interactableMap.SetTile(position, interactableTile);
    }

    public void SetInteracted(Vector3Int position)
    {
        interactableMap.SetTile(position, plowedTile);
    }

    public void SetPlanted(Vector3Int position)
    {
        interactableMap.SetTile(position, plantedTile);
    }

    public void SetHalfGrown(Vector3Int position)
    {
        interactableMap.SetTile(position, halfGrownTile);
    }

    public void SetGrown(Vector3Int position)
    {
        interactableMap.SetTile(position, grownTile);
    }

    /// <summary>
    /// "" where the cell holds no tile.
    /// </summary>
    public string GetTileName(Vector3Int position)
    {
        TileBase tile = interactableMap.GetTile(position);
        return tile != null ? tile.name : "";
    }
}
