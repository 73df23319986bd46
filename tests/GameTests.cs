/*
 * Drives the game only through Game.Start, Game.Command, Game.Status and Engine.Frame, then checks
 * the status line, the live objects and the console text. The engine, PlayerPrefs,
 * GameManager.count, Inventroy.GunNo and the console are static and shared, so parallel runs are
 * turned off and the constructor resets them before each test. Time passes in 0.02-second frames:
 * "wait S" plays S/0.02 frames and every handled command adds one more.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example's own scenes and commands, as a player would.
public class GameTests
{
    /// <summary>
    /// Receives everything written to the console, which is where ad requests and opened links
    /// appear.
    /// </summary>
    readonly StringWriter output = new();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every one.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        GameManager.count = 0;
        Inventroy.GunNo = 0;
        Console.SetOut(output);
    }

    /// <summary>
    /// Looked up by name on each use, so it gives the script of the scene loaded last.
    /// </summary>
    static GameManager Gm => GameObject.Find("GameManager").GetComponent<GameManager>();
    /// <summary>
    /// Only active objects in the scene; the prefabs in Resources are out of the scene and never
    /// counted.
    /// </summary>
    static GameObject[] Deer => GameObject.FindGameObjectsWithTag("Enemy");

    static string Run(params string[] commands)
    {
        foreach (var c in commands) Game.Command(c);
        return Game.Status();
    }

    [Fact]
    public void StartingLevel1PlacesThePlayerSpawnsThreeDeerAndCountsDown()
    {
        Game.Start(1);
        Assert.Contains("| 00:40 | (3/3) | panels: GamePlay |", Game.Status());
        Assert.Equal(Gm.PlayerStartPoints[0].transform.position, Gm.Player.transform.position);
        // Pairs deer with spawn points by order, which holds only while deer are created in
        // spawn-point order.
        Assert.All(Deer.Zip(Gm.spawnpoints), p => Assert.True(Vector3.Distance(p.First.transform.position, p.Second.transform.position) < 0.1f));
        Assert.Equal(3, Deer.Length);
        // Five seconds (250 frames) plus the command's own frame take the timer from 00:40 to
        // 00:35.
        Assert.Contains("| 00:35 | (3/3) |", Run("wait 5"));
    }

    [Fact]
    public void Level7SpawnsARunningBuckAtPoint13Every4Seconds()
    {
        Game.Start(7);
        Assert.Empty(Deer);
        Assert.Contains("| (0/10) |", Run("wait 4"));
        var first = Assert.Single(Deer);
        Assert.Equal("BuckRunning(Clone)", first.name);
        Assert.True(Vector3.Distance(Gm.spawnpoints[13].transform.position, first.transform.position) < 0.1f);
        Run("wait 4");
        Assert.Equal(2, Deer.Length);
    }

    [Fact]
    public void ADeerWalksTheSixWaypointsInALoop()
    {
        Game.Start(1);
        var deer = Deer[0].transform;
        var way = Enumerable.Range(1, 6).Select(i => GameObject.Find("Way7" + i).transform).ToArray();
        int reached = 0;
        // Reaching all six waypoints and then the first again shows the route loops; 5000 frames
        // (100 seconds) cap the test if the deer gets stuck, and within 2 units counts as arrived.
        for (int frame = 0; frame < 5000 && reached < 7; frame++)
        {
            Engine.Frame();
            if (Vector3.Distance(deer.position, way[reached % 6].position) < 2) reached++;
        }
        Assert.Equal(7, reached);
    }

    [Fact]
    public void AShotDeerStopsDiesIsCountedOnceAndIsGone3SecondsLater()
    {
        Game.Start(1);
        Run("wait 1", "shoot");
        var dead = Deer.Select(d => d.GetComponent<BuckRun>()).Single(b => b.isDead);
        // A second Dead call must not count the kill again, which the check of killed below shows.
        dead.Dead();
        var fell = dead.transform.position;
        // Two seconds on, the body has not moved and is still listed; one more second passes the
        // three-second mark, it is gone and two of three deer remain.
        Run("wait 2");
        Assert.Equal(fell, dead.transform.position);
        Assert.True(dead.GetComponent<Animator>().GetBool("dead"));
        Assert.Equal(1, Gm.killed);
        Assert.Contains(dead.gameObject, Deer);
        Assert.Contains("| (2/3) |", Run("wait 1"));
        Assert.DoesNotContain(dead.gameObject, Deer);
    }

    [Theory]
    [InlineData(2, "L3")]
    [InlineData(7, "L8")]
    public void CompletingALevelShowsCompletAndUnlocksTheNextLevel(int level, string key)
    {
        Game.Start(level);
        // Each round plays past the 4-second spawn interval and shoots one deer; 30 rounds bound
        // the loop if the level never completes.
        for (int i = 0; i < 30 && !Gm.Complet.activeSelf; i++) Run("wait 4.1", "shoot");
        Assert.Contains("| panels: Complet |", Game.Status());
        // PlayerPrefs start cleared, so the key this level unlocks is the only one listed.
        Assert.EndsWith("unlocked: " + key, Game.Status());
        Assert.False(Gm.Player.activeSelf);
        Assert.Contains("ad: complete interstitial", output.ToString());
    }

    [Fact]
    public void RunningOutOfTimeAlarmsThenOffersTheRewardEveryOtherGameOver()
    {
        Game.Start(1);
        // After 31 of the 40 seconds the timer shows 9 in red and the alarm plays.
        Assert.Contains("| 00:09 red | (3/3) | panels: GamePlay | music Alarmsound", Run("wait 31"));
        // The first time out offers the reward panel with no fail ad; the second, after Restart,
        // shows GameOver and asks for it.
        Assert.Contains("| panels: GamePlay rewardedPanel | music Birsound", Run("wait 10"));
        Assert.DoesNotContain("fail interstitial", output.ToString());
        Assert.Contains("| panels: GameOver |", Run("Restart", "wait 41"));
        Assert.Contains("ad: fail interstitial", output.ToString());
    }

    [Fact]
    public void TheRewardResumesWith32SecondsAndCloseShowsGameOver()
    {
        Game.Start(1);
        // Taking the reward and playing one more second shows 31, so the reward gives 32 seconds.
        Assert.Contains("| 00:31 red | (3/3) | panels: GamePlay |", Run("wait 41", "Reward", "wait 1"));
        Assert.True(Gm.Player.activeSelf);
        GameManager.count = 0; // so the next game over is again one that offers the reward
        Assert.Contains("| panels: GamePlay rewardedPanel |", Run("wait 32"));
        Run("Close");
        Assert.True(Gm.GameOver.activeSelf);
        Assert.Contains("ad: fail interstitial", output.ToString());
    }

    [Fact]
    public void PauseStopsTheClockAndHidesThePlayerUntilResume()
    {
        Game.Start(1);
        // While paused the clock stays at 40; after resume five seconds take it to 35.
        Assert.Contains("| 00:40 | (3/3) | panels: Pauseed |", Run("OnPause", "wait 5"));
        Assert.False(Gm.Player.activeSelf);
        Assert.Contains("| 00:35 | (3/3) | panels: GamePlay |", Run("OnResume", "wait 5"));
        Assert.True(Gm.Player.activeSelf);
    }

    [Fact]
    public void TheSavedMusicSettingTurnsTheMusicOffAndOn()
    {
        PlayerPrefs.SetString("MusicOn", "False");
        Game.Start(1);
        Assert.Contains("music Birsound 0", Game.Status());
        PlayerPrefs.SetString("MusicOn", "True");
        // The changed setting reaches the playing music within a second, without a scene reload.
        Assert.Contains("music Birsound 1", Run("wait 1"));
    }

    [Fact]
    public void RestartNextInventoryAndMenuLoadTheirScenes()
    {
        Game.Start(1);
        Assert.Contains("| (2/3) |", Run("shoot", "wait 4"));
        // Restart brings every deer back; Next plays level 2 and unlocks L2.
        Assert.StartsWith("GamePlay level 1 | 00:40 | (3/3) |", Run("Restart"));
        Assert.Equal("GamePlay level 2 | 00:40 | (3/3) | panels: GamePlay | music Birsound 1 | unlocked: L2", Run("Next"));
        Assert.StartsWith("Inventory level 2 |", Run("Inventory"));
        Assert.StartsWith("Menu level 2 |", Run("Menu"));
        Game.Start(1);
        Assert.StartsWith("Menu level 1 |", Run("Menu"));
    }

    [Fact]
    public void StoreAndMoreGamesButtonsOpenTheirLinks()
    {
        Game.Start(1);
        Run("Rate", "LionHuner", "SWATCommando", "Inventory", "RateUS", "More");
        // Keeps the text after the last '=' of each OpenURL line, in the order the buttons were
        // pressed.
        var links = output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL")).Select(l => l.Trim().Split('=').Last());
        Assert.Equal(new[] { "com.example.deer.hunting.game", "com.example.lion.hunting.game", "com.example.swat.shooter.game",
            "com.example.deer.hunting.game", "Example+Studio" }, links);
    }

    [Fact]
    public void EquippingAGunShowsOnlyThatModelAndIsKept()
    {
        Game.Start(1);
        Assert.Contains("| gun G1 |", Run("Inventory"));
        Assert.Contains("| gun G3 |", Run("EquipG3"));
        Game.Start(1);
        Assert.Contains("| gun G3 |", Run("Inventory"));
    }

    [Fact]
    public void TheCameraFollowsThePlayerFromBehindLookingAtIt()
    {
        Game.Start(1);
        Run("wait 5");
        var camera = GameObject.Find("Camera").transform;
        var player = Gm.Player.transform;
        // The local point (0, 2, -4) is the height 2 and distance -4 given to the camera in
        // BuildGamePlay.
        Assert.True(Vector3.Distance(player.TransformPoint(0, 2, -4), camera.position) < 0.01f);
        var look = camera.rotation * new Vector3(0, 0, 1);
        Assert.True(Vector3.Distance((player.position - camera.position).normalized, look) < 0.01f);
    }

    [Fact]
    public void EachSpawnPointDrawsARedSphereGizmo()
    {
        Game.Start(1);
        // Gizmos holds only the last frame's spheres, one per spawn point in their order.
        Assert.Equal(Gm.spawnpoints.Select(p => p.transform.position), Gizmos.drawn.Select(d => d.center));
        Assert.All(Gizmos.drawn, d => Assert.Equal((1f, Color.red), (d.radius, d.color)));
    }

    [Fact]
    public void EachDeerHasItsAnimatorHashesOnAwake()
    {
        Game.Start(1);
        var ids = Deer[0].GetComponent<HashIdsAnim>();
        Assert.Equal(Animator.StringToHash("die"), ids.die);
        Assert.Equal(12, new[] { ids.idle, ids.walk, ids.walkRight, ids.walkLeft, ids.run, ids.runRight, ids.runLeft, ids.walkEat,
            ids.layDown, ids.attack1, ids.attack2, ids.die }.Distinct().Count());
    }

    [Fact]
    public void AdsAreAskedForUntilRemoveAdsIsBought()
    {
        Game.Start(1);
        Run("OnPause");
        // Carriage returns are removed so the expected lines match on any platform.
        Assert.Contains("ad: pause interstitial\nad: large native\nad: small native", output.ToString().Replace("\r", ""));
        output.GetStringBuilder().Clear();
        PlayerPrefs.SetInt("removeads", 1);
        Game.Start(1);
        Run("OnPause", "OnResume", "wait 41", "Close");
        // With removeads set to 1, hiding the banner is the only ad call across pause, resume,
        // time out and close.
        Assert.Equal("ad: hide banner", Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("ad:")).Trim());
    }
}
