/*
 * Keeps the cooldown labels and board sprites in step with Manager's shared state. Reduce ticks
 * both sides down, while Refresh recomputes hole levels and score, rewrites every label and
 * repaints trees. Label i of each tag shows cooldown slot i, so each tag needs at least as many
 * objects as there are slots.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Cooldown : MonoBehaviour
{
    public static void Reduce()
    {
        ReduceGreen();
        ReduceRed();
    }
    public static void Refresh()
    {
        // This must run before the tree loop below. UpdateLevel paints every tile above level 0 as
        // a hole, including trees planted on dug tiles, and the loop then puts the tree sprites
        // back.
        GameObject.Find("Chessboard").GetComponent<BigHole>().UpdateLevel();
        GameObject.Find("Manager").GetComponent<Score>().UpdateScore();

        GameObject[] redLabels = GameObject.FindGameObjectsWithTag("RedLabel");
        GameObject[] greenLabels = GameObject.FindGameObjectsWithTag("GreenLabel");

        SpriteChanger spriteChanger = Camera.main.GetComponent<SpriteChanger>();

        for (int i = 0; i < Manager.RedCoolDown.Count; i++)
        {
            redLabels[i].GetComponent<TextMeshProUGUI>().text = $"{Manager.RedCoolDown[i]}";
        }
        for (int i = 0; i < Manager.GreenCoolDown.Count; i++)
        {
            greenLabels[i].GetComponent<TextMeshProUGUI>().text = $"{Manager.GreenCoolDown[i]}";
        }
        for (int i = 0; i < Manager.RowCount; i++)
        {
            for (int j = 0; j < Manager.ColumnCount; j++)
            {
                if (Manager.TilesStatus[i, j] == Status.GreenTree)
                    Manager.Tiles[i, j].GetComponent<SpriteRenderer>().sprite = spriteChanger.GreenTree;
                if (Manager.TilesStatus[i, j] == Status.RedTree)
                    Manager.Tiles[i, j].GetComponent<SpriteRenderer>().sprite = spriteChanger.RedTree;
            }
        }
    }
    public static void ReduceRed()
    {
        GameObject[] redLabels = GameObject.FindGameObjectsWithTag("RedLabel");
        for (int i = 0; i < Manager.RedCoolDown.Count; i++)
        {
            // Counts stop at 0. Only labels whose value drops are rewritten here, so a freshly set
            // cooldown is shown by Refresh.
            if (Manager.RedCoolDown[i] > 0)
            {
                Manager.RedCoolDown[i]--;
                redLabels[i].GetComponent<TextMeshProUGUI>().text = $"{Manager.RedCoolDown[i]}";
            }
        }
    }
    public static void ReduceGreen()
    {
        GameObject[] greenLabels = GameObject.FindGameObjectsWithTag("GreenLabel");

        for (int i = 0; i < Manager.GreenCoolDown.Count; i++)
        {
            if (Manager.GreenCoolDown[i] > 0)
            {
                Manager.GreenCoolDown[i]--;
                greenLabels[i].GetComponent<TextMeshProUGUI>().text = $"{Manager.GreenCoolDown[i]}";
            }
        }
    }
}
