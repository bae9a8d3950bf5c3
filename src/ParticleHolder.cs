using UnityEngine;

public class ParticleHolder : MonoBehaviour
{
    public static ParticleHolder instance;
    public GameObject[] particleTypes;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so readers must not access it earlier in the first frame.
        instance = this;
    }
}
