/*
 * Builds the menu and game scenes from code, each under the name the scene manager loads it by.
 * Game lays out a 10 by 10 garden of diggable tiles with a fence on each border cell, one far-off
 * locked tile, flowers, a decal, the dog, owner and mouse, a camera and the UI. It ends by running
 * the tiles' and fences' setup calls by hand. Menu holds only the high-score text.
 */
using System.Collections.Generic;
using IndieMarc.CurvedLine;
using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as the engine's scene files would, with blank clips.
/// </summary>
public static class Scenes
{
    public const int BoundaryLayer = 8;
    public static readonly Vector3 DecalPosition = new Vector3(-1.5f, 0, -2.5f);

    private const int TileLayer = 9;
    private const int GardenSize = 10;
    private static readonly Vector3 DogStart = new Vector3(-2.5f, 0, -2.5f);
    private static readonly Vector3 OwnerStart = new Vector3(4.5f, 0, -4.5f);
    private static readonly Vector3 MouseStart = new Vector3(2.5f, -0.05f, 2.5f);

    /// <summary>
    /// One colour per layer of each tile, four in all; the last layer built from it cannot be dug.
    /// </summary>
    private static readonly Color[] LayerColors = { new Color(0.3f, 0.7f, 0.2f), new Color(0.5f, 0.35f, 0.2f), new Color(0.4f, 0.25f, 0.1f), new Color(0.5f, 0.5f, 0.5f) };

    public static void Register()
    {
        SceneManager.Scenes["Menu"] = Menu;
        SceneManager.Scenes["Game"] = Game;
    }

    public static void Menu()
    {
        var score = New("HighScore", Vector3.zero);
        score.AddComponent<Text>();
        score.AddComponent<HighScore>();
    }

    public static void Game()
    {
        // isPlaying is false while objects are built and is set true only at the end, after the
        // tiles' OnValidate and the fences' OnDrawGizmosSelected have run.
        Application.isPlaying = false;

        var tiles = new List<Tile>();
        var fences = new List<GridObject>();
        for (var x = 0; x < GardenSize; x++)
        for (var z = 0; z < GardenSize; z++)
        {
            // GardenSize / 2 is the integer 5, so x = 0 gives -4.5 and x = 9 gives 4.5: ten unit
            // cells centred on the origin.
            var cell = new Vector3(x - GardenSize / 2 + 0.5f, 0, z - GardenSize / 2 + 0.5f);
            tiles.Add(NewTile(cell));
            // Only the 36 border cells (100 minus the 64 inner ones) get a fence, set slightly off
            // the cell centre.
            if (x == 0 || z == 0 || x == GardenSize - 1 || z == GardenSize - 1)
                fences.Add(NewFence(cell + new Vector3(0.2f, 0.3f, -0.15f)));
        }

        // One more tile, far outside the garden and locked; being last in the list, it is skipped
        // by the flower loop.
        tiles.Add(NewTile(new Vector3(20.5f, 0, 20.5f)));
        tiles[tiles.Count - 1].locked = true;

        // Steps of 7 over the 100 garden tiles put flowers on tiles 0, 7, ..., 98, fifteen in all.
        for (var i = 0; i < tiles.Count - 1; i += 7)
        {
            var flower = New("Flower", tiles[i].transform.position, tiles[i].transform);
            flower.AddComponent<SpriteRenderer>();
            flower.AddComponent<FlowerRandomizer>();
        }

        // The decal is one unit along x from the dog's start, so with both radii 0.3 the dog
        // overlaps it only after moving within 0.6 of it.
        var decal = New("Decal", DecalPosition);
        decal.tag = "Decal";
        var decalArea = decal.AddComponent<Collider>();
        decalArea.isTrigger = true;
        decalArea.radius = 0.3f;

        NewDog();
        NewOwner();
        NewMouse();

        var view = New("Camera", new Vector3(0, 8, -8));
        view.transform.LookAt(Vector3.zero);
        view.AddComponent<CameraControl>().camera = view.AddComponent<Camera>();

        var end = New("Endgame", Vector3.zero).AddComponent<EndgameUI>();
        end.text = end.gameObject.AddComponent<Text>();
        end.winText = "You found the mouse!";
        end.loseText = "Caught by the owner!";
        end.soundWin = Clip(2f);
        end.soundLose = Clip(2f);

        var stamina = New("Stamina", Vector3.zero).AddComponent<StaminaBar>();
        stamina.staminaBar = stamina.gameObject.AddComponent<Slider>();
        stamina.Fill = New("Fill", Vector3.zero, stamina.transform).AddComponent<Image>();

        var music = New("Music", Vector3.zero);
        music.AddComponent<AudioSource>().clip = Clip(60f);
        music.AddComponent<MusicManager>();

        foreach (var tile in tiles)
            tile.OnValidate();
        foreach (var fence in fences)
            fence.OnDrawGizmosSelected();

        Application.isPlaying = true;
    }

