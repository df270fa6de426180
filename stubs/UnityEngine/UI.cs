// A plain stand-in for the Unity engine: UI images, buttons, text and tilemaps, keeping their state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Clicking calls onClick; the host clicks a button by its object's name.
    /// </summary>
    public class Button : Component
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}

namespace UnityEngine.UIElements
{
    /// <summary>
    /// The scripts name this namespace but use nothing from it.
    /// </summary>
    internal static class Unused
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text { get; set; } = "";
        public UnityEngine.Color color { get; set; } = new UnityEngine.Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
    }

    public class Tilemap : Component
    {
        Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile) => tiles[position] = tile;
        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out TileBase tile) ? tile : null;

        /// <summary>
        /// The smallest box of cells that holds every tile set so far.
        /// </summary>
        public BoundsInt cellBounds
        {
            get
            {
                if (tiles.Count == 0)
                {
                    return new BoundsInt();
                }
                Vector3Int min = new Vector3Int(tiles.Keys.Min(c => c.x), tiles.Keys.Min(c => c.y), tiles.Keys.Min(c => c.z));
                Vector3Int max = new Vector3Int(tiles.Keys.Max(c => c.x), tiles.Keys.Max(c => c.y), tiles.Keys.Max(c => c.z));
                return new BoundsInt(min, new Vector3Int(max.x - min.x + 1, max.y - min.y + 1, max.z - min.z + 1));
            }
        }
    }
}
