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
    // Mở menu qua các cảnh của chương trình khởi động; bỏ lựa chọn còn dở và các hồi chiêu của lần nạp trước.
    private static PlayGame OpenMenu()
    {
        GameObject.Find("GreenPlayer")?.GetComponent<GreenSkill>().CancelSelectTile();
        GameObject.Find("RedPlayer")?.GetComponent<RedSkill>().CancelSelectTile();
        Manager.GreenCoolDown.Clear();
        Manager.RedCoolDown.Clear();
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        return GameObject.Find("Menu").GetComponent<PlayGame>();
    }

    private static void Press(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys) Engine.Frame(new[] { key });
    }

    private static string Sprite(int x, int y) => Manager.Tiles[x, y].GetComponent<SpriteRenderer>().sprite.name;

    private static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    private static string Labels(string tag) => string.Join(" ", GameObject.FindGameObjectsWithTag(tag).Select(o => o.GetComponent<TextMeshProUGUI>().text));

    [Fact]
    public void LoadGameOpensTheBoard()
    {
        OpenMenu().LoadGame();

        Assert.NotNull(GameObject.Find("Manager"));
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
        Press(KeyCode.Keypad3, KeyCode.DownArrow, KeyCode.KeypadEnter, KeyCode.Escape); // nhổ rồi bỏ

        Assert.Equal(Status.RedTree, Manager.TilesStatus[3, 1]);
        Assert.Equal("redTree", Sprite(3, 1));
        Assert.Equal(Color.red, Manager.Tiles[3, 1].GetComponent<SpriteRenderer>().color);
        Press(KeyCode.Keypad1, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.KeypadEnter); // Đỏ đào (5,2)
        Assert.Equal("1", Text("RedScore"));
        Press(KeyCode.D, KeyCode.Keypad3, KeyCode.DownArrow, KeyCode.KeypadEnter); // nhổ lại được
        Assert.Equal(Status.Hole, Manager.TilesStatus[3, 1]);
        Press(KeyCode.UpArrow, KeyCode.KeypadEnter, KeyCode.A, KeyCode.Keypad1, KeyCode.Escape); // ném ra ô trống, rồi bỏ một lần đào
        Assert.Equal(Status.Hole, Manager.TilesStatus[3, 1]);
        Assert.Equal("hole1", Sprite(3, 1));
    }
}
