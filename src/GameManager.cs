using UnityEngine;
using UnityEngine.SceneManagement;

//SINGLETON - Only one instance of the game manager can exist and can be accessed from anywhere
public class GameManager : MonoBehaviour
{
    public static GameManager Instance {
        get; private set;
    }

    public int Score;
    private int currentTurn;
    public int maxTurns;

    /// <summary>
    /// Only the first GameManager keeps Instance; later copies remove this component.
    /// </summary>
    private void Awake() {  //Runs before the first frame is loaded
        if (Instance == null) { //There is no instance of the game manager
            Instance = this;    //Set this as the instance
        }
        else {  //There is already another instance of the game manager
            Destroy(this);
        }

        // Applied to Instance, not this, so the surviving manager's object is the one kept across
        // scene loads.
        DontDestroyOnLoad(Instance.gameObject);
    }

    public void ResetScore() {
        Score = 0;
    }

    public int RemainingTurns() {
        return maxTurns - currentTurn;
    }

    public void TakeTurn() {
        ++currentTurn;
    }

    // Start is called before the first frame update
    void Start()
    {
        
        // In the menu the finished run's Score is recorded as a high score; any other scene starts
        // a fresh run.
        if(SceneManager.GetActiveScene().name == "Main Menu") {
            GameObject.Find("Main Menu").GetComponent<MainMenu>().SetHighScore(Score);
        }
        else {
            Score = 0;
            currentTurn = 0;
        }
    }

    /// <summary>
    /// Repeats the Start logic on each scene load, because the persistent manager's Start runs only
    /// once.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if(SceneManager.GetActiveScene().name == "Main Menu") {
            GameObject.Find("Main Menu").GetComponent<MainMenu>().SetHighScore(Score);
        }
        else {
            Score = 0;
            currentTurn = 0;
        }
    }
}
