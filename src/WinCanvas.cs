/*
 * Stores itself as the static instance, then hides its object on start.
 */
using UnityEngine;

public class WinCanvas : MonoBehaviour
{
    public static WinCanvas instance;
    void Start()
    {
        instance = this;
        this.gameObject.SetActive(false);
    }
}
