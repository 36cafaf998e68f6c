// The host's part of the scenes: what Unity's editor would hold for Preload, MainMenu and Game,
// built in code. Sprites are blank placeholders; numbers are plain values that make the game playable.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Register must run before any LoadScene; a scene's builder runs when SceneManager applies the
/// load, after the old scene's objects, except kept ones, are cleared, and objects start in the
/// order they are made.
/// </summary>
public static class Scenes
{
    /// <summary>The Game scene's prefabs by name, as the terrain and the scripts' fields hold them.</summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    public static void Register()
    {
        // AdManager is made before Preload, so its Start runs first in the next frame.
        SceneManager.Add("Preload", () =>
        {
            Make<AdManager>("AdManager");
            Make<Preload>("Preload");
        });
        SceneManager.Add("MainMenu", () => Make<SceneChanger>("Buttons"));
        // BuildGame runs on every load of Game, so each visit makes new prefabs and replaces the
        // Prefabs entries of the same names.
        SceneManager.Add("Game", BuildGame);
    }

    static void BuildGame()
    {
        // First, so that the player exists before the other scripts start.
        GenerateTerrain terrain = Make<GenerateTerrain>("Terrain");
        // Tiles get a 1 by 1 box and no Rigidbody2D, making them static boxes.
        terrain.grassLeft = Prefab("grassLeft", "Grass", 1, 1);
        terrain.grassRight = Prefab("grassRight", "Grass", 1, 1);
        terrain.grassTop = Prefab("grassTop", "Grass", 1, 1);
        terrain.grassAll = Prefab("grassAll", "Grass", 1, 1);
        terrain.dirtBlock = Prefab("dirt", "Ground", 1, 1);
        terrain.stoneBlock = Prefab("stone", "Ground", 1, 1);
        terrain.playerBlock = Player();
        terrain.zombiePrefab = Zombie().transform;
        // The house is a 3 by 4.5 trigger box carrying EscapeScript; the terrain gets its
        // Transform.
        terrain.housePrefab = Prefab("House", "House", 3, 4.5f, trigger: true).AddComponent<EscapeScript>().transform;
        // The two parents are live scene objects, unlike the prefabs, which are assets.
        terrain.terrainParent = new GameObject("Blocks").transform;
        terrain.dekoParent = new GameObject("Deko").transform;
        terrain.length = 100;
        terrain.height = 10;
        terrain.zombieChance = 10;
        // Chest must come after Tree and Deposit: array items are built left to right, and Chest
        // looks up the Stone and Apple prefabs they add to Prefabs, which would throw if missing.
        Set(terrain, "dekoObjectArray", new[] { Deko(Tree(), 4), Deko(Deposit(), 3), Deko(Chest(), 5) });

        // The MainCamera tag is what Camera.main looks for.
        Make<Camera>("Main Camera", "MainCamera").gameObject.AddComponent<CameraController>();
        // Each image is tagged with its own name, so FindGameObjectWithTag finds it by that name.
        foreach (string tag in new[] { "UI_BG", "UI_YOU", "UI_DIED", "UI_ESCAPE", "HeatStatus", "FoodStatus" })
        {
            Make<Image>(tag, tag);
        }
        Make<Image>("HealthBar", "HealthController").gameObject.AddComponent<HealthController>();
        RessourceManager counter = Make<RessourceManager>("RessourceCounter", "RessourceCounter");
        counter.woodImgOne = Make<Image>("WoodOne");
        counter.woodImgTwo = Make<Image>("WoodTwo");
        counter.stoneImgOne = Make<Image>("StoneOne");
        counter.stoneImgTwo = Make<Image>("StoneTwo");
        // Ten digit sprites, the index equal to the name: numberImgs[7] is named 7.
        counter.numberImgs = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
        Make<FoodManager>("FoodManager", "FoodManager");
        Make<AudioSource>("SoundManager").gameObject.AddComponent<SoundMangerScript>();
        // The campfire is built as a prefab, not placed in the scene.
        Make<CampfireBuilder>("CampfireButton").campfirePrefab = Campfire().transform;
    }

    /// <summary>
    /// Makes a live scene object, added to the engine's object list at once, so making order is
    /// also Start order.
    /// </summary>
    static T Make<T>(string name, string tag = "Untagged") where T : Component, new()
        => new GameObject(name) { tag = tag }.AddComponent<T>();

    /// <summary>Sets a private serialized field, as the editor does.</summary>
    public static void Set(object target, string field, object value)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>A prefab with one box.</summary>
    static GameObject Prefab(string name, string tag, float width, float height, bool body = false, bool trigger = false)
    {
        // An asset is not in the scene, so a prefab's scripts run only in copies made by
        // Instantiate.
        GameObject prefab = GameObject.Asset(name);
        prefab.tag = tag;
        BoxCollider2D box = prefab.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        if (body)
        {
            prefab.AddComponent<Rigidbody2D>();
        }
        // A later prefab of the same name replaces the earlier entry.
        Prefabs[name] = prefab;
        return prefab;
    }

