// The start: does the host's part that Unity does for this game, and no more. It registers the builders of the
// two scenes (built as the scripts look their objects up), opens the menu, then reads standard input line by line:
// LoadGame or Scoring clicks the menu's button, any other line is one frame with the named keys pressed.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        // The keys must match the names passed to SceneManager.LoadScene, which clears every
        // object, runs the builder, then calls Awake on all components before any Start.
        SceneManager.Builders["Menu"] = BuildMenu;
        SceneManager.Builders["GamePlay"] = BuildGamePlay;
    }

    private static void BuildMenu()
    {
        // These two panels are told apart only by name: Show finds active objects alone, so it
        // reports HDSD while that one is active and CalcScore otherwise.
        new GameObject("HDSD");
        new GameObject("CalcScore");
        new GameObject("Menu").AddComponent<PlayGame>();
    }

    private static void BuildGamePlay()
    {
        // The tag lets Camera.main find this object through FindGameObjectsWithTag.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        SpriteChanger spriteChanger = camera.AddComponent<SpriteChanger>();
        // Each sprite carries only a name, and Show turns that name into a mark through Marks, so
        // a tile sprite whose name is missing there makes Show throw KeyNotFoundException.
        spriteChanger.HoleLevel = new[] { Blank("hole1"), Blank("hole2"), Blank("hole3") };
        spriteChanger.GreenTree = Blank("greenTree");
        spriteChanger.RedTree = Blank("redTree");

        // Tile indices become world positions by subtracting 3.5 and scaling: x 3, y 4 gives (-0.5
        // * TileSize, 0.5 * TileSize).
        GameObject green = Player("GreenPlayer", 3, 4);
        green.AddComponent<GreenSkill>();
        GameObject red = Player("RedPlayer", 4, 3);
        red.AddComponent<RedSkill>();
        new GameObject("Outline");

        GameObject board = new GameObject("Chessboard");
        Chessboard chessboard = board.AddComponent<Chessboard>();
        chessboard.whiteTile = Blank("white");
        chessboard.blackTile = Blank("black");
        board.AddComponent<BigHole>();

        GameObject manager = new GameObject("Manager");
        manager.AddComponent<Manager>();
        Score score = manager.AddComponent<Score>();
        score.GreenScore = Label("GreenScore", "Untagged", "0");
        score.RedScore = Label("RedScore", "Untagged", "0");
        PlayerMove playerMove = manager.AddComponent<PlayerMove>();
        playerMove.greenAnimator = green.GetComponent<Animator>();
        playerMove.redAnimator = red.GetComponent<Animator>();
        manager.AddComponent<CastSkill>();

        // Eight labels are made, four per tag, each named after its tag; Labels prints their texts
        // in this creation order.
        foreach (string tag in new[] { "GreenLabel", "RedLabel" })
            foreach (string cooldown in new[] { "1", "1", "3", "5" })
                Label(tag, tag, cooldown);
    }

    private static Sprite Blank(string name) => new Sprite { name = name };

    private static GameObject Player(string name, int x, int y)
    {
        GameObject player = new GameObject(name);
        player.AddComponent<Animator>();
        player.transform.position = new Vector3((x - 3.5f) * Manager.TileSize, (y - 3.5f) * Manager.TileSize);
        return player;
    }

    private static GameObject Label(string name, string tag, string text)
    {
        GameObject label = new GameObject(name) { tag = tag };
        label.AddComponent<TextMeshProUGUI>().text = text;
        return label;
    }
}

public static class Program
{
    private static readonly Dictionary<string, string> Marks = new()
    {
        ["white"] = ".", ["black"] = "#", ["hole1"] = "1", ["hole2"] = "2", ["hole3"] = "3", ["greenTree"] = "g", ["redTree"] = "r",
    };

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Show();
        string line;
        // ReadLine yields null at end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // The menu is looked up again on every line because loading GamePlay clears the scene;
            // after that Find returns null, and LoadGame or Scoring falls through to key parsing,
            // where it is reported as no key.
            PlayGame menu = GameObject.Find("Menu")?.GetComponent<PlayGame>();
            if (menu != null && line.Trim() == "LoadGame") menu.LoadGame();
            else if (menu != null && line.Trim() == "Scoring") menu.Scoring();
            else
            {
                List<KeyCode> keys = new();
                foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    // The name check keeps Enum.Parse from throwing on unknown words and rejects
                    // numeric strings that Parse would accept; matching is case-sensitive, so
                    // "space" is refused.
                    if (Enum.GetNames<KeyCode>().Contains(word)) keys.Add(Enum.Parse<KeyCode>(word));
                    else Console.WriteLine($"No key or button: {word}");
                }
                // A line with no valid keys still runs one frame with nothing pressed.
                Engine.Frame(keys);
            }
            Show();
        }
    }

    // In ra những gì màn hình đang hiện.
    private static void Show()
    {
        // Only the GamePlay scene builds Manager, so its absence means the menu is showing.
        GameObject manager = GameObject.Find("Manager");
        if (manager == null)
        {
            Console.WriteLine($"Panel: {(GameObject.Find("HDSD") != null ? "HDSD" : "CalcScore")}");
            return;
        }
        Transform outline = GameObject.Find("Outline").transform;
        // Rows go from the highest y down so the top of the board prints first; Tiles is indexed
        // [x, y].
        for (int y = Manager.ColumnCount - 1; y >= 0; y--)
        {
            string row = "";
            for (int x = 0; x < Manager.RowCount; x++)
            {
                Vector3 at = Manager.Tiles[x, y].transform.position;
                // If both players stand on one tile, G is shown.
                string mark = On(Manager.GreenPlayer.transform, at) ? "G" : On(Manager.RedPlayer.transform, at) ? "R"
                    : Marks[Manager.Tiles[x, y].GetComponent<SpriteRenderer>().sprite.name];
                // The tile under the Outline object is wrapped in brackets, and the rest are
                // padded to the same width.
                row += On(outline, at) ? $"[{mark}]" : $" {mark} ";
            }
            Console.WriteLine(row);
        }
        Score score = manager.GetComponent<Score>();
        Console.WriteLine($"Green: {Labels("GreenLabel")} score {score.GreenScore.GetComponent<TextMeshProUGUI>().text}");
        Console.WriteLine($"Red: {Labels("RedLabel")} score {score.RedScore.GetComponent<TextMeshProUGUI>().text}");
    }

    /// <summary>
    /// Positions are floats built by multiplication, so they are compared within 0.1 on x and y,
    /// and z is ignored.
    /// </summary>
    private static bool On(Transform transform, Vector3 at) => Math.Abs(transform.position.x - at.x) < 0.1f && Math.Abs(transform.position.y - at.y) < 0.1f;

    /// <summary>
    /// FindGameObjectsWithTag keeps scene order and does not skip inactive objects, so every
    /// cooldown prints in the order it was created.
    /// </summary>
    private static string Labels(string tag) => string.Join(" ", GameObject.FindGameObjectsWithTag(tag).Select(o => o.GetComponent<TextMeshProUGUI>().text));
}
