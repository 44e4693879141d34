/*
 * Gives each hero test a freshly loaded scene 7 with its own temporary persistent-data folder,
 * plus helpers that reshape the board and drive input. Board, Manager and Hero all read the static
 * Scene, so the assembly runs tests one at a time. Tap and NpcTurn step until a turn ends before
 * returning.
 */
using System.IO;
using Gamelogic.Grids;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the example's scene, loaded as Unity would load it.
/// </summary>
public abstract class GameTest
{
    protected GameGenerator Board { get { return Scene.board; } }
    protected GameManager Manager { get { return Scene.manager; } }
    protected Character Hero { get { return Scene.board.Player1.GetComponent<Character>(); } }

    protected GameTest()
    {
        // Each test gets its own new folder, so anything one test writes to persistent data is not
        // read by the next.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scene.Load(7);
    }

    protected static FlatHexPoint P(int x, int y)
    {
        return new FlatHexPoint(x, y);
    }

    protected WalkableNodeCell Cell(FlatHexPoint point)
    {
        return Board.GetGrid()[point].GetComponent<WalkableNodeCell>();
    }

    protected void Tap(FlatHexPoint point)
    {
        EasyTouch.SimpleTap(Board.GetGrid()[point].gameObject);
        Program.StepUntilTurnIsOver();
    }

    /// <summary>
    /// Ground everywhere, no enemy, and the hero on the given point.
    /// </summary>
    protected void ClearBoard(FlatHexPoint heroPoint)
    {
        foreach (FlatHexPoint point in Board.GetGrid())
        {
            // This is a loop rather than a single removal, so a point holding more than one
            // spawned enemy ends up empty.
            while (Board.HasEnemyInPointAndSpawned(point))
            {
                Board.ReturnEnemyNPCinPoint(point).GetComponent<Character>().RemoveFromBoard();
            }
            WalkableNodeCell cell = Cell(point);
            cell.isWalkable = true;
            cell.isLava = cell.isChest = cell.isClose = cell.isEntrance = cell.isEnding = cell.isOcupied = false;
        }
        Hero.currentPositionCell = heroPoint;
        Cell(heroPoint).isOcupied = true;
        // The hero is placed the same way AssertHeroOn checks it, with the cell position offset by
        // characterVecCompensator.
        Hero.transform.position = Cell(heroPoint).transform.position + Board.characterVecCompensator;
    }

    protected Character Spawn(int type, FlatHexPoint point)
    {
        // SpawnEnemyAt takes the cell's numberInGrid index, so the new enemy is looked up again by
        // point.
        Board.SpawnEnemyAt(type, Cell(point).numberInGrid);
        return Board.ReturnEnemyNPCinPoint(point).GetComponent<Character>();
    }

    protected void NpcTurn()
    {
        Board.SetPlayerCanMove(false);
        Board.DoNPCTurn();
        Program.StepUntilTurnIsOver();
    }
}
