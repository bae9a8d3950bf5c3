using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerClick : MonoBehaviour
{
    public LayerMask tiles;
    Camera c;
    public PlayerPosition pos;

    // Start is called before the first frame update
    void Start()
    {
        c = Camera.main;
    }

    private void OnDisable()
    {
        // Hides the hover indicator so it doesn't stay on the last tile when clicking is disabled.
        GridSelectionDisplay.instance.UpdateTile(null);
    }

    // Update is called once per frame
    void Update()
    {
        // Reset every frame so a miss clears the hover and blocks click and interact.
        Tile hoverTile = null;

        RaycastHit hit;
        if (Physics.Raycast(c.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, tiles))    //Mouse is over a tile
        {
            hoverTile = hit.collider.GetComponent<Tile>();  //Set the tile the mouse is over
        }

        GridSelectionDisplay.instance.UpdateTile(hoverTile);    //Show an indicator onscreen

        if (Input.GetMouseButtonDown(0) && hoverTile != null)       //Left click on tile
        {
            pos.MovePlayer(hoverTile);  //Move the player
        }

        // Interaction only reaches the current tile or one of its neighbours, counted by
        // SquareRange(1).
        if(Input.GetKeyDown(KeyCode.X) && hoverTile != null && pos.currentTile.SquareRange(1).Contains(hoverTile)) {
            hoverTile.Interact();
        }
    }
}
