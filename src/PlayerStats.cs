using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public static PlayerStats Instance {
        get; private set;
    }

    public int speed;
    public int radarRange;

    void Awake()
    {
        // A second PlayerStats never takes over Instance, but it isn't destroyed either.
        if (Instance == null) { //There is no instance of the player stats
            Instance = this;    //Set this as the instance
        }
    }
}
