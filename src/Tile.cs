using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grid cell linked to its four neighbours u, d, l, r; neighbours may be null at edges.
/// </summary>
public class Tile : MonoBehaviour
{
    public Tile u, d, l, r;
    public bool walkable;
    public Vector2Int coords;
    /// <summary>
    /// True if any existing neighbour is walkable.
    /// </summary>
    public bool reachable { get {   return (u != null && u.walkable) || (d != null && d.walkable) || (l != null && l.walkable)
                || (r != null && r.walkable); } }

    /// <summary>
    /// Takes t's neighbours and data and points those neighbours back at this tile, so this tile
    /// replaces t in the grid.
    /// </summary>
    public void Copy(Tile t) {
        u = t.u;
        d = t.d;
        l = t.l;
        r = t.r;

        if (u != null)
            u.d = this;
        if (d != null)
            d.u = this;
        if (l != null)
            l.r = this;
        if (r != null)
            r.l = this;

        this.coords = t.coords;
        this.walkable = t.walkable;
    }

    /// <summary>
    /// Breadth-first expansion for dist rings using GetNeighbors with true; dist 0 or less returns
    /// only this tile.
    /// </summary>
    public List<Tile> SquareRange(int dist) {     //Returns all tiles in a square radius
        //This function only exists because I am lazy and don't want to disable/enable the walkable flag all the time

        List<Tile> explored = new List<Tile>();

        if (dist <= 0) {   //Only yourself
            explored.Add(this);
            return explored;
        }

        List<Tile> neighbors = new List<Tile>();
        neighbors.Add(this);

        // Each pass adds one ring; it stops early when no new tiles appear.
        while(neighbors.Count != 0 && dist != 0) {
            --dist;
            List<Tile> next = new List<Tile>(); //Neighbors of the neighbors

            foreach(Tile t in neighbors) {     //For all tiles in the split, add them to explored
                explored.Add(t);

                //For each tile in split, get the next neighbors
                foreach (Tile n in TileGenerator.instance.GetNeighbors(t, true)) {
                    // The three lists make sure each tile is added only once.
                    if (!explored.Contains(n) && !neighbors.Contains(n) && !next.Contains(n)) {   //New neighbor
                        next.Add(n);    //Add it to the next one
                    }
                }
            }

            neighbors = next;
        }

        // The last ring found is added after the loop, because the loop ends before storing it.
        foreach(Tile t in neighbors) {
            explored.Add(t);
        }

        return explored;
    }

    /// <summary>
    /// Same expansion as SquareRange, but with GetNeighbors called with false; needsWalkable keeps
    /// only walkable tiles past this one.
    /// </summary>
    public List<Tile> Range(int dist, bool needsWalkable = false)
    {
        List<Tile> explored = new List<Tile>();

        if (dist <= 0)
        {   //Only yourself
            explored.Add(this);
            return explored;
        }

        List<Tile> neighbors = new List<Tile>();
        neighbors.Add(this);

        while (neighbors.Count != 0 && dist != 0)
        {
            --dist;
            List<Tile> next = new List<Tile>(); //Neighbors of the neighbors

            foreach (Tile t in neighbors)
            {     //For all tiles in the split, add them to explored
                explored.Add(t);

                //For each tile in split, get the next neighbors
                foreach (Tile n in TileGenerator.instance.GetNeighbors(t, false))
                {
                    if (!explored.Contains(n) && !neighbors.Contains(n) && !next.Contains(n) && (!needsWalkable || n.walkable))
                    {   //New neighbor
                        next.Add(n);    //Add it to the next one
                    }
                }
            }

            neighbors = next;
        }

        foreach (Tile t in neighbors)
        {
            explored.Add(t);
        }

        return explored;
    }

    public virtual void Interact() { }

    public virtual void Search() { }
}
