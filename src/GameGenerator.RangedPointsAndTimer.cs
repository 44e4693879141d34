using UnityEngine;
using System.Collections;
using Gamelogic;
using Gamelogic.Grids;
using System.Collections.Generic;
using TMPro;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    void UpdatePlayerRangedListPoints()
    {
        PlayerRangedListPoint.Clear();

        FlatHexPoint point = Player1.GetComponent<Character>().currentPositionCell;

        int Range = 5;

        for (int i = 0; i < Range; i++)
        {
            if (GetGrid().Contains(point + FlatHexPoint.North) && i > 0)
            {
                // verifica tambem se não é o primeiro point de muro antes de ir em frete
                if (!GetGrid()[point + FlatHexPoint.North].GetComponent<WalkableNodeCell>().isLava && !GetGrid()[point + FlatHexPoint.North].GetComponent<WalkableNodeCell>().isEntrance)
                {
                     PlayerRangedListPoint.Add(point + FlatHexPoint.North);
                    point += FlatHexPoint.North;
                } 
            }
            // Adiciona mais a Ponta mais proxima caso sai do campo Hexagonal

            else { 
                point += FlatHexPoint.North;
            }
        }

        point = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < Range; i++)
        {
            if (GetGrid().Contains(point + FlatHexPoint.NorthWest) && i > 0)
            {
                // verifica tambem se não é o primeiro point de muro antes de ir em frete
                if (!GetGrid()[point + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell>().isLava && !GetGrid()[point + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell>().isEntrance)
                {
                    PlayerRangedListPoint.Add(point + FlatHexPoint.NorthWest);
                    point += FlatHexPoint.NorthWest;
                }
            }
            // Adiciona mais a Ponta mais proxima caso sai do campo Hexagonal

            else
            {
                point += FlatHexPoint.NorthWest;
            }
        }

        point = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < Range; i++)
        {
            if (GetGrid().Contains(point + FlatHexPoint.NorthEast) && i > 0)
            {
                // verifica tambem se não é o primeiro point de muro antes de ir em frete
                if (!GetGrid()[point + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell>().isLava && !GetGrid()[point + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell>().isEntrance)
                {
                    PlayerRangedListPoint.Add(point + FlatHexPoint.NorthEast);
                    point += FlatHexPoint.NorthEast;
                }
            }
            // Adiciona mais a Ponta mais proxima caso sai do campo Hexagonal

            else
            {
                point += FlatHexPoint.NorthEast;
            }
        }



        point = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < Range; i++)
        {
            if (GetGrid().Contains(point + FlatHexPoint.South) && i > 0)
            {
                // verifica tambem se não é o primeiro point de muro antes de ir em frete
                if (!GetGrid()[point + FlatHexPoint.South].GetComponent<WalkableNodeCell>().isLava && !GetGrid()[point + FlatHexPoint.South].GetComponent<WalkableNodeCell>().isEntrance)
                {
                    PlayerRangedListPoint.Add(point + FlatHexPoint.South);
                    point += FlatHexPoint.South;
                }
            }
            // Adiciona mais a Ponta mais proxima caso sai do campo Hexagonal

            else
            {
                point += FlatHexPoint.South;
            }
        }

        point = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < Range; i++)
        {
            if (GetGrid().Contains(point + FlatHexPoint.SouthWest) && i > 0)
            {
                // verifica tambem se não é o primeiro point de muro antes de ir em frete
                if (!GetGrid()[point + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell>().isLava && !GetGrid()[point + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell>().isEntrance)
                {
                    PlayerRangedListPoint.Add(point + FlatHexPoint.SouthWest);
                    point += FlatHexPoint.SouthWest;
                }
            }
            // Adiciona mais a Ponta mais proxima caso sai do campo Hexagonal

            else
            {
                point += FlatHexPoint.SouthWest;
            }
        }

        point = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < Range; i++)
        {
            if (GetGrid().Contains(point + FlatHexPoint.SouthEast) && i > 0)
            {
                // verifica tambem se não é o primeiro point de muro antes de ir em frete
                if (!GetGrid()[point + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell>().isLava && !GetGrid()[point + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell>().isEntrance)
                {
                    PlayerRangedListPoint.Add(point + FlatHexPoint.SouthEast);
                    point += FlatHexPoint.SouthEast;
                }
            }
            // Adiciona mais a Ponta mais proxima caso sai do campo Hexagonal

            else
            {
                point += FlatHexPoint.SouthEast;
            }
        }
    }

    void UpdatePlayerRangedWarlockListPoints()
    {
        PlayerRangedWarlockListPoint.Clear();

        FlatHexPoint point;

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.South + FlatHexPoint.South;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava 
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.SouthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.SouthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast
                + FlatHexPoint.North + FlatHexPoint.NorthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast
                + FlatHexPoint.North + FlatHexPoint.NorthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest
                + FlatHexPoint.North + FlatHexPoint.NorthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest
                + FlatHexPoint.North + FlatHexPoint.NorthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.North;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.North;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.North;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North
                + FlatHexPoint.SouthWest + FlatHexPoint.NorthWest;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }

        point = Player1.GetComponent<Character>().currentPositionCell;
        point += FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North
                + FlatHexPoint.SouthEast + FlatHexPoint.NorthEast;

        if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(point))
        {
            PlayerRangedWarlockListPoint.Add(point);
        }
    }

    #region PentagramFlames
    public void PentagramFlamesHit (FlatHexPoint thisPoint)
    {
        // Da Dano no Player

        // Centro
        if (Player1.GetComponent<Character>().currentPositionCell.Equals(thisPoint))
        {
            Player1.GetComponent<Character>().GetHitFromTerrain(1, 5);
        }

        // Vizinhos Diretos
        foreach(var vizinho in grid.GetNeighbors(thisPoint))
        {
            if (Player1.GetComponent<Character>().currentPositionCell.Equals(vizinho))
            {
                Player1.GetComponent<Character>().GetHitFromTerrain(1, 5);
            }
        }


        // Da Dano no Enemy
        // Centro
        if (HasEnemyInPointAndSpawned(thisPoint))
        {
            ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().GetHitFromTerrain(1, 5);
        }

        // Vizinhos Diretos
        foreach (var vizinho in grid.GetNeighbors(thisPoint))
        {
            if (HasEnemyInPointAndSpawned(vizinho))
            {
                ReturnEnemyNPCinPoint(vizinho).GetComponent<Character>().GetHitFromTerrain(1, 4);
            }
        }
    }
    #endregion
    #region TimeCounter

    public int GetDungeonTimeCounter()
    {
        return currentDungeonTime;
    }

    public void ResetDungeonTimer()
    {
        currentDungeonTime = 120;
    }

    public void StartCountingDungeonTime()
    {
        currentDungeonTime = 120; // 120 seconds / 2 minutes
        canStartCountingDown = true;
        StartCoroutine("StartCountingDown");
    }

    public void StartCountingDungeonTime(int fromValue)
    {
        currentDungeonTime = fromValue;
        canStartCountingDown = true;
        StartCoroutine("StartCountingDown");
    }

    public void StopCounting()
    {
        canStartCountingDown = false;
        StopCoroutine("StartCountingDown");
    }

    IEnumerator StartCountingDown()
    {
        yield return new WaitForSecondsRealtime(1); // 1 second

        if (canStartCountingDown)
        {
            currentDungeonTime = currentDungeonTime - 1;
            StartCoroutine("StartCountingDown");
        }
    }
    #endregion

    #region Underlying Methods
    // ================================================================
    static float DistanceFromPlayerHexPoint(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint01 (FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint02(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint03(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint04(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint05(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint06(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint07(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint08(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint09(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint10(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint11(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint12(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint12(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint13(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint13(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint14(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint15(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint16(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint17(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint18(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint19(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }
    static float RandomDistanceFromPlayerHexPoint19(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint20(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint21(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint22(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint23(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint24(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint25(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint26(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint27(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint28(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint29(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint30(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint31(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    // ================================================================
    static float DistanceFromPlayerHexPoint32(FlatHexPoint p, FlatHexPoint q)
    {
        return p.DistanceFrom(q);
    }

    static float RandomDistanceFromPlayerHexPoint33(FlatHexPoint p, FlatHexPoint q)
    {
        return 1f;
    }

    #endregion
}
