/*
 * Reads keyboard input each frame and either steps the current player one tile or, while that
 * player's movement is locked for a skill, moves the tile-selection outline. Turn order, board
 * state, player positions and lock flags live in static Manager fields shared with the skill
 * scripts. A successful step frees the old tile, marks the new one, calls that side's cooldown
 * reduction and passes the turn; green uses WASD and red uses the arrow keys.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public Animator redAnimator;
    public Animator greenAnimator;

    // Update is called once per frame
    void Update()
    {
        // Each move method returns true only when a step happened, so the turn flips only then; a
        // key pressed against the edge or an occupied tile keeps the same player's turn.
        if (Manager.GreenTurn && !Manager.LockGreenMove)
        {
            Manager.GreenTurn = !MoveGreen();
        }
        else if (!Manager.GreenTurn && !Manager.LockRedMove)
        {
            Manager.GreenTurn = MoveRed();
        }
        else
        {
            // Reached when the current player's movement is locked, which the skill scripts set
            // while a target tile is being chosen.
            MoveOutline();
        }
    }

    /// <summary>
    /// Moves Manager.OutlinePos by one tile within the column and row bounds. Each successful step
    /// returns at once, so only one direction applies per frame, while a key pressed at the edge
    /// falls through to the next check. Both WASD and the arrow keys steer it for either player.
    /// </summary>
    private void MoveOutline()
    {
        var pos = Manager.OutlinePos;
        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (pos.x > 0)
            {
                pos.x--;
                Helper.ShowOutline(pos);
                Manager.OutlinePos = pos;
                return;
            }
        }
        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (pos.x < Manager.ColumnCount - 1)
            {
                pos.x++;
                Helper.ShowOutline(pos);
                Manager.OutlinePos = pos;
                return;
            }
        }
        // Up increases y, so row 0 is the bottom of the board; upward player steps likewise add a
        // positive TileSize to y.
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (pos.y < Manager.RowCount - 1)
            {
                pos.y++;
                Helper.ShowOutline(pos);
                Manager.OutlinePos = pos;
                return;
            }
        }
        if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (pos.y > 0)
            {
                pos.y--;
                Helper.ShowOutline(pos);
                Manager.OutlinePos = pos;
                return;
            }
        }
        // Escape passes cancellation to whichever side's skill script owns the current selection.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (Manager.GreenTurn)
                GameObject.Find("GreenPlayer").GetComponent<GreenSkill>().CancelSelectTile();
            else GameObject.Find("RedPlayer").GetComponent<RedSkill>().CancelSelectTile();
        }
    }

    /// <summary>
    /// Tries one arrow-key step for red. The target must be within indices 0 to 7 and Free, and the
    /// keys are checked in left, right, up, down order, so at most one step happens per frame. For
    /// example, red at (3,4) pressing Left with (2,4) Free moves the sprite one TileSize left,
    /// frees (3,4), sets RedPos.x to 2 and then marks (2,4) RedPlayer.
    /// </summary>
    private bool MoveRed()
    {
        bool move = false;
        if (Input.GetKeyDown(KeyCode.LeftArrow)
            && Manager.RedPos.x > 0
            && Manager.TilesStatus[Manager.RedPos.x - 1, Manager.RedPos.y] == Status.Free)
        {
            redAnimator.SetBool("isMoving", true);
            // Direction values are 2 for left, 3 for right, 1 for up and 0 for down, matching
            // MoveGreen.
            redAnimator.SetInteger("Direction", 2);
            Manager.RedPlayer.transform.position += new Vector3(-Manager.TileSize, 0);
            // The old tile is freed before RedPos changes, because afterward the same index
            // expression would point at the new tile.
            Manager.TilesStatus[Manager.RedPos.x, Manager.RedPos.y] = Status.Free;
            Manager.RedPos.x--;
            move = true;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow)
            && Manager.RedPos.x < 7
            && Manager.TilesStatus[Manager.RedPos.x + 1, Manager.RedPos.y] == Status.Free)
        {
            redAnimator.SetBool("isMoving", true);
            redAnimator.SetInteger("Direction", 3);
            Manager.RedPlayer.transform.position += new Vector3(Manager.TileSize, 0);
            Manager.TilesStatus[Manager.RedPos.x, Manager.RedPos.y] = Status.Free;
            Manager.RedPos.x++;
            move = true;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow)
            && Manager.RedPos.y < 7
            && Manager.TilesStatus[Manager.RedPos.x, Manager.RedPos.y + 1] == Status.Free)
        {
            redAnimator.SetBool("isMoving", true);
            redAnimator.SetInteger("Direction", 1);
            Manager.RedPlayer.transform.position += new Vector3(0, Manager.TileSize);
            Manager.TilesStatus[Manager.RedPos.x, Manager.RedPos.y] = Status.Free;
            Manager.RedPos.y++;
            move = true;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow)
            && Manager.RedPos.y > 0
            && Manager.TilesStatus[Manager.RedPos.x, Manager.RedPos.y - 1] == Status.Free)
        {
            redAnimator.SetBool("isMoving", true);
            redAnimator.SetInteger("Direction", 0);
            Manager.RedPlayer.transform.position += new Vector3(0, -Manager.TileSize);
            Manager.TilesStatus[Manager.RedPos.x, Manager.RedPos.y] = Status.Free;
            Manager.RedPos.y--;
            move = true;
        }

        // Marking the new tile and the cooldown call happen once here for whichever branch ran;
        // with no step, the board and cooldowns stay untouched.
        if (move)
        {
            Manager.TilesStatus[Manager.RedPos.x, Manager.RedPos.y] = Status.RedPlayer;
            Cooldown.ReduceRed();
        }
        return move;
    }

    /// <summary>
    /// Mirrors MoveRed for green on the WASD keys, writing GreenPos and the GreenPlayer status and
    /// calling Cooldown.ReduceGreen.
    /// </summary>
    private bool MoveGreen()
    {
        bool move = false;
        if (Input.GetKeyDown(KeyCode.A)
            && Manager.GreenPos.x > 0
            && Manager.TilesStatus[Manager.GreenPos.x - 1, Manager.GreenPos.y] == Status.Free)
        {
            greenAnimator.SetBool("isMoving", true);
            greenAnimator.SetInteger("Direction", 2);
            Manager.GreenPlayer.transform.position += new Vector3(-Manager.TileSize, 0);
            Manager.TilesStatus[Manager.GreenPos.x, Manager.GreenPos.y] = Status.Free;
            Manager.GreenPos.x--;
            move = true;
        }
        else if (Input.GetKeyDown(KeyCode.D)
            && Manager.GreenPos.x < 7
            && Manager.TilesStatus[Manager.GreenPos.x + 1, Manager.GreenPos.y] == Status.Free)
        {
            greenAnimator.SetBool("isMoving", true);
            greenAnimator.SetInteger("Direction", 3);
            Manager.GreenPlayer.transform.position += new Vector3(Manager.TileSize, 0);
            Manager.TilesStatus[Manager.GreenPos.x, Manager.GreenPos.y] = Status.Free;
            Manager.GreenPos.x++;
            move = true;
        }
        else if (Input.GetKeyDown(KeyCode.W)
            && Manager.GreenPos.y < 7
            && Manager.TilesStatus[Manager.GreenPos.x, Manager.GreenPos.y + 1] == Status.Free)
        {
            greenAnimator.SetBool("isMoving", true);
            greenAnimator.SetInteger("Direction", 1);
            Manager.GreenPlayer.transform.position += new Vector3(0, Manager.TileSize);
            Manager.TilesStatus[Manager.GreenPos.x, Manager.GreenPos.y] = Status.Free;
            Manager.GreenPos.y++;
            move = true;
        }
        else if (Input.GetKeyDown(KeyCode.S)
            && Manager.GreenPos.y > 0
            && Manager.TilesStatus[Manager.GreenPos.x, Manager.GreenPos.y - 1] == Status.Free)
        {
            greenAnimator.SetBool("isMoving", true);
            greenAnimator.SetInteger("Direction", 0);
            Manager.GreenPlayer.transform.position += new Vector3(0, -Manager.TileSize);
            Manager.TilesStatus[Manager.GreenPos.x, Manager.GreenPos.y] = Status.Free;
            Manager.GreenPos.y--;
            move = true;
        }

        if (move)
        {
            Manager.TilesStatus[Manager.GreenPos.x, Manager.GreenPos.y] = Status.GreenPlayer;
            Cooldown.ReduceGreen();
        }
        return move;
    }
}
