/*
 * Tracks each plowed farm cell with a count of days waited, and grows half-grown seeds.
 * Farm_Player registers a cell on hoeing, removes it on harvest, and resets the count on planting
 * and watering. Bed_Logic adds one day to every cell when the day changes. Every frame, Update
 * checks each tracked cell and turns a half-grown seed into a grown one once at least one day has
 * passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmManager : MonoBehaviour
{
    private List<PlowedTile> plowedTiles = new List<PlowedTile>();
    private TileManager tileManager;

    void Start()
    {
        tileManager = GameManager.instance.tileManager;
    }

    void Update()
    {
        foreach (var tile in plowedTiles)
        {
            CheckGrown(tile.position);
        }
    }

    public void AddTile(Vector3Int position)
    {
        PlowedTile tile = new PlowedTile(position);
        plowedTiles.Add(tile);
    }

    public int GetDaysWaited(Vector3Int position)
    {
        return GetTileByPosition(position).GetDaysWaited();
    }

    public void ResetDayWaited(Vector3Int position)
    {
        GetTileByPosition(position).ResetDaysWaited();
    }

    public void UpdateDaysWaited()
    {
        foreach (var tile in plowedTiles)
        {
            tile.UpdateDaysWaited();
        }
    }

    public void RemoveTile(Vector3Int position)
    {
        PlowedTile tile = GetTileByPosition(position);
        plowedTiles.Remove(tile);
    }

    /// <summary>
    /// Linear search that returns the first matching cell, or null if the cell is not tracked.
    /// AddTile does not check for an existing entry, so a repeated position is found and removed by
    /// its first match.
    /// </summary>
    public PlowedTile GetTileByPosition(Vector3Int position)
    {
        foreach (var tile in plowedTiles)
        {
            if (position.Equals(tile.position))
            {
                return tile;
            }
        }
        return null;
    }

    private void CheckGrown(Vector3Int position)
    {
        if (tileManager.GetTileName(position) == "seed_halfgrown" && GetDaysWaited(position) > 0)
        {
            tileManager.SetGrown(position);
        }
    }

    public class PlowedTile
    {
        public Vector3Int position;
        private int daysWaited;

        public PlowedTile(Vector3Int position)
        {
            this.position = position;
            daysWaited = 0;
        }

        public int GetDaysWaited()
        {
            return daysWaited;
        }

        public void UpdateDaysWaited()
        {
            ++daysWaited;
        }

        public void ResetDaysWaited()
        {
            daysWaited = 0;
        }
    }
}
