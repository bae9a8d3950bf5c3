using UnityEngine;

public class GridSelectionDisplay : MonoBehaviour
{
    public GameObject grid;
    public static GridSelectionDisplay instance;

    Tile tile;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    public void UpdateTile(Tile t) {
        //Updates what tile is currently being hovered over by the mouse

        if(tile == t)
            return;

        tile = t;

        if(tile != null) {
            // Lifts the indicator 0.51 above the tile's centre so it sits on top of the tile.
            grid.transform.position = tile.transform.position + new Vector3(0f, 0.51f);
            grid.SetActive(true);
        }
        else {
            grid.SetActive(false);
        }
    }
}
