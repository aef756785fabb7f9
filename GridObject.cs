/*
 * In the editor only, while selected, snaps the object onto tile centres at y = 0 and rounds its y
 * rotation to a multiple of 90 degrees.
 */
using AdvancedInspector;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using Utilities;

public class GridObject : MonoBehaviour
{
    [UsedImplicitly]
    public void OnDrawGizmosSelected()
    {
        if (Application.isPlaying)
            return;

        // For example, x 2.3 gives round(1.8) + 0.5 = 2.5, and a rotation of 100 degrees gives
        // round(1.11) * 90 = 90.
        transform.SetPositionAndRotation(
        new Vector3(Mathf.Round(transform.position.x - Tile.TileSizeHalf) + Tile.TileSizeHalf, 0, Mathf.Round(transform.position.z - Tile.TileSizeHalf) + Tile.TileSizeHalf),
        Quaternion.Euler(0,Mathf.Round(transform.eulerAngles.y / 90f) * 90, 0));
    }
}
