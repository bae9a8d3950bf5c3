using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's side of a scene that the scripts don't see: what the screen prints for an object.
public class Glyph : Component
{
    public char mark;
}

// A button that the screen shows while its object is active.
public class Button : Component
{
    public string label;
    public Action onClick;
}

// The two scenes, built as the engine would load them, with the scripts' fields wired as in the editor.
public static class Scenes
{
    /// <summary>
    /// The menu name is also the name of the MainMenu object, and the win screen's button loads it
    /// to go back.
    /// </summary>
    public const string menu = "Main Menu", game = "Game";
    /// <summary>
    /// Tiles are cloned from a prefab on this layer, and the player's click mask below is built
    /// from the same number.
    /// </summary>
    public const int tilesLayer = 8;

    public static void Register()
    {
        SceneManager.builders[menu] = BuildMenu;
        SceneManager.builders[game] = BuildGame;
    }

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static void Mark(GameObject g, char mark) => g.AddComponent<Glyph>().mark = mark;

    static void AddButton(GameObject g, string label, Action onClick)
    {
        var b = g.AddComponent<Button>();
        b.label = label;
        b.onClick = onClick;
    }

    static void BuildMenu()
    {
        var main = Add<MainMenu>(menu);
        main.gameScene = game;
        main.scores = Enumerable.Range(1, 5).Select(i => Add<Text>("score " + i)).ToArray();
        Add<GameManager>("GameManager").maxTurns = 100;
        AddButton(new GameObject(), "start", main.StartGame);
        AddButton(new GameObject(), "reset", main.ResetHighScores);
        AddButton(new GameObject(), "quit", main.QuitGame);
    }

    static void BuildGame()
    {
        var player = Add<PlayerPosition>("player");
        Mark(player.gameObject, '@');
        var stats = player.gameObject.AddComponent<PlayerStats>();
        stats.speed = 5;
        stats.radarRange = 3;
        var click = player.gameObject.AddComponent<PlayerClick>();
        // A one-bit layer mask: 1 << 8 is 256, which selects layer 8 only, the layer of the tile
        // prefab.
        click.tiles = 1 << tilesLayer;
        click.pos = player;
        var check = player.gameObject.AddComponent<SalvageCheck>();
        check.sprite = Add<SpriteRenderer>("radar");
        // Hidden until a ping; the tests expect it to show for about a second and be 7 wide with
        // this range of 3.
        check.sprite.gameObject.SetActive(false);
        check.range = 3;
        check.pos = player;

        Add<Camera>("Main Camera").gameObject.AddComponent<FollowPlayer>().tgt = player.transform;

        var indicator = new GameObject("indicator");
        Mark(indicator, '+');
        indicator.SetActive(false);
        Add<GridSelectionDisplay>("GridSelectionDisplay").grid = indicator;

        Add<ParticleHolder>("ParticleHolder").particleTypes = Enumerable.Range(0, 4).Select(i => {
            var particle = new GameObject("salvage " + i);
            Mark(particle, (char)('0' + i));
            particle.SetActive(false);
            return particle;
        }).ToArray();

        var rocket = Add<Rocket>("rocket");
        Mark(rocket.gameObject, 'R');

        // A prefab stays out of the scene, so only the generator's clones of it are live tiles.
        var tile = new GameObject("tile", prefab: true) { layer = tilesLayer };
        tile.AddComponent<Tile>();
        tile.AddComponent<MeshRenderer>();
        tile.AddComponent<BoxCollider>();
        var generator = Add<TileGenerator>("TileGenerator");
        generator.tile = tile;
        generator.mats = new[] { new Material("land"), new Material("water") };
        // 50 by 50 tiles, coordinates 0 to 49; the tests expect no land on the first or last row
        // or column.
        generator.size = generator.perlinSize = new Vector2Int(50, 50);
        generator.scale = 4;
        generator.player = player;
        generator.rocketObj = rocket;

        var canvas = Add<GameCanvas>("cores");
        canvas.text = canvas.gameObject.AddComponent<TextMeshProUGUI>();
        canvas.text.text = "0/6";
        var ui = Add<UI_Updater>("UI");
        ui.score = Add<TextMeshProUGUI>("score").gameObject;
        ui.turnCounter = Add<TextMeshProUGUI>("turns").gameObject;

        var win = Add<WinCanvas>("win");
        win.gameObject.AddComponent<TextMeshProUGUI>().text = "You win";
        var back = win.gameObject.AddComponent<MainMenu>();
        back.gameScene = menu;
        // An empty table, so this MainMenu has no score texts to fill.
        back.scores = new Text[0];
        AddButton(win.gameObject, "menu", back.StartGame);

        var speed = Add<SpeedUpgrade>("speed");
        AddButton(speed.gameObject, "speed", speed.Upgrade);
        var radar = Add<RadarUpgrade>("radar upgrade");
        AddButton(radar.gameObject, "radar", radar.Upgrade);
        // The tests expect only the menu's manager to be left after this scene starts.
        Add<GameManager>("GameManager");
    }
}
