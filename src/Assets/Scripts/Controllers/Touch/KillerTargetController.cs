/*
 * Places the player's touch destination marker and, on a restart tap, snaps it to the A* grid
 * graph and starts the player's behaviour. Screen positions map to a grid of 8-unit cells, 80
 * columns by 45 rows, and each cell's id is 1 + column + 80 * row. Nodes are looked up by that id
 * in a cached list, which is reloaded when it is empty or when AstarRebuilded is set. An
 * unwalkable cell is replaced by the closest walkable node in square rings that grow around it.
 * The constructor publishes the instance used by the static SetPoint and ResetPoint.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Char;
using Pathfinding;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Controllers.Touch 
{
    public class KillerTargetController
    {
        private const int C_MAX = 79;
        private const int R_MAX = 44;
        private const int MAX_RANK = 9;

        internal readonly KillerTarget KillerTarget;
        internal readonly CharLogic Player;
        public enum KillerBehAct
        {
            Restart,
            Stop,
            NoAct
        }

        public KillerTargetController()
        {
            Player= NpcController.GetPlayerLogic();
            KillerTarget = new KillerTarget();
            // This runs before _astarNodes exists and before Instance is set; with NoAct, neither
            // FixPosition nor SetPoint is reached, so neither is needed yet.
            MovePoint(TouchKiller.KillerPosition(), KillerTargetController.KillerBehAct.NoAct);
            _astarNodes = new List<GraphNode>();
            Instance = this;
        }

        public static bool AstarRebuilded = false;
        public static KillerTargetController Instance { get; private set; }

        /// <summary>
        /// Clears AstarRebuilded and refills the cache in the graph's own enumeration order, which
        /// the id lookup in FixPosition relies on.
        /// </summary>
        private void GetAstarNodesList()
        {
            AstarRebuilded = false;
            _astarNodes = new List<GraphNode>();
            AstarPath.active.astarData.gridGraph.GetNodes(GetNodes);
        }

        private List<GraphNode> _astarNodes;

        /// <summary>
        /// Returning true lets the graph go on to the next node.
        /// </summary>
        private bool GetNodes(GraphNode node)
        {
            _astarNodes.Add(node);
            return true;
        }

        public void MovePoint(Vector2 position,KillerBehAct act=KillerBehAct.NoAct)
        {
            
            // Positions within one unit of the edge of the 640 by 360 area are ignored, and the
            // marker stays where it was.
            if (position.y<=1||position.y>=359 || position.x<=1||position.x>=639)
            {
                
                return;
            }
            // Skipped on the constructor's call, before any tap.
            if (_isNotFirstTouch)
            {
                Player.Npc.SetHighLight(false);
            }
            
            KillerTarget.Hide();
            if (act == KillerBehAct.Stop || act == KillerBehAct.Restart)
			{
				Player.Npc.BaseAiComp.StopAllChains(true);
			}
            // Only a restart snaps the point to the grid; Stop and NoAct move the hidden marker to
            // the raw position.
            KillerTarget.Move(act==KillerBehAct.Restart?FixPosition(position):position);
            if (act == KillerBehAct.Restart)
            {
                KillerTarget.Show();
                Player.LaunchStartBeh();
            }
            _isNotFirstTouch = true;
        }
        
        private bool _isNotFirstTouch;
        /// <summary>
        /// Returns the corrected world position, snapped to a grid node except on level 7, and in
        /// touch mode plays Set on the snapped point. Example: (100, 200) gives column (100 - 4) /
        /// 8 = 12, row 44 - (200 - 4) / 8 = 20 and id 1 + 12 + 80 * 20 = 1613.
        /// </summary>
        public Vector2 FixPosition(Vector2 position)
        {

            // Level 7 uses its own correction and skips grid snapping.
            if (GameController.Instance.currentLevelNum == 7)
            {

                position = TouchCamerasValue.CorrectLvlBusClick(position);

            }
            else
            {
                position = TouchCameraController.NoZoom ? position : TouchCamerasValue.CorrectPosition(position);
            }

            if (GameController.Instance.currentLevelNum == 7)
            {
                return position;
            }
            
            // Clamping keeps the column in 0 to 79 and the row in 0 to 44, with row 0 at the
            // highest y.
            int col = (int) Mathf.Clamp(position.x, 4, 636);
            int row = (int)Mathf.Clamp(position.y, 4, 356);

            col = (col - 4) / 8;
            row = R_MAX - (row - 4) / 8;
            int id = GetNodeIdByLocation(col, row);

            if (_astarNodes.Count == 0 || AstarRebuilded)
            {
                GetAstarNodesList();
            }

            // A cell beyond the cached list leaves the position unsnapped.
            if (id >= _astarNodes.Count)
            {
                return position;
            }

            position = _astarNodes[id].Walkable
                ? ConvertNodeCoord(_astarNodes[id])
                : GetPosFromNearNode(col, row, id);

            SetPoint(position);

            return position;
        }

        private static int GenerateNodeId(GraphNode node)
        {
            // Node positions hold world coordinates times 1000; dividing recovers whole units,
            // which then go through the same cell formula as in FixPosition.
            int col = node.position.x / 1000;
            int row = node.position.y / 1000;
            col = (col - 4) / 8;
            row = R_MAX - (row - 4) / 8;
            return GetNodeIdByLocation(col, row);
        }

        private static void GetNodeCR(GraphNode node, out int col, out int row)
        {
            col = node.position.x / 1000;
            row = node.position.y / 1000;
            col = (col - 4) / 8;
            row = R_MAX - (row - 4) / 8;
        }

        void InstantiateTestNode(Vector3 targetPos)
        {
            GameObject obj = Object.Instantiate(Resources.Load("TestNODE")) as GameObject;
            obj.transform.position = targetPos;
        }

        /// <summary>
        /// Searches rings 1 to MAX_RANK around the cell, stops at the first ring that has a
        /// walkable node, and returns the node closest to the unwalkable node's position. If
        /// nothing is found within nine rings, the unwalkable node's own position is used. An id of
        /// 0 means nothing was found, and no real cell has that id because ids start at 1.
        /// </summary>
        private Vector2 GetPosFromNearNode(int col, int row, int id)
        {
            var fixedId = 0;
            
            var list = GetNearestNodes(col, row, 1).Where(node => node.Walkable).ToList();

            fixedId = GetNearestNodeId(list, ConvertNodeCoord(_astarNodes[id]));

            if (fixedId == 0)
            {
                for (var r = 2; r <= MAX_RANK; r++)
                {
                    if (fixedId == 0)
                    {
                        list = GetNearestNodes(col, row, r).Where(node => node.Walkable).ToList();
                        fixedId = GetNearestNodeId(list, ConvertNodeCoord(_astarNodes[id]));
                    }
                    else 
                        break;
                }
            }

            // The chosen node is found again in the ring list by regenerating its id.
            return ConvertNodeCoord(fixedId == 0
                ? _astarNodes[id]
                : list.First(e => GenerateNodeId(e) == fixedId));
        }

        /// <summary>
        /// Returns the id of the node nearest to position, taking the first one on ties, or 0 for
        /// an empty list.
        /// </summary>
        private static int GetNearestNodeId(List<GraphNode> nodes, Vector2 position)
        {
            if (nodes.Count == 0)
            {
                return 0;
            }

            var minDistance = float.MaxValue;
            var nearestNodeId = 0;
            foreach (var node in nodes)
            {
                var distance = Vector2.Distance(ConvertNodeCoord(node), position);
                if (distance < minDistance)
                {
                    nearestNodeId = GenerateNodeId(node);
                    minDistance = distance;
                }
            }

            return nearestNodeId;
        }

        /// <summary>
        /// Collects the square ring at Chebyshev distance rank from (c, r): first the full top and
        /// bottom rows, then the side columns without their corners, so rank 1 in the interior
        /// gives 3 + 3 + 1 + 1 = 8 nodes. Only columns 1 to 78 and rows 1 to 43 are taken.
        /// </summary>
        private List<GraphNode> GetNearestNodes(int c, int r, int rank)
        {
            var nodes = new List<GraphNode> ();

            if (rank == 0)
            {
                nodes.Add(_astarNodes[GetNodeIdByLocation(c, r)]);
            }
            else
            {
                for (var i = c - rank; i <= c + rank; i++)
                {
                    if (i > 0 && i < C_MAX)
                    {
                        if (r + rank < R_MAX)
                        {
                            nodes.Add(_astarNodes[GetNodeIdByLocation(i, r + rank)]);
                        }

                        if (r - rank > 0)
                        {
                            nodes.Add(_astarNodes[GetNodeIdByLocation(i, r - rank)]);
                        }
                    }
                }

                for (var i = r - rank + 1; i <= r + rank - 1; i++)
                {
                    if (i > 0 && i < R_MAX)
                    {
                        if (c + rank < C_MAX)
                        {
                            nodes.Add(_astarNodes[GetNodeIdByLocation(c + rank, i)]);
                        }

                        if (c - rank > 0)
                        {
                            nodes.Add(_astarNodes[GetNodeIdByLocation(c - rank, i)]);
                        }
                    }
                }
            }

            return nodes;
        }
        
        private static int GetNodeIdByLocation(int c, int r)
        {
            return 1 + c + 80 * r;
        }

        /// <summary>
        /// Integer division truncates to whole world units.
        /// </summary>
        private static Vector2 ConvertNodeCoord(GraphNode node)
        {
            return new Vector2(node.position.x / 1000, node.position.y / 1000);
        }

	    /// <summary>
	    /// Reads Instance, so the controller must already have been constructed.
	    /// </summary>
	    public static void SetPoint(Vector2 position)
	    {
		    if (TouchController.ControllType == TouchController.TouchControllerType.Touch)
		    {
			    Instance.KillerTarget.Set(position);
		    }
	    }
	    public static void ResetPoint()
	    {
		    // ResetPoint moves the marker to the player without snapping; there is no marker outside touch mode.
		    if(Instance == null || Instance.Player==null)
			    return;

		    if (TouchController.ControllType == TouchController.TouchControllerType.Touch)
		    {
			    Instance.MovePoint(Instance.Player.transform.position.ToVector2());
		    }
	    }
        public void Hide()
        {
            KillerTarget.Hide();
        }
    }

}
