// Small working replacement for the Gamelogic Grids plug-in: flat hex points, grids and their shapes, maps, path finding and helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic.Grids
{
    public struct FlatHexPoint : IEquatable<FlatHexPoint>
    {
        public static readonly FlatHexPoint NorthEast = new FlatHexPoint(1, 0);
        public static readonly FlatHexPoint North = new FlatHexPoint(0, 1);
        public static readonly FlatHexPoint NorthWest = new FlatHexPoint(-1, 1);
        public static readonly FlatHexPoint SouthWest = new FlatHexPoint(-1, 0);
        public static readonly FlatHexPoint South = new FlatHexPoint(0, -1);
        public static readonly FlatHexPoint SouthEast = new FlatHexPoint(1, -1);
        internal static readonly FlatHexPoint[] Directions = { NorthEast, North, NorthWest, SouthWest, South, SouthEast };

        public readonly int X, Y;

        public FlatHexPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static FlatHexPoint operator +(FlatHexPoint a, FlatHexPoint b)
        {
            return new FlatHexPoint(a.X + b.X, a.Y + b.Y);
        }

        public int DistanceFrom(FlatHexPoint other)
        {
            int dX = X - other.X;
            int dY = Y - other.Y;
            return Math.Max(Math.Max(Math.Abs(dX), Math.Abs(dY)), Math.Abs(dX + dY));
        }

        public bool Equals(FlatHexPoint other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object other)
        {
            return other is FlatHexPoint && Equals((FlatHexPoint)other);
        }

        public override int GetHashCode()
        {
            return X * 397 ^ Y;
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }

    public interface IGrid<TCell, TPoint> : IEnumerable<TPoint>
    {
        TCell this[TPoint point] { get; set; }
        bool Contains(TPoint point);
        IEnumerable<TPoint> GetNeighbors(TPoint point);
    }

    public class FlatHexGrid<TCell> : IGrid<TCell, FlatHexPoint>
    {
        readonly Dictionary<FlatHexPoint, TCell> cells = new Dictionary<FlatHexPoint, TCell>();
        readonly List<FlatHexPoint> points;

        internal FlatHexGrid(IEnumerable<FlatHexPoint> shape)
        {
            points = shape.OrderBy(point => point.Y).ThenBy(point => point.X).ToList();
            foreach (FlatHexPoint point in points)
            {
                cells[point] = default(TCell);
            }
        }

        public static FlatHexShapeInfo<TCell> BeginShape()
        {
            return new FlatHexShapeInfo<TCell>();
        }

        public TCell this[FlatHexPoint point]
        {
            get { return cells[point]; }
            set { cells[point] = value; }
        }

        public bool Contains(FlatHexPoint point)
        {
            return cells.ContainsKey(point);
        }

        public IEnumerable<FlatHexPoint> GetNeighbors(FlatHexPoint point)
        {
            return FlatHexPoint.Directions.Select(direction => point + direction).Where(Contains).ToList();
        }

        public IEnumerator<FlatHexPoint> GetEnumerator()
        {
            return points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class FlatHexShapeInfo<TCell>
    {
        HashSet<FlatHexPoint> shape = new HashSet<FlatHexPoint>();

        public FlatHexShapeInfo<TCell> Diamond(int side)
        {
            for (int y = 0; y < side; y++)
            {
                for (int x = 0; x + y < side; x++)
                {
                    shape.Add(new FlatHexPoint(x, y));
                }
            }
            for (int y = 0; y < side - 1; y++)
            {
                for (int x = -y; x <= 0; x++)
                {
                    shape.Add(new FlatHexPoint(x - 1, y + 1));
                }
            }
            return this;
        }

        public FlatHexShapeInfo<TCell> Translate(int x, int y)
        {
            shape = new HashSet<FlatHexPoint>(shape.Select(point => point + new FlatHexPoint(x, y)));
            return this;
        }

        /// <summary>
        /// Union does nothing in this stub, and every shape call adds to one shared point set. In
        /// the plug-in, Union combines the shape built before it with the one built after it.
        /// </summary>
        public FlatHexShapeInfo<TCell> Union()
        {
            return this;
        }

        public FlatHexGrid<TCell> EndShape()
        {
            return new FlatHexGrid<TCell>(shape);
        }
    }

    public interface IMap3D<TPoint>
    {
        Vector3 this[TPoint point] { get; }
    }

    public class FlatHexMap : IMap3D<FlatHexPoint>
    {
        readonly Vector2 cellDimensions;

        public FlatHexMap(Vector2 cellDimensions)
        {
            this.cellDimensions = cellDimensions;
        }

        public FlatHexMap AnchorCellCenter()
        {
            return this;
        }

        public IMap3D<FlatHexPoint> To3DXY()
        {
            return this;
        }

        public Vector3 this[FlatHexPoint point]
        {
            get { return new Vector3(0.75f * cellDimensions.x * point.X, cellDimensions.y * (point.Y + point.X / 2f), 0); }
        }
    }

    /// <summary>
    /// Only the dimensions are kept in this stub. The plug-in's SpriteCell also handles its sprite,
    /// colour and frame.
    /// </summary>
    public class SpriteCell : MonoBehaviour
    {
        public Vector2 Dimensions;
    }

    /// <summary>
    /// This behaviour is empty in this stub. The plug-in's GridBehaviour gives access to the grid
    /// and map that its grid builder creates.
    /// </summary>
    public class GridBehaviour<TPoint> : MonoBehaviour
    {
    }

    public static class Algorithms
    {
        public static IEnumerable<TPoint> AStar<TCell, TPoint>(
            IGrid<TCell, TPoint> grid,
            TPoint start,
            TPoint goal,
            Func<TPoint, TPoint, float> heuristicCostEstimate,
            Func<TCell, bool> isAccessible,
            Func<TPoint, TPoint, float> neighborToNeighborCost)
        {
            EqualityComparer<TPoint> same = EqualityComparer<TPoint>.Default;
            List<TPoint> open = new List<TPoint> { start };
            HashSet<TPoint> closed = new HashSet<TPoint>();
            Dictionary<TPoint, TPoint> cameFrom = new Dictionary<TPoint, TPoint>();
            Dictionary<TPoint, float> costFromStart = new Dictionary<TPoint, float> { { start, 0 } };
            while (open.Count > 0)
            {
                TPoint current = open.OrderBy(point => costFromStart[point] + heuristicCostEstimate(point, goal)).First();
                if (same.Equals(current, goal))
                {
                    List<TPoint> path = new List<TPoint> { current };
                    while (cameFrom.ContainsKey(current))
                    {
                        current = cameFrom[current];
                        path.Insert(0, current);
                    }
                    return path;
                }
                open.Remove(current);
                closed.Add(current);
                foreach (TPoint next in grid.GetNeighbors(current))
                {
                    if (closed.Contains(next) || !isAccessible(grid[next]))
                    {
                        continue;
                    }
                    float cost = costFromStart[current] + neighborToNeighborCost(current, next);
                    if (!costFromStart.ContainsKey(next) || cost < costFromStart[next])
                    {
                        costFromStart[next] = cost;
                        cameFrom[next] = current;
                        if (!open.Contains(next))
                        {
                            open.Add(next);
                        }
                    }
                }
            }
            return null;
        }
    }

    public static class GridExtensions
    {
        public static IEnumerable<TPoint> AStar<TCell, TPoint>(
            this IGrid<TCell, TPoint> grid,
            TPoint start,
            TPoint goal,
            Func<TPoint, TPoint, float> heuristicCostEstimate,
            Func<TCell, bool> isAccessible,
            Func<TPoint, TPoint, float> neighborToNeighborCost)
        {
            return Algorithms.AStar(grid, start, goal, heuristicCostEstimate, isAccessible, neighborToNeighborCost);
        }

        public static IEnumerable<TPoint> GetPointsInRange<TCell, TPoint>(
            this IGrid<TCell, TPoint> grid,
            TPoint start,
            Func<TCell, bool> isAccessible,
            Func<TPoint, TPoint, float> getCellMoveCost,
            float moveRange)
        {
            Dictionary<TPoint, float> costs = new Dictionary<TPoint, float> { { start, 0 } };
            List<TPoint> open = new List<TPoint> { start };
            List<TPoint> inRange = new List<TPoint>();
            while (open.Count > 0)
            {
                TPoint current = open.OrderBy(point => costs[point]).First();
                open.Remove(current);
                inRange.Add(current);
                foreach (TPoint next in grid.GetNeighbors(current))
                {
                    float cost = costs[current] + getCellMoveCost(current, next);
                    if (cost <= moveRange && isAccessible(grid[next]) && (!costs.ContainsKey(next) || cost < costs[next]))
                    {
                        costs[next] = cost;
                        if (!open.Contains(next) && !inRange.Contains(next))
                        {
                            open.Add(next);
                        }
                    }
                }
            }
            return inRange;
        }

        public static List<TPoint> ToPointList<TPoint>(this IEnumerable<TPoint> points)
        {
            return new List<TPoint>(points);
        }

        public static IEnumerable<T> ButLast<T>(this IEnumerable<T> source)
        {
            List<T> list = source.ToList();
            return list.Take(list.Count - 1);
        }

        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swapped = list[i];
                list[i] = list[j];
                list[j] = swapped;
            }
        }

        public static T RandomItem<T>(this IList<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static Vector2 HadamardMul(this Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        public static IEnumerable<Transform> GetChildren(this Transform transform)
        {
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i));
            }
            return children;
        }
    }
}