    private static Tile NewTile(Vector3 cell)
    {
        var tile = New("Tile", cell).AddComponent<Tile>();
        tile.gameObject.layer = TileLayer;
        tile.digEffect = New("DigEffect", cell, tile.transform).AddComponent<ParticleSystem>();
        tile.layers = new List<TileLayer>();
        for (var i = 0; i < LayerColors.Length; i++)
        {
            var layer = New("Layer", cell, tile.transform).AddComponent<TileLayer>();
            // Every layer but the last can be dug.
            layer.canDig = i < LayerColors.Length - 1;
            layer.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material { color = LayerColors[i] };
            tile.layers.Add(layer);
        }

        return tile;
    }

    private static GridObject NewFence(Vector3 roughPosition)
    {
        var fence = New("Fence", roughPosition);
        fence.layer = BoundaryLayer;
        fence.transform.rotation = Quaternion.Euler(0, 80, 0);
        fence.AddComponent<Fence>();
        fence.AddComponent<Collider>();
        return fence.AddComponent<GridObject>();
    }

    private static void NewDog()
    {
        var dog = New("Dog", DogStart).AddComponent<Doggy>();
        dog.gameObject.AddComponent<Rigidbody>();
        dog.gameObject.AddComponent<Collider>().radius = 0.3f;
        dog.gameObject.AddComponent<DecalDetection>();
        dog.model = New("Model", DogStart, dog.transform).transform;
        dog.animator = New("Sprite", DogStart, dog.model).AddComponent<Animator>();
        dog.animator.gameObject.AddComponent<FaceCamera>();
        dog.digEffect = New("DigEffect", DogStart, dog.transform).AddComponent<ParticleSystem>();
        dog.soundBark = Clip();
        dog.soundPant = Clips();
        dog.soundDig = Clips();
        dog.soundStep = Clips();
        dog.soundBoost = Clips();
    }

    private static void NewOwner()
    {
        var owner = New("Owner", OwnerStart).AddComponent<Owner>();
        owner.gameObject.AddComponent<Rigidbody>();
        // A trigger collider, so the owner's overlap with the dog, whose collider is solid, still
        // counts as a trigger contact.
        owner.gameObject.AddComponent<Collider>().isTrigger = true;
        owner.model = New("Model", OwnerStart, owner.transform).transform;
        owner.animator = owner.model.gameObject.AddComponent<Animator>();
    }

    private static void NewMouse()
    {
        var mouse = New("Mouse", MouseStart).AddComponent<Mouse>();
        mouse.animator = mouse.gameObject.AddComponent<Animator>();
        mouse.sonarBleep = New("Sonar", MouseStart, mouse.transform).AddComponent<ParticleSystem>();
        mouse.trail = New("Trail", MouseStart, mouse.transform).AddComponent<CurvedLine3D>();
        mouse.taunt = Clips();
        // Masks hold one bit per layer: 1 << 8 is 256 for fences and 1 << 9 is 512 for tiles.
        mouse.boundaries = 1 << BoundaryLayer;
        mouse.tiles = 1 << TileLayer;
    }

    private static GameObject New(string name, Vector3 position, Transform parent = null)
    {
        var obj = new GameObject(name);
        // The parent is set before the position, and the position is in world space, so a child
        // lands exactly at the given point.
        obj.transform.SetParent(parent);
        obj.transform.position = position;
        return obj;
    }

    /// <summary>
    /// Half a second by default; SoundManager destroys each sound's object after this length.
    /// </summary>
    private static AudioClip Clip(float length = 0.5f)
    {
        return new AudioClip { name = "Blank", length = length };
    }

    private static AudioClip[] Clips()
    {
        // Two blank clips, so ArrayExtensions.Random has two to choose from.
        return new[] { Clip(), Clip() };
    }
}
