using UnityEngine;
using TMPro;

public class ScoreManager : MonoBehaviour
{
    public TMP_Text scoreText;
    public int scoreCount;

    // Start is called before the first frame update
    void Start()
    {
        scoreText.text = "Score:" + scoreCount.ToString();
    }

    /// <summary>
    /// Adds to the total and rewrites the label. HP passes 1 for each non-player kill.
    /// </summary>
    public void Score(int score)
    {
        scoreCount += score;
        scoreText.text = "Score:" + scoreCount.ToString();
    }

    
}
