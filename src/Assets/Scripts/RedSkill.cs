/*
 * Runs red's board skills as a small state machine held in the static redStatus. A static entry
 * method checks that it is red's turn and no skill is active. It then locks red movement so
 * PlayerMove steers the outline, places the outline and sets the state. Update waits for keypad
 * Enter and calls the matching finish step on Manager.OutlinePos. A valid finish edits Manager's
 * tile arrays and sprites, ends the turn and sets that skill's Manager.RedCoolDown slot; an
 * invalid tile only logs, and the method keeps waiting.
 */
using UnityEngine;

public class RedSkill : MonoBehaviour
{
    private SpriteChanger spriteChanger;
    private enum PlayerStatus
    {
        Free,
        Digging,
        Planting,
        Uproot,
        Throwing,
        Teleporting
    }
    /// <summary>
    /// Static so the static entry methods can read it; Awake resets it to Free whenever a new
    /// instance loads.
    /// </summary>
    private static PlayerStatus redStatus;
    /// <summary>
    /// Tile emptied by the last uproot, kept so a cancelled throw can put the tree back; it is
    /// (-1,-1) until the first uproot.
    /// </summary>
    private Vector2Int Uprooted = new(-1, -1);

    private void Awake()
    {
        spriteChanger = Camera.main.GetComponent<SpriteChanger>();
        redStatus = PlayerStatus.Free;
    }

    // Update is called once per frame
    void Update()
    {
        switch (redStatus)
        {
            case PlayerStatus.Free: break;
            case PlayerStatus.Digging:
                if (Input.GetKeyDown(KeyCode.KeypadEnter)) FinishDig();
                break;
            case PlayerStatus.Planting:
                if (Input.GetKeyDown(KeyCode.KeypadEnter)) FinishPlant();
                break;
            case PlayerStatus.Uproot:
                if (Input.GetKeyDown(KeyCode.KeypadEnter)) StartThrow();
                break;
            case PlayerStatus.Throwing:
                if (Input.GetKeyDown(KeyCode.KeypadEnter)) FinishThrow();
                break;
            case PlayerStatus.Teleporting:
                if (Input.GetKeyDown(KeyCode.KeypadEnter)) FinishTele();
                break;
            default: break;
        }
    }

    private void FinishTele()
    {
        var oldPos = Manager.RedPos;
        var pos = Manager.OutlinePos;
        var dPos = pos - oldPos;
        // The sprite moves by the grid offset times TileSize, so a jump from (2,2) to (4,1) shifts
        // it by 2 tiles right and 1 down.
        if (CheckValidTele(pos))
        {
            Manager.RedPlayer.transform.position += new Vector3(dPos.x * Manager.TileSize, dPos.y * Manager.TileSize);
            Manager.TilesStatus[oldPos.x, oldPos.y] = Status.Free;
            Manager.RedPos = pos;
            Manager.TilesStatus[pos.x, pos.y] = Status.RedPlayer;
            Debug.Log($"Đỏ đã teleport {pos.x},{pos.y}");
            SwitchTurn();
            // The cooldown is written after SwitchTurn, so the ReduceRed call inside it runs
            // before the new value is stored; the other finish methods keep the same order.
            Manager.RedCoolDown[3] = 5;
            Cooldown.Refresh();
        }
    }

    private bool CheckValidTele(Vector2Int pos)
    {
        if (Manager.TilesStatus[pos.x, pos.y] != Status.Free) return false;
        // Accepts a tile at most 3 away on each axis, diagonals included: from (2,2), (5,5) passes
        // and (6,2) fails.
        if (Mathf.Abs(pos.x - Manager.RedPos.x) > 3 || Mathf.Abs(pos.y - Manager.RedPos.y) > 3) return false;
        return true;
    }

