using UnityEngine;

public class Rocket : MonoBehaviour
{
    public static Rocket instance;
    public int amountNeeded = 6;

    void Start()
    {
        instance = this;
    }

    public void PowerOn() {
        // Each core takes one off what is needed, never below 0.
        if(amountNeeded > 0) {
            --amountNeeded;
        }

        GameCanvas.instance.UpdateText(6 - amountNeeded);
    }

    public void Launch() {
        WinCanvas.instance.gameObject.SetActive(true);
    }
}
