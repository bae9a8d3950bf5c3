/*
 * Checks each user-facing job end to end. Most tests press start to load the game scene, then feed
 * Run the same text commands a user would type: presses, keys, mouse moves, clicks and frame
 * waits. They then inspect the objects, singletons and saved prefs that result. Run, Near, WalkTo,
 * Steps and Find come from GameTest, and Scenes sets the wiring these tests depend on, such as the
 * 50 by 50 map and a radar range of 3.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One short test for each job, run from the program's start as a user types it.
public class JobTests : GameTest
{
    [Fact]
    public void HighScoresShowAndLastToTheNextRun()
    {
        Menu.SetHighScore(700);
        // Resetting the engine between saving and starting means 700 can only come from what was
        // stored.
        Engine.Reset();
        Program.Start();
        Assert.Equal(new[] { "700", "0" }, new[] { Label("score 1"), Label("score 2") });
    }

    [Fact]
    public void StartingAGameKeepsTheMenusManagerAndStartsAFreshRun()
    {
        var manager = GameManager.Instance;
        // A score and a used turn are set first, so the asserts can show that the run starts
        // fresh.
        manager.Score = 500;
        manager.TakeTurn();
        Run("press start");
        Assert.Equal(Scenes.game, SceneManager.GetActiveScene().name);
        Assert.Same(manager, GameManager.Instance);
        Assert.Single(Engine.objects, g => g.GetComponent<GameManager>() != null);
        Assert.Equal(0, manager.Score);
        Assert.Equal(manager.maxTurns, manager.RemainingTurns());
    }

    [Fact]
    public void ResetClearsEveryScore()
    {
        Menu.SetHighScore(40);
        Menu.SetHighScore(90);
        Run("press reset");
        Assert.All(Menu.scores, s => Assert.Equal("0", s.text));
        // The saved entry under key "0" is cleared too, not just the labels.
        Assert.Equal(0, PlayerPrefs.GetInt("0", 0));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        var output = new StringWriter();
        // The line after quit must never show up in the output, so nothing after quit is
        // processed.
        Console.SetIn(new StringReader("press quit\nhello\n"));
        Console.SetOut(output);
        Engine.Reset();
        Program.Main(new string[0]);
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.DoesNotContain("hello", output.ToString());
    }

    [Fact]
    public void TheMapIsOneIslandWithSalvageAndTheRocketAtItsCentre()
    {
        Run("press start");
        var tiles = All<Tile>();
        var walkable = tiles.Where(t => t.walkable).ToList();
        var rocket = Assert.Single(All<RocketTile>());
        Assert.All(tiles, t => Assert.Equal(t.walkable ? "land" : "water", t.GetComponent<MeshRenderer>().material.name));
        // Coordinates run 0 to 49, so x % 49 == 0 means the first or last column: the map's border
        // holds no land.
        Assert.DoesNotContain(walkable, t => t.coords.x % 49 == 0 || t.coords.y % 49 == 0);
        // Every land tile is reachable from the rocket, which makes the land one island.
        Assert.Equal(walkable.Count, Steps(rocket).Count);
        var salvage = All<SalvageTile>();
        Assert.All(salvage, s => Assert.True(s.reachable));
        Assert.Equal(new[] { 73, 12, 10, 5 }, Enumerable.Range(0, 4).Select(i => salvage.Count(s => s.salvageType == i)));
        Assert.Equal(rocket.transform.position, Find<Rocket>("rocket").transform.position);
        Assert.Equal(rocket.transform.position + Vector3.up, Player.transform.position);
        Assert.Same(rocket, Player.currentTile);
    }

    [Fact]
    public void TheIndicatorFollowsTheMouseAndHidesOffTheMapOrWhenClickingStops()
    {
        Run("press start");
        var indicator = Find<GridSelectionDisplay>("GridSelectionDisplay").grid;
        var tile = Near(t => t != Player.currentTile);
        Run(MouseOver(tile));
        Assert.Equal(tile.transform.position + new Vector3(0, 0.51f), indicator.transform.position);
        // Picks one of two points off the map, depending on where the player stands.
        Run(Player.transform.position.x < 5 ? "mouse 0 10" : "mouse 60 10");
        Assert.False(indicator.activeSelf);
        Run(MouseOver(tile));
        // Disabling PlayerClick must hide the indicator, through the OnDisable the stub sends.
        Find<PlayerClick>("player").enabled = false;
        Assert.False(indicator.activeSelf);
    }

    [Fact]
    public void ClicksWalkTheShortestPathFinishingTheStepUnderWay()
    {
        Run("press start");
        Tile start = Player.currentTile, water = Near(t => !t.walkable), goal = Near(t => t.walkable && Vector2Int.Distance(t.coords, start.coords) >= 3);
        Run(MouseOver(water), "click", "wait 20");
        Assert.Same(start, Player.currentTile);
        var path = TileGenerator.Path(start, goal);
        Run(MouseOver(goal), "click");
        // A new click while walking to goal takes effect only after the current step. Nine frames
        // later the player is on the path's second tile, and then it returns to start.
        Run(MouseOver(start), "click", "wait 9");
        Assert.Same(path[1], Player.currentTile);
        Run("wait 20");
        Assert.Same(start, Player.currentTile);
        WalkTo(goal);
        Assert.Equal(goal.transform.position + Vector3.up, Player.transform.position);
    }

    [Fact]
    public void TheCameraFollowsThePlayer()
    {
        Run("press start");
        WalkTo(Near(t => t.walkable && t != Player.currentTile));
        Assert.Equal(Player.transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void ThePingShowsTheRadarForASecondAndFindsSalvageInRange()
    {
        Run("press start", "key q");
        var radar = Find<SalvageCheck>("player").sprite;
        Assert.True(radar.gameObject.activeSelf);
        // 7 is the width of SquareRange(3): 3 + 1 + 3 tiles.
        Assert.Equal(7f, radar.size.x);
        Assert.Equal(Player.currentTile.transform.position + new Vector3(0, 0.51f), radar.transform.position);
        var inRange = Player.currentTile.SquareRange(3);
        var particles = Engine.objects.Where(g => g.name.StartsWith("salvage ")).ToList();
        // One particle for each salvage tile in range, cloned from the prototype of its type and
        // placed half a unit above the tile.
        Assert.Equal(All<SalvageTile>().Count(inRange.Contains), particles.Count);
        Assert.All(All<SalvageTile>().Where(inRange.Contains), s => Assert.Contains(particles,
            p => p.name == $"salvage {s.salvageType}(Clone)" && p.transform.position == s.transform.position + new Vector3(0, 0.5f)));
        // At 0.02 s a frame, the radar must outlast 48 more frames but not 50, which is about one
        // second.
        Run("wait 48");
        Assert.True(radar.gameObject.activeSelf);
        Run("wait 2");
        Assert.False(radar.gameObject.activeSelf);
    }

    [Fact]
    public void SalvageNextToThePlayerPaysOnceAndOnlyOnceFound()
    {
        Run("press start");
        var salvage = (SalvageTile)Near(t => t is SalvageTile s && s.salvageType == 0);
        var far = Near(t => t is SalvageTile s && s.salvageType == 0 && s != salvage);
        // Stands beside the chosen salvage but out of reach of the other one.
        WalkTo(Near(t => t.walkable && salvage.SquareRange(1).Contains(t) && !far.SquareRange(1).Contains(t)));
        Run(MouseOver(salvage), "key x");
        Assert.Equal(0, GameManager.Instance.Score);
        salvage.Search();
        far.Search();
        // Pressing twice on found salvage pays once, and the far one is out of reach, so the total
        // is one reward of 100.
        Run("key x", "key x", MouseOver(far), "key x");
        Assert.Equal(100, GameManager.Instance.Score);
    }

    [Fact]
    public void TheRocketLaunchesOnlyOnceSixCoresAreIn()
    {
        Run("press start", "mouse 30 10", "key x");
        Assert.Null(GameObject.Find("win"));
        var cores = All<SalvageTile>().Where(s => s.salvageType == 1).ToList();
        for (int i = 0; i < 7; i++) {
            cores[i].Search();
            cores[i].Interact();
            // The counter stops at 6/6 even when a seventh core is delivered.
            Assert.Equal(Math.Min(i + 1, 6) + "/6", Find<TextMeshProUGUI>("cores").text);
        }
        Assert.Equal(0, Rocket.instance.amountNeeded);
        // The pointer set at the start is still in place, so this second key press now succeeds.
        Run("key x");
        Assert.Equal("You win", Find<TextMeshProUGUI>("win").text);
    }

    [Fact]
    public void TheScoreShowsEveryFrame()
    {
        Run("press start");
        GameManager.Instance.Score = 300;
        Run("wait 1");
        Assert.Equal("300", Find<TextMeshProUGUI>("score").text);
    }

    [Fact]
    public void UpgradeButtonsRaiseThePlayersStats()
    {
        Run("press start", "press speed", "press radar", "press radar");
        // One speed press raises 5 to 6, and two radar presses raise 3 to 5.
        Assert.Equal((6, 5), (PlayerStats.Instance.speed, PlayerStats.Instance.radarRange));
    }

    [Fact]
    public void BackInTheMenuTheRunsScoreEntersTheTable()
    {
        Menu.SetHighScore(200);
        Run("press start");
        GameManager.Instance.Score = 400;
        Rocket.instance.Launch();
        Run("press menu");
        Assert.Equal(new[] { "400", "200" }, new[] { Label("score 1"), Label("score 2") });
    }

    [Fact]
    public void TurnsCountDownAndAResetScoreIsZero()
    {
        var manager = GameManager.Instance;
        manager.TakeTurn();
        manager.TakeTurn();
        manager.Score = 30;
        // Resetting the score leaves the used turns in place.
        manager.ResetScore();
        Assert.Equal((0, manager.maxTurns - 2), (manager.Score, manager.RemainingTurns()));
    }

    [Fact]
    public void RangesCountDiagonalsOnlyInTheSquare()
    {
        Run("press start");
        var tile = Player.currentTile;
        // SquareRange(2) is the full 5 by 5 square, 25 tiles; Range(2) keeps tiles within two
        // steps, 1 + 4 + 8 = 13.
        Assert.Equal(25, tile.SquareRange(2).Count);
        Assert.Equal(13, tile.Range(2).Count);
        Assert.Equal(new[] { tile.l, tile.r, tile.d, tile.u }, TileGenerator.instance.GetNeighbors(tile));
        var copy = tile.gameObject.AddComponent<Tile>();
        copy.Copy(tile);
        Assert.Equal((tile.coords, tile.walkable), (copy.coords, copy.walkable));
        // After Copy, each neighbour's link back points to the copy instead of the original.
        Assert.Equal(new[] { copy, copy, copy, copy }, new[] { tile.u.d, tile.d.u, tile.l.r, tile.r.l });
    }
}
