// Stands in for the A* Pathfinding Project (3.x layout): the AstarPath component (global namespace) that holds the
// scene's grid graph, and the graph types of namespace Pathfinding (AstarData, GridGraph, GraphNode, Int3).
// The grid lies in the XY plane: width x depth square cells of nodeSize world units from origin (its lower-left
// corner). A cell is blocked where an enabled collider on a layer of obstacleMask overlaps it. Nodes are kept and
// visited row by row from the top row down, left to right; a node's position is its cell centre in thousandths
// of world units. The defaults are the game's 640 x 360 board of 8-unit cells; a scene or test sets the fields,
// then Scan(). AstarPath becomes AstarPath.active and scans when it awakes.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	public AstarData astarData = new AstarData();

	private void Awake()
	{
		active = this;
		Scan();
	}

	private void OnDestroy()
	{
		if (active == this)
		{
			active = null;
		}
	}

	public void Scan()
	{
		astarData.gridGraph.Scan();
	}
}

namespace Pathfinding
{
	public delegate bool GraphNodeDelegateCancelable(GraphNode node);

	public class AstarData
	{
		public GridGraph gridGraph = new GridGraph();
	}

	public struct Int3
	{
		public int x;
		public int y;
		public int z;

		public Int3(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class GraphNode
	{
		public Int3 position;
		internal int col;
		internal int row;
		internal bool walkable;

		public bool Walkable
		{
			get { return walkable; }
			set { walkable = value; }
		}
	}

	public class GridGraph
	{
		public int width = 80;
		public int depth = 45;
		public float nodeSize = 8f;
		public Vector3 origin = Vector3.zero;
		public int obstacleMask;

		internal GraphNode[] nodes = new GraphNode[0];

		public void GetNodes(GraphNodeDelegateCancelable del)
		{
			foreach (var node in nodes)
			{
				if (!del(node))
				{
					return;
				}
			}
		}

		public void Scan()
		{
			var obstacles = new List<Bounds>();
			foreach (var collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider.enabled && (obstacleMask & (1 << collider.gameObject.layer)) != 0)
				{
					obstacles.Add(collider.bounds);
				}
			}
			nodes = new GraphNode[width * depth];
			for (var row = 0; row < depth; row++)
			{
				for (var col = 0; col < width; col++)
				{
					var minX = origin.x + col * nodeSize;
					var minY = origin.y + (depth - 1 - row) * nodeSize;
					var node = new GraphNode { col = col, row = row, walkable = true };
					node.position = new Int3(Mathf.RoundToInt((minX + nodeSize / 2) * 1000), Mathf.RoundToInt((minY + nodeSize / 2) * 1000), Mathf.RoundToInt(origin.z * 1000));
					foreach (var b in obstacles)
					{
						if (b.min.x < minX + nodeSize && b.max.x > minX && b.min.y < minY + nodeSize && b.max.y > minY)
						{
							node.walkable = false;
						}
					}
					nodes[row * width + col] = node;
				}
			}
		}

		internal GraphNode GetNode(int col, int row)
		{
			return col < 0 || row < 0 || col >= width || row >= depth || nodes.Length != width * depth ? null : nodes[row * width + col];
		}

		// The node of the cell holding the point, or the nearest walkable one when that cell is blocked.
		internal GraphNode GetNearestWalkable(Vector3 point)
		{
			var col = Mathf.FloorToInt((point.x - origin.x) / nodeSize);
			var row = depth - 1 - Mathf.FloorToInt((point.y - origin.y) / nodeSize);
			var cell = GetNode(Mathf.Clamp(col, 0, width - 1), Mathf.Clamp(row, 0, depth - 1));
			if (cell == null || cell.walkable)
			{
				return cell;
			}
			GraphNode nearest = null;
			var best = float.MaxValue;
			foreach (var node in nodes)
			{
				var dx = node.col - cell.col;
				var dy = node.row - cell.row;
				if (node.walkable && dx * dx + dy * dy < best)
				{
					best = dx * dx + dy * dy;
					nearest = node;
				}
			}
			return nearest;
		}
	}
}
