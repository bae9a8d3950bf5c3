/*
 * Raises the shared player radar range by one per call.
 */
using UnityEngine;

public class RadarUpgrade : MonoBehaviour
{
    public void Upgrade() {
        ++PlayerStats.Instance.radarRange;
    }
}
