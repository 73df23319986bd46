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
}
