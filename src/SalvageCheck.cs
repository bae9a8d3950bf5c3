/*
 * Pressing Q shows a radar square centred on the player's current tile for one second and calls
 * Search on every tile that SquareRange returns for the current radar range.
 */
using UnityEngine;

public class SalvageCheck : MonoBehaviour
{
    public SpriteRenderer sprite;
    public int range;
    public PlayerPosition pos;
    float timer = 0;

    public void Ping() {
        Tile current = pos.currentTile;

        // The side is twice the radius plus the centre tile, so radius 2 gives a 5 by 5 square.
        sprite.size = new Vector2Int(PlayerStats.Instance.radarRange * 2 + 1, PlayerStats.Instance.radarRange * 2 + 1);
        sprite.gameObject.SetActive(true);
        sprite.transform.position = current.transform.position + new Vector3(0f, 0.51f);
        timer = 1;

        foreach(Tile t in current.SquareRange(PlayerStats.Instance.radarRange)) {
            t.Search();
        }
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Q)) {
            Ping();
        }

        // The timer is set to 1 by Ping and hides the square once it runs out.
        if(timer > 0) {
            timer -= Time.deltaTime;

            if(timer <= 0) {
                sprite.gameObject.SetActive(false);
            }
        }
    }
}
