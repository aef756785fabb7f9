/*
 * Checks the rules the jobs rest on: finding tiles by position, digging and restacking their
 * layers, the billboard, flower and grid-snap helpers, and type and field lookups of the inspector
 * library. Changes that have to happen outside play mode are made by setting Application.isPlaying
 * to false for one call and back to true at once, since the flag is static and shared with every
 * later test.
 */
using System.Linq;
using AdvancedInspector;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: finding and digging tiles, the scene helpers and the
/// inspector library.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Tiles_AreFoundByHalfOpenBounds_SkippingLockedOnes()
    {
        // The point (0, 0.5) lies on the edge x = 0 between two tiles and resolves to the one
        // centred at x = -0.5; (7, 0) and (20.5, 20.5) find no tile.
        Assert.Equal(new Vector3(-0.5f, 0, 0.5f), TileUtility.GetTileAtPosition(new Vector3(0, 0, 0.5f)).transform.position);
        Assert.Null(TileUtility.GetTileAtPosition(new Vector3(7, 0, 0)));
        Assert.Null(TileUtility.GetTileAtPosition(new Vector3(20.5f, 0, 20.5f)));
        // (0.6, -1.3) is nearest the tile centred at (0.5, -1.5).
        Assert.Equal(new Vector3(0.5f, 0, -1.5f), TileUtility.GetClosestTile(new Vector3(0.6f, 0, -1.3f)).transform.position);

        Load("Menu");
        // The Menu scene has no tiles, so both lookups give null rather than throwing.
        Assert.Null(TileUtility.GetClosestTile(Vector3.zero));
        Assert.Null(TileUtility.GetTileAtPosition(Vector3.zero));
    }

    [Fact]
    public void Tiles_DigAwayRaisesOnDugFirst_AndStopsAtAnUndiggableLayer()
    {
        var tile = TileUtility.GetTileAtPosition(new Vector3(0.5f, 0, -1.5f));
        var layersSeen = 0;
        // The listener records the layer count when it runs; reading 4 shows that onDug fires
        // before the first layer is removed.
        tile.onDug.AddListener(t => layersSeen = t.layers.Count);

        Assert.True(tile.DigAway());
        Assert.Equal(4, layersSeen);
        Assert.True(tile.DigAway());
        Assert.True(tile.DigAway());
        Assert.False(tile.DigAway());
        Assert.Single(tile.layers);
        // Three layers come off, the fourth is refused and kept, and the top then reads -0.3: the
        // remaining layer is centred at -0.35 and reaches 0.05 above that.
        Assert.Equal(-0.3f, tile.TopPosition.y, 3);
    }

    [Fact]
    public void Tiles_OnValidateStacksTheLayers_OnlyOutsidePlay()
    {
        var tile = TileUtility.GetTileAtPosition(new Vector3(0.5f, 0, -1.5f));
        // Layer centres go down 0.1 apart, starting 0.05 below the tile.
        Assert.Equal(new[] { -0.05f, -0.15f, -0.25f, -0.35f }, tile.layers.Select(l => (float)System.Math.Round(l.transform.position.y, 3)));

        tile.layers[2].transform.position = Vector3.zero;
        tile.OnValidate();
        // In play mode OnValidate leaves a moved layer where it was; with isPlaying off it puts
        // the third layer back at -0.25.
        Assert.Equal(Vector3.zero, tile.layers[2].transform.position);

        Application.isPlaying = false;
        tile.OnValidate();
        Application.isPlaying = true;
        Assert.Equal(-0.25f, tile.layers[2].transform.position.y, 3);
    }

    [Fact]
    public void FaceCamera_FacesTheCameraAndRolls()
    {
        var billboard = Dog.animator.GetComponent<FaceCamera>();
        var camera = CameraControl.Instance.camera.transform;
        Run(1 / 60f);
        var toCamera = (camera.position - billboard.transform.position).normalized;
        // A dot product above 0.999 means the billboard faces the camera to within about 2.6
        // degrees.
        Assert.True(Vector3.Dot(billboard.transform.forward, toCamera) > 0.999f);
        var up = billboard.transform.rotation * Vector3.up;

        billboard.angle = 90;
        Run(1 / 60f);
        // Setting angle to 90 turns the billboard's up a quarter turn, so the old and new up are
        // nearly at right angles.
        Assert.InRange(Vector3.Dot(up, billboard.transform.rotation * Vector3.up), -0.05f, 0.05f);
    }

    [Fact]
    public void Flowers_StayWithinTheirCell()
    {
        var flowers = Object.FindObjectsOfType<FlowerRandomizer>();
        Assert.NotEmpty(flowers);
        // Each flower's random offset stays within 0.4 of its cell centre in x and z.
        Assert.All(flowers, f => Assert.True(Mathf.Abs(f.transform.localPosition.x) <= 0.4f && Mathf.Abs(f.transform.localPosition.z) <= 0.4f));
    }

    [Fact]
    public void GridObject_SnapsToTheCellCentreAndAQuarterTurn_OnlyOutsidePlay()
    {
        var grid = new GameObject("Post").AddComponent<GridObject>();
        grid.transform.SetPositionAndRotation(new Vector3(2.3f, 0.4f, -0.9f), Quaternion.Euler(0, 100, 0));
        grid.OnDrawGizmosSelected();
        // In play mode nothing snaps.
        Assert.Equal(new Vector3(2.3f, 0.4f, -0.9f), grid.transform.position);

        Application.isPlaying = false;
        grid.OnDrawGizmosSelected();
        Application.isPlaying = true;
        // Outside play, (2.3, 0.4, -0.9) snaps to the cell centre (2.5, 0, -0.5) and a 100 degree
        // yaw to 90.
        Assert.Equal(new Vector3(2.5f, 0, -0.5f), grid.transform.position);
        Assert.Equal(90, grid.transform.eulerAngles.y, 3);
    }

    [IgnoreBase]
    private class Stopped : Tile
    {
        public int own = 1;
    }

    [Fact]
    public void Inspector_FindsTypesByName_AndFieldsUpToTheEngineOrIgnoreBase()
    {
        Assert.Equal(typeof(Doggy), TypeUtility.GetTypeByName("Doggy"));
        Assert.Null(TypeUtility.GetTypeByName("NoSuchType"));

        var fields = TypeUtility.GetFields(typeof(Doggy));
        Assert.Contains(fields, f => f.Name == "digSpeed");
        Assert.Contains(fields, f => f.Name == "currentTile");
        // Doggy's fields include digSpeed and currentTile, and the lookup stops before any field
        // declared on UnityEngine.Object.
        Assert.DoesNotContain(fields, f => f.DeclaringType == typeof(Object));

        Assert.Equal(new[] { "own" }, TypeUtility.GetFields(typeof(Stopped)).Select(f => f.Name));
    }
}
