/*
 * Every game test starts from a freshly loaded Game scene and drives it through the engine loop at
 * a fixed 60 frames a second. Run holds chosen axes and buttons for a span of time, and the static
 * properties look up the dog, owner, mouse, dog's tile and end text from the live scene on each
 * read. Time scale and input are static and shared, so tests run one at a time and Load resets
 * both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's game scene afresh and plays it as a player would.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Scenes.Register();
        Load("Game");
    }

    protected static Doggy Dog => Object.FindObjectOfType<Doggy>();
    protected static Owner Owner => Object.FindObjectOfType<Owner>();
    protected static Mouse Mouse => Object.FindObjectOfType<Mouse>();
    protected static Tile DogTile => TileUtility.GetTileAtPosition(Dog.transform.position);
    protected static string EndText => Object.FindObjectOfType<EndgameUI>()?.text.text;

    protected static void Load(string scene)
    {
        Input.Held.Clear();
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        Engine.Frame(1 / 60f);
    }

    protected static void Run(float seconds, float horizontal = 0, float vertical = 0, params string[] buttons)
    {
        Input.Axes["Horizontal"] = horizontal;
        Input.Axes["Vertical"] = vertical;
        Input.Held.Clear();
        Input.Held.UnionWith(buttons);
        // Frames are whole 1/60 s steps, so 1.05 s gives 63 frames and 1/60 s gives one. A button
        // named in two Runs in a row stays held across the boundary and counts as pressed down
        // only on the first frame of the first Run.
        for (var frame = 0; frame < Mathf.Round(seconds * 60); frame++)
            Engine.Frame(1 / 60f);
    }

    protected static float Distance(Component a, Component b)
    {
        var diff = a.transform.position - b.transform.position;
        // Height is dropped, so a model sitting in a hole or on a tile top does not change the
        // distance.
        return new Vector3(diff.x, 0, diff.z).magnitude;
    }

    protected static Collider NewTrigger(string tag, Vector3 position, float radius)
    {
        var obj = new GameObject(tag) { tag = tag };
        obj.transform.position = position;
        var collider = obj.AddComponent<Collider>();
        collider.isTrigger = true;
        collider.radius = radius;
        return collider;
    }

    protected static bool Shown(Mouse mouse) => mouse.animator.GetBool(Animator.StringToHash("Show"));
}
