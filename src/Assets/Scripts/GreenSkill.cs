/*
 * Runs green's two-step skills. A static entry point, called from CastSkill, locks green's
 * movement, puts the selection outline on a nearby free tile and records the pending skill. Update
 * then waits for Space and confirms at Manager.OutlinePos, and each Finish method checks the tile,
 * changes TilesStatus and the sprite, ends the turn and sets that skill's cooldown. A rejected
 * tile leaves the skill pending so another tile can be chosen. Uproot takes two confirmations:
 * first the tree, then the landing tile.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Character này dành cho các thao tác chọn và xác nhận của Xanh
public class GreenSkill : MonoBehaviour
{
    /// <summary>
    /// Static so that the static entry points and Update share one pending skill. Awake resets it
    /// to Free.
    /// </summary>
    private static PlayerStatus greenStatus;
    private SpriteChanger spriteChanger;
    /// <summary>
    /// Tile of the tree taken by StartThrow, kept so that CancelSelectTile can put the tree back.
    /// </summary>
    private Vector2Int uprooted = new Vector2Int(-1, -1);
    private void Awake()
    {
        spriteChanger = Camera.main.GetComponent<SpriteChanger>();
        greenStatus = PlayerStatus.Free;
    }
    private void Update()
    {
        switch (greenStatus)
        {
            case (PlayerStatus.Digging):
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    FinishDig();
                }
                break;

            case (PlayerStatus.Planting):
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    FinishPlant();
                }
                break;
            case (PlayerStatus.Uproot):
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    StartThrow();
                }
                break;
            case (PlayerStatus.Throwing):
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    FinishThrow();
                }
                break;
            case (PlayerStatus.Teleporting):
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    FinishTele();
                }
                break;
        }
    }
    private void StartThrow()
    {
        Vector2Int target = Manager.OutlinePos;
        if (CheckValidUproot(target))
        {
            // The tree's tile turns back into a hole and reuses its hole level for the sprite.
            // That level is at least 1, because green trees here only appear on Hole tiles, which
            // FinishDig gives level 1.
            Manager.TilesStatus[target.x, target.y] = Status.Hole;

            Debug.Log($"Xanh đã nhổ cây {target.x},{target.y}");
            Manager.Tiles[target.x, target.y].GetComponent<SpriteRenderer>().color = Color.white;
            Manager.Tiles[target.x, target.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.HoleLevel[Manager.HoleLevel[target.x, target.y] - 1];
            uprooted = target;
            // The turn has not passed yet; a second Space on the landing tile finishes the throw.
            greenStatus = PlayerStatus.Throwing;
        }
        else
        {
            Debug.Log("Không nhổ được ở vị trí đó.");
        }
    }
    private bool CheckValidUproot(Vector2Int pos)
    {
        Vector2Int curPos = Manager.GreenPos;
        if (Manager.TilesStatus[pos.x, pos.y] != Status.GreenTree) return false;
        // Both axes within one step covers the 3 by 3 block around green. Green's own tile fails
        // the tree test.
        if (pos.x < (curPos.x - 1) || pos.x > (curPos.x + 1)) return false;
        if (pos.y < (curPos.y - 1) || pos.y > (curPos.y + 1)) return false;
        return true;
    }
    private void FinishThrow()
    {
        Vector2Int target = Manager.OutlinePos;
        if (CheckValidTarget(target))
        {
            Debug.Log($"Xanh ném cây cây vào vị trí {target.x},{target.y}");
            // The outcome depends on the landing tile, which may be up to two steps away on each
            // axis.
            if (Manager.TilesStatus[target.x, target.y] == Status.Hole)
            {
                Manager.TilesStatus[target.x, target.y] = Status.GreenTree;
                Manager.Tiles[target.x, target.y].GetComponent<SpriteRenderer>().color = Color.green;
                Manager.Tiles[target.x, target.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.GreenTree;
                SwitchTurn();
            }
            else if (Manager.TilesStatus[target.x, target.y] == Status.RedPlayer)
            {
                // Hitting red repeats the steps of SwitchTurn, except that GreenTurn stays true,
                // so green plays again.
                Debug.Log("Đỏ đã bị choáng, xanh tiếp tục.");
                Helper.ShowOutline(-10, -10);
                greenStatus = PlayerStatus.Free;
                Manager.LockGreenMove = false;
                Manager.GreenTurn = true;
                Cooldown.ReduceGreen();
            }
            else
            {
                // Any other landing tile is left unchanged and the turn passes, so the tree leaves
                // the board.
                SwitchTurn();
            }
            // Set after the cooldown reduction in every branch, so the new 3 is not ticked down by
            // this same action. Dig and plant use 1, and teleport uses 5.
            Manager.GreenCoolDown[2] = 3;
            Cooldown.Refresh();
        }
        else
        {
            Debug.Log("Không ném được ở chỗ đó");
        }
    }
    // Kiểm tra vị trí chọn có hợp lệ để thả
    private bool CheckValidTarget(Vector2Int pos)
    {
        Vector2Int curPos = Manager.GreenPos;
        if (pos.x < (curPos.x - 2) || pos.x > (curPos.x + 2)) return false;
        if (pos.y < (curPos.y - 2) || pos.y > (curPos.y + 2)) return false;
        return true;
    }
    private void FinishTele()
    {
        Vector2Int curPos = Manager.GreenPos;
        Vector2Int target = Manager.OutlinePos;
        Vector2Int deltaPos = target - curPos;
        if (CheckValidTele(target))
        {
            // Tile (i, j) sits i and j tile sizes from the board origin, so the player moves by
            // the grid delta times TileSize. For example, moving from (3, 4) to (5, 2) shifts the
            // player by (2.1, -2.1).
            Manager.GreenPlayer.transform.position += new Vector3(deltaPos.x * Manager.TileSize, deltaPos.y * Manager.TileSize);
            Manager.TilesStatus[curPos.x, curPos.y] = Status.Free;
            Manager.GreenPos = target;
            Manager.TilesStatus[target.x, target.y] = Status.GreenPlayer;
            Debug.Log($"Xanh đã teleport {target.x},{target.y}");
            SwitchTurn();
            Manager.GreenCoolDown[3] = 5;
            Cooldown.Refresh();
        }
    }

    private bool CheckValidTele(Vector2Int pos)
    {
        if (Manager.TilesStatus[pos.x, pos.y] != Status.Free) return false;
        // Up to three steps on each axis: from (3, 4), (6, 1) is allowed and (7, 4) is not. A
        // rejected tile logs nothing and leaves teleport pending.
        if (Mathf.Abs(pos.x - Manager.GreenPos.x) > 3 || Mathf.Abs(pos.y - Manager.GreenPos.y) > 3)
            return false;
        return true;
    }
    private void FinishPlant()
    {
        Vector2Int target = Manager.OutlinePos;
        if (CheckValidPlanting(target))
        {
            Manager.TilesStatus[target.x, target.y] = Status.GreenTree;
            Debug.Log($"Xanh đã trồng cây {target.x},{target.y}");
            Manager.Tiles[target.x, target.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.GreenTree;
            Manager.Tiles[target.x, target.y].GetComponent<SpriteRenderer>().color = Color.green;
            SwitchTurn();
            Manager.GreenCoolDown[1] = 1;
            Cooldown.Refresh();
        }
        else
        {
            Debug.Log("Không trồng được ở chỗ đó");
        }
    }
    private bool CheckValidPlanting(Vector2Int pos)
    {
        Vector2Int curPos = Manager.GreenPos;
        // Planting needs a dug hole within one step. The tile's HoleLevel is left as it is, so
        // BigHole still counts it in runs.
        if (Manager.TilesStatus[pos.x, pos.y] != Status.Hole) return false;
        if (pos.x < (curPos.x - 1) || pos.x > (curPos.x + 1)) return false;
        if (pos.y < (curPos.y - 1) || pos.y > (curPos.y + 1)) return false;
        return true;
    }
    private void FinishDig()
    {
        Vector2Int target = Manager.OutlinePos;
        if (CheckValidDig(target))
        {
            Manager.TilesStatus[target.x, target.y] = Status.Hole;
            Debug.Log($"Xanh đã đào {target.x},{target.y}");
            // A fresh hole starts at level 1, which is sprite entry 0, and BigHole may raise it
            // when Refresh runs.
            Manager.HoleLevel[target.x, target.y] = 1;
            Manager.Tiles[target.x, target.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.HoleLevel[Manager.HoleLevel[target.x, target.y] - 1];
            SwitchTurn();
            Manager.GreenCoolDown[0] = 1;
            Cooldown.Refresh();
        }
        else
        {
            Debug.Log("Không đào được ở chỗ đó");
        }
    }
    private bool CheckValidDig(Vector2Int pos)
    {
        Vector2Int curPos = Manager.GreenPos;
        if (Manager.TilesStatus[pos.x, pos.y] != Status.Free) return false;
        if (pos.x < (curPos.x - 1) || pos.x > (curPos.x + 1)) return false;
        if (pos.y < (curPos.y - 1) || pos.y > (curPos.y + 1)) return false;
        return true;
    }
    private void SwitchTurn()
    {
        // (-10, -10) is off the board, so the outline moves away and OutlinePos marks no
        // selection.
        Helper.ShowOutline(-10, -10);
        greenStatus = PlayerStatus.Free;
        Manager.LockGreenMove = false;
        Manager.GreenTurn = false;
        // Green's cooldowns tick once each time green finishes an action, including the stunning
        // throw.
        Cooldown.ReduceGreen();
    }
    /// <summary>
    /// Backs out of a pending skill without ending the turn or setting a cooldown. A tree already
    /// taken by StartThrow gets its status, colour and sprite back.
    /// </summary>
    public void CancelSelectTile()
    {
        Manager.LockGreenMove = false;
        Helper.ShowOutline(-10, -10);
        if (greenStatus == PlayerStatus.Throwing)
        {
            Manager.TilesStatus[uprooted.x, uprooted.y] = Status.GreenTree;
            Manager.Tiles[uprooted.x, uprooted.y].GetComponent<SpriteRenderer>().color = Color.green;
            Manager.Tiles[uprooted.x, uprooted.y].GetComponent<SpriteRenderer>().sprite = spriteChanger.GreenTree;
        }
        greenStatus = PlayerStatus.Free;
    }
    public static void PerformDig()
    {
        // Starts only on green's turn with no skill pending, so repeated key presses cannot stack
        // selections.
        if (Manager.GreenTurn && greenStatus == PlayerStatus.Free)
        {
            Manager.LockGreenMove = true;
            Helper.ShowOutline(Helper.FindStartPos(Manager.GreenPos));
            greenStatus = PlayerStatus.Digging;
        }
    }
    public static void PlantTree()
    {
        if (Manager.GreenTurn && greenStatus == PlayerStatus.Free)
        {
            Manager.LockGreenMove = true;
            // Plant needs a hole, and uproot needs a tree. This free tile is only a starting spot,
            // because the check runs on whatever OutlinePos names when Space is pressed.
            Vector2Int startSquare = Helper.FindStartPos(Manager.GreenPos);
            Helper.ShowOutline(startSquare.x, startSquare.y);
            greenStatus = PlayerStatus.Planting;
        }
    }
    public static void UprootAndThrow()
    {
        if (Manager.GreenTurn && greenStatus == PlayerStatus.Free)
        {
            Manager.LockGreenMove = true;
            Vector2Int startSquare = Helper.FindStartPos(Manager.GreenPos);
            Helper.ShowOutline(startSquare.x, startSquare.y);
            greenStatus = PlayerStatus.Uproot;
        }
    }
    public static void Teleport()
    {
        if (Manager.GreenTurn && greenStatus == PlayerStatus.Free)
        {
            Manager.LockGreenMove = true;
            Helper.ShowOutline(Helper.FindStartPos(Manager.GreenPos));
            greenStatus = PlayerStatus.Teleporting;
        }
    }
    private enum PlayerStatus
    {
        Free,
        Digging,
        Planting,
        Uproot,
        Throwing,
        Teleporting,
    }
}
