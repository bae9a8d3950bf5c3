using System;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The program's start: it does the engine's part, building the scenes, feeding typed input,
// running the frames and printing the screen. The game's rules are all in src/.
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
            UnityEngine.Random.InitState(int.Parse(args[0]));
        bool quit = false;
        Application.quitting += () => quit = true;
        Start();
        Console.Write(Show());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Console.Write(Command(line) ?? Show());
    }

    // Loads the menu as the engine does when the program starts.
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(Scenes.menu);
        Engine.Frame();
        Engine.Frame();
    }

    static Button[] Buttons() => Engine.objects.Select(g => g.GetComponent<Button>()).Where(b => b != null).ToArray();

    // Runs one typed command and lets its frames pass; a refused command returns a line, and no frame passes.
    public static string Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (w.FirstOrDefault()) {
            case "mouse" when w.Length == 3 && int.TryParse(w[1], out int c) && int.TryParse(w[2], out int r):
                Input.mousePosition = new Vector3(c, Screen.height - 1 - r);
                break;
            case "click" when w.Length == 1:
                Input.Press(KeyCode.Mouse0);
                break;
            case "key" when w.Length == 2 && Enum.GetNames<KeyCode>().Contains(w[1].ToUpper()):
                Input.Press(Enum.Parse<KeyCode>(w[1].ToUpper()));
                break;
            case "wait" when w.Length == 2 && int.TryParse(w[1], out frames) && frames > 0:
                break;
            case "press" when w.Length == 2 && Buttons().FirstOrDefault(b => b.label == w[1]) is Button button:
                button.onClick();
                break;
            default:
                return "unknown command, or no such button now: " + line + "\n";
        }
        string scene = SceneManager.GetActiveScene().name;
        for (int i = 0; i < frames; i++)
            Engine.Frame();
        // A scene loads at the end of a frame; one more lets its scripts start.
        if (SceneManager.GetActiveScene().name != scene)
            Engine.Frame();
        return null;
    }

    static bool Covers(Vector3 centre, Vector3 point, float halfX, float halfZ) =>
        point.x - centre.x >= -halfX && point.x - centre.x < halfX && point.z - centre.z >= -halfZ && point.z - centre.z < halfZ;

    // The view around the camera, as its rays see the tiles, then the texts and the buttons.
    public static string Show()
    {
        var s = new StringBuilder();
        var cam = Camera.main;
        if (cam != null) {
            s.Append("   ").AppendJoin("", Enumerable.Range(0, Screen.width).Select(c => c / 10)).Append('\n');
            s.Append("   ").AppendJoin("", Enumerable.Range(0, Screen.width).Select(c => c % 10)).Append('\n');
            var marks = Engine.objects.Where(g => g.GetComponent<Glyph>() != null).OrderBy(g => g.transform.position.y).ToList();
            var radar = Engine.objects.Select(g => g.GetComponent<SpriteRenderer>()).FirstOrDefault(g => g != null);
            for (int r = 0; r < Screen.height; r++) {
                s.Append($"{r,2} ");
                for (int c = 0; c < Screen.width; c++) {
                    Ray ray = cam.ScreenPointToRay(new Vector3(c, Screen.height - 1 - r));
                    char glyph = ' ';
                    if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, ~0)) {
                        bool pinged = radar != null && Covers(radar.transform.position, ray.origin, radar.size.x / 2, radar.size.y / 2);
                        glyph = (pinged ? ":=" : ".~")[hit.collider.GetComponent<MeshRenderer>().material.name == "land" ? 0 : 1];
                    }
                    foreach (var g in marks.Where(g => Covers(g.transform.position, ray.origin, 0.5f, 0.5f)))
                        glyph = g.GetComponent<Glyph>().mark;
                    s.Append(glyph);
                }
                s.Append('\n');
            }
        }
        foreach (var g in Engine.objects) {
            string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMeshProUGUI>()?.text;
            if (text != null)
                s.Append(g.name + ": " + text + "\n");
        }
        return s.Append("buttons: ").AppendJoin(" ", Buttons().Select(b => b.label)).Append("\n\n").ToString();
    }
}
