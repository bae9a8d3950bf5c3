/*
 * Holds grid points plus edges stored as index pairs into the points list, and joins two such sets
 * along a chosen pair of points, which Distance can find as the closest pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class IslandConnections {
  public List<Vector2Int> points = new List<Vector2Int>();
  public List<Vector2Int> connections = new List<Vector2Int>();

  /// <summary>
  /// Other's points are appended after the existing ones, so its edge indices shift by the old
  /// count: with three points here, other's edge (0,1) becomes (3,4). The new edge then links point
  /// a here to point b of other.
  /// </summary>
  public void Merge(IslandConnections other, int a, int b) {
    int size = points.Count;

    foreach (Vector2Int point in other.points) {
      points.Add(point);
    }

    foreach (Vector2Int connection in other.connections) {
      connections.Add(connection + new Vector2Int(size, size));
    }

    connections.Add(new Vector2Int(a, b + size));
  }

  /// <summary>
  /// Checks every pair of points. If either list is empty it returns infinity with both indices
  /// left at 0.
  /// </summary>
  public float Distance(IslandConnections other, out int a, out int b) {
    float closest = float.PositiveInfinity;
    a = 0;
    b = 0;

    for (int i = 0; i < points.Count; i++) {
      for (int j = 0; j < other.points.Count; j++) {
        float current = Vector2Int.Distance(points[i], other.points[j]);

        if (closest > current) {
          a = i;
          b = j;
          closest = current;
        }
      }
    }

    return closest;
  }

}
