/*
 * Tests that play the game through its engine layer: each test opens the "Menu" scene, starts a
 * match and feeds keys one frame at a time, then checks the static state on Manager, the sprite
 * names on tiles and the label texts. Console output, which is where Debug.Log and any exception
 * thrown inside Update end up, is captured in a writer that every OpenMenu replaces, so log checks
 * only see messages since the last scene load. Since all of that state is static, the tests depend
 * on running one after another.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Trạng thái của trò chơi là tĩnh: các bài kiểm tra chạy lần lượt.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Receives all Console output, so an exception thrown in Update is written here instead of
    /// failing the test.
    /// </summary>
    private static StringWriter log;

    // Mở menu qua các cảnh của chương trình khởi động.
    private static PlayGame OpenMenu()
    {
        // Redirected before the scene loads, so messages from Awake and Start also land in the new
        // writer.
        Console.SetOut(log = new StringWriter());
        Scenes.Register();
        // LoadScene throws KeyNotFoundException unless a builder is registered under "Menu";
        // clearing the scene list also drops every object left by the previous test.
        SceneManager.LoadScene("Menu");
        // Find only returns active objects, so a hidden or missing "Menu" object makes this throw
        // NullReferenceException.
        return GameObject.Find("Menu").GetComponent<PlayGame>();
    }

    private static void Press(params KeyCode[] keys)
    {
        // Each key gets its own frame, so Update never sees two keys at once and the array order
        // is the order of turns and selections.
        foreach (KeyCode key in keys) Engine.Frame(new[] { key });
    }

    // Xanh (4,4) đào (3,4), thử trồng ở ô không có hố, rồi trồng cây vào hố; Đỏ đứng ở (3,2) và đến lượt Đỏ.
    private static void GreenPlants()
    {
        // A fresh match reset by loading the game, then the two input rows give the board the
        // comment above describes.
        OpenMenu().LoadGame();
        Press(KeyCode.D, KeyCode.LeftArrow, KeyCode.G, KeyCode.Space, KeyCode.DownArrow);
        Press(KeyCode.H, KeyCode.Space, KeyCode.W, KeyCode.Space);
    }

    /// <summary>
    /// Reads the tile's sprite name; a tile with no sprite would throw here.
    /// </summary>
    private static string Sprite(int x, int y) => Manager.Tiles[x, y].GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Goes through Find, so it fails on an inactive label.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// FindGameObjectsWithTag keeps creation order and ignores activeSelf, so "1 1 3 5" lists the
    /// four cooldowns in order even for hidden labels.
    /// </summary>
    private static string Labels(string tag) => string.Join(" ", GameObject.FindGameObjectsWithTag(tag).Select(o => o.GetComponent<TextMeshProUGUI>().text));

    [Fact]
    public void ScoringSwapsTheRulesPanels()
    {
        PlayGame menu = OpenMenu();
        Assert.NotNull(GameObject.Find("HDSD"));
        // Find skips inactive objects, so Null here means the scoring panel is hidden or absent.
        Assert.Null(GameObject.Find("CalcScore"));
        menu.Scoring();
        Assert.Null(GameObject.Find("HDSD"));
        Assert.NotNull(GameObject.Find("CalcScore"));
        menu.Scoring();
        Assert.NotNull(GameObject.Find("HDSD"));
        Assert.Null(GameObject.Find("CalcScore"));
    }

    [Fact]
    public void LoadGameOpensTheBoard()
    {
        OpenMenu().LoadGame();
        Press(KeyCode.D, KeyCode.LeftArrow, KeyCode.G); // Xanh đang chọn ô để đào
        // The first match was left holding a dig selection; the checks below prove a new game
        // starts from scratch.
        OpenMenu().LoadGame(); // ván mới

        Assert.NotNull(GameObject.Find("Manager"));
        // Checkerboard rule: (0,0) gives 0, which is even, so "white"; (0,1) gives 1, so "black".
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
                Assert.Equal((x + y) % 2 == 0 ? "white" : "black", Sprite(x, y));
        Assert.Equal(new Vector2Int(3, 4), Manager.GreenPos);
        Assert.Equal(Status.GreenPlayer, Manager.TilesStatus[3, 4]);
        Assert.Equal(new Vector2Int(4, 3), Manager.RedPos);
        Assert.Equal(Status.RedPlayer, Manager.TilesStatus[4, 3]);
        Assert.True(Manager.GreenTurn);
        Assert.Equal(new[] { 1, 1, 3, 5 }, Manager.GreenCoolDown);
        Assert.Equal(new[] { 1, 1, 3, 5 }, Manager.RedCoolDown);
        Assert.Equal("1 1 3 5", Labels("GreenLabel"));
        // The same keys lock Green again, so the lock was cleared by the reload rather than
        // carried over.
        Press(KeyCode.D, KeyCode.LeftArrow, KeyCode.G);
        Assert.True(Manager.LockGreenMove);
    }

    [Fact]
    public void HolesInALineDeepenAndTheScoreFollowsAtOnce()
    {
        OpenMenu().LoadGame();
        Press(KeyCode.W, KeyCode.LeftArrow); // Xanh (3,5), Đỏ (3,3)
        Press(KeyCode.G, KeyCode.Space); // Xanh đào (2,4)
        Press(KeyCode.Keypad1, KeyCode.UpArrow, KeyCode.KeypadEnter); // Đỏ đào (2,3)
        Press(KeyCode.H, KeyCode.S, KeyCode.Space); // Xanh trồng cây ở (2,4)
        Press(KeyCode.RightArrow);
        Press(KeyCode.G, KeyCode.Space); // Xanh đào (2,5): đủ một cột ba hố

        // The tree at (2,4) still counts as part of the column: its level rises to 2 while its
        // sprite stays "greenTree".
        Assert.Equal(new[] { 2, 2, 2 }, new[] { Manager.HoleLevel[2, 3], Manager.HoleLevel[2, 4], Manager.HoleLevel[2, 5] });
        Assert.Equal("hole2", Sprite(2, 3));
        Assert.Equal("greenTree", Sprite(2, 4));
        Assert.Equal("hole2", Sprite(2, 5));
        Assert.Equal("2", Text("GreenScore"));
        Assert.Equal("0", Text("RedScore"));
        Assert.Equal("1 0 0 1", Labels("GreenLabel"));
        Assert.Equal("0 0 0 2", Labels("RedLabel"));
    }

    [Fact]
    public void EscapePutsALiftedTreeBackAndOnlyThen()
    {
        OpenMenu().LoadGame();
        Press(KeyCode.D, KeyCode.DownArrow, KeyCode.A); // Xanh (3,4), Đỏ (4,2)
        Press(KeyCode.Keypad1, KeyCode.KeypadEnter, KeyCode.D); // Đỏ đào (3,1)
        Press(KeyCode.Keypad2, KeyCode.DownArrow, KeyCode.KeypadEnter, KeyCode.A); // Đỏ trồng cây ở (3,1)
        // Escape after picking a tree must restore both the tree status and its red colour.
        Press(KeyCode.Keypad3, KeyCode.DownArrow, KeyCode.KeypadEnter, KeyCode.Escape); // nhổ rồi bỏ

        Assert.Equal(Status.RedTree, Manager.TilesStatus[3, 1]);
        Assert.Equal("redTree", Sprite(3, 1));
        Assert.Equal(Color.red, Manager.Tiles[3, 1].GetComponent<SpriteRenderer>().color);
        Press(KeyCode.Keypad1, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.KeypadEnter); // Đỏ đào (5,2)
        Assert.Equal("1", Text("RedScore"));
        Press(KeyCode.D, KeyCode.Keypad3, KeyCode.DownArrow, KeyCode.KeypadEnter); // nhổ lại được
        Assert.Equal(Status.Hole, Manager.TilesStatus[3, 1]);
        // Here the tree has already been thrown, so Escape only cancels the new dig and the thrown
        // tile keeps its "hole1" hole.
        Press(KeyCode.UpArrow, KeyCode.KeypadEnter, KeyCode.A, KeyCode.Keypad1, KeyCode.Escape); // ném ra ô trống, rồi bỏ một lần đào
        Assert.Equal(Status.Hole, Manager.TilesStatus[3, 1]);
        Assert.Equal("hole1", Sprite(3, 1));
    }

    [Fact]
    public void MovesStepOntoFreeTilesOfTheBoardOnly()
    {
        OpenMenu().LoadGame();
        Press(KeyCode.D);
        Assert.Equal(new Vector2Int(4, 4), Manager.GreenPos);
        Assert.Equal(Status.Free, Manager.TilesStatus[3, 4]);
        Assert.Equal(Status.GreenPlayer, Manager.TilesStatus[4, 4]);
        Assert.False(Manager.GreenTurn);
        // Moving spends Green's turn and lowers each of Green's cooldowns by one, from 1 1 3 5 to
        // 0 0 2 4; Red's stay as they are.
        Assert.Equal("0 0 2 4", Labels("GreenLabel"));
        Assert.Equal("1 1 3 5", Labels("RedLabel"));

        Press(KeyCode.UpArrow); // ô của Xanh
        Assert.Equal(new Vector2Int(4, 3), Manager.RedPos);
        // Red goes (4,3) to (4,2), (4,1), (4,0); the last DownArrow would leave the board, so Red
        // stays and it is still Red's turn.
        Press(KeyCode.DownArrow, KeyCode.S, KeyCode.DownArrow, KeyCode.S, KeyCode.DownArrow, KeyCode.S, KeyCode.DownArrow); // ra ngoài bàn cờ
        Assert.Equal(new Vector2Int(4, 0), Manager.RedPos);
        Assert.False(Manager.GreenTurn);
    }

    [Fact]
    public void ASkillReadyLocksTheMoveAndShowsTheOutline()
    {
        OpenMenu().LoadGame();
        // The dig cooldown starts at 1, so G is ignored on Green's first turn; after one Green
        // move it reaches 0.
        Press(KeyCode.G); // còn hồi chiêu
        Assert.False(Manager.LockGreenMove);
        Press(KeyCode.D, KeyCode.LeftArrow, KeyCode.G);

        Assert.True(Manager.LockGreenMove);
        Assert.Equal(new Vector2Int(3, 4), Manager.OutlinePos);
        Assert.Same(Manager.Tiles[3, 4].transform, GameObject.Find("Outline").transform.parent);
        Press(KeyCode.S);
        Assert.Equal(new Vector2Int(3, 3), Manager.OutlinePos);
        Assert.Equal(new Vector2Int(4, 4), Manager.GreenPos);
    }

    [Fact]
    public void DigOpensAHoleNextToThePlayerOnly()
    {
        OpenMenu().LoadGame();
        // W, W moves the outline off the tile next to Green; the refused dig keeps the turn with
        // Green.
        Press(KeyCode.D, KeyCode.LeftArrow, KeyCode.G, KeyCode.W, KeyCode.W, KeyCode.Space);
        Assert.Contains("Không đào được ở chỗ đó", log.ToString());
        Assert.True(Manager.GreenTurn);

        Press(KeyCode.S, KeyCode.S, KeyCode.Space);
        Assert.Equal(Status.Hole, Manager.TilesStatus[3, 4]);
        Assert.Equal(1, Manager.HoleLevel[3, 4]);
        Assert.Equal("hole1", Sprite(3, 4));
        Assert.False(Manager.GreenTurn);
        // The dig cooldown is reset to 1 after use.
        Assert.Equal(1, Manager.GreenCoolDown[0]);
    }

    [Fact]
    public void PlantPutsTheTreeInAHoleNextToThePlayer()
    {
        GreenPlants();
        Assert.Contains("Không trồng được ở chỗ đó", log.ToString());
        Assert.Equal(Status.GreenTree, Manager.TilesStatus[3, 4]);
        Assert.Equal("greenTree", Sprite(3, 4));
        Assert.Equal(Color.green, Manager.Tiles[3, 4].GetComponent<SpriteRenderer>().color);
        Assert.False(Manager.GreenTurn);
        Assert.Equal(1, Manager.GreenCoolDown[1]);
        Assert.Equal("1", Text("GreenScore"));

        OpenMenu().LoadGame(); // Xanh (1,1), Đỏ (0,0)
        // A long walk that puts Green at (1,1) and Red in the corner at (0,0).
        Press(KeyCode.A, KeyCode.DownArrow, KeyCode.A, KeyCode.DownArrow, KeyCode.S, KeyCode.DownArrow, KeyCode.S, KeyCode.LeftArrow, KeyCode.S, KeyCode.LeftArrow, KeyCode.W, KeyCode.LeftArrow, KeyCode.S, KeyCode.LeftArrow);
        Press(KeyCode.G, KeyCode.Space, KeyCode.Keypad1, KeyCode.KeypadEnter, KeyCode.H, KeyCode.S, KeyCode.Space); // hố ở (0,1), (1,0); Xanh trồng cây ở (0,1)
        // Red's only free neighbour has become a tree, so Red plants into the hole at (1,0)
        // instead.
        Press(KeyCode.Keypad2, KeyCode.RightArrow, KeyCode.KeypadEnter); // Đỏ không còn ô trống bên cạnh
        Assert.Equal(Status.RedTree, Manager.TilesStatus[1, 0]);
    }

    [Fact]
    public void AnUprootedTreeIsThrownIntoAHoleWithinTwo()
    {
        GreenPlants();
        Press(KeyCode.RightArrow, KeyCode.G, KeyCode.Space, KeyCode.LeftArrow); // Xanh đào (3,3)
        // The outline starts on a tile with no tree, so the uproot is refused before S moves it
        // onto (3,4).
        Press(KeyCode.J, KeyCode.Space); // (3,5) không có cây
        Assert.Contains("Không nhổ được ở vị trí đó.", log.ToString());
        Press(KeyCode.S, KeyCode.Space);
        Assert.Equal(Status.Hole, Manager.TilesStatus[3, 4]);
        Assert.Equal("hole1", Sprite(3, 4));
        // From the lifted tree the outline climbs to (3,7), past the two-tile throwing range.
        Press(KeyCode.W, KeyCode.W, KeyCode.W, KeyCode.Space); // (3,7) quá xa
        Assert.Contains("Không ném được ở chỗ đó", log.ToString());

        Press(KeyCode.S, KeyCode.S, KeyCode.S, KeyCode.S, KeyCode.Space);
        Assert.Equal(Status.GreenTree, Manager.TilesStatus[3, 3]);
        Assert.Equal("greenTree", Sprite(3, 3));
        Assert.False(Manager.GreenTurn);
        // The uproot skill's cooldown is reset to 3 after a throw.
        Assert.Equal(3, Manager.GreenCoolDown[2]);
    }

    [Fact]
    public void GreenCancelsAnUprootThenStunsRed()
    {
        GreenPlants();
        Press(KeyCode.RightArrow, KeyCode.J, KeyCode.W, KeyCode.Space, KeyCode.Escape); // Đỏ (4,2); Xanh nhổ rồi bỏ
        Assert.Equal(Status.GreenTree, Manager.TilesStatus[3, 4]);
        Assert.Equal("greenTree", Sprite(3, 4));
        // (-10,-10) is the off-board value the outline gets after a cancel.
        Assert.Equal(new Vector2Int(-10, -10), Manager.OutlinePos);
        Assert.False(Manager.LockGreenMove);

        // The tree hits Red, so Green keeps the turn: the next W moves Green from (4,4) to (4,5).
        Press(KeyCode.J, KeyCode.W, KeyCode.Space, KeyCode.D, KeyCode.S, KeyCode.S, KeyCode.Space); // ném vào Đỏ
        Assert.Contains("Đỏ đã bị choáng, xanh tiếp tục.", log.ToString());
        Assert.Equal(Status.Hole, Manager.TilesStatus[3, 4]);
        Press(KeyCode.W);
        Assert.Equal(new Vector2Int(4, 5), Manager.GreenPos);
    }

    [Fact]
    public void TeleportGoesToAFreeTileWithinThree()
    {
        OpenMenu().LoadGame();
        // Three rounds of two Green and two Red moves: six Green moves bring the teleport cooldown
        // of 5 down to ready, and both players end on their starting tiles.
        for (int i = 0; i < 3; i++) Press(KeyCode.D, KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow);
        Press(KeyCode.K, KeyCode.D, KeyCode.D, KeyCode.D, KeyCode.D, KeyCode.D, KeyCode.Space); // (7,3) quá xa
        Assert.Equal(new Vector2Int(3, 4), Manager.GreenPos);
        Assert.True(Manager.LockGreenMove);

        // (6,3) is accepted although it is 3 tiles off in x and 1 in y, so this test expects the
        // range to be counted per axis, not summed.
        Press(KeyCode.A, KeyCode.Space);
        Assert.Equal(new Vector2Int(6, 3), Manager.GreenPos);
        Assert.Equal(Status.GreenPlayer, Manager.TilesStatus[6, 3]);
        Assert.Equal(Status.Free, Manager.TilesStatus[3, 4]);
        // Positions are floats, so they are compared to three decimal places.
        Assert.Equal(Manager.Tiles[6, 3].transform.position.x, Manager.GreenPlayer.transform.position.x, 3);
        Assert.Equal(Manager.Tiles[6, 3].transform.position.y, Manager.GreenPlayer.transform.position.y, 3);
        Assert.False(Manager.GreenTurn);
        // Teleporting resets its cooldown to 5.
        Assert.Equal(5, Manager.GreenCoolDown[3]);
    }
}
