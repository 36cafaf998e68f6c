// The start: loads Preload and plays the game from typed commands, one a line, standing in for
// the keys and clicks that Unity would turn into input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Commands = "play, exit, right N, left N, wait N, jump, fire, campfire, status";

    public static void Main(string[] args)
    {
        // The first argument, if given, seeds Random so a run can be replayed; otherwise the tick
        // count seeds it.
        Boot(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        string line;
        while (Engine.Running && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Loads Preload, which shows MainMenu.</summary>
    public static void Boot(int seed)
    {
        // Reset first, so a second Boot starts empty at frame zero.
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        SceneManager.LoadScene("Preload");
        // LoadScene only marks Preload pending: the first frame builds it and the second runs its
        // scripts' Start.
        Frames(2);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // "right 50" holds right for 50 frames; "right" or "right x" for one.
        int count = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
        switch (words.FirstOrDefault())
        {
            // Only MainMenu builds a SceneChanger, so in any other scene play and exit find null
            // and just let frames pass.
            case "play":
                // Long enough for the player to drop onto the terrain.
                Find<SceneChanger>()?.ChangeScene("Game");
                Frames(100);
                break;
            case "exit":
                Find<SceneChanger>()?.ExitGame();
                Frames(1);
                break;
            case "right":
                Hold(1, count);
                break;
            case "left":
                Hold(-1, count);
                break;
            case "wait":
                Hold(0, count);
                break;
            case "jump":
                // Step clears pressed buttons at its end, so one jump gives one GetButtonDown.
                Input.Press("Jump");
                Frames(1);
                break;
            case "fire":
                Input.Press("Fire1");
                Frames(1);
                break;
            case "campfire":
                Find<CampfireBuilder>()?.buildCampfire();
                Frames(1);
                break;
            case "status":
                Console.WriteLine(Status());
                break;
            default:
                Console.WriteLine("unknown command '" + line + "'; the commands are " + Commands);
                break;
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && Engine.Running; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// The axis returns to 0 afterwards, so the player stops between commands.
    /// </summary>
    static void Hold(float axis, int frames)
    {
        Input.SetAxis("Horizontal", axis);
        Frames(frames);
        Input.SetAxis("Horizontal", 0);
    }

    /// <summary>
    /// Searches every scene object in creation order, inactive ones too, and gives the first match
    /// or null.
    /// </summary>
    public static T Find<T>() where T : Component
        => Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>What the screen shows, on one line.</summary>
    public static string Status()
    {
        Camera camera = Camera.main;
        // Only the Game scene builds a camera tagged MainCamera, so its absence means a menu
        // scene.
        if (camera == null)
        {
            return "menu";
        }
        float x = camera.transform.position.x;
        // Both expect a live object with that tag holding an Image, as BuildGame makes.
        string Fill(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<Image>().fillAmount.ToString("0.00");
        bool Shown(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<Image>().enabled;
        RessourceManager counter = Find<RessourceManager>();
        string screen = Shown("UI_DIED") ? "you died" : Shown("UI_ESCAPE") ? "you escaped" : "none";
        // Active boxed objects except ground and grass within 9 units of the camera: with the
        // camera at 20, x 28.5 is listed, 29.5 not.
        var seen = Engine.Objects.Where(o => o.activeSelf && o.GetComponent<BoxCollider2D>() != null && o.tag != "Ground" && o.tag != "Grass"
            && Math.Abs(o.transform.position.x - x) <= 9).Select(o => o.tag + " " + o.transform.position.x.ToString("0.0"));
        // BuildGame names the digit sprites 0 to 9, so the two sprite names joined read as a
        // two-digit count, such as 07.
        return "player " + Find<WalkJumpFire>().transform.position + " camera " + x.ToString("0.0")
            + " health " + Fill("HealthController") + " heat " + Fill("HeatStatus") + " food " + Fill("FoodStatus")
            + " wood " + counter.woodImgOne.overrideSprite.name + counter.woodImgTwo.overrideSprite.name
            + " stone " + counter.stoneImgOne.overrideSprite.name + counter.stoneImgTwo.overrideSprite.name
            + " screen " + screen + " | " + string.Join(", ", seen);
    }
}
