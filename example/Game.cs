// Plays Unity's part for the game's scripts. It builds the scenes in code, runs the engine
// stand-in's frame loop, and turns typed commands into the shots and button presses a player makes.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    // The active scene's script: its public methods are the scene's buttons.
    static MonoBehaviour screen;

    /// <summary>
    /// Reads the level from the first argument (1 when there is none; a non-number makes int.Parse
    /// throw), then prints the status once at start and again after each input line until the input
    /// ends.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 1);
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line.Trim());
            Console.WriteLine(Status());
        }
    }

    // Plays the gameplay scene at a level, as the menu would.
    public static void Start(int level)
    {
        // Registers the scenes in build order, so Application.LoadLevel(0), (1) and (2) open Menu,
        // GamePlay and Inventory; each builder also points screen at its scene's script, so screen
        // changes only when a frame builds a scene.
        Engine.SetScenes(("Menu", () => screen = new GameObject("MenuManager").AddComponent<MenuManager>()),
            ("GamePlay", BuildGamePlay), ("Inventory", BuildInventory));
        // Set before the load, so the scene's scripts see this level when the frame below builds
        // and starts them.
        MenuManager.LevelNo = level;
        SceneManager.LoadScene("GamePlay");
        // LoadScene only marks the scene as pending; this frame builds it and runs each active
        // script's Start and first Update.
        Engine.Frame();
    }

    // "wait S" plays S seconds; "shoot" kills the deer nearest the player; any other word presses that button.
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only a one-word command can be a button: a public instance method declared on the screen
        // script's own class (inherited ones are left out), matched case-sensitively, such as
        // "OnPause" in the gameplay scene.
        var button = words.Length == 1 ? screen.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) : null;
        // The invariant culture makes "wait 4.1" read as 4.1 seconds whatever the machine's
        // locale; a "wait" whose number fails to parse has two words, so it finds no button and is
        // reported as unknown.
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            Engine.Play(seconds);
        else if (line == "shoot")
            Shoot();
        else if (button != null)
            button.Invoke(screen, null);
        else
        {
            Console.WriteLine("unknown command: " + line);
            // Returning here keeps an unknown command from advancing a frame.
            return;
        }
        // One frame after each handled command lets a button's scene load or state change take
        // effect before Status is printed.
        Engine.Frame();
    }

    static void Shoot()
    {
        // Only active objects tagged Enemy count and dead ones are skipped; the survivor nearest
        // the player is shot, and with none left FirstOrDefault gives null.
        var deer = GameObject.FindGameObjectsWithTag("Enemy").Select(d => d.GetComponent<BuckRun>()).Where(b => !b.isDead)
            .OrderBy(b => Vector3.Distance(b.transform.position, ((GameManager)screen).Player.transform.position)).FirstOrDefault();
        if (deer == null) Console.WriteLine("no deer to shoot");
        else deer.Dead();
    }

    // One line of what the player sees: scene, level, HUD, panels, music, gun and unlocked levels.
    public static string Status()
    {
        var s = SceneManager.GetActiveScene().name + " level " + MenuManager.LevelNo;
        if (screen is GameManager gm)
        {
            var panels = new[] { gm.Loading, gm.GamePlay, gm.Pauseed, gm.GameOver, gm.Complet, gm.rewardedPanel, gm.networkPanel };
            var music = gm.GetComponent<AudioSource>();
            // Example: "| 00:40 | (3/3) | panels: GamePlay | music Birsound 1", with " red" added
            // after the time only when the timer's colour is exactly red.
            s += $" | {gm.timeText.text}{(gm.timeText.color == Color.red ? " red" : "")} | {gm.totalDeerText.text}"
                + $" | panels: {Active(panels)} | music {music.clip.name} {music.volume}";
        }
        if (screen is Inventroy inv) s += " | gun " + Active(inv.G1, inv.G2, inv.G3, inv.G4);
        // Range(2, 9) gives the keys L2 to L10; a level is listed when its key holds 1, and a
        // missing key reads as 0.
        return s + " | unlocked: " + string.Join(" ", Enumerable.Range(2, 9).Select(n => "L" + n).Where(k => PlayerPrefs.GetInt(k) == 1));
    }

    /// <summary>
    /// Names the objects whose own active flag is set, in the order given, separated by spaces.
    /// </summary>
    static string Active(params GameObject[] objects) => string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name));

    static void BuildGamePlay()
    {
        // Each deer prefab gets the components the scripts look up and the Enemy tag, which its
        // clones copy; Resources takes it out of the scene, so it serves only as a template for
        // Instantiate and is never found as a live deer.
        foreach (var name in new[] { "BuckL1", "BuckWalk", "BuckRunning" })
        {
            var deer = new GameObject(name) { tag = "Enemy" };
            deer.AddComponent<Animator>();
            deer.AddComponent<NavMeshAgent>();
            deer.AddComponent<Rigidbody>();
            deer.AddComponent<HashIdsAnim>();
            deer.AddComponent<BuckRun>();
            Resources.Add(name, deer);
        }
        // Six waypoints Way71 to Way76 on a ring of radius 4; the player starts at Ring(15, 0, 1),
        // which is (0, 0, 15).
        var way = Enumerable.Range(0, 6).Select(i => Place("Way7" + (i + 1), Ring(4, i, 6))).ToArray();
        var player = Place("Player", Ring(15, 0, 1));
        player.tag = "Player";
        var follow = Place("Camera", new Vector3(0, 2, -20)).AddComponent<CameraFollow>();
        follow.cam = player.transform;
        follow.height = 2;
        follow.distance = -4;

        var manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>();
        var gm = manager.AddComponent<GameManager>();
        // Every panel starts hidden, so any panel shown later was turned on by the scene's
        // scripts.
        gm.Loading = Panel("Loading");
        gm.GamePlay = Panel("GamePlay");
        gm.Pauseed = Panel("Pauseed");
        gm.GameOver = Panel("GameOver");
        gm.Complet = Panel("Complet");
        gm.rewardedPanel = Panel("rewardedPanel");
        gm.networkPanel = Panel("networkPanel");
        gm.Rewardedtext = new GameObject("Rewardedtext").AddComponent<Text>();
        gm.timeText = new GameObject("timeText").AddComponent<Text>();
        gm.totalDeerText = new GameObject("totalDeerText").AddComponent<Text>();
        gm.RemainDeerText = new GameObject("RemainDeerText").AddComponent<Text>();
        gm.Birsound = new AudioClip { name = "Birsound" };
        gm.Alarmsound = new AudioClip { name = "Alarmsound" };
        // Fourteen spawn points on a ring of radius 7, each with a gizmo drawer; point i sits at
        // angle 2πi/14 from the +z axis.
        gm.spawnpoints = Enumerable.Range(0, 14).Select(i =>
        {
            var point = Place("Spawn" + i, Ring(7, i, 14));
            point.AddComponent<DrawGizmos>();
            return point;
        }).ToArray();
        // Seven start points on the player's ring of radius 15, each turned to face the first
        // waypoint; Start0 lies at (0, 0, 15), where the player is placed.
        gm.PlayerStartPoints = Enumerable.Range(0, 7).Select(i =>
        {
            var point = Place("Start" + i, Ring(15, i, 7));
            point.transform.LookAt(way[0].transform);
            return point;
        }).ToArray();
        // Set last, once every field the game script reads is filled.
        screen = gm;
    }

    static void BuildInventory()
    {
        var inv = new GameObject("Inventory").AddComponent<Inventroy>();
        inv.G1 = new GameObject("G1");
        inv.G2 = new GameObject("G2");
        inv.G3 = new GameObject("G3");
        inv.G4 = new GameObject("G4");
        screen = inv;
    }

    static GameObject Place(string name, Vector3 position)
    {
        var o = new GameObject(name);
        o.transform.position = position;
        return o;
    }

    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Spaces point i of n evenly round a circle in the y = 0 plane, starting on +z and moving
    /// toward +x: Ring(4, 0, 6) is (0, 0, 4) and Ring(4, 3, 6) is (0, 0, -4) up to float rounding.
    /// </summary>
    static Vector3 Ring(float radius, int i, int n) => new(radius * MathF.Sin(2 * MathF.PI * i / n), 0, radius * MathF.Cos(2 * MathF.PI * i / n));
}
