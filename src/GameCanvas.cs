using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameCanvas : MonoBehaviour {
    public static GameCanvas instance;
    public TextMeshProUGUI text;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so callers running earlier in the first frame still see null.
        instance = this;
    }

    public void UpdateText(int amt) {
        // Appends a fixed total of six to the count given.
        text.text = amt + "/6";
    }
}
