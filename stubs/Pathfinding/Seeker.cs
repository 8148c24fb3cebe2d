// Stands in for the A* Pathfinding Project's Seeker component (global namespace, 3.x layout) and its Path and
// OnPathDelegate (namespace Pathfinding). StartPath computes the shortest path over AstarPath.active's grid at once
// (8 neighbours, a diagonal step only where both side cells are walkable) from the start point's node to the end
// point's node (the nearest walkable node when that cell is blocked), and calls the callback before returning.
// vectorPath holds the start point, the centres of the nodes between, and the end point (or the end node's centre
// when the end point's cell is blocked); error is set, with an empty vectorPath, when there is no graph or no way.
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
	{
		var path = new Path();
		var graph = AstarPath.active == null ? null : AstarPath.active.astarData.gridGraph;
		var from = graph == null ? null : graph.GetNearestWalkable(start);
		var to = graph == null ? null : graph.GetNearestWalkable(end);
		var nodes = from == null || to == null ? null : Search(graph, from, to);
		if (nodes == null)
		{
			path.error = true;
		}
		else
		{
			foreach (var node in nodes)
			{
				path.vectorPath.Add(new Vector3(node.position.x / 1000f, node.position.y / 1000f, node.position.z / 1000f));
			}
			path.vectorPath[0] = start;
			if (Contains(graph, to, end))
			{
				path.vectorPath[path.vectorPath.Count - 1] = end;
			}
		}
		if (callback != null)
		{
			callback(path);
		}
		return path;
	}

	private static bool Contains(GridGraph graph, GraphNode node, Vector3 point)
	{
		var half = graph.nodeSize / 2;
		return Mathf.Abs(point.x - node.position.x / 1000f) <= half && Mathf.Abs(point.y - node.position.y / 1000f) <= half;
	}

	private static List<GraphNode> Search(GridGraph graph, GraphNode from, GraphNode to)
	{
		var cost = new Dictionary<GraphNode, float> { { from, 0f } };
		var cameFrom = new Dictionary<GraphNode, GraphNode>();
		var closed = new HashSet<GraphNode>();
		var open = new PriorityQueue<GraphNode, float>();
		open.Enqueue(from, Estimate(from, to));
		while (open.TryDequeue(out var current, out _))
		{
			if (current == to)
			{
				var result = new List<GraphNode> { to };
				while (cameFrom.TryGetValue(result[0], out var previous))
				{
					result.Insert(0, previous);
				}
				return result;
			}
			if (!closed.Add(current))
			{
				continue;
			}
			for (var dx = -1; dx <= 1; dx++)
			{
				for (var dy = -1; dy <= 1; dy++)
				{
					var next = graph.GetNode(current.col + dx, current.row + dy);
					if (next == null || !next.Walkable || closed.Contains(next)
						|| (dx != 0 && dy != 0 && !(graph.GetNode(current.col + dx, current.row).Walkable && graph.GetNode(current.col, current.row + dy).Walkable)))
					{
						continue;
					}
					var nextCost = cost[current] + (dx != 0 && dy != 0 ? 1.41421356f : 1f);
					if (!cost.TryGetValue(next, out var known) || nextCost < known)
					{
						cost[next] = nextCost;
						cameFrom[next] = current;
						open.Enqueue(next, nextCost + Estimate(next, to));
					}
				}
			}
		}
		return null;
	}

	// Octile distance in cells: never more than the true cost, so the first path reaching the goal is the shortest.
	private static float Estimate(GraphNode a, GraphNode b)
	{
		var dx = Math.Abs(a.col - b.col);
		var dy = Math.Abs(a.row - b.row);
		return Math.Max(dx, dy) + 0.41421356f * Math.Min(dx, dy);
	}
}

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;
	}
}
