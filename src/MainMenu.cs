/*
 * Runs the main menu: it loads the game scene, quits, and keeps a descending high-score table in
 * PlayerPrefs under keys "0", "1" and so on, mirrored into the score text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    
    public string gameScene;

    public Text[] scores;

    // Start is called before the first frame update
    void Start()
    {
        UpdateHighScores();
    }

    public void StartGame() {
        SceneManager.LoadScene(gameScene);
    }

    public void QuitGame() {
        Application.Quit();
    }

    /// <summary>
    /// Reads the shown text fields, which UpdateHighScores fills with numbers, and is true if the
    /// score beats any entry.
    /// </summary>
    public bool IsHighScore(int score) {
        for(int i = 0; i < scores.Length; ++i) {
            if(score > int.Parse(scores[i].text)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Inserts the score by carrying each displaced entry down a slot: with 50, 30, 10 stored, 40
    /// replaces 30, then 30 replaces 10, giving 50, 40, 30.
    /// </summary>
    public void SetHighScore(int score) {
        for(int i = 0; i < scores.Length; ++i) {
            if(score > PlayerPrefs.GetInt(i.ToString(), 0)) {
                int oldScore = PlayerPrefs.GetInt(i.ToString(), 0);
                PlayerPrefs.SetInt(i.ToString(), score);
                score = oldScore;
            }
        }

        UpdateHighScores();
    }

    public void UpdateHighScores() {
        for(int i = 0; i < scores.Length; ++i) {
            scores[i].text = PlayerPrefs.GetInt(i.ToString(), 0).ToString();
        }
    }

    public void ResetHighScores() {
        for(int i = 0; i < scores.Length; ++i) {
            PlayerPrefs.DeleteKey(i.ToString());
        }

        UpdateHighScores();
    }
}
