/*
 * Drives the whole game through its command interface and checks each job against what the game
 * prints and reports. The constructor sends console output into a buffer and boots with seed 42,
 * and each test then issues commands such as play, right 30, fire or wait 5 through Program.Run.
 * The checks read three things: the Program.Status text, the positions and tags of live objects,
 * and how often a line such as sound: jump was printed. Most tests call Play first, so the game
 * scene is loaded and its zombies are gone before Spawn places prefabs next to the player.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game, each started as the start does it (seed 42: Preload, then MainMenu),
/// driven by commands and frames. With seed 42 the player lands at x 11.5 on flat ground and a tree stands at 13.5.</summary>
public class GameTests
{
    /// <summary>
    /// Collects everything the game writes to the console, so Printed and the error checks can read
    /// it afterwards.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own buffer and a freshly
    /// booted game.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(printed);
        Program.Boot(42);
    }

    /// <summary>Plays, and leaves the player alone with what a test spawns: the terrain's zombies go.</summary>
    static void Play()
    {
        Program.Run("play");
        // Destroy with a delay of 0 clears the zombies the terrain spawned, so nothing hits the
        // player or blocks thrown stones unless the test spawns it.
        foreach (GameObject zombie in GameObject.FindGameObjectsWithTag("Zombie"))
        {
            UnityEngine.Object.Destroy(zombie, 0);
        }
    }

    static GameObject Player => Program.Find<WalkJumpFire>().gameObject;
    static RessourceManager Counter => Program.Find<RessourceManager>();

    /// <summary>
    /// Positions are relative to where the player stands at the time of the call; for example,
    /// Spawn("House", 0, 1.75f) puts the house 1.75 units above the player.
    /// </summary>
    static GameObject Spawn(string prefab, float right, float up = 0)
        => UnityEngine.Object.Instantiate(Scenes.Prefabs[prefab], Player.transform.position + new Vector3(right, up), Quaternion.identity);

    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>
    /// Lines are split on '\n' and trimmed, so a trailing '\r' does not matter, but only a whole
    /// line equal to the text counts; sound: jumped would not count for sound: jump.
    /// </summary>
    int Printed(string line) => printed.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void StartUp_PreloadShowsTheMenuWhosButtonsPlayAndExit()
    {
        SceneChanger menu = Program.Find<SceneChanger>();
        Assert.NotNull(menu);
        // An unknown scene name prints an error and leaves the menu in place rather than stopping
        // the game.
        menu.ChangeScene("Nowhere");
        Program.Frames(1);
        Assert.Contains("Error: Scene 'Nowhere'", printed.ToString());
        Assert.NotNull(Program.Find<SceneChanger>());

        Program.Run("play");
        Assert.Null(Program.Find<SceneChanger>());
        Assert.NotNull(Program.Find<GenerateTerrain>());
        Assert.Same(AdManager.Instance, Program.Find<AdManager>());

        // Booting again brings back the menu, so the exit command can be checked from the start
        // screen.
        Program.Boot(42);
        Program.Run("exit");
        Assert.False(Engine.Running);
    }

    [Fact]
    public void World_ColumnsDecorationsZombiesRunUpHouseAndPlayer()
    {
        Program.Find<SceneChanger>().ChangeScene("Game");
        Program.Frames(2);
        // Groups the ground blocks by x and keeps the highest one in each column, giving one
        // surface block for each of the 100 columns.
        var tops = Engine.Objects.Where(o => o.tag == "Grass" || o.tag == "Ground").GroupBy(o => o.transform.position.x)
            .OrderBy(g => g.Key).Select(g => g.OrderBy(o => o.transform.position.y).Last()).ToList();
        Assert.Equal(100, tops.Count);
        for (int i = 1; i < 80; i++)
        {
            float left = tops[i - 1].transform.position.y, here = tops[i].transform.position.y, right = tops[i + 1].transform.position.y;
            // The piece name follows from the neighbours: heights 2, 3, 2 give grassAll, 2, 3, 3
            // give grassLeft, 3, 3, 2 give grassRight, and 3, 3, 4 give grassTop.
            string piece = left < here ? (right < here ? "grassAll" : "grassLeft") : right < here ? "grassRight" : "grassTop";
            Assert.StartsWith(piece + "_", tops[i].name);
            Assert.True(Math.Abs(right - here) <= 1);
        }
        // Columns from 81 on all have one height, so the stretch to the house is flat.
        Assert.Single(tops.Skip(81).Select(o => o.transform.position.y).Distinct());

        // The gap that must follow each kind of decoration before the next one starts: a tree at
        // 13.5 keeps the next decoration beyond 17.5.
        var gaps = new System.Collections.Generic.Dictionary<string, int> { ["Tree"] = 4, ["StoneDeposit"] = 3, ["Chest"] = 5 };
        var deko = Engine.Objects.Where(o => gaps.ContainsKey(o.tag)).OrderBy(o => o.transform.position.x).ToList();
        Assert.True(deko.Count > 5);
        for (int i = 1; i < deko.Count; i++)
        {
            Assert.True(deko[i].transform.position.x - deko[i - 1].transform.position.x > gaps[deko[i - 1].tag]);
        }
        Assert.True(deko.Last().transform.position.x < 80);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Zombie"));
        Assert.All(GameObject.FindGameObjectsWithTag("Zombie"), z => Assert.InRange(z.transform.position.x, 20.1f, 80));
        Assert.InRange(Assert.Single(GameObject.FindGameObjectsWithTag("House")).transform.position.x, 95, 100);
        Assert.Equal(11.5f, Player.transform.position.x);
        Assert.Equal(11.5f, Camera.main.transform.position.x);
    }

    [Fact]
    public void Camera_FollowsThePlayerRightAndNeverBack()
    {
        Play();
        Program.Run("right 30");
        float x = Camera.main.transform.position.x;
        // The camera trails the player: after walking right, it sits at or behind the player's x,
        // but past 12.5.
        Assert.InRange(x, 12.5f, Player.transform.position.x);
        Program.Run("left 30");
        Assert.True(Camera.main.transform.position.x >= x);
        x = Camera.main.transform.position.x;
        Program.Run("left 30");
        Assert.Equal(x, Camera.main.transform.position.x);
    }

    [Fact]
    public void Player_WalksFacesJumpsFromRestOnlyAndIsPushedBackAtTheLeftEdge()
    {
        Play();
        Vector3 start = Player.transform.position;
        Program.Run("right 10");
        Assert.True(Player.transform.position.x > start.x + 0.8f);
        Program.Run("left 1");
        Assert.True(Player.transform.localScale.x < 0);

        // The second jump comes while the player is still in the air and must be ignored, so only
        // one jump sound is printed until the player has landed again.
        Program.Run("jump");
        Program.Run("wait 5");
        Program.Run("jump");
        Program.Run("wait 5");
        Assert.True(Player.transform.position.y > start.y + 0.5f);
        Assert.Equal(1, Printed("sound: jump"));
        Program.Run("wait 50");
        Program.Run("jump");
        Assert.Equal(2, Printed("sound: jump"));

        // A short hop lands before its half second of jump sprite is out; the next jump keeps its own.
        Program.Run("wait 80");
        Scenes.Set(Player.GetComponent<WalkJumpFire>(), "jumpForce", 100f);
        Program.Run("jump");
        Program.Run("wait 22");
        Program.Run("jump");
        // Four sounds show that both hops started; five frames later the sprite must still be the
        // jump sprite.
        Assert.Equal(4, Printed("sound: jump"));
        Program.Run("wait 5");
        Assert.Equal("jump", Player.GetComponent<SpriteRenderer>().sprite.name);

        // With the camera moved 10 to the right, walking left has to stop within 9.2 units of the
        // camera's x.
        Camera.main.transform.position += new Vector3(10, 0);
        Program.Run("left 20");
        Assert.True(Player.transform.position.x >= Camera.main.transform.position.x - 9.2f);
    }

    [Fact]
    public void Throw_CostsAStoneAndNeedsOne()
    {
        Play();
        Program.Run("fire");
        Assert.Equal(1, Count("Bullet"));
        Assert.Contains("stone 19", Program.Status());

        // The first argument changes wood and the second stone, so 19 - 19 leaves no stones; the
        // wait lets the first stone fly away before the next throw.
        Counter.AddRessource(0, -19);
        Program.Run("wait 30");
        Program.Run("fire");
        Assert.Equal(0, Count("Bullet"));
        Assert.Contains("stone 00", Program.Status());
    }

    [Fact]
    public void Tree_FellsAfterThreeHitsIntoLogsThatArePickedUpAsWood()
    {
        Play();
        TreeController tree = Program.Find<TreeController>();
        Assert.Equal(13.5f, tree.transform.position.x);
        for (int i = 0; i < 3; i++)
        {
            Program.Run("fire");
            Program.Run("wait 20");
        }
        // Relies on the destroyed tree converting to false.
        Assert.False(tree);
        Assert.Equal(1, Printed("sound: treeFall"));
        Assert.Equal(2, Count("Log"));
        Program.Run("wait 50");
        // Walking right over the fallen logs picks them up, giving wood 02.
        Program.Run("right 30");
        Assert.Contains("wood 02", Program.Status());
    }

    [Fact]
    public void Deposit_BreaksAfterThreeHitsIntoThreeStones()
    {
        Play();
        GameObject deposit = Spawn("StoneDeposit", 1);
        for (int i = 0; i < 3; i++)
        {
            Program.Run("fire");
            Program.Run("wait 10");
        }
        Assert.False(deposit);
        // Three throws leave 17 of the 20 starting stones, so each stone from the deposit is
        // counted once, whether it still lies on the ground or has been picked up: 1 lying and 19
        // held give 1 + 19 - 17 = 3.
        Assert.Equal(3, Count("Stone") + Counter.stoneCount - 17);
    }

    [Fact]
    public void Pickups_AddTheirWoodStoneAndFoodToTheCounters()
    {
        Play();
        Assert.Contains("wood 00 stone 20", Program.Status());
        Program.Run("wait 50");
        Spawn("Log", 0);
        Spawn("Stone", 0);
        Spawn("Apple", 0);
        // Two frames are enough for all three pickups to be touched and collected.
        Program.Run("wait 2");
        Assert.Equal(0, Count("Log") + Count("Stone") + Count("Apple"));
        Assert.Contains("wood 01 stone 21", Program.Status());
        Assert.True(GameObject.FindGameObjectWithTag("FoodStatus").GetComponent<UnityEngine.UI.Image>().fillAmount > 1);
        // From wood 01 stone 21, adding 9 and -16 gives wood 10 stone 05, which checks the
        // two-digit padding.
        Counter.AddRessource(9, -16);
        Assert.Contains("wood 10 stone 05", Program.Status());
    }

    [Fact]
    public void Chest_OpensOnceWhenThePlayerTouchesIt()
    {
        Play();
        GameObject chest = Spawn("Chest", 3);
        // Counts stones and apples lying around plus any stones gained above the starting 20; it
        // is 0 before the chest opens.
        int Loot() => Count("Stone") + Count("Apple") + Counter.stoneCount - 20;
        Assert.Equal(0, Loot());
        chest.transform.position = Player.transform.position;
        Program.Run("wait 2");
        int loot = Loot();
        Assert.InRange(loot, 2, 3);
        Assert.Equal("chestOpen", chest.GetComponent<SpriteRenderer>().sprite.name);

        // Moving the chest away and back onto the player must not drop loot a second time.
        chest.transform.position += new Vector3(3, 0);
        Program.Run("wait 2");
        chest.transform.position -= new Vector3(3, 0);
        Program.Run("wait 2");
        Assert.Equal(loot, Loot());
    }

    [Fact]
    public void Campfire_CostsTwoWoodAndWarmsWithinFiveUnits()
    {
        Play();
        // One wood is not enough, so no campfire is built and the wood is kept.
        Counter.AddRessource(1, 0);
        Program.Run("campfire");
        Assert.Equal(0, Count("Campfire"));
        Assert.Contains("wood 01", Program.Status());

        Counter.AddRessource(1, 0);
        Program.Run("campfire");
        Assert.Equal(1, Count("Campfire"));
        Assert.Contains("wood 00", Program.Status());
        Program.Run("wait 10");
        Assert.Contains("heat 1.0", Program.Status());
        // Walking left for 60 takes the player out of the fire's reach, and the heat then falls
        // below 1.0.
        Program.Run("left 60");
        Program.Run("wait 150");
        Assert.Contains("heat 0.9", Program.Status());
    }

    [Fact]
    public void Survival_HeatAndFoodDrainAndAtZeroEachCostALifeEveryFourSeconds()
    {
        Play();
        Assert.Contains("heat 0.98 food 0.98", Program.Status());
        // Scenes.Set changes private fields of the managers; with both counters set to 1, the
        // status shows heat and food at 0.00 after 60 waits.
        Scenes.Set(Player.GetComponent<HeatManager>(), "heatCounter", 1f);
        Scenes.Set(Program.Find<FoodManager>(), "foodCounter", 1f);
        Life life = Player.GetComponent<Life>();
        Program.Run("wait 60");
        Assert.Contains("health 0.65 heat 0.00 food 0.00", Program.Status());
        Assert.Equal(4, life.health);
        Program.Run("wait 200");
        Assert.Equal(2, life.health);
        Assert.Contains("health 0.30", Program.Status());
    }

    [Fact]
    public void Zombie_ChasesJumpsUpOntoGrassAndHitsOnceASecond()
    {
        Play();
        Spawn("grassTop", 2);
        GameObject zombie = Spawn("Zombie", 3.5f);
        float top = 0;
        for (int i = 0; i < 60; i++)
        {
            Program.Run("wait 1");
            top = Math.Max(top, zombie.transform.position.y);
        }
        Assert.True(top > Player.transform.position.y + 1);
        // Waits for the first hit, then checks that there is no second hit within 45 waits but
        // there is one within 55.
        while (Printed("sound: hit") == 0)
        {
            Program.Run("wait 1");
        }
        Program.Run("wait 45");
        Assert.Equal(1, Printed("sound: hit"));
        Program.Run("wait 10");
        Assert.Equal(2, Printed("sound: hit"));
        Assert.Equal(4, Player.GetComponent<Life>().health);
    }

    [Fact]
    public void ThrownStones_KillAZombie()
    {
        Play();
        GameObject zombie = Spawn("Zombie", 1.5f);
        for (int i = 0; i < 3; i++)
        {
            Program.Run("fire");
            Program.Run("wait 5");
        }
        Assert.False(zombie);
    }

    [Fact]
    public void Death_ShowsYouDiedAndAnAd()
    {
        Play();
        // With one health left, a single zombie hit kills the player.
        Player.GetComponent<Life>().health = 1;
        Spawn("Zombie", 1);
        Program.Run("wait 30");
        Assert.Contains("screen you died", Program.Status());
        Assert.Equal(1, Printed("ad shown"));
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
    }

    [Fact]
    public void Escape_ReachingTheHouseShowsYouEscapedAndAnAd()
    {
        Play();
        Assert.Contains("screen none", Program.Status());
        // The house is placed 1.75 above the player so that they overlap and the escape triggers
        // on the next frame.
        Spawn("House", 0, 1.75f);
        Program.Run("wait 1");
        Assert.Contains("screen you escaped", Program.Status());
        Assert.Equal(1, Printed("ad shown"));
    }

    [Fact]
    public void Sound_LoadsSixClipsFromResourcesAndPlaysThemByName()
    {
        Play();
        // The order of these fields must match the order of the names asserted below.
        AudioClip[] clips = { SoundMangerScript.playerHitSound, SoundMangerScript.fireSound, SoundMangerScript.treeFallSound,
            SoundMangerScript.jumpSound, SoundMangerScript.enemyDeathSound, SoundMangerScript.hitSound };
        Assert.Equal(new[] { "playerHit", "fire", "treeFall", "jump", "enemyDeath", "hit" }, clips.Select(c => c.name));
        SoundMangerScript.PlaySound("enemyDeath");
        Assert.Equal(1, Printed("sound: enemyDeath"));
    }

    [Fact]
    public void ZombieAI_ChasesThePlayerItSees()
    {
        Play();
        // The zombie is built by hand on layer 8 from its components, not from the prefab, to
        // check that the AI chases without printing an error.
        var zombie = new GameObject("OldZombie") { tag = "Zombie", layer = 8 };
        zombie.transform.position = Player.transform.position + new Vector3(1.5f, 0);
        zombie.AddComponent<BoxCollider2D>();
        zombie.AddComponent<Rigidbody2D>();
        zombie.AddComponent<Animator>();
        zombie.AddComponent<SpriteRenderer>();
        ZombieAI ai = zombie.AddComponent<ZombieAI>();
        Program.Run("wait 20");
        Assert.Equal(ZombieAI.STATES.CHASE, ai.currentState);
        Assert.True(zombie.transform.position.x < Player.transform.position.x + 1.5f);
        Assert.DoesNotContain("Error", printed.ToString());
    }
}
