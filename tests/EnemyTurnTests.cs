/*
 * Plays enemy turns against a hero at (0,2) on a cleared board, one enemy type at a time. It
 * covers movement toward the hero, attacks and their damage, summoning timers and pentagram
 * casting. It also covers what happens once the hero dies. CountEnemies counts the spawned enemies
 * of one type across the grid.
 */
using System.Linq;
using Gamelogic.Grids;
using Xunit;

public class EnemyTurnTests : GameTest
{
    /// <summary>
    /// Runs once for NpcMelee and once for DemonType1. Both step from (0,4) to (0,3), carrying the
    /// occupied flag with them, and hit for 1 on the next turn.
    /// </summary>
    [Theory]
    [InlineData(Character.CharacterTypeReference.NpcMelee)]
    [InlineData(Character.CharacterTypeReference.DemonType1)]
    public void AMeleeEnemyStepsTowardTheHeroThenHitsIt(Character.CharacterTypeReference type)
    {
        ClearBoard(P(0, 2));
        Character enemy = Spawn((int)type, P(0, 4));
        NpcTurn();
        Assert.Equal(P(0, 3), enemy.currentPositionCell);
        Assert.True(Cell(P(0, 3)).isOcupied);
        Assert.False(Cell(P(0, 4)).isOcupied);
        Assert.Equal(10, Hero.healthPoints);
        NpcTurn();
        Assert.Equal(9, Hero.healthPoints);
        Assert.True(Board.CanPlayerMove());
    }

    [Fact]
    public void TheRangedEnemyMovesOntoALineOfTheHeroThenShoots()
    {
        ClearBoard(P(0, 2));
        // (1,4) is on none of the hero's six lines, so the first turn moves the enemy to (0,4) on
        // the hero's column without shooting. The second turn it stays there and shoots for 1.
        Character ranged = Spawn((int)Character.CharacterTypeReference.NpcRanged, P(1, 4));
        NpcTurn();
        Assert.Equal(P(0, 4), ranged.currentPositionCell);
        Assert.Equal(10, Hero.healthPoints);
        NpcTurn();
        Assert.Equal(P(0, 4), ranged.currentPositionCell);
        Assert.Equal(9, Hero.healthPoints);
    }

    [Fact]
    public void TheRangedEnemyHeadsForAShootingCellThatIsNotLava()
    {
        ClearBoard(P(0, 2));
        // Only isLava is set on (0,4), yet the enemy ends beside (2,2), another cell on one of the
        // hero's lines.
        Cell(P(0, 4)).isLava = true;
        Character ranged = Spawn((int)Character.CharacterTypeReference.NpcRanged, P(1, 4));
        NpcTurn();
        Assert.Equal(1, ranged.currentPositionCell.DistanceFrom(P(2, 2)));
    }

    [Fact]
    public void TheWarlockComesWithinItsReachThenCasts()
    {
        ClearBoard(P(0, 2));
        // The warlock moves one cell from (0,7) to (0,6) and then casts for 2.
        Character warlock = Spawn((int)Character.CharacterTypeReference.NpcMagic, P(0, 7));
        NpcTurn();
        Assert.Equal(P(0, 6), warlock.currentPositionCell);
        NpcTurn();
        Assert.Equal(8, Hero.healthPoints);
    }

    [Fact]
    public void TheDemonBoss1ComesWithinItsReachThenHits()
    {
        ClearBoard(P(0, 2));
        // Boss type 1 steps from (0,5) to (0,4) without striking, then hits for 2.
        Character boss = Spawn((int)Character.CharacterTypeReference.DemonBosstype1, P(0, 5));
        NpcTurn();
        Assert.Equal(P(0, 4), boss.currentPositionCell);
        Assert.Equal(10, Hero.healthPoints);
        NpcTurn();
        Assert.Equal(8, Hero.healthPoints);
    }

    int CountEnemies(Character.CharacterTypeReference type)
    {
        return Board.GetGrid().Count(point => Board.HasEnemyInPointAndSpawned(point)
            && Board.ReturnEnemyNPCinPoint(point).GetComponent<Character>().typeOfCharacter == (int)type);
    }

