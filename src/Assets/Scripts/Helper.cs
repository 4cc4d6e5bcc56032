/*
 * Static helpers for board positions and the shared selection outline, whose tile is recorded in
 * Manager.OutlinePos for the skill scripts to read.
 */
using UnityEngine;

public class Helper : MonoBehaviour
{
    public static Vector2 CalcTopLeft(int i, int j)
    {
        Vector3 pos = Manager.Tiles[i, j].transform.position;
        // Offsets half a tile right and half a tile down from the tile's position. With TileSize
        // 1.05, a tile at (x, y) gives (x + 0.525, y - 0.525).
        float X = pos.x + 0.5f * Manager.TileSize;
        float Y = pos.y - 0.5f * Manager.TileSize;
        return new Vector2(X, Y);
    }
    public static Vector2Int ShowOutline(int i, int j)
    {
        GameObject outline = GameObject.Find("Outline");
        if (i >= 0 && i < Manager.RowCount && j >= 0 && j < Manager.ColumnCount)
        {
            outline.transform.parent = Manager.Tiles[i, j].transform;
            Vector3 pos = outline.transform.parent.transform.position;
            pos.z = -1;
            outline.transform.position = pos;
        }
        else
        {
            // Off-board coordinates such as (-10, -10) move the outline to that world point, away
            // from the board, and OutlinePos still records them.
            outline.transform.position = new Vector3(i, j);
        }
        Manager.OutlinePos = new Vector2Int(i, j);
        return Manager.OutlinePos;
    }
    public static Vector2Int ShowOutline(Vector2Int pos)
    {
        return ShowOutline(pos.x, pos.y);
    }
    public static Vector2Int FindStartPos(Vector2Int currentPos, bool freeTile = true)
    {
        // Scans the 3 by 3 block in order of i and then j, skipping off-board cells. With freeTile
        // set it returns the first Free tile, and otherwise the first on-board cell. From (0, 0),
        // the first candidate is (0, 1), since the player's own tile is not Free.
        for (int i = currentPos.x - 1; i <= currentPos.x + 1; i++)
            for (int j = currentPos.y - 1; j <= currentPos.y + 1; j++)
            {
                if (i >= 0 && j >= 0 && i < Manager.RowCount && j < Manager.ColumnCount)
                {
                    if (freeTile)
                    {
                        if (Manager.TilesStatus[i, j] == Status.Free)
                        {
                            return new Vector2Int(i, j);
                        }
                    }
                    else
                    {
                        return new Vector2Int(i, j);
                    }
                }
            }
        // With no free neighbour, the current position itself is returned.
        return currentPos;
    }
}