    static Transform Child(GameObject parent, string name, float x, float y)
    {
        // Prefabs sit at the origin, so the given world point equals the child's offset from its
        // parent.
        Transform child = GameObject.Asset(name).transform;
        child.SetParent(parent.transform);
        child.position = new Vector3(x, y);
        return child;
    }

    static GenerateTerrain.dekoObjects Deko(GameObject prefab, int minOffset)
        => new GenerateTerrain.dekoObjects { dekoObject = prefab.transform, minOffset = minOffset };

    static GameObject Player()
    {
        GameObject player = Prefab("Player", "Player", 0.8f, 1, body: true);
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Life>();
        player.AddComponent<HeatManager>();
        WalkJumpFire walk = player.AddComponent<WalkJumpFire>();
        walk.playerIdle = new Sprite { name = "idle" };
        walk.playerJump = new Sprite { name = "jump" };
        // The barrel throws to the right: its up points along +x.
        walk.barrel = Child(player, "Barrel", 0.6f, 0.2f);
        // Trace: -90 degrees gives up = (-sin(-90°), cos(-90°)) = (1, 0).
        walk.barrel.rotation = Quaternion.Euler(0, 0, -90);
        GameObject bullet = Prefab("Bullet", "Bullet", 0.3f, 0.3f, body: true, trigger: true);
        bullet.AddComponent<BulletController>();
        // The field holds the bullet prefab's Rigidbody2D, not the GameObject.
        walk.bullet = bullet.GetComponent<Rigidbody2D>();
        // Enough to jump a one-block step.
        Set(walk, "jumpForce", 300f);
        return player;
    }

    static GameObject Zombie()
    {
        GameObject zombie = Prefab("Zombie", "Zombie", 0.8f, 1, body: true);
        zombie.layer = 8;
        zombie.AddComponent<Life>().health = 3;
        // The same Life that was just added gets the flesh pickup: 0 wood, 0 stone, 30 food.
        zombie.GetComponent<Life>().fleshPrefab = Pickup("Flesh", 0, 0, 30);
        Zombie walker = zombie.AddComponent<Zombie>();
        walker.speed = 2;
        // Three points 0.6 left, right and below the centre, just outside the 0.8 by 1 box.
        walker.tleft = Child(zombie, "Left", -0.6f, 0);
        walker.tright = Child(zombie, "Right", 0.6f, 0);
        walker.tdown = Child(zombie, "Down", 0, -0.6f);
        return zombie;
    }

    static GameObject Tree()
    {
        GameObject tree = Prefab("Tree", "Tree", 0.8f, 6, body: true);
        TreeController controller = tree.AddComponent<TreeController>();
        controller.colCollider = tree.GetComponent<BoxCollider2D>();
        // A log gives 1 wood and an apple 20 food.
        controller.logPrefab = Pickup("Log", 1, 0, 0);
        controller.applePrefab = Pickup("Apple", 0, 0, 20);
        return tree;
    }

    static GameObject Deposit()
    {
        GameObject deposit = Prefab("StoneDeposit", "StoneDeposit", 1, 1);
        StoneController controller = deposit.AddComponent<StoneController>();
        controller.colCollider = deposit.GetComponent<BoxCollider2D>();
        controller.stonePrefab = Pickup("Stone", 0, 1, 0);
        return deposit;
    }

    static GameObject Chest()
    {
        GameObject chest = Prefab("Chest", "Chest", 1, 1, trigger: true);
        chest.AddComponent<SpriteRenderer>();
        ChestManager manager = chest.AddComponent<ChestManager>();
        manager.chestOpen = new Sprite { name = "chestOpen" };
        // The chest gets the same Stone and Apple prefabs that Deposit and Tree made.
        manager.stonePrefab = Prefabs["Stone"].transform;
        manager.foodPrefab = Prefabs["Apple"].transform;
        return chest;
    }

    static GameObject Campfire()
    {
        // A flat 1 by 0.1 box without a body.
        GameObject campfire = Prefab("Campfire", "Campfire", 1, 0.1f);
        campfire.AddComponent<Animator>();
        campfire.AddComponent<CampfireController>().colCollider = campfire.GetComponent<BoxCollider2D>();
        return campfire;
    }

    /// <summary>A body with a solid box that rests on the ground and a trigger box that the player picks up.</summary>
    static Transform Pickup(string name, int wood, int stone, float food)
    {
        GameObject pickup = Prefab(name, name, 0.5f, 0.5f, body: true);
        // The second box is the trigger; Prefab made the first, a solid one.
        BoxCollider2D trigger = pickup.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(0.5f, 0.5f);
        trigger.isTrigger = true;
        PickUpController controller = pickup.AddComponent<PickUpController>();
        controller.woodCount = wood;
        controller.stoneCount = stone;
        controller.foodCount = food;
        // GetComponent gives the first BoxCollider2D added, so colCollider is the solid box, not
        // the trigger.
        controller.colCollider = pickup.GetComponent<BoxCollider2D>();
        return pickup.transform;
    }
}
