/*
 * Raises hole levels where tiles above level 0 form straight runs of three, then repaints those
 * tiles. UpdateLevel sweeps the shared Manager.HoleLevel grid and asks four direction checks about
 * each tile. It ends by calling UpdateSprite, and IsIn keeps every lookup on the board.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BigHole : MonoBehaviour
{
    public void UpdateLevel()
    {
        for (int i = 0; i < Manager.RowCount; i++)
        {
            for (int j = 0; j < Manager.ColumnCount; j++)
            {
                // Adds one level for each direction in which (i, j) lies in such a run, capped at
                // 3. A level-1 tile at the middle of a run along j and a run along i becomes 1 + 2
                // = 3. A level-2 tile in three runs becomes min(5, 3) = 3.
                int countConnect = (WE(i, j) ? 1 : 0) + (NE(i, j) ? 1 : 0) + (SN(i, j) ? 1 : 0) + (NW(i, j) ? 1 : 0);
                // Updating in place during the sweep is harmless. Every run needs (i, j) itself
                // above 0, so only tiles already above 0 change, and no later check gets a
                // different answer.
                Manager.HoleLevel[i, j] = System.Math.Min(Manager.HoleLevel[i, j] + countConnect, 3);
            }
        }
        UpdateSprite();
    }
    private void UpdateSprite()
    {
        SpriteChanger spriteChanger = Camera.main.GetComponent<SpriteChanger>();
        for (int i = 0; i < Manager.RowCount; i++)
        {
            for (int j = 0; j < Manager.ColumnCount; j++)
            {
                if (Manager.HoleLevel[i, j] > 0)
                {
                    // Levels 1 to 3 pick sprite entries 0 to 2, and level-0 tiles keep their
                    // sprite.
                    Manager.Tiles[i, j].GetComponent<SpriteRenderer>().sprite = spriteChanger.HoleLevel[Manager.HoleLevel[i, j] - 1];
                }
            }
        }
    }
    // This code for i, j start at (0, 0) and end in (RowCount - 1, ColumnCount - 1)
    private bool IsIn(int i, int j)
    {
        return i >= 0 && j >= 0 && i < Manager.RowCount && j < Manager.ColumnCount;
    }
    private bool WE(int i, int j)
    {
        // (i, j) is tried as either end or the middle of a run along j. Only the far end is
        // bounds-checked, because the cell between it and (i, j) must then be on the board too.
        if (IsIn(i, j - 2) && (Manager.HoleLevel[i, j - 2] > 0 && Manager.HoleLevel[i, j - 1] > 0 && Manager.HoleLevel[i, j] > 0)) return true;
        if (IsIn(i, j - 1) && IsIn(i, j + 1) && (Manager.HoleLevel[i, j - 1] > 0 && Manager.HoleLevel[i, j] > 0 && Manager.HoleLevel[i, j + 1] > 0)) return true;
        if (IsIn(i, j + 2) && (Manager.HoleLevel[i, j] > 0 && Manager.HoleLevel[i, j + 1] > 0 && Manager.HoleLevel[i, j + 2] > 0)) return true;
        return false;
    }

    private bool NE(int i, int j)
    {
        // The same three placements, on the line through (i + 1, j - 1) and (i - 1, j + 1).
        if (IsIn(i + 2, j - 2) && (Manager.HoleLevel[i + 2, j - 2] > 0 && Manager.HoleLevel[i + 1, j - 1] > 0 && Manager.HoleLevel[i, j] > 0)) return true;
        if (IsIn(i + 1, j - 1) && IsIn(i - 1, j + 1) && (Manager.HoleLevel[i + 1, j - 1] > 0 && Manager.HoleLevel[i, j] > 0 && Manager.HoleLevel[i - 1, j + 1] > 0)) return true;
        if (IsIn(i - 2, j + 2) && (Manager.HoleLevel[i - 2, j + 2] > 0 && Manager.HoleLevel[i, j] > 0 && Manager.HoleLevel[i - 1, j + 1] > 0)) return true;
        return false;
    }
    private bool SN(int i, int j)
    {
        if (IsIn(i + 2, j) && (Manager.HoleLevel[i + 2, j] > 0 && Manager.HoleLevel[i + 1, j] > 0 && Manager.HoleLevel[i, j] > 0)) return true;
        if (IsIn(i + 1, j) && IsIn(i - 1, j) && (Manager.HoleLevel[i + 1, j] > 0 && Manager.HoleLevel[i, j] > 0 && Manager.HoleLevel[i - 1, j] > 0)) return true;
        if (IsIn(i - 2, j) && (Manager.HoleLevel[i - 2, j] > 0 && Manager.HoleLevel[i, j] > 0 && Manager.HoleLevel[i - 1, j] > 0)) return true;
        return false;
    }
    private bool NW(int i, int j)
    {
        if (IsIn(i + 2, j + 2) && (Manager.HoleLevel[i + 2, j + 2] > 0 && Manager.HoleLevel[i + 1, j + 1] > 0 && Manager.HoleLevel[i, j] > 0)) return true;
        if (IsIn(i + 1, j + 1) && IsIn(i - 1, j - 1) && (Manager.HoleLevel[i + 1, j + 1] > 0 && Manager.HoleLevel[i, j] > 0 && Manager.HoleLevel[i - 1, j - 1] > 0)) return true;
        if (IsIn(i - 2, j - 2) && (Manager.HoleLevel[i - 2, j - 2] > 0 && Manager.HoleLevel[i, j] > 0 && Manager.HoleLevel[i - 1, j - 1] > 0)) return true;
        return false;
    }
}
