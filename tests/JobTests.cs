/*
 * Plays each job of the game through timed input and checks what it leaves behind: movement,
 * digging, boost and bark energy, winning and losing, the mouse's moves and sonar, model heights
 * and decal detection. Most timings hold a few frames past a whole second, such as 1.05 s, so the
 * step that is due at one second has surely happened. Some tests move objects directly or change
 * tuning fields first to reach a case quickly.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, played through the example's scenes.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void Moving_GoesAndTurnsWithTheAxis_ThenSlowsToAStop()
    {
        var start = Dog.transform.position;
        // 90 frames with the axis at full right must carry the dog more than 0.8 units along x and
        // turn its forward to within about 25 degrees of +x.
        Run(1.5f, 1, 0);
        Assert.True(Dog.transform.position.x - start.x > 0.8f);
        Assert.True(Dog.transform.forward.x > 0.9f);

        Run(1.5f);
        var stopped = Dog.transform.position;
        // After 1.5 s without input the dog must be fully at rest: another 0.5 s changes nothing
        // and the velocity is exactly zero.
        Run(0.5f);
        Assert.Equal(0, Dog.GetComponent<Rigidbody>().velocity.magnitude);
        Assert.Equal(stopped, Dog.transform.position);
    }

    [Fact]
    public void Digging_RemovesALayerASecond_DownToTheUndiggableOne_AndSetsTheOwnerOff()
    {
        var tile = DogTile;
        var ownerStart = Owner.transform.position;
        Run(1);
        // A second without digging leaves the owner where it started.
        Assert.Equal(ownerStart, Owner.transform.position);

        Run(1.05f, 0, 0, "Fire1");
        // One second of holding Fire1 takes the tile from four layers down to three.
        Assert.Equal(3, tile.layers.Count);
        Assert.True(Dog.digEffect.emission.enabled);
        var ownerDistance = Distance(Owner, Dog);
        Run(0.5f, 0, 0, "Fire1");
        Assert.True(Distance(Owner, Dog) < ownerDistance - 0.3f);

        // Fire1 is still held from the last Run, so this continues the same dig rather than
        // starting a new one; after three more seconds only the undiggable bottom layer is left.
        Run(3, 0, 0, "Fire1");
        Assert.Single(tile.layers);
        Run(0.1f);
        Assert.False(Dog.digEffect.emission.enabled);
        Run(1.2f);
        // Once released, the tile keeps its last layer even after more waiting.
        Assert.Single(tile.layers);
    }

    [Fact]
    public void Boost_NeedsEnergy_DrainsIt_ThenRecharges_AndTheBarShowsIt()
    {
        var bar = Object.FindObjectOfType<StaminaBar>();
        // Energy is not full when the scene starts, so holding Fire2 at once does not boost and
        // the bar shows the charging colour.
        Run(0.5f, 0, 0, "Fire2");
        Assert.False(Dog.Boosting);
        Assert.Equal(bar.colorCharging, bar.Fill.color);

        Run(4);
        Assert.Equal(Dog.maxBoost, Dog.BoostEnergy);
        // Four idle seconds fill the energy up to maxBoost, and the slider shows the same value.
        Assert.Equal(Dog.maxBoost, bar.staminaBar.value);
        Assert.Equal(bar.colorReady, bar.Fill.color);

        Run(1 / 60f, 0, 0, "Fire2");
        Assert.True(Dog.Boosting);
        Assert.Equal(bar.colorBlink, bar.Fill.color);
        // Fire2 stays held, so this is the same boost; a quarter second later the bar is back to
        // the charging colour.
        Run(0.25f, 0, 0, "Fire2");
        Assert.Equal(bar.colorCharging, bar.Fill.color);
        Run(0.75f, 0, 0, "Fire2");
        Assert.InRange(Dog.BoostEnergy, 0.9f, 1.1f);

        Run(1.2f);
        Assert.False(Dog.Boosting);
        var energy = Dog.BoostEnergy;
        Run(1);
        // One idle second after the boost has ended adds 0.5 energy, checked to two decimals.
        Assert.Equal(energy + 0.5f, Dog.BoostEnergy, 2);
    }

    [Fact]
    public void Bark_CostsEnergy_CancelsTheDig_AndHoldsTheOwner()
    {
        Run(0.5f, 0, 0, "Fire3");
        // Barking straight after load leaves energy between 0.2 and 0.3.
        Assert.InRange(Dog.BoostEnergy, 0.2f, 0.3f);

        Run(1.1f);
        Run(1.05f, 0, 0, "Fire1");
        var energy = Dog.BoostEnergy;
        // Fire3 is newly held for three frames while Fire1 stays down; the 0.45 to 0.5 window
        // allows for a little recharge in those frames. The bark also drops the tile being dug and
        // stops the dig effect.
        Run(0.05f, 0, 0, "Fire1", "Fire3");
        Assert.InRange(Dog.BoostEnergy, energy - 0.5f, energy - 0.45f);
        Assert.Null(Dog.TileBeingDug);
        Assert.False(Dog.digEffect.emission.enabled);

        var held = Owner.transform.position;
        Run(0.8f, 0, 0, "Fire1");
        Assert.Equal(held, Owner.transform.position);
        Run(0.5f, 0, 0, "Fire1");
        // The owner stays in place for at least 0.8 s after the bark and is moving again within
        // 1.3 s.
        Assert.NotEqual(held, Owner.transform.position);
    }

    [Fact]
    public void Win_DiggingTheMouseTile_ShowsTheText_KeepsTheBestTime_AndLoadsTheMenu()
    {
        // Deleting the key makes the first win always set a new best time.
        PlayerPrefs.DeleteKey("HighScore");
        var time = WinNow();
        Assert.Equal("You found the mouse!", EndText);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Managers.MusicManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(time, PlayerPrefs.GetFloat("HighScore"));

        var frozen = Time.time;
        Run(1.9f);
        // With timeScale at 0 the engine adds nothing to Time.time, so 1.9 s of frames leave the
        // clock where it was and the end text is still up.
        Assert.Equal(frozen, Time.time);
        Assert.NotNull(EndText);
        Run(0.2f);
        // Between 1.9 and 2.1 s after the win the menu is loaded, and it shows the stored best
        // time with one decimal.
        Assert.Equal(time.ToString("0.0"), Object.FindObjectOfType<HighScore>().GetComponent<UnityEngine.UI.Text>().text);

        PlayerPrefs.SetFloat("HighScore", 0.5f);
        Load("Game");
        WinNow();
        // A stored best of 0.5 s is lower than any win here, so it is kept; a stored 1000 below is
        // beaten and replaced.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("HighScore"));

        PlayerPrefs.SetFloat("HighScore", 1000);
        Load("Game");
        Assert.Equal(WinNow(), PlayerPrefs.GetFloat("HighScore"));
    }

    private static float WinNow()
    {
        Run(1);
        // The dog is set onto the mouse's x and z at ground height, so digging there reaches the
        // mouse's tile.
        Dog.transform.position = new Vector3(Mouse.transform.position.x, 0, Mouse.transform.position.z);
        // This digs for at most 70 frames, about 1.17 s, and stops on the first frame after the
        // win has set timeScale to 0.
        for (var i = 0; i < 70 && Time.timeScale > 0; i++)
            Run(1 / 60f, 0, 0, "Fire1");
        // Time is frozen after the win, so timeSinceLevelLoad still holds the moment of the win
        // when it is read.
        return Time.timeSinceLevelLoad;
    }

    [Fact]
    public void Lose_TheOwnerReachingTheDog_ShowsTheText_ThenTheMenu()
    {
        // The owner starts 2 units from the dog along x, so the catch happens within the first few
        // seconds of digging.
        Owner.transform.position = Dog.transform.position + new Vector3(2, 0, 0);
        Run(1);
        Run(1.05f, 0, 0, "Fire1");
        // After one idle second and just over one second of digging the owner has not yet caught
        // the dog; 1.5 s more and it has.
        Assert.Null(EndText);
        Run(1.5f, 0, 0, "Fire1");
        Assert.Equal("Caught by the owner!", EndText);
        Assert.Equal(0, Time.timeScale);
        Run(2.1f);
        // Real time still runs while the game is frozen, so after 2.1 s the menu, with its
        // HighScore object, has been loaded.
        Assert.NotNull(Object.FindObjectOfType<HighScore>());
    }

    [Fact]
    public void Mouse_PopsUpFarAway_FleesNearby_AndTurnsAtAFence()
    {
        var mouse = Mouse;
        var start = mouse.transform.position;
        Run(1);
        Assert.True(Shown(mouse));
        // A mouse far from the dog is shown after a second and stays where it started.
        Assert.Equal(start, mouse.transform.position);

        // Placing the dog 1.5 units behind the mouse makes it hide and move off, ending more than
        // 1.8 units away in the ground plane.
        Dog.transform.position = start + new Vector3(0, 0.05f, -1.5f);
        Run(0.5f);
        Assert.False(Shown(mouse));
        Assert.True(Distance(mouse, Dog) > 1.8f);

        Assert.True(TurnInHalfASecond(true) - TurnInHalfASecond(false) > 15);

        Load("Game");
        var dugAway = new Vector3(1.5f, -0.05f, 2.5f);
        var tile = TileUtility.GetTileAtPosition(dugAway);
        // All layers are made diggable first, so DigAway keeps returning true until the tile has
        // no layer left; a mouse set on the dug tile must leave it within half a second.
        tile.layers.ForEach(layer => layer.canDig = true);
        while (tile.DigAway()) {}
        Mouse.transform.position = dugAway;
        Run(0.5f);
        Assert.NotEqual(dugAway, Mouse.transform.position);
    }

    private static float TurnInHalfASecond(bool fenceAhead)
    {
        Load("Game");
        var mouse = Mouse;
        mouse.popupDistance = 100;
        var position = new Vector3(0, -0.05f, 0);
        mouse.transform.position = position;
        if (fenceAhead)
        {
            var fence = new GameObject("Fence") { layer = Scenes.BoundaryLayer };
            // Euler(0, -30, 0) turns forward to (-0.5, 0, 0.866), so the fence sits about 1.2
            // units ahead and to the left of the mouse, at roughly (-0.6, 1.04) in x and z.
            fence.transform.position = position + Quaternion.Euler(0, -30, 0) * Vector3.forward * 1.2f;
            fence.AddComponent<Collider>();
        }

        Run(0.5f);
        // DeltaAngle gives the signed yaw between -180 and 180, so a reading of 350 degrees comes
        // back as -10.
        return Mathf.DeltaAngle(0, mouse.transform.eulerAngles.y);
    }

    [Fact]
    public void Sonar_BleepsOnceTheDogStandsStill_AndNotAgainWithinTheCooldown()
    {
        var mouse = Mouse;
        Run(2);
        var bleeps = mouse.sonarBleep.playCount;
        mouse.popupDistance = 100;
        mouse.bleepCooldown = 1;
        Run(0.1f);
        // The dog has stood still for two seconds, so once the distance and cooldown are set the
        // next 0.1 s gives one bleep.
        Assert.Equal(bleeps + 1, mouse.sonarBleep.playCount);

        Run(1.2f, -1, 0);
        Run(0.4f);
        Assert.Equal(bleeps + 1, mouse.sonarBleep.playCount);
        Run(0.2f);
        // After moving, 0.4 s of standing still brings no bleep but 0.6 s does, by then more than
        // the 1 s cooldown after the first bleep.
        Assert.Equal(bleeps + 2, mouse.sonarBleep.playCount);

        Run(0.1f, -1, 0);
        Run(0.6f);
        // The last bleep was at most 0.7 s ago, inside the 1 s cooldown, so a short move and stop
        // bring no new bleep.
        Assert.Equal(bleeps + 2, mouse.sonarBleep.playCount);
    }

    [Fact]
    public void Walking_ModelSitsOnTheTileTop_AndClimbingOutOfAHoleIsSlower()
    {
        Run(1);
        // On the untouched tile the dog's model sits at 0.125 and the owner's at 1, and the dog
        // walks at full speed.
        Assert.Equal(0.125f, Dog.Model.position.y, 3);
        Assert.Equal(1f, Owner.Model.position.y, 3);
        Assert.Equal(1f, Dog.SlopeFactor);

        Run(1.05f, 0, 0, "Fire1");
        // One dug layer lowers the dog's model by 0.1, the step between layers, to 0.025.
        Assert.Equal(0.025f, Dog.Model.position.y, 3);
        Run(2.1f, 0, 0, "Fire1");
        Assert.Equal(0.7f, Dog.SlopeFactor, 3);
    }

    [Fact]
    public void DecalDetection_KeepsTheFlagUntilTheLastDecalIsLeft()
    {
        var detection = Dog.GetComponent<DecalDetection>();
        NewTrigger("Decal", Scenes.DecalPosition + new Vector3(0.5f, 0, 0), 0.3f);

        foreach (var (x, expected) in new[] { (-1.25f, true), (-0.75f, true), (0.5f, false) })
        {
            Dog.transform.position = new Vector3(x, 0, Scenes.DecalPosition.z);
            // Each position is held for three frames before the flag is read; only the last one
            // leaves the dog with no decal detected.
            Run(0.05f);
            Assert.Equal(expected, detection.AnyDetected);
        }
    }
}
