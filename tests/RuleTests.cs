/*
 * Tests the rules under the jobs directly: the five-place high-score table, four-connected lines
 * between points, shortest paths over land, merging of island connection lists and the reward of
 * each salvage type.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void AHighScoreIsInsertedAndTheRestCarriedDown()
    {
        foreach (int score in new[] { 50, 30, 10, 40, 20, 5 })
            Menu.SetHighScore(score);
        Assert.Equal(new[] { "50", "40", "30", "20", "10" }, Menu.scores.Select(s => s.text));
        // With 10 the lowest entry, a score must beat it strictly to count.
        Assert.False(Menu.IsHighScore(10));
        Assert.True(Menu.IsHighScore(11));
    }

    [Theory]
    [InlineData(0, 0, 2, 7)]
    [InlineData(5, 3, -4, 1)]
    [InlineData(2, 6, 2, -3)]
    public void LinesAreFourConnectedAndHoldBothEnds(int x1, int y1, int x2, int y2)
    {
        var line = TileGenerator.GetPointsOnLine(new Vector2Int(x1, y1), new Vector2Int(x2, y2));
        Assert.Equal((new Vector2Int(x1, y1), new Vector2Int(x2, y2)), (line[0], line[^1]));
        // Each neighbouring pair of points differs by one in exactly one coordinate.
        Assert.All(line.Zip(line.Skip(1)), p => Assert.Equal(1, Math.Abs(p.First.x - p.Second.x) + Math.Abs(p.First.y - p.Second.y)));
    }

    [Fact]
    public void PathsAreShortestOverLandAndNullToWater()
    {
        Run("press start");
        var start = Player.currentTile;
        var steps = Steps(start);
        foreach (var goal in steps.Keys.Where((t, i) => i % 40 == 0)) {
            var path = TileGenerator.Path(start, goal);
            // A path holds both ends, so it is one longer than the step count.
            Assert.Equal(steps[goal] + 1, path.Count);
            Assert.All(path.Zip(path.Skip(1)), p => Assert.Contains(p.Second, new[] { p.First.u, p.First.d, p.First.l, p.First.r }));
        }
        Assert.Null(TileGenerator.Path(start, Near(t => !t.walkable)));
    }

    [Fact]
    public void MergedIslandsShiftTheOthersIndicesAndJoinTheClosestPair()
    {
        var a = new IslandConnections();
        a.points.AddRange(new[] { new Vector2Int(0, 0), new Vector2Int(5, 0) });
        a.connections.Add(new Vector2Int(0, 1));
        var b = new IslandConnections();
        b.points.AddRange(new[] { new Vector2Int(20, 0), new Vector2Int(7, 1), new Vector2Int(30, 0) });
        b.connections.Add(new Vector2Int(0, 2));
        // The closest pair is a's (5, 0) at index 1 and b's (7, 1) at index 1, √5 apart.
        Assert.Equal(Vector2Int.Distance(new Vector2Int(5, 0), new Vector2Int(7, 1)), a.Distance(b, out int i, out int j));
        a.Merge(b, i, j);
        Assert.Equal(5, a.points.Count);
        // b's connection (0, 2) shifts past a's two points to (2, 4), and the new link (1, 3)
        // joins a's point 1 to b's point 1, which is now at index 3.
        Assert.Equal(new[] { new Vector2Int(0, 1), new Vector2Int(2, 4), new Vector2Int(1, 3) }, a.connections);
    }

    [Fact]
    public void EachSalvageTypePaysItsOwnReward()
    {
        Run("press start");
        foreach (var salvage in All<SalvageTile>().GroupBy(s => s.salvageType).Select(g => g.First())) {
            salvage.Search();
            salvage.Interact();
        }
        // One salvage of each type gives 100 points, one core off the six, and one more step each
        // of speed and radar range.
        Assert.Equal((100, 5, 6, 4), (GameManager.Instance.Score, Rocket.instance.amountNeeded, PlayerStats.Instance.speed, PlayerStats.Instance.radarRange));
    }
}
