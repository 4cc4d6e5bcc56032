/*
 * Builds the grid of tile objects at startup, stores them in Manager.Tiles and marks every tile
 * Free in Manager.TilesStatus, then marks both players' starting tiles. Manager.Awake must run
 * first, since it allocates TilesStatus and sets the start positions.
 */
using UnityEngine;

public class Chessboard : MonoBehaviour
{
    /// <summary>
    /// Read once when the component is created, so later changes to Manager's counts do not reach
    /// these fields.
    /// </summary>
    private int ROW_NUM = Manager.RowCount;
    private int COL_NUM = Manager.ColumnCount;

    private float tileSize;
    
    public Sprite whiteTile;
    public Sprite blackTile;

    void Start()
    {
        tileSize = Manager.TileSize;
        GenerateAllTiles(tileSize, ROW_NUM, COL_NUM);
        // -3.5 tiles is half of the 7-tile span between the first and eighth tile positions on
        // each axis.
        transform.position = new Vector3(-3.5f * tileSize, -3.5f * tileSize,-1);
    }

    // Sinh tạo bàn cờ với số ô cho trước
    private void GenerateAllTiles(float tileSize, int rowCount, int colCount)
    {
        Manager.Tiles = new GameObject[rowCount, colCount];
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < colCount; j++)
            {
                Manager.Tiles[i, j] = GenerateTile(tileSize, i, j);
                Manager.TilesStatus[i, j] = Status.Free;
            }
        }
        
        // Máy xanh và đỏ sẽ chiếm giữ ô riêng
        Manager.TilesStatus[Manager.GreenPos.x, Manager.GreenPos.y] = Status.GreenPlayer;
        Manager.TilesStatus[Manager.RedPos.x, Manager.RedPos.y] = Status.RedPlayer;
    }

    // Sinh ra một ô
    private GameObject GenerateTile(float tileSize, int i, int j)
    {
        GameObject tile = new GameObject(string.Format("X:{0}, Y:{1}", i, j))
        {
            transform = { parent = transform }
        };

        tile.AddComponent<BoxCollider>();
        SpriteRenderer spriteRenderer = tile.AddComponent<SpriteRenderer>();
        spriteRenderer.drawMode = SpriteDrawMode.Sliced;

        // Đặt màu cho ô trắng đen
        spriteRenderer.sprite = (i + j) % 2 == 0 ? whiteTile : blackTile;
        spriteRenderer.size = Vector2.one * tileSize * 0.95f; // Thu nhỎ ô lại
        // Row index i becomes x and j becomes y. A larger j gets a lower sorting order, so higher
        // tiles draw beneath lower ones.
        tile.transform.position = new Vector3(i * tileSize, j * tileSize, 0);
        tile.GetComponent<SpriteRenderer>().sortingLayerName = "Chessboard";
        tile.GetComponent<SpriteRenderer>().sortingOrder = Manager.ColumnCount - j;
        return tile;
    }
}
