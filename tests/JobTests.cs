using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of ../shared/JOBS.md through the example's own scenes, as a player would run it.
public class JobTests
{
    readonly StringWriter output = new();

    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        GameManager.count = 0;
        Inventroy.GunNo = 0;
        Console.SetOut(output);
    }

    static GameManager Gm => GameObject.Find("GameManager").GetComponent<GameManager>();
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
        Assert.Equal(Gm.spawnpoints.Take(3).Select(p => p.transform.position), Deer.Select(d => d.transform.position));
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
        dead.Dead();
        var fell = dead.transform.position;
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
        for (int i = 0; i < 30 && !Gm.Complet.activeSelf; i++) Run("wait 4.1", "shoot");
        Assert.Contains("| panels: Complet |", Game.Status());
        Assert.EndsWith("unlocked: " + key, Game.Status());
        Assert.False(Gm.Player.activeSelf);
        Assert.Contains("ad: complete interstitial", output.ToString());
    }
}
