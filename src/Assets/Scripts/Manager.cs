/*
 * Holds the game's shared state in static fields that the other scripts read and write, and Awake
 * resets it at scene start. Cooldown slots 0 to 3 belong to dig, plant, uproot-and-throw and
 * teleport.
 */
using System.Collections.Generic;
using UnityEngine;

public class Manager : MonoBehaviour
{
    public static GameObject GreenPlayer;
    public static GameObject RedPlayer;
    public static GameObject[,] Tiles;
    public static Vector2Int GreenPos;
    public static Vector2Int RedPos;
    public static Vector2Int OutlinePos;
    public static bool GreenTurn;
    public static bool LockGreenMove;
    public static bool LockRedMove;
    public static float TileSize = 1.05f; // Một con số cụ thể để hình ảnh ổn về border
    public static int RowCount = 8;
    public static int ColumnCount = 8;
    public static int[,] HoleLevel;
    public static Status[,] TilesStatus;
    public static List<int> GreenCoolDown = new List<int>();
    public static List<int> RedCoolDown = new List<int>();
    private void Awake()
    {
        GreenPlayer = GameObject.Find("GreenPlayer");
        RedPlayer = GameObject.Find("RedPlayer");
        GreenPos = new Vector2Int(3, 4);
        RedPos = new Vector2Int(4, 3);
        OutlinePos = new Vector2Int(10, 4);
        TilesStatus = new Status[RowCount, ColumnCount];
        // The grids take their size from RowCount and ColumnCount here, so those counts must be
        // set before Awake.
        HoleLevel = new int[RowCount, ColumnCount];
        GreenTurn = true;
        LockGreenMove = false;
        LockRedMove = false;
        // Clearing first keeps each list at four slots if Awake runs again, since static lists
        // keep their contents.
        GreenCoolDown.Clear();
        RedCoolDown.Clear();
        // No slot starts at 0, so CastSkill accepts no skill key until these are reduced.
        GreenCoolDown.Add(1);
        GreenCoolDown.Add(1);
        GreenCoolDown.Add(3);
        GreenCoolDown.Add(5);
        RedCoolDown.Add(1);
        RedCoolDown.Add(1);
        RedCoolDown.Add(3);
        RedCoolDown.Add(5);
    }
}
