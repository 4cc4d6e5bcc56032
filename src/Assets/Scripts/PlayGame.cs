/*
 * Starts the GamePlay scene and toggles visibility between the HDSD and CalcScore objects;
 * CalcScore starts hidden, and the first Scoring call hides HDSD and shows CalcScore.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayGame : MonoBehaviour
{
    private bool show;
    private GameObject hdsd;
    private GameObject score;

    private void Awake()
    {
        hdsd = GameObject.Find("HDSD");
        score = GameObject.Find("CalcScore");
        score.SetActive(false);
    }

    public void LoadGame()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public void Scoring()
    {
        hdsd.SetActive(show);
        score.SetActive(!show);
        show = !show;
    }
}
