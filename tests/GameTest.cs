using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine and the scripts keep statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh, in the menu, with no saved scores and a fixed seed.
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(PlayerPrefs.path);
        UnityEngine.Random.InitState(7);
        Program.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Null(Program.Command(command));
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static MainMenu Menu => Find<MainMenu>("Main Menu");
    protected static PlayerPosition Player => Find<PlayerPosition>("player");
    protected static List<T> All<T>() where T : Tile => Engine.objects.Select(g => g.GetComponent<T>()).Where(t => t != null).ToList();
    protected static string Label(string name) => Find<UnityEngine.UI.Text>(name).text;

    // The typed command that puts the mouse over a tile of the printed view.
    protected static string MouseOver(Tile t)
    {
        Vector3 d = t.transform.position - Camera.main.transform.position;
        return $"mouse {(int)d.x + Screen.width / 2} {Screen.height - 1 - ((int)d.z + Screen.height / 2)}";
    }

    protected static void WalkTo(Tile t)
    {
        Run(MouseOver(t), "click", "wait 300");
        Assert.Same(t, Player.currentTile);
    }

    // Breadth-first steps over land from a tile to every land tile that it reaches.
    protected static Dictionary<Tile, int> Steps(Tile start)
    {
        var steps = new Dictionary<Tile, int> { [start] = 0 };
        var queue = new Queue<Tile>(new[] { start });
        while (queue.Count > 0) {
            var t = queue.Dequeue();
            foreach (var n in new[] { t.u, t.d, t.l, t.r }.Where(n => n != null && n.walkable && !steps.ContainsKey(n))) {
                steps[n] = steps[t] + 1;
                queue.Enqueue(n);
            }
        }
        return steps;
    }

    // The tile nearest the player's that satisfies a condition.
    protected static Tile Near(System.Func<Tile, bool> condition) =>
        All<Tile>().Where(condition).OrderBy(t => Vector2Int.Distance(t.coords, Player.currentTile.coords)).First();
}
