/*
 * Caches the unlocked Tile components in the scene and searches them linearly, either for the
 * nearest tile centre or for the tile whose square contains a position.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

static class TileUtility
{
    /// <summary>
    /// Shared by every caller; the setter can replace it or clear it.
    /// </summary>
    private static Tile[] tiles;

    public static Tile[] Tiles
    {
        get
        {
            // Refills the cache when it is missing, empty or its first tile has been destroyed,
            // such as after a scene reload.
            if (tiles == null || tiles.Length == 0 || !tiles[0])
                tiles = Object.FindObjectsOfType<Tile>().Where(t => !t.locked).ToArray();
            return tiles;
        }
        set => tiles = value;
    }

    /// <summary>
    /// Returns null when there are no tiles. On a tie, the first tile found is kept.
    /// </summary>
    public static Tile GetClosestTile(Vector3 position)
    {
        var minDist = float.MaxValue;
        Tile closest = null;
        foreach (var tile in Tiles)
        {
            var dist = Vector3.Distance(tile.transform.position, position);
            if (dist < minDist)
            {
                minDist = dist;
                closest = tile;
            }
        }

        return closest;
    }
    
    public static Tile GetTileAtPosition(Vector3 position)
    {
        foreach (var tile in Tiles)
        {
            var tilePos = tile.transform.position;
            // Each square is open on its low side and closed on its high side, and y is ignored.
            // For example, x = 0.5 belongs to the tile at 0 and not to the tile at 1.
            if (position.x > tilePos.x - Tile.TileSizeHalf && position.x <= tilePos.x + Tile.TileSizeHalf &&
                position.z > tilePos.z - Tile.TileSizeHalf && position.z <= tilePos.z + Tile.TileSizeHalf)
            {
                return tile;
            }
        }

        return null;
    }
}