    /// <summary>
    /// First confirmation of uproot-and-throw: a red tree next to red, diagonals included, becomes
    /// a hole drawn with its stored hole level's sprite. The state moves to Throwing without ending
    /// the turn or setting a cooldown.
    /// </summary>
    private void StartThrow()
    {
        var pos = Manager.OutlinePos;
        if (CheckValidUproot(pos))
        {
            Manager.TilesStatus[pos.x, pos.y] = Status.Hole;
            Debug.Log($"Đỏ đã nhổ cây {pos.x},{pos.y}");
            Manager.Tiles[pos.x, pos.y].GetComponent<SpriteRenderer>().color = Color.white;
            Manager.Tiles[pos.x, pos.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.HoleLevel[Manager.HoleLevel[pos.x, pos.y] - 1];
            Uprooted = pos;
            redStatus = PlayerStatus.Throwing;
        }
        else
            Debug.Log("Không nhổ được ở vị trí đó.");
    }

    private bool CheckValidUproot(Vector2Int pos)
    {
        var player = Manager.RedPos;
        return Manager.TilesStatus[pos.x, pos.y] == Status.RedTree
            && pos.x >= player.x - 1 && pos.x <= player.x + 1
            && pos.y >= player.y - 1 && pos.y <= player.y + 1;
    }
    /// <summary>
    /// Any tile within 2 on each axis is accepted, whatever it holds. A hole receives the tree and
    /// ends the turn. Hitting green keeps red's turn (GreenTurn stays false) but still reduces
    /// red's cooldowns. Any other target ends the turn, and the tree is lost, leaving its old tile
    /// a hole. The cooldown of 3 is set in every case.
    /// </summary>
    private void FinishThrow()
    {
        var pos = Manager.OutlinePos;
        if (CheckValidTarget(pos))
        {
            Debug.Log($"Đỏ ném cây cây vào vị trí {pos.x},{pos.y}");
            if (Manager.TilesStatus[pos.x, pos.y] == Status.Hole)
            {
                Manager.TilesStatus[pos.x, pos.y] = Status.RedTree;
                Manager.Tiles[pos.x, pos.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.RedTree;
                Manager.Tiles[pos.x, pos.y].GetComponent<SpriteRenderer>().color = Color.red;
                SwitchTurn();
            }
            else if (Manager.TilesStatus[pos.x, pos.y] == Status.GreenPlayer)
            {
                Debug.Log("Xanh đã bị choáng, đỏ tiếp tục.");
                Helper.ShowOutline(-10, -10);
                redStatus = PlayerStatus.Free;
                Manager.LockRedMove = false;
                Manager.GreenTurn = false;
                Cooldown.ReduceRed();
            }
            else 
                SwitchTurn();
            Manager.RedCoolDown[2] = 3;
            Cooldown.Refresh();
        }
        else
            Debug.Log($"Không ném được ở chỗ đó");
    }

    private bool CheckValidTarget(Vector2Int pos)
    {
        var player = Manager.RedPos;
        return pos.x >= player.x - 2 && pos.x <= player.x + 2
            && pos.y >= player.y - 2 && pos.y <= player.y + 2;
    }

    /// <summary>
    /// Turns a hole next to red into a red tree; HoleLevel is left unchanged, so Score counts the
    /// tree at that level.
    /// </summary>
    private void FinishPlant()
    {
        var pos = Manager.OutlinePos;
        if (CheckValidPlanting(pos))
        {
            Manager.TilesStatus[pos.x, pos.y] = Status.RedTree;
            Debug.Log($"Đỏ đã trồng cây {pos.x},{pos.y}");
            Manager.Tiles[pos.x, pos.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.RedTree;
            Manager.Tiles[pos.x, pos.y].GetComponent<SpriteRenderer>().color = Color.red;
            SwitchTurn();
            Manager.RedCoolDown[1] = 1;
            Cooldown.Refresh();
        }
        else
            Debug.Log("Không trồng được ở chỗ đó");
    }

    private bool CheckValidPlanting(Vector2Int pos)
    {
        var player = Manager.RedPos;
        return Manager.TilesStatus[pos.x, pos.y] == Status.Hole
            && pos.x >= player.x - 1 && pos.x <= player.x + 1
            && pos.y >= player.y - 1 && pos.y <= player.y + 1;
    }

    private void FinishDig()
    {
        var pos = Manager.OutlinePos;
        if (CheckValidDig(pos))
        {
            Manager.TilesStatus[pos.x, pos.y] = Status.Hole;
            // A new hole always gets level 1, which selects sprite index 0.
            Manager.HoleLevel[pos.x, pos.y] = 1;
            Manager.Tiles[pos.x, pos.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.HoleLevel[Manager.HoleLevel[pos.x, pos.y] - 1];
            Debug.Log($"Red đã đào {pos.x},{pos.y}");
            SwitchTurn();
            Manager.RedCoolDown[0] = 1;
            Cooldown.Refresh();
        }
        else
            Debug.Log("Không đào được ở chỗ đó");
    }

    private bool CheckValidDig(Vector2Int pos)
    {
        var player = Manager.RedPos;
        return Manager.TilesStatus[pos.x, pos.y] == Status.Free
            && pos.x >= player.x - 1 && pos.x <= player.x + 1
            && pos.y >= player.y - 1 && pos.y <= player.y + 1;
    }

    /// <summary>
    /// Does nothing on green's turn or while another red skill is in progress; the outline starts
    /// at the tile Helper.FindStartPos returns for red's position.
    /// </summary>
    public static void PerformDig()
    {
        if (Manager.GreenTurn || redStatus != PlayerStatus.Free) return;
        Manager.LockRedMove = true;
        var pos = Helper.FindStartPos(Manager.RedPos, true);
        Helper.ShowOutline(pos);
        redStatus = PlayerStatus.Digging;
    }

    public static void PlantTree()
    {
        if (Manager.GreenTurn || redStatus != PlayerStatus.Free) return;
        Manager.LockRedMove = true;
        var pos = Helper.FindStartPos(Manager.RedPos, true);
        Helper.ShowOutline(pos.x, pos.y);
        redStatus = PlayerStatus.Planting;
    }

    public static void UprootAndThrow()
    {
        if (Manager.GreenTurn || redStatus != PlayerStatus.Free) return;
        Manager.LockRedMove = true;
        var pos = Helper.FindStartPos(Manager.RedPos, true);
        Helper.ShowOutline(pos.x, pos.y);
        redStatus = PlayerStatus.Uproot;
    }

    public static void Teleport()
    {
        if (Manager.GreenTurn || redStatus != PlayerStatus.Free) return;
        Manager.LockRedMove = true;
        Helper.ShowOutline(Helper.FindStartPos(Manager.RedPos, true));
        redStatus = PlayerStatus.Teleporting;
    }

    /// <summary>
    /// Common ending for a successful skill: moves the outline to (-10,-10), outside the grid,
    /// clears the state and lock, gives green the turn and reduces red's cooldowns.
    /// </summary>
    private void SwitchTurn()
    {
        Helper.ShowOutline(-10, -10);
        redStatus = PlayerStatus.Free;
        Manager.LockRedMove = false;
        Manager.GreenTurn = true;
        Cooldown.ReduceRed();
    }

    /// <summary>
    /// Cancelling during Throwing restores the uprooted tile as a red tree with its sprite and
    /// colour. In the other states the board has not changed yet, so only the state, the lock and
    /// the outline are reset.
    /// </summary>
    public void CancelSelectTile()
    {
        Manager.LockRedMove = false;
        Helper.ShowOutline(-10, -10);
        if (redStatus == PlayerStatus.Throwing)
        {
            Manager.TilesStatus[Uprooted.x, Uprooted.y] = Status.RedTree;
            Manager.Tiles[Uprooted.x, Uprooted.y].GetComponent<SpriteRenderer>().color = Color.red;
            Manager.Tiles[Uprooted.x, Uprooted.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.RedTree;
        }
        redStatus = PlayerStatus.Free;
    }
}
