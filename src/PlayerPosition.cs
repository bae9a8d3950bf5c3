using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PlayerPosition : MonoBehaviour
{
    Tile currentDest;
    public Tile currentTile;
    Queue<Tile> queue = new Queue<Tile>();

    /// <summary>
    /// Replaces any queued path. While moving, the new path starts from the tile being walked to,
    /// so the player finishes that step first.
    /// </summary>
    public void MovePlayer(Tile t) {
        //Sets the player's destination

        List<Tile> path = TileGenerator.Path(currentDest != null ? currentDest : currentTile, t);
        queue.Clear();

        if(path != null) {
            foreach(Tile p in path) {
                queue.Enqueue(p);
            }

            // Keeps an in-progress destination; otherwise the first path entry becomes the
            // destination.
            currentDest = currentDest != null ? currentDest : queue.Dequeue();
        }

        
    }

    private void FixedUpdate()
    {
        // Speed is in units per second, so amount is this step's travel budget.
        float amount = PlayerStats.Instance.speed * Time.deltaTime;

        // Cap on loop passes to guard against an endless loop, such as a zero-distance step that
        // never uses up the budget.
        int iterations = 100;   //Limit to a certain number of iterations per fixed update

        //Repeat until the player has moved as far as they are allowed OR they reached their destination
        while(amount > 0 && currentDest != null && iterations > 0) {
            --iterations;

            Vector3 previous = transform.position;

            Vector3 dest = currentDest.transform.position + Vector3.up; //Actual place gameObject will stop
            transform.position = Vector3.MoveTowards(transform.position, dest, amount); //Move the player position

            // Subtracting the real distance moved lets leftover budget carry on to the next tile
            // in the same step.
            amount -= Vector3.Distance(previous, transform.position);   //Keep track of the distance travelled

            // Exact equality holds because MoveTowards returns dest itself once it is within
            // reach.
            if(transform.position == dest) {  //If the player reaches their destination
                currentTile = currentDest;  //The tile they're currently on

                //If there are no more tiles in the path, set destination to null, otherwise, go to next path tile
                if(queue.Count == 0) {
                    currentDest = null;
                }
                else {
                    currentDest = queue.Dequeue(); 
                }
            }
        }
        
    }
}