    [Fact]
    public void TheRiserSummonsADemonAfterTwoTurns()
    {
        ClearBoard(P(0, 2));
        // After two turns the riser's timer reads 2 and no demon exists. On the third turn the
        // timer reads 0 and exactly one DemonType1 appears.
        Character riser = Spawn((int)Character.CharacterTypeReference.DemonRisertype, P(0, 9));
        NpcTurn();
        NpcTurn();
        Assert.Equal(2, riser.GetSpawnDemonTimer());
        Assert.Equal(0, CountEnemies(Character.CharacterTypeReference.DemonType1));
        NpcTurn();
        Assert.Equal(0, riser.GetSpawnDemonTimer());
        Assert.Equal(1, CountEnemies(Character.CharacterTypeReference.DemonType1));
    }

    [Fact]
    public void TheMastersPentagramBesideTheHeroErupts()
    {
        ClearBoard(P(0, 2));
        // Nothing is cast in the first two turns. On the third the master places a single
        // pentagram one step from the hero. It erupts on the fourth, leaving the hero at 6–9.
        Spawn((int)Character.CharacterTypeReference.DemonMaster, P(0, 5));
        NpcTurn();
        NpcTurn();
        Assert.DoesNotContain(Board.GetGrid(), point => Cell(point).GetHasPentaOfFire());
        NpcTurn();
        FlatHexPoint pentagram = Board.GetGrid().Single(point => Cell(point).GetHasPentaOfFire());
        Assert.Equal(1, pentagram.DistanceFrom(P(0, 2)));
        Assert.True(Cell(pentagram).pentagram.activeSelf);
        NpcTurn();
        Assert.False(Cell(pentagram).GetHasPentaOfFire());
        Assert.InRange(Hero.healthPoints, 6, 9);
    }

    [Fact]
    public void TheDemonBoss3CastsAfterFourTurns()
    {
        ClearBoard(P(0, 2));
        Character boss = Spawn((int)Character.CharacterTypeReference.DemonBosstype3, P(0, 11));
        // After four turns boss type 3 has come from (0,11) to (0,7), one cell per turn, with its
        // timer at 4.
        for (int turn = 0; turn < 4; turn++)
        {
            NpcTurn();
        }
        Assert.Equal(P(0, 7), boss.currentPositionCell);
        Assert.Equal(4, boss.GetSpawnDemonTimer());
        // On the fifth turn the timer drops to 0. Either one DemonType1 appears or the boss ends
        // three or more cells from (0,7).
        NpcTurn();
        Assert.Equal(0, boss.GetSpawnDemonTimer());
        Assert.True(CountEnemies(Character.CharacterTypeReference.DemonType1) == 1 || boss.currentPositionCell.DistanceFrom(P(0, 7)) >= 3);
    }

    [Fact]
    public void TheDemonBoss2StaysAndIsDoneAtOnce()
    {
        ClearBoard(P(0, 2));
        // Boss type 2 right beside the hero neither moves nor hits, and control returns to the
        // player at once.
        Character boss = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(0, 3));
        NpcTurn();
        Assert.Equal(P(0, 3), boss.currentPositionCell);
        Assert.Equal(10, Hero.healthPoints);
        Assert.True(Board.CanPlayerMove());
    }

    [Fact]
    public void TheDeadHeroGetsNoControlBack()
    {
        ClearBoard(P(0, 2));
        // At 1 health the hero ends the turn at 0. Neither adjacent enemy keeps canAction, the
        // player cannot move, and a later tap leaves the hero at (0,2).
        Hero.healthPoints = 1;
        Character first = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(0, 3));
        Character second = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(0, 1));
        NpcTurn();
        Assert.Equal(0, Hero.healthPoints);
        Assert.False(first.canAction || second.canAction);
        Assert.False(Board.CanPlayerMove());
        Tap(P(1, 2));
        Assert.Equal(P(0, 2), Hero.currentPositionCell);
    }
}
