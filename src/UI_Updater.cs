using UnityEngine;
using TMPro;

public class UI_Updater : MonoBehaviour
{
    public GameObject score;
    public GameObject turnCounter;
    private TextMeshProUGUI scoreText;
    private TextMeshProUGUI turnCounterText;

    // Start is called before the first frame update
    void Start()
    {
        // Score and turn counter objects need a TextMeshProUGUI; a missing one is only logged.
        scoreText = score.GetComponent<TextMeshProUGUI>();
        turnCounterText = turnCounter.GetComponent<TextMeshProUGUI>();
        if(scoreText == null || turnCounterText== null)
        {
            Debug.Log("Problem");
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Score and remaining turns are refreshed every frame from the game manager.
        scoreText.text = GameManager.Instance.Score.ToString();
        turnCounterText.text = GameManager.Instance.RemainingTurns().ToString();
    }
}
