/*
 * Writes each side's score to its TextMeshPro text as the sum of HoleLevel over the tiles holding
 * that side's tree, so red trees on a level-2 hole and a level-1 hole give red 3.
 */
using UnityEngine;
using TMPro;

public class Score : MonoBehaviour
{
    public GameObject GreenScore;
    public GameObject RedScore;

    public void UpdateScore()
    {
        GreenScore.GetComponent<TextMeshProUGUI>().text = GetGreenScore().ToString();
        RedScore.GetComponent<TextMeshProUGUI>().text = GetRedScore().ToString();
    }

    private int GetGreenScore()
    {
        int result = 0;
        for (int i = 0; i < Manager.RowCount; i++)
            for (int j = 0; j < Manager.ColumnCount; j++)
                if (Manager.TilesStatus[i, j] == Status.GreenTree)
                    result += Manager.HoleLevel[i, j];
        return result;
    }

    private int GetRedScore()
    {
        int result = 0;
        for (int i = 0; i < Manager.RowCount; i++)
            for (int j = 0; j < Manager.ColumnCount; j++)
                if (Manager.TilesStatus[i, j] == Status.RedTree)
                    result += Manager.HoleLevel[i, j];
        return result;
    }
}
