/*
 * Checks the board script in these areas: the 88-cell grid built on Awake, the opening state with
 * the hero and the dungeon timer, and easy and boss level generation. It also covers saving cell
 * state to game.txt, enemy spawning, pentagram eruptions and the query helpers other scripts call.
 * Time advances with Host.Step and turns with NpcTurn. Positions are set up with ClearBoard, Spawn
 * and Cell from the GameTest base class.
 */
using System.IO;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
    [Fact]
    public void AwakeBuildsTheCellsInTheGridsOrderWithTheirLayerOrderAndAPoolOfTwentyNpcs()
    {
        // The board's children are exactly the 88 cells. Child i is named i, has numberInGrid i,
        // and is the very cell the grid holds for its point.
        Assert.Equal(88, Board.transform.childCount);
        // Starting from P(-5, 0), the loop requires each cell to come after the previous one,
        // ordered by Y first and then by X.
        FlatHexPoint previous = P(-5, 0);
        for (int i = 0; i < 88; i++)
        {
            WalkableNodeCell cell = Board.transform.GetChild(i).GetComponent<WalkableNodeCell>();
            FlatHexPoint point = cell.myFlatHexPoint;
            Assert.Equal(i.ToString(), cell.name);
            Assert.Equal(i, cell.numberInGrid);
            Assert.Same(cell.GetComponent<SpriteCell>(), Board.GetGrid()[point]);
            Assert.True(point.Y > previous.Y || point.Y == previous.Y && point.X > previous.X);
            Assert.Equal(Board.transform.position + Board.GetMap()[point], cell.transform.position);
            // Sorting orders fall by 10 per cell: cell 0 draws its sprite at 50 and its chest at
            // 55, cell 1 at 40 and 45. Each chest therefore sits above its own sprite but below
            // the previous cell's sprite.
            Assert.Equal(50 - 10 * i, cell.gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
            Assert.Equal(55 - 10 * i, cell.rewardChest.GetComponent<SpriteRenderer>().sortingOrder);
            previous = point;
        }
        // Child 6 is the start point (0,2) and child 81 is (0,11), the cells the other tests use
        // as start and exit.
        Assert.Equal(P(0, 2), Board.transform.GetChild(6).GetComponent<WalkableNodeCell>().myFlatHexPoint);
        Assert.Equal(P(0, 11), Board.transform.GetChild(81).GetComponent<WalkableNodeCell>().myFlatHexPoint);

        ClearBoard(P(0, 2));
        // Child numbers 10 through 30 make 21 spawn requests. The first 20 fill children 10 to 29,
        // and the 21st, for child 30, places nothing.
        for (int i = 10; i < 31; i++)
        {
            Board.SpawnEnemyAt((int)Character.CharacterTypeReference.NpcMelee, i);
        }
        Assert.True(Board.transform.GetChild(29).GetComponent<WalkableNodeCell>().isOcupied);
        Assert.False(Board.transform.GetChild(30).GetComponent<WalkableNodeCell>().isOcupied);
    }

    [Fact]
    public void TheGameStartsWithALevelTheHeroOnTheStartEnemiesAndTheDungeonTimer()
    {
        WalkableNodeCell start = Board.transform.GetChild(6).GetComponent<WalkableNodeCell>();
        Assert.Equal(start.myFlatHexPoint, Hero.currentPositionCell);
        Assert.True(start.isOcupied);
        Assert.Equal(start.transform.position + Board.characterVecCompensator, Hero.transform.position);
        Assert.True(Board.transform.GetChild(81).GetComponent<WalkableNodeCell>().isEntrance);
        Assert.False(Board.NoEnemiesNPC());
        Assert.True(Board.CanPlayerMove());

        // Three seconds are 150 frames of 0.02, taking the timer to 117. After StopCounting it
        // holds, ResetDungeonTimer brings back 120, and counting from 50 for two seconds leaves
        // 48.
        Host.Step(3);
        Assert.Equal(117, Board.GetDungeonTimeCounter());
        Board.StopCounting();
        Host.Step(2);
        Assert.Equal(117, Board.GetDungeonTimeCounter());
        Board.ResetDungeonTimer();
        Assert.Equal(120, Board.GetDungeonTimeCounter());
        Board.StartCountingDungeonTime(50);
        Host.Step(2);
        Assert.Equal(48, Board.GetDungeonTimeCounter());
    }

    /// <summary>
    /// Checks one generated layout in four parts. First, 2 to 12 lava cells, with lava and chests
    /// unwalkable and more than one step from start (0,2) and exit (0,11). Second, one or two
    /// closed chests showing their first sprite. Third, 1 to 5 active blood or prop items among the
    /// cells' children. Fourth, an A* path from start to exit that avoids lava, using a zero
    /// heuristic and a step cost of 1.
    /// </summary>
    void AssertLevelLaidOut()
    {
        WalkableNodeCell[] cells = Board.GetGrid().Select(Cell).ToArray();
        Assert.InRange(cells.Count(cell => cell.isLava), 2, 12);
        Assert.All(cells.Where(cell => cell.isLava || cell.isChest), cell =>
        {
            Assert.False(cell.isWalkable);
            Assert.True(cell.myFlatHexPoint.DistanceFrom(P(0, 2)) > 1 && cell.myFlatHexPoint.DistanceFrom(P(0, 11)) > 1);
        });
        WalkableNodeCell[] chests = cells.Where(cell => cell.isChest).ToArray();
        Assert.InRange(chests.Length, 1, 2);
        Assert.All(chests, chest => Assert.True(chest.isClose && chest.rewardChest.activeSelf && chest.rewardChest.GetComponent<SpriteRenderer>().sprite == chest.chestSprites[0]));
        int props = Board.transform.GetChildren().Sum(cell => cell.GetChildren().Count(item => (item.tag == "bloodground" || item.tag == "prop1") && item.gameObject.activeSelf));
        Assert.InRange(props, 1, 5);
        Assert.NotNull(Algorithms.AStar<SpriteCell, FlatHexPoint>(Board.GetGrid(), P(0, 2), P(0, 11), (p, q) => 0, Board.IsCellNotlava, (p, q) => 1));
    }

    [Fact]
    public void EachEasyLevelStartsCleanWithLavaTheExitChestsAndAWayOut()
    {
        // Each of five rounds first adds enemies and marks every cell as lava and chest, so the
        // checks show that GenerateEasyLevel clears that state and the enemies.
        for (int level = 0; level < 5; level++)
        {
            Board.SpawnGroupsOfEnemies(2, (int)Character.CharacterTypeReference.NpcMelee);
            foreach (FlatHexPoint point in Board.GetGrid())
            {
                Cell(point).isLava = Cell(point).isChest = true;
            }
            Board.GenerateEasyLevel();
            AssertLevelLaidOut();
            Assert.True(Board.NoEnemiesNPC());
            // Only cell 81 ends up as both entrance and ending, and it is not walkable.
            Assert.Equal(new[] { 81 }, Board.GetGrid().Select(Cell).Where(cell => cell.isEntrance && cell.isEnding && !cell.isWalkable).Select(cell => cell.numberInGrid));
        }
    }

    [Fact]
    public void TheBossLevelHasNoExitUntilTheEntranceIsSet()
    {
        Board.GenerateBossLevel();
        AssertLevelLaidOut();
        // The boss layout has no entrance until SetEntrancePoint marks (0,11) as entrance and
        // ending.
        Assert.DoesNotContain(Board.GetGrid(), point => Cell(point).isEntrance);
        Board.SetEntrancePoint();
        Assert.True(Cell(P(0, 11)).isEntrance && Cell(P(0, 11)).isEnding);
    }

    [Fact]
    public void SaveGameLevelKeepsSixFieldsForEveryCell()
    {
        ClearBoard(P(0, 2));
        Cell(P(0, 5)).SetPentaOfFire(2);
        Cell(P(1, 6)).isLava = true;
        Cell(P(2, 6)).isChest = Cell(P(2, 6)).isClose = true;
        Board.SetEntrancePoint();
        Board.SaveGameLevel();

        string[] lines = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "game.txt"));
        // Each line is saveTile plus the child number, then six values split by semicolons.
        Assert.Equal(Enumerable.Range(0, 88).Select(i => "saveTile" + i), lines.Select(line => line.Split('=')[0]));
        Assert.Equal("saveTile0=False;False;False;0;False;False", lines[0]);
        // Child 30 is (0,5), whose pentagram sets the third value and gives 2, its timer, as the
        // fourth. Lava on (1,6), child 40, sets the first value. The closed chest on (2,6), child
        // 41, sets the last two. The exit, child 81, sets the second.
        Assert.Equal("saveTile30=False;False;True;2;False;False", lines[30]);
        Assert.Equal("saveTile40=True;False;False;0;False;False", lines[40]);
        Assert.Equal("saveTile41=False;False;False;0;True;True", lines[41]);
        Assert.Equal("saveTile81=False;True;False;0;False;False", lines[81]);
    }

    [Fact]
    public void EnemiesSpawnInGroupsAtAChildNumberAndAtAPoint()
    {
        ClearBoard(P(0, 2));
        Assert.True(Board.NoEnemiesNPC());
        // Three ranged enemies spawn, each on an occupied cell numbered 10 or higher.
        Board.SpawnGroupsOfEnemies(3, (int)Character.CharacterTypeReference.NpcRanged);
        FlatHexPoint[] enemies = Board.GetGrid().Where(Board.HasEnemyInPointAndSpawned).ToArray();
        Assert.Equal(3, enemies.Length);
        Assert.All(enemies, point =>
        {
            Assert.True(Cell(point).isOcupied && Cell(point).numberInGrid >= 10);
            Assert.Equal((int)Character.CharacterTypeReference.NpcRanged, Board.ReturnEnemyNPCinPoint(point).GetComponent<Character>().typeOfCharacter);
        });
        Assert.False(Board.NoEnemiesNPC());
        // With isTrainingDungeon set, NoEnemiesNPC reports true even though the three enemies
        // remain.
        Manager.isTrainingDungeon = true;
        Assert.True(Board.NoEnemiesNPC());

        ClearBoard(P(0, 2));
        // SpawnEnemyAt takes either a child number (30 is (0,5)) or a grid point. The riser starts
        // with 3 health. The master can act and stands at its cell's position plus
        // characterVecCompensator.
        Board.SpawnEnemyAt((int)Character.CharacterTypeReference.DemonRisertype, 30);
        Board.SpawnEnemyAt((int)Character.CharacterTypeReference.DemonMaster, P(1, 5));
        Character master = Board.ReturnEnemyNPCinPoint(P(1, 5)).GetComponent<Character>();
        Character riser = Board.ReturnEnemyNPCinPoint(P(0, 5)).GetComponent<Character>();
        Assert.Equal((int)Character.CharacterTypeReference.DemonRisertype, riser.typeOfCharacter);
        Assert.Equal(3, riser.healthPoints);
        Assert.True(Cell(P(0, 5)).isOcupied && Cell(P(1, 5)).isOcupied && master.canAction);
        Assert.Equal(Cell(P(1, 5)).transform.position + Board.characterVecCompensator, master.transform.position);

        Manager.isTrainingDungeon = false;
        // GenerateEasyLevel removes the spawned enemies and frees their cells.
        Board.GenerateEasyLevel();
        Assert.True(Board.NoEnemiesNPC());
        Assert.False(Cell(P(1, 5)).isOcupied);
    }

    [Fact]
    public void APentagramErupts()
    {
        ClearBoard(P(0, 2));
        Character onIt = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(0, 3));
        Character nextToIt = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(0, 4));
        Character away = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(0, 6));
        // A pentagram with timer 2 shows both its pentagram and spikes objects.
        Cell(P(0, 3)).SetPentaOfFire(2);
        Assert.True(Cell(P(0, 3)).pentagram.activeSelf && Cell(P(0, 3)).pentaspikes.activeSelf);

        // The first enemy turn only counts the timer down to 1 and leaves the hero unhurt.
        NpcTurn();
        Assert.Equal(1, Cell(P(0, 3)).GetPentaOfFireTimer());
        Assert.Equal(10, Hero.healthPoints);
        // On the second turn the pentagram erupts and disappears. The hero beside it drops from 10
        // to 6–9, the boss on it from 12 to 8–11 and the one beside it to 9–11. The boss at (0,6),
        // three cells away, keeps 12.
        NpcTurn();
        Assert.False(Cell(P(0, 3)).GetHasPentaOfFire() || Cell(P(0, 3)).pentagram.activeSelf);
        Assert.InRange(Hero.healthPoints, 6, 9);
        Assert.InRange(onIt.healthPoints, 8, 11);
        Assert.InRange(nextToIt.healthPoints, 9, 11);
        Assert.Equal(12, away.healthPoints);
    }

    [Fact]
    public void TheQueriesForOtherScriptsFollowTheBoard()
    {
        ClearBoard(P(0, 5));
        Cell(P(0, 6)).isLava = true;
        Cell(P(0, 6)).isWalkable = false;
        Character ranged = Spawn((int)Character.CharacterTypeReference.NpcRanged, P(0, 4));
        Character melee = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(0, 8));

        // The hero is at (0,5), lava at (0,6), a ranged enemy at (0,4) and a melee enemy at (0,8).
        // The ranged enemy's points include (0,7) and (0,2) but not the hero's cell, the lava or
        // the melee cell. A melee enemy gets no points at all.
        Board.UpdatePointsInRange(ranged.gameObject);
        Assert.Contains(P(0, 7), Board.GetPointsInRange());
        Assert.DoesNotContain(P(0, 5), Board.GetPointsInRange());
        Assert.DoesNotContain(P(0, 6), Board.GetPointsInRange());
        Assert.DoesNotContain(P(0, 8), Board.GetPointsInRange());
        Assert.Contains(P(0, 2), Board.GetPointsInRange());
        Board.UpdatePointsInRange(melee.gameObject);
        Assert.Empty(Board.GetPointsInRange());

        Board.UpdatePointsNeighbours(melee.gameObject);
        // Neighbours come back in a fixed order: +1 X, +1 Y, then around the remaining directions.
        // The hero at (0,5) gets only 5 of its six.
        Assert.Equal(new[] { P(1, 8), P(0, 9), P(-1, 9), P(-1, 8), P(0, 7), P(1, 7) }, Board.GetPointsInRange());
        Board.UpdatePointsNeighbours(Board.Player1);
        Assert.Equal(5, Board.GetPointsInRange().Count);

        // The distance from (0,5) to (0,8) comes out as 4, one more than the three straight steps,
        // with lava at (0,6) on the straight line.
        Assert.Equal(4, Board.RealDistanceFromPoints(P(0, 5), P(0, 8)));
        Assert.True(Board.HasEnemyInMyNeighbour(P(0, 5)));
        Assert.False(Board.HasEnemyInMyNeighbour(P(2, 5)));
        Assert.Same(melee.gameObject, Board.ReturnEnemyNPCinPoint(P(0, 8)));
        // For the empty point (0,9) the call returns Board.Player1.
        Assert.Same(Board.Player1, Board.ReturnEnemyNPCinPoint(P(0, 9)));

        // The hero's own cell fails the plain check but passes the player-in-it variant. The melee
        // enemy's cell fails both.
        Assert.False(Board.IsCellAccessible(Board.GetGrid()[P(0, 5)]));
        Assert.True(Board.IsCellAccessibleWithPlayerInIt(Board.GetGrid()[P(0, 5)]));
        Assert.False(Board.IsCellAccessibleWithPlayerInIt(Board.GetGrid()[P(0, 8)]));
        Assert.False(Board.IsCellNotlava(Board.GetGrid()[P(0, 6)]));
        Cell(P(0, 8)).isEntrance = true;
        // The entrance variant accepts (0,8) even with the melee enemy on it. The chest variant
        // accepts the unwalkable chest cell that the plain check rejects.
        Assert.True(Board.IsCellAccessibleWithEntrance(Board.GetGrid()[P(0, 8)]));
        Cell(P(1, 7)).isChest = true;
        Cell(P(1, 7)).isWalkable = false;
        Assert.True(Board.IsCellAccessibleWithChest(Board.GetGrid()[P(1, 7)]));
        Assert.False(Board.IsCellAccessible(Board.GetGrid()[P(1, 7)]));
    }
}
