/*
 * Raises the shared player speed stat by one per call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpeedUpgrade : MonoBehaviour
{
    public void Upgrade() {
        ++PlayerStats.Instance.speed;
    }
}
