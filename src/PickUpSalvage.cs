/*
 * Rolls 1 to 10 for a power-up: 10 raises radar range, 7 to 9 raise speed, anything lower grants
 * nothing.
 */
using UnityEngine;

public class PickUpSalvage : MonoBehaviour
{

    bool IsPowerUp() {
        int roll = Random.Range(1, 11);

        if(roll == 10) {
            ++PlayerStats.Instance.radarRange;
            return true;
        }
        else if(roll > 6) {
            ++PlayerStats.Instance.speed;
            return true;
        }

        return false;
    }
}
