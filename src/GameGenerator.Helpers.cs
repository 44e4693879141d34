/*
 * Board-setup and targeting helpers for GameGenerator. NPCs are pooled: BuildNPCs creates them
 * once, and ResetAllNPC parks them all off the board. EnableObjectWithImage paints terrain and
 * sets a cell's walkable, lava and entrance flags together. Lava sites come from
 * GetPositionsForLava and spread as random walks in ExpandTileRamifications. GenerateProps clears
 * decoration and chests, then places new ones on free ground away from child 6 and child 81. The
 * reach lists and nearest-point lookups used for enemy targeting start from the acting character's
 * current cell.
 */
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    void BuildNPCs(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject npc = Instantiate(CharacterPrefab);
            // Each new NPC starts parked and unspawned, ready to be placed later.
            npc.GetComponent<Character>().RemoveFromBoard();
            NpcList.Add(npc);
        }
    }

    void ResetAllNPC()
    {
        for (int i = 0; i < NpcList.Count; i++)
        {
            NpcList[i].GetComponent<Character>().RemoveFromBoard();
        }
    }

    /// <summary>
    /// Image 0 is ground, 1 lava and 2 the exit. Occupancy and chests are left as they are.
    /// </summary>
    void EnableObjectWithImage(GameObject cellObject, int image)
    {
        WalkableNodeCell cell = cellObject.GetComponent<WalkableNodeCell>();
        cell.gameSprite.GetComponent<SpriteRenderer>().sprite = hexCellSprites[image];
        cell.gameSprite.SetActive(true);
        // Only ground is walkable. The exit image sets both isEntrance and isEnding.
        cell.isWalkable = image == 0;
        cell.isLava = image == 1;
        cell.isEntrance = image == 2;
        cell.isEnding = image == 2;
    }

    /// <summary>
    /// The start (child 6), child 81 and their neighbours are kept clear of lava, props and chests.
    /// </summary>
    private bool IsNearStartOrExit(FlatHexPoint thisPoint)
    {
        // This relies on the board having at least 82 children. Each check excludes the cell and
        // its up to six neighbours, so at most 14 cells are excluded.
        return thisPoint.DistanceFrom(transform.GetChild(6).GetComponent<WalkableNodeCell>().myFlatHexPoint) <= 1
            || thisPoint.DistanceFrom(transform.GetChild(81).GetComponent<WalkableNodeCell>().myFlatHexPoint) <= 1;
    }

    /// <summary>
    /// Draws count distinct child indices that are not near the start or child 81. If fewer
    /// eligible cells exist than count, the loop never ends.
    /// </summary>
    int[] GetPositionsForLava(int count)
    {
        List<int> positions = new List<int>();
        while (positions.Count < count)
        {
            int position = UnityEngine.Random.Range(0, transform.childCount);
            if (!positions.Contains(position) && !IsNearStartOrExit(transform.GetChild(position).GetComponent<WalkableNodeCell>().myFlatHexPoint))
            {
                positions.Add(position);
            }
        }
        return positions.ToArray();
    }

    /// <summary>
    /// A random walk of up to length steps. Each step moves to a random neighbour not near the
    /// start or exit and paints it. The start point is not painted, steps may revisit cells, and
    /// the walk stops early when no neighbour qualifies.
    /// </summary>
    void ExpandTileRamifications(FlatHexPoint thisPoint, int length, int image)
    {
        FlatHexPoint branchPoint = thisPoint;
        for (int i = 0; i < length; i++)
        {
            List<FlatHexPoint> nextPoints = new List<FlatHexPoint>();
            foreach (FlatHexPoint neighbour in grid.GetNeighbors(branchPoint))
            {
                if (!IsNearStartOrExit(neighbour))
                {
                    nextPoints.Add(neighbour);
                }
            }
            if (nextPoints.Count == 0)
            {
                break;
            }
            branchPoint = nextPoints.RandomItem();
            EnableObjectWithImage(grid[branchPoint].gameObject, image);
        }
    }

    int[] GetPositionsForLavalBoss(int count)
    {
        return GetPositionsForLava(count);
    }

    void ExpandTileRamificationsBossLevel(FlatHexPoint thisPoint, int length, int image)
    {
        ExpandTileRamifications(thisPoint, length, image);
    }

    void GenerateProps(bool onlyDecoration)
    {
        // The first pass clears chest flags, chest sprites, blood and skeleton props on every
        // cell.
        foreach (Transform cell in transform.GetChildren())
        {
            cell.GetComponent<WalkableNodeCell>().isChest = false;
            cell.GetComponent<WalkableNodeCell>().isClose = false;
            cell.GetComponent<WalkableNodeCell>().rewardChest.SetActive(false);
            foreach (Transform item in cell.GetChildren())
            {
                if (item.tag == "bloodground" || item.tag == "prop1")
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        // Integer Random.Range leaves out the upper bound: 3 to 5 props, each blood or skeleton
        // with even odds.
        int numberOfProps = UnityEngine.Random.Range(3, 6);
        for (int i = 0; i < numberOfProps; i++)
        {
            bool isBlood = UnityEngine.Random.Range(0, 2) == 0;
            foreach (Transform item in GetRandomFreeGroundCell().transform.GetChildren())
            {
                if (item.tag == (isBlood ? "bloodground" : "prop1"))
                {
                    item.GetComponent<SpriteRenderer>().sprite = (isBlood ? bloodGroundSprites : skeletonPropSprites).RandomItem();
                    item.gameObject.SetActive(true);
                }
            }
        }

        if (!onlyDecoration)
        {
            // One or two chests; each blocks walking.
            int numberOfChests = UnityEngine.Random.Range(1, 3);
            for (int i = 0; i < numberOfChests; i++)
            {
                WalkableNodeCell chestCell = GetRandomFreeGroundCell();
                chestCell.isChest = true;
                chestCell.isClose = true;
                chestCell.isWalkable = false;
                chestCell.rewardChest.GetComponent<SpriteRenderer>().sprite = chestCell.chestSprites[0];
                chestCell.rewardChest.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Keeps drawing random cells until one is accessible and not near the start or exit, so it
    /// never returns if none qualifies.
    /// </summary>
    private WalkableNodeCell GetRandomFreeGroundCell()
    {
        while (true)
        {
            WalkableNodeCell cell = transform.GetChild(UnityEngine.Random.Range(0, transform.childCount)).GetComponent<WalkableNodeCell>();
            if (IsCellAccessible(cell.GetComponent<SpriteCell>()) && !IsNearStartOrExit(cell.myFlatHexPoint))
            {
                return cell;
            }
        }
    }

    void CancelPreviousMove()
    {
        // Stopping WalkPath this way also skips its EndAction, so the interrupted walk does not
        // end the hero's turn.
        Player1.GetComponent<Character>().StopCoroutine("WalkPath");
    }

    public void UpdatePointsInWarlockRange(GameObject thisCharacter)
    {
        // The warlock reaches 4 steps and the demon boss 2.
        UpdatePointsInReach(PointsInWarlockRange, thisCharacter, 4);
    }

    public void UpdatePointsInDemonBossRange(GameObject thisCharacter)
    {
        UpdatePointsInReach(PointsInDemonBoss1Range, thisCharacter, 2);
    }

    private void UpdatePointsInReach(List<FlatHexPoint> pointsInReach, GameObject thisCharacter, int reach)
    {
        pointsInReach.Clear();
        // Each step costs 1, so reach counts steps.
        var points = grid.GetPointsInRange(thisCharacter.GetComponent<Character>().currentPositionCell, GiveAlwaysTrue, (p, q) => 1, reach);
        int count = 0;
        foreach (FlatHexPoint hexPointTarget in points)
        {
            // The first point returned is skipped. Of the rest, only walkable cells without lava
            // are kept.
            if (count != 0
                && GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isWalkable
                && !GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isLava)
            {
                pointsInReach.Add(hexPointTarget);
            }
            count++;
        }
    }

    FlatHexPoint GetPlayerNearestRangedPoint(GameObject thisCharacter)
    {
        return GetNearestPoint(PlayerRangedListPoint, thisCharacter);
    }

    FlatHexPoint GetPlayerNearestRangedWarlockPoint(GameObject thisCharacter)
    {
        return GetNearestPoint(PlayerRangedWarlockListPoint, thisCharacter);
    }

    /// <summary>
    /// Ties keep the first point found; for example, distances 3, 2, 2 give the first point at
    /// distance 2. An empty list returns the character's own cell.
    /// </summary>
    private FlatHexPoint GetNearestPoint(List<FlatHexPoint> points, GameObject thisCharacter)
    {
        FlatHexPoint characterPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        FlatHexPoint nearestPoint = characterPoint;
        int nearestDistance = int.MaxValue;
        foreach (FlatHexPoint point in points)
        {
            if (point.DistanceFrom(characterPoint) < nearestDistance)
            {
                nearestPoint = point;
                nearestDistance = point.DistanceFrom(characterPoint);
            }
        }
        return nearestPoint;
    }
}
