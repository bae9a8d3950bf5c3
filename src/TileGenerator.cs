/*
 * Builds a rectangular tile level when it starts, then answers grid queries for the rest of the
 * game. Start lays out tiles from Perlin noise inside a solid border and flood-fills the walkable
 * regions. It then repeatedly merges the nearest groups of regions and carves straight corridors
 * between them. Finally it scatters salvage, assigns reward types, places the rocket on the region
 * point nearest the centre and puts the player there. GetNeighbors, GetPath and the static Path
 * wrapper read the tiles array and static instance set in Start, so they work only after Start has
 * run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TileGenerator : MonoBehaviour
{
    public GameObject tile;
    public Vector2Int size;
    private Tile[,] tiles;
    public Material[] mats;
    public Vector2Int perlinSize;
    public float scale;

    public int amountOfCores = 12;
    public int amountOfSpeed = 10;
    public int amountOfRadar = 5;
    public int salvageAmount = 100;
    public static TileGenerator instance;
    public GameObject cube;
    public PlayerPosition player;
    public Rocket rocketObj;

    void Start()
    {

        // Tile Generation
        instance = this;
        // Integer offsets in [-500, 500) move the noise sampling window, so each run gives a
        // different map; dividing by perlinSize and multiplying by scale sets the feature size.
        Vector2 offset = new Vector2(UnityEngine.Random.Range(-500, 500), UnityEngine.Random.Range(-500, 500));
       
        // Negative half size: with size.x 51, integer division gives -25, so world x runs from -25
        // to 25 and the grid is centred on the generator.
        int startX = size.x / 2 * -1;
        int startY = size.y / 2 * -1;

        tiles = new Tile[size.x, size.y];
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                GameObject g = Instantiate(tile, transform);
                g.transform.position = new Vector3(startX + x, 0, startY + y);
                g.name = g.transform.position.ToString();
                float val = Mathf.PerlinNoise(offset.x + (float)x / perlinSize.x * scale, offset.y + (float)y / perlinSize.y * scale);
                Tile t = g.GetComponent<Tile>();
                // coords is the array index, not the world position, and the rest of the class
                // uses it to index back into tiles.
                t.coords = new Vector2Int(x, y);
                t.walkable = val >= 0.5f;
                // The outer ring is always solid, so no walkable tile touches the grid edge.
                if(x == 0 || y == 0 || x == size.x-1 || y == size.y-1) { t.walkable = false; }
                tiles[x, y] = t;
                // x is the outer loop and y the inner, so the left and lower neighbours already
                // exist; each pair of links is set from the newer tile, with u meaning y + 1 and r
                // meaning x + 1.
                if (x > 0)
                {
                    t.l = tiles[x - 1, y];
                    tiles[x - 1, y].r = t;
                }
                if (y > 0)
                {
                    t.d = tiles[x, y - 1];
                    tiles[x, y - 1].u = t;
                }
            }
        }

        // Island determination
        bool[,] checkTiles = new bool[size.x, size.y];
        // One random tile from each region stands for that region in the connection step.
        List<Vector2Int> islands = new List<Vector2Int>();

        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                // Tiles already taken into an earlier region are skipped, so each region is filled
                // only once.
                if (checkTiles[x, y] == false && tiles[x, y].walkable)
                {
                    var island = GetIsland(x, y, checkTiles);
                    foreach (var pos in island)
                    {
                        checkTiles[pos.x, pos.y] = true;
                    }
                    islands.Add(island[UnityEngine.Random.Range(0, island.Count)]);
                }
            }
        }

        // Island connection
        List<IslandConnections> connections = new List<IslandConnections>();

        // Array index of the tile at world (0, 0), since world x is startX plus the index.
        Vector2Int origin = new Vector2Int(-startX, -startY);
        int closest = 0;
        // At least one walkable tile is needed here, because an empty island list makes this index
        // throw.
        float dist = Vector2Int.Distance(origin, islands[0]);
        for (int i = 0; i < islands.Count; i++)
        {
            IslandConnections conn = new IslandConnections();
            conn.points.Add(islands[i]);
            connections.Add(conn);

            float compareDist = Vector2Int.Distance(origin, islands[i]);
            if(compareDist < dist)
            {
                dist = compareDist;
                closest = i;
            }
        }

        // The rocket goes on the representative point closest to the centre.
        Vector2Int rocketLocation = islands[closest];

        int passes = 0;
        // Each group still present when its turn comes absorbs one other, so a pass leaves at most
        // about half the groups (five become at most three); the cap of 100 passes is seldom
        // reached.
        while(connections.Count > 1 && passes < 100)
        {
            passes++;
            List<IslandConnections> connectionsToRemove = new List<IslandConnections>();
            for (int i=0;i<connections.Count;i++)
            {
                if(!connectionsToRemove.Contains(connections[i]))
                {
                    IslandConnections first = connections[i];
                    IslandConnections best = null;
                    int bestIndex = 0;
                    int bestDistFirstIndex = 0;
                    int bestDistSecIndex = 0;

                    for (int j = 0;j<connections.Count;j++)
                    {
                        if (j != i && !connectionsToRemove.Contains(connections[j]))
                        {
                            int firstIndex;
                            int secondIndex;
                            // Distance returns a float and also gives back the index pair that
                            // Merge later records for this pair of groups.
                            float currentDist = first.Distance(connections[j], out firstIndex, out secondIndex);

                            // dist still holds the origin distance from above, but best starts as
                            // null, so the first candidate overwrites dist before any comparison
                            // matters.
                            if (best == null || dist > currentDist)
                            {
                                bestDistFirstIndex = firstIndex;
                                bestDistSecIndex = secondIndex;

                                best = connections[j];
                                dist = currentDist;
                                bestIndex = j;
                            }
                        }
                    }

                    if(best != null)
                    {
                        // The absorbed group is removed only after the pass, so the indices stay
                        // valid while the loop runs.
                        connectionsToRemove.Add(connections[bestIndex]);
                        first.Merge(best, bestDistFirstIndex, bestDistSecIndex);
                    }
                }
            }
            foreach (var conn in connectionsToRemove)
            {
                connections.Remove(conn);
            }
        }
        // Each link's x and y are indices into the merged group's points; only the links of group
        // 0 are carved.
        foreach (var con in connections[0].connections)
        {
            // coords equals the array index, so this gives back the stored point itself.
            var P1Coords = tiles[connections[0].points[con.x].x, connections[0].points[con.x].y].coords;
            var P2Coords = tiles[connections[0].points[con.y].x, connections[0].points[con.y].y].coords;
            foreach (var point in GetPointsOnLine(P1Coords, P2Coords))
            {
                // Every cell on the line becomes walkable, which joins the two regions.
                tiles[point.x, point.y].walkable = true;
            }
        }

        // Salvage generation
        List<Vector2Int> candidates = new List<Vector2Int>();
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                // The rocket tile is left out, so it can never become salvage and be replaced
                // twice.
                if (tiles[x, y].reachable && tiles[x,y].coords != rocketLocation)
                {
                    candidates.Add(tiles[x, y].coords);
                }
            }
        }

        List<Vector2Int> spawnpoints = new List<Vector2Int>();
        // Sampling without replacement; candidates must hold at least salvageAmount entries or Range
        // returns 0 on an empty list and indexing fails.
        for (int i = 0; i < salvageAmount; i++)
        {
            int spawnPointIndex = UnityEngine.Random.Range(0, candidates.Count);
            spawnpoints.Add(candidates[spawnPointIndex]);
            candidates.RemoveAt(spawnPointIndex);
        }

        foreach (var point in spawnpoints)
        {
            // A SalvageTile takes over the same GameObject. Copy carries the base tile's state
            // across, the old component is destroyed, and the array points to the new one so later
            // lookups see the salvage.
            SalvageTile st = tiles[point.x, point.y].gameObject.AddComponent<SalvageTile>();
            st.Copy(tiles[point.x, point.y]);
            Destroy(tiles[point.x, point.y]);
            tiles[point.x, point.y] = st;

            float closestOtherDistance = float.PositiveInfinity;

            // Finds the nearest other spawn point; with only one spawn point this stays infinity.
            foreach (var e in spawnpoints)
            {
                if (e != point)
                {
                    float distance = Vector2Int.Distance(point, e);
                    if (distance < closestOtherDistance)
                    {
                        closestOtherDistance = distance;
                    }
                }
            }
            // Farther and more isolated items weigh more. For example, 10 from the centre with the
            // nearest salvage 4 away adds 10 + 4 to the power 1.5 = 18. The += adds to whatever
            // the component already holds.
            st.itemWeight += (Vector2Int.Distance(point, origin) + Mathf.Pow(closestOtherDistance, 1.5f));
        }

        // Each of the three loops draws without replacement from the remaining spawn points, so no
        // tile gets two types; salvageAmount must be at least amountOfCores + amountOfSpeed +
        // amountOfRadar (27 with the defaults).
        for (int i = 0; i < amountOfCores; i++)
        {
            int r = UnityEngine.Random.Range(0, spawnpoints.Count);
            ((SalvageTile)tiles[spawnpoints[r].x, spawnpoints[r].y]).salvageType = 1;
            spawnpoints.RemoveAt(r);
        }

        for (int i = 0; i < amountOfSpeed; i++)
        {
            int r = UnityEngine.Random.Range(0, spawnpoints.Count);
            ((SalvageTile)tiles[spawnpoints[r].x, spawnpoints[r].y]).salvageType = 2;
            spawnpoints.RemoveAt(r);
        }

        // Spawn points left after these loops keep their existing salvageType, which goes to the
        // score reward in SalvageTile.Interact unless it is 1, 2 or 3.
        for (int i = 0; i < amountOfRadar; i++)
        {
            int r = UnityEngine.Random.Range(0, spawnpoints.Count);
            ((SalvageTile)tiles[spawnpoints[r].x, spawnpoints[r].y]).salvageType = 3;
            spawnpoints.RemoveAt(r);
        }

        // Replace rocket tile
        RocketTile rt = tiles[rocketLocation.x, rocketLocation.y].gameObject.AddComponent<RocketTile>();
        
        // Same component swap as for salvage; the rocket object moves onto the tile before the old
        // component is destroyed.
        rt.Copy(tiles[rocketLocation.x, rocketLocation.y]);
        rocketObj.transform.position = rt.transform.position;
        Destroy(tiles[rocketLocation.x, rocketLocation.y]);
        tiles[rocketLocation.x, rocketLocation.y] = rt;

        // Materials are set last, after carving, so corridors show as walkable: mats[0] for
        // walkable tiles, mats[1] for solid ones.
        for (int x = 0; x< size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                tiles[x, y].gameObject.GetComponent<MeshRenderer>()
                    .material = mats[tiles[x, y].walkable ? 0 : 1];
            }
        }

        // The player starts one unit above the rocket tile and is bound to it as its current tile.
        player.transform.position = tiles[rocketLocation.x, rocketLocation.y].transform.position + Vector3.up;
        player.currentTile = tiles[rocketLocation.x, rocketLocation.y];
    }
    /// <summary>
    /// Returns in-bound neighbours by array index, in this order: left, right, down, up, with each
    /// diagonal added after its left or right side when eight is set. An edge tile gets 3 (or 5)
    /// and a corner gets 2 (or 3); walkability is not filtered.
    /// </summary>
    public List<Tile> GetNeighbors(Tile t, bool eight = false)
    {
        List<Tile> n = new List<Tile>();

        if (t.coords.x > 0)
        {
            n.Add(tiles[t.coords.x - 1, t.coords.y]);
            if (eight)
            {
                if(t.coords.y > 0)  n.Add(tiles[t.coords.x - 1, t.coords.y - 1]);
                if (t.coords.y < size.y-1) n.Add(tiles[t.coords.x - 1, t.coords.y+1]);
            }
        }
        if (t.coords.x <size.x-1)
        {
            n.Add(tiles[t.coords.x + 1, t.coords.y]);
            if (eight)
            {
                if (t.coords.y > 0) n.Add(tiles[t.coords.x + 1, t.coords.y -1]);
                if (t.coords.y < size.y - 1) n.Add(tiles[t.coords.x + 1, t.coords.y+1]);
            }
        }

        if (t.coords.y > 0)
        {
            n.Add(tiles[t.coords.x, t.coords.y - 1]);
        }
        if (t.coords.y < size.y -1)
        {
            n.Add(tiles[t.coords.x, t.coords.y+1]);
        }

        return n;
    }
    /// <summary>
    /// Walks the grid line from p1 to p2. An error term gains the slope at each column and, while
    /// it is above 0.5, steps y and records that cell at the current column. From (0,0) to (4,2), m
    /// is 0.5, giving (0,0), (1,0), (1,1), (2,1), (3,1), (3,2), (4,2), where each cell shares an
    /// edge with the one before.
    /// </summary>
    public static List<Vector2Int> GetPointsOnLine(Vector2Int p1, Vector2Int p2)
    {
        List<Vector2Int> list = new List<Vector2Int>();

        // Calculate the difference between the two points
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;

        // If the line is not vertical
        if(dx != 0)
        {
            // m is the absolute slope; the direction comes from xDir and yDir.
            float m = Mathf.Abs(dy / dx);
            int x = p1.x;
            int y = p1.y;
            int xDir = (int)Mathf.Sign(dx);
            int yDir = (int)Mathf.Sign(dy);

            // Iterate through the x-axis from p1.x to p2.x
            int xEnd = p2.x + xDir;
            int yEnd = p2.y + yDir;

            float error= 0;

            while (x != xEnd)
            {
                // Add the point at the current (x, y) to the list
                list.Add(new Vector2Int(x, y));

                // Update the error
                error += m;

                while (error > 0.5f && y != yEnd)
                {
                    error -= 1;
                    y += yDir;

                    if (y != yEnd)
                    {
                        // Add the point at the current (x, y) to the list
                        list.Add(new Vector2Int(x, y));
                    }
                }
                x += xDir;
            }
        }
        else
        {
            // Vertical case; equal points give yDir 0 with yEnd equal to y, so the list is empty.
            int y = p1.y;
            int yDir = (int)Mathf.Sign(dy);
            int yEnd = p2.y + yDir;
            while (y != yEnd)
            {
                list.Add(new Vector2Int(p2.x, y));

                y += yDir;
            }
        }
        return list;
    }
    /// <summary>
    /// Static entry point that forwards to the instance set in Start.
    /// </summary>
    public static List<Tile> Path(Tile start, Tile goal)
    {
        return instance.GetPath(start, goal);
    }
    /// <summary>
    /// A* search over four-way neighbours, with a step cost of 1 and straight-line distance to the
    /// goal as the estimate. Only walkable neighbours are entered, so the start tile is never
    /// checked and an unwalkable goal is reached only when it is the start. Returns the tiles from
    /// start to goal inclusive, or null once the open list is empty.
    /// </summary>
    public List<Tile> GetPath(Tile start, Tile goal)
    {
        List<Tile> Open = new List<Tile>();
        Open.Add(start);
        Dictionary<Tile, Tile> cameFrom = new Dictionary<Tile, Tile>();

        Dictionary<Tile, int> steps = new Dictionary<Tile, int>();
        steps.Add(start, 0);

        Dictionary<Tile, float> fScore = new Dictionary<Tile, float>();
        fScore.Add(start, Vector2Int.Distance(start.coords, goal.coords));

        while (Open.Count != 0)
        {
            // Calculate cheapest f-score
            float cheapestF = 0;
            Tile current = null;
            // Linear scan for the lowest f; ties keep the earlier tile in Open. Every open tile
            // was given an fScore when it was added.
            foreach (Tile e in Open)
            {
                float f;
                fScore.TryGetValue(e, out f);

                if (current == null || cheapestF > f)
                {
                    cheapestF = f;
                    current = e;
                }
            }

            // If current is end, return path
            if (current == goal)
            {
                List<Tile> path = new List<Tile>();

                // Follows cameFrom back to the start, which has no entry, inserting at the front
                // so the list begins with the start.
                while (current != null)
                {
                    path.Insert(0, current);
                    if (!cameFrom.ContainsKey(current)) current = null;
                    else current = cameFrom[current];
                }

                return path;
            }
            Open.Remove(current);

            // Go through neighbors of current
            List<Tile> Neighbors = GetNeighbors(current);
            for (int i = 0; i < Neighbors.Count; i++)
            {
                if (Neighbors[i].walkable)
                {
                    int stepsToCompare;
                    steps.TryGetValue(current, out stepsToCompare);
                    stepsToCompare++;

                    int currentSteps;
                    if (!steps.TryGetValue(Neighbors[i], out currentSteps))
                    {
                        currentSteps = int.MaxValue;
                    }

                    // A neighbour is updated only for a strictly smaller step count; tiles not
                    // seen yet count as int.MaxValue.
                    if (stepsToCompare < currentSteps)
                    {
                        cameFrom[Neighbors[i]] = current;
                        steps[Neighbors[i]] = stepsToCompare;
                        fScore[Neighbors[i]] = stepsToCompare + Vector2Int.Distance(Neighbors[i].coords, goal.coords);
                        if (!Open.Contains(Neighbors[i]))
                        {
                            Open.Add(Neighbors[i]);
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Breadth-first fill in layers from (x, y) over the u, d, l and r links, following only
    /// walkable neighbours; the start is added without a walkability check. The three Contains
    /// checks keep each coordinate only once. Offsets match the links from Start: u is y + 1, d is
    /// y - 1, l is x - 1, r is x + 1.
    /// </summary>
    private List<Vector2Int> GetIsland(int x, int y, bool[,] check)
    {
        List<Vector2Int> island = new List<Vector2Int>();
        List<Vector2Int> toCheck = new List<Vector2Int>();
        toCheck.Add(new Vector2Int(x, y));

        while (toCheck.Count > 0){
            List<Vector2Int> toCheckNext = new List<Vector2Int>();
            foreach (var item in toCheck)
            {
                island.Add(item);
                if (tiles[item.x, item.y].u != null && tiles[item.x, item.y].u.walkable)
                {
                    Vector2Int coords = new Vector2Int(item.x, item.y + 1);
                    if(!island.Contains(coords) && !toCheckNext.Contains(coords) && !toCheck.Contains(coords))
                    {
                        toCheckNext.Add(coords);
                    }
                }
                if (tiles[item.x, item.y].d != null && tiles[item.x, item.y].d.walkable)
                {
                    Vector2Int coords = new Vector2Int(item.x, item.y - 1);
                    if (!island.Contains(coords) && !toCheckNext.Contains(coords) && !toCheck.Contains(coords))
                    {
                        toCheckNext.Add(coords);
                    }
                }
                if (tiles[item.x, item.y].l != null && tiles[item.x, item.y].l.walkable)
                {
                    Vector2Int coords = new Vector2Int(item.x-1, item.y);
                    if (!island.Contains(coords) && !toCheckNext.Contains(coords) && !toCheck.Contains(coords))
                    {
                        toCheckNext.Add(coords);
                    }
                }
                if (tiles[item.x, item.y].r != null && tiles[item.x, item.y].r.walkable)
                {
                    Vector2Int coords = new Vector2Int(item.x+1, item.y);
                    if (!island.Contains(coords) && !toCheckNext.Contains(coords) && !toCheck.Contains(coords))
                    {
                        toCheckNext.Add(coords);
                    }
                }
            }
            // The next layer replaces the current one; the fill stops when a layer adds nothing
            // new.
            toCheck = toCheckNext;
        }

            

        return island;
    }
}
