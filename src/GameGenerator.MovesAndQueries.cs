/*
 * Handles NPC movement decisions and grid queries about players, enemies and cells on a flat hex
 * grid. Each Move method tries an A* path toward a target cell. If that fails it tries a shuffled
 * list of adjacent cells. If nothing is reachable it sets the character's canAction flag instead
 * of giving it a path. Range queries refresh shared point lists (PointsInRange,
 * PointsInWarlockRange and others) before reading them, so later reads of those lists see the last
 * character queried. Most queries are about Player1 only, and enemies count only once their
 * hasSpawn flag is set.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Gamelogic;
using Gamelogic.Grids;
using System.Linq;
using TMPro;
using System;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    /// <summary>
    /// Chooses the Hunter's next move. It calls SetMoveCharacter with an A* path from the NPC's
    /// current cell, using hex distance as the heuristic, a step cost of 1 and IsCellAccessible as
    /// the passability test. The goal is the nearest ranged point around a player, or a random
    /// adjacent cell when that fails.
    /// </summary>
    private void MoveNPCHunter(GameObject thisNPC)
    {
        bool hasPathAvailabel = false;

        //If all players are dead, NPC will stop moving toward them and will start to move randomly.
        if (PlayerRangedListPoint.Count != 0)
        {
            // The target is a cell from which the player can be attacked at range, not the
            // player's own cell.
            FlatHexPoint playerPoint = GetPlayerNearestRangedPoint(thisNPC);
            // An occupied or unwalkable goal cell is rejected before searching, because A* filters
            // cells with the same predicate.
            if (IsCellAccessible(grid[playerPoint]))
            {
                // A null result means no route exists. The search is then repeated to obtain the
                // path that is handed to the character.
                if (Algorithms.AStar<SpriteCell, FlatHexPoint>(grid, thisNPC.GetComponent<Character>().currentPositionCell, playerPoint, (p, q) => p.DistanceFrom(q), IsCellAccessible, (p, q) => 1) != null)
                {
                    IEnumerable<FlatHexPoint> path = Algorithms.AStar<SpriteCell, FlatHexPoint>(
                      grid,
                      thisNPC.GetComponent<Character>().currentPositionCell,
                      playerPoint,
                      (p, q) => p.DistanceFrom(q),
                      IsCellAccessible,
                      (p, q) => 1);

                    thisNPC.GetComponent<Character>().SetMoveCharacter(path);
                    hasPathAvailabel = true;
                }
            }
        }

        // Fallback when no player is listed or the ranged point is unreachable. It tries one step
        // to a random free neighbour.
        if (!hasPathAvailabel)
        {
            List<FlatHexPoint> neighborsPoint = new List<FlatHexPoint>();
            foreach (FlatHexPoint neighbour in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
            {
                neighborsPoint.Add(neighbour);
            }

            // Shuffling makes the fallback step random instead of always following the grid's
            // neighbour order.
            neighborsPoint.Shuffle<FlatHexPoint>();

            foreach (FlatHexPoint neighbour in neighborsPoint)
            {
                if (IsCellAccessible(grid[neighbour]))
                {
                    if (Algorithms.AStar<SpriteCell, FlatHexPoint>(grid, thisNPC.GetComponent<Character>().currentPositionCell, neighbour, (p, q) => p.DistanceFrom(q), IsCellAccessible, (p, q) => 1) != null)
                    {
                        IEnumerable<FlatHexPoint> path = Algorithms.AStar<SpriteCell, FlatHexPoint>(
                          grid,
                          thisNPC.GetComponent<Character>().currentPositionCell,
                          neighbour,
                          (p, q) => p.DistanceFrom(q),
                          IsCellAccessible,
                          (p, q) => 1);

                        thisNPC.GetComponent<Character>().SetMoveCharacter(path);
                        hasPathAvailabel = true;
                        break;
                    }
                }
                // Stops at the first neighbour that received a path, so at most one
                // SetMoveCharacter call is made per turn.
                if (hasPathAvailabel)
                {
                    break;
                }


            }
        }


        // No path was found by either route. The character gets no movement, and canAction is set
        // to true instead.
        if (!hasPathAvailabel)
        {
            thisNPC.GetComponent<Character>().canAction = true;
        }
    }



    /// <summary>
    /// Same flow as MoveNPCHunter. The only difference is the goal, which comes from
    /// GetPlayerNearestRangedWarlockPoint and so reflects the Warlock's own range.
    /// </summary>
    private void MoveNPCWarlock(GameObject thisNPC)
    {
        bool hasPathAvailabel = false;

        //If all players are dead, NPC will stop moving toward them and will start to move randomly.
        if (PlayerRangedListPoint.Count != 0)
        {
            FlatHexPoint playerPoint = GetPlayerNearestRangedWarlockPoint(thisNPC);
            if (IsCellAccessible(grid[playerPoint]))
            {
                if (Algorithms.AStar<SpriteCell, FlatHexPoint>(grid, thisNPC.GetComponent<Character>().currentPositionCell, playerPoint, (p, q) => p.DistanceFrom(q), IsCellAccessible, (p, q) => 1) != null)
                {
                    IEnumerable<FlatHexPoint> path = Algorithms.AStar<SpriteCell, FlatHexPoint>(
                      grid,
                      thisNPC.GetComponent<Character>().currentPositionCell,
                      playerPoint,
                      (p, q) => p.DistanceFrom(q),
                      IsCellAccessible,
                      (p, q) => 1);

                    thisNPC.GetComponent<Character>().SetMoveCharacter(path);
                    hasPathAvailabel = true;
                }
            }
        }

        if (!hasPathAvailabel)
        {
            List<FlatHexPoint> neighborsPoint = new List<FlatHexPoint>();
            foreach (FlatHexPoint neighbour in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
            {
                neighborsPoint.Add(neighbour);
            }

            neighborsPoint.Shuffle<FlatHexPoint>();

            foreach (FlatHexPoint neighbour in neighborsPoint)
            {
                if (IsCellAccessible(grid[neighbour]))
                {
                    if (Algorithms.AStar<SpriteCell, FlatHexPoint>(grid, thisNPC.GetComponent<Character>().currentPositionCell, neighbour, (p, q) => p.DistanceFrom(q), IsCellAccessible, (p, q) => 1) != null)
                    {
                        IEnumerable<FlatHexPoint> path = Algorithms.AStar<SpriteCell, FlatHexPoint>(
                          grid,
                          thisNPC.GetComponent<Character>().currentPositionCell,
                          neighbour,
                          (p, q) => p.DistanceFrom(q),
                          IsCellAccessible,
                          (p, q) => 1);

                        thisNPC.GetComponent<Character>().SetMoveCharacter(path);
                        hasPathAvailabel = true;
                        break;
                    }
                }
                if (hasPathAvailabel)
                {
                    break;
                }


            }
        }


        if (!hasPathAvailabel)
        {
            thisNPC.GetComponent<Character>().canAction = true;
        }
    }



    /// <summary>
    /// Moves the boss directly onto Player1's cell rather than to a ranged point. It does not check
    /// PlayerRangedListPoint. The first search uses IsCellAccessibleWithPlayerInIt so that the
    /// player's occupied cell can be the goal.
    /// </summary>
    private void MoveNPCDemonBoss1(GameObject thisNPC)
    {
        bool hasPathAvailabel = false;

        FlatHexPoint playerPoint = Player1.GetComponent<Character>().currentPositionCell;
        // With plain IsCellAccessible the player's cell would count as occupied, and no path to it
        // could be found.
        if (IsCellAccessibleWithPlayerInIt(grid[playerPoint]))
        {
            if (Algorithms.AStar<SpriteCell, FlatHexPoint>(grid, thisNPC.GetComponent<Character>().currentPositionCell, playerPoint, (p, q) => p.DistanceFrom(q), IsCellAccessibleWithPlayerInIt, (p, q) => 1) != null)
            {
                IEnumerable<FlatHexPoint> path = Algorithms.AStar<SpriteCell, FlatHexPoint>(
                  grid,
                  thisNPC.GetComponent<Character>().currentPositionCell,
                  playerPoint,
                  (p, q) => p.DistanceFrom(q),
                  IsCellAccessibleWithPlayerInIt,
                  (p, q) => 1);

                thisNPC.GetComponent<Character>().SetMoveCharacter(path);
                hasPathAvailabel = true;
            }
        }

        // The random fallback step uses plain IsCellAccessible, so here the boss never steps onto
        // an occupied cell.
        if (!hasPathAvailabel)
        {


            List<FlatHexPoint> neighborsPoint = new List<FlatHexPoint>();
            foreach (FlatHexPoint neighbour in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
            {
                neighborsPoint.Add(neighbour);
            }

            neighborsPoint.Shuffle<FlatHexPoint>();

            foreach (FlatHexPoint neighbour in neighborsPoint)
            {
                if (IsCellAccessible(grid[neighbour]))
                {
                    if (Algorithms.AStar<SpriteCell, FlatHexPoint>(grid, thisNPC.GetComponent<Character>().currentPositionCell, neighbour, (p, q) => p.DistanceFrom(q), IsCellAccessible, (p, q) => 1) != null)
                    {
                        IEnumerable<FlatHexPoint> path = Algorithms.AStar<SpriteCell, FlatHexPoint>(
                          grid,
                          thisNPC.GetComponent<Character>().currentPositionCell,
                          neighbour,
                          (p, q) => p.DistanceFrom(q),
                          IsCellAccessible,
                          (p, q) => 1);

                        thisNPC.GetComponent<Character>().SetMoveCharacter(path);
                        hasPathAvailabel = true;
                        break;
                    }
                }
                if (hasPathAvailabel)
                {
                    break;
                }


            }
        }


        if (!hasPathAvailabel)
        {
            thisNPC.GetComponent<Character>().canAction = true;
        }
    }



    /// <summary>
    /// Only Player1 is checked. The result is true exactly when its healthPoints is above zero.
    /// </summary>
    private Boolean ArePlayersAlive()
    {
        if (Player1.GetComponent<Character>().healthPoints > 0)
        {

            return true;
        }

        return false;
    }

    /// <summary>
    /// Tests adjacency to Player1's current cell. "My" here means Player1, not the caller.
    /// </summary>
    private Boolean PointIsMyNeighbour(FlatHexPoint thisPoint)
    {
        foreach (FlatHexPoint neighbour in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
        {
            if (thisPoint.Equals(neighbour))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Scans NpcList in order. An NPC standing on the point but not yet spawned (hasSpawn false) is
    /// ignored.
    /// </summary>
    public bool HasEnemyInPointAndSpawned(FlatHexPoint thisPoint)
    {
        for (int i = 0; i < NpcList.Count; i++)
        {
            if (NpcList[i].GetComponent<Character>().currentPositionCell.Equals(thisPoint)
                && NpcList[i].GetComponent<Character>().hasSpawn)
                return true;
        }

        return false;
    }

    /// <summary>
    /// True if any spawned enemy stands on one of the up to six hex neighbours of the point. The
    /// point itself is not checked.
    /// </summary>
    public bool HasEnemyInMyNeighbour(FlatHexPoint thisPoint)
    {
        foreach (FlatHexPoint neighbour in grid.GetNeighbors(thisPoint))
        {
            if (HasEnemyInPointAndSpawned(neighbour))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first spawned NPC on the point. When there is none, it returns Player1 rather
    /// than null, so callers must compare the result against Player1.
    /// </summary>
    public GameObject ReturnEnemyNPCinPoint(FlatHexPoint thisPoint)
    {

        for (int i = 0; i < NpcList.Count; i++)
        {
            if (NpcList[i].GetComponent<Character>().currentPositionCell.Equals(thisPoint)
                && NpcList[i].GetComponent<Character>().hasSpawn)
                return NpcList[i];
        }
        return Player1;
    }

    


    private Boolean ThePointHasEnemyNearby(FlatHexPoint thisPoint)
    {
        return false;
    }

    /// <summary>
    /// Reads the isEntrance flag of the WalkableNodeCell component on the point's grid cell.
    /// </summary>
    private Boolean IsEntrancePoint(FlatHexPoint thisPoint)
    {
        return (grid[thisPoint].GetComponent<WalkableNodeCell>().isEntrance);

    }

    /// <summary>
    /// In a training dungeon this always reports no enemies. Otherwise it reports true when NpcList
    /// is empty or when none of its NPCs has spawned yet.
    /// </summary>
    public Boolean NoEnemiesNPC()
    {

        if (!gameManager.IsTrainingDungeon())
        {
            if (NpcList.Count == 0)
            {
                return true;
            }


            for (int i = 0; i < NpcList.Count; i++)
            {
                if (NpcList[i].GetComponent<Character>().hasSpawn == true)
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// True when the character's current cell is one of Player1's neighbours. A character standing
    /// on Player1's own cell does not count.
    /// </summary>
    private Boolean IsPlayerNear(GameObject thisCharacter)
    {

        foreach (FlatHexPoint neighbour in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
        {
            if (neighbour.Equals(thisCharacter.GetComponent<Character>().currentPositionCell))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks whether any route links the cells of two fixed child transforms. Every cell that is
    /// not lava counts as passable, even if it is unwalkable or occupied.
    /// </summary>
    private Boolean isPossibleToGetToEnding()
    {

        FlatHexPoint startPoint = transform.GetChild(6).GetComponent<WalkableNodeCell>().myFlatHexPoint;
        FlatHexPoint endPoint = transform.GetChild(81).GetComponent<WalkableNodeCell>().myFlatHexPoint;


        if (Algorithms.AStar<SpriteCell, FlatHexPoint>(grid, startPoint, endPoint, (p, q) => p.DistanceFrom(q), IsCellNotlava, (p, q) => 1) != null)
        {
          return true;
        }

        return false;

    }


    /// <summary>
    /// Refreshes PointsInRange for this character, then checks whether Player1's cell is in it.
    /// This overwrites the list for any earlier character.
    /// </summary>
    private Boolean IsPlayerInRange(GameObject thisCharacter)
    {
        UpdatePointsInRange(thisCharacter);

        if (PointsInRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }



        return false;
    }

    /// <summary>
    /// Same pattern as IsPlayerInRange, but it uses the Warlock range list.
    /// </summary>
    private Boolean IsPlayerInRangeOfWarlock(GameObject thisCharacter)
    {
        UpdatePointsInWarlockRange(thisCharacter);

        if (PointsInWarlockRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }



        return false;
    }

    /// <summary>
    /// Refreshes PointsInDemonMasterRange. GetNeighbourPointOfPlayerInDemonMasterRange reads this
    /// list without refreshing it, so it depends on this call having been made for the right
    /// character.
    /// </summary>
    private Boolean isPlayerInRangeOfDemonMaster(GameObject thisCharacter)
    {
        UpdatePointsInDemonMasterRange(thisCharacter);

        if (PointsInDemonMasterRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }



        return false;
    }

    /// <summary>
    /// Reuses the Warlock range list as the set of spawn candidates. The result is true when at
    /// least one point is in it.
    /// </summary>
    private Boolean HasPointsToSpawn(GameObject thisCharacter)
    {
        UpdatePointsInWarlockRange(thisCharacter);

        if (PointsInWarlockRange.Count != 0)
        {
            return true;
        }



        return false;
    }

    /// <summary>
    /// Reads PointsInDemonMasterRange as left by the last refresh and collects the neighbours of
    /// Player1 that appear in it. If none do, it returns Player1's own cell.
    /// </summary>
    private FlatHexPoint GetNeighbourPointOfPlayerInDemonMasterRange()
    {
        List<FlatHexPoint> listNeighbords = new List<FlatHexPoint>();

        foreach (FlatHexPoint neighbour in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
        {
            if (PointsInDemonMasterRange.Contains(neighbour))
            {
                listNeighbords.Add(neighbour);
            }
        }

        if (listNeighbords.Count == 0)
        {
            return Player1.GetComponent<Character>().currentPositionCell;
        }

        return listNeighbords.RandomItem<FlatHexPoint>();
    }

    /// <summary>
    /// Refreshes the Warlock range list and picks one entry. The integer Random.Range excludes its
    /// maximum, so with 3 points the index is 0, 1 or 2.
    /// </summary>
    private FlatHexPoint GetRandomPointToSpawnDemon(GameObject thisCharacter)
    {
        UpdatePointsInWarlockRange(thisCharacter);
        int rndPoint = UnityEngine.Random.Range(0, PointsInWarlockRange.Count);
        return PointsInWarlockRange[rndPoint];
    }


    /// <summary>
    /// Refreshes PointsInDemonBoss1Range through UpdatePointsInDemonBossRange, then tests whether
    /// Player1's cell is in it.
    /// </summary>
    private Boolean IsPlayerInRangeOfDemonBoss1(GameObject thisCharacter)
    {
        UpdatePointsInDemonBossRange(thisCharacter);

        if (PointsInDemonBoss1Range.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }



        return false;
    }


    /// <summary>
    /// Point-based form of the IsCellAccessible rule: the cell must be walkable and not occupied.
    /// </summary>
    private Boolean IsWalkablePoint(FlatHexPoint thisPoint)
    {
        return (grid[thisPoint].GetComponent<WalkableNodeCell>().isWalkable && !grid[thisPoint].GetComponent<WalkableNodeCell>().isOcupied);
    }


    /// <summary>
    ///  Calculate the length of the path between 2 specific points, ignoring any obstacle.
    /// </summary>
    /// <param name="pointA"> Start Point</param>
    /// <param name="pointB"> End Point</param>
    /// <returns></returns>
    public int RealDistanceFromPoints(FlatHexPoint pointA, FlatHexPoint pointB)
    {
        // GiveAlwaysTrue makes every cell passable, so the result depends only on grid geometry
        // and not on walls, lava or occupants.
        IEnumerable<FlatHexPoint> path = Algorithms.AStar<SpriteCell, FlatHexPoint>(
             GetGrid(),
             pointA,
             pointB,
             (p, q) => p.DistanceFrom(q),
             GiveAlwaysTrue,
             (p, q) => 1);

        // The distance is the number of points in the path list that A* returns.
        return path.ToPointList().Count;
    }

    /// <summary>
    /// Passability predicate for RealDistanceFromPoints that accepts every cell.
    /// </summary>
    private bool GiveAlwaysTrue(SpriteCell cell)
    {
        return true;
    }


    /// <summary>
    /// Passability predicate used by isPossibleToGetToEnding. Only the isLava flag is tested.
    /// </summary>
    public bool IsCellNotlava(SpriteCell cell)
    {

        return (!cell.GetComponent<WalkableNodeCell>().isLava);
    }


    /// <summary>
    /// Main passability predicate for NPC movement. A cell passes only if it is walkable and not
    /// occupied.
    /// </summary>
    public bool IsCellAccessible(SpriteCell cell)
    {

        return (cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied);
    }

    public bool IsCellAccessibleWithEntrance(SpriteCell cell)
    {

        // Because && binds tighter than ||, an entrance cell passes even when it is unwalkable or
        // occupied. Other cells must be walkable and unoccupied.
        return (cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied || cell.GetComponent<WalkableNodeCell>().isEntrance);
    }


}
