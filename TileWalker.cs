using UnityEngine;

/// <summary>
/// Base of everything that walks on the tiles: keeps the model on the ground of the tile below and
/// slows the walker when the tile ahead is higher, such as when climbing out of a dug hole.
/// </summary>
public abstract class TileWalker : MonoBehaviour
{
    public abstract float HalfModelHeight { get; }
    public abstract Transform Model { get; }

    public float SlopeFactor { get; private set; } = 1f;

    protected Tile currentTile;

    public virtual void Update()
    {
        var tile = TileUtility.GetTileAtPosition(transform.position);
        if (tile)
            currentTile = tile;

        if (!currentTile || currentTile.layers.Count == 0)
            return;

        var height = currentTile.TopPosition.y;
        var position = Model.position;
        position.y = height + HalfModelHeight;
        Model.position = position;

        var ahead = TileUtility.GetTileAtPosition(transform.position + transform.forward * Tile.TileSize);
        if (ahead && ahead.layers.Count > 0 && ahead.TopPosition.y > height)
            SlopeFactor = Mathf.Clamp(1 - (ahead.TopPosition.y - height) / Tile.TileSize, 0, 1);
        else
            SlopeFactor = 1f;
    }
}
