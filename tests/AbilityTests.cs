/*
 * Drives the hero's abilities end to end on a cleared board. Each test picks an ability by number
 * with Manager.SelectAbility, reads the highlighted target cells and taps a cell. It then checks
 * positions, health, remaining charges and that control comes back to the player. Targets collects
 * the grid points whose gameTargetsPlayer object is active. AssertUsed checks that a finished
 * ability leaves nothing selected, no highlights and the player able to move.
 */
using System.Linq;
using Gamelogic.Grids;
using Xunit;

public class AbilityTests : GameTest
{
    FlatHexPoint[] Targets()
    {
        return Board.GetGrid().Where(point => Cell(point).gameTargetsPlayer.activeSelf).ToArray();
    }

    void AssertUsed()
    {
        Assert.False(Manager.hasAbilitySelected);
        Assert.Empty(Targets());
        Assert.True(Board.CanPlayerMove());
    }

    [Fact]
    public void TheJumpLandsOnATargetTwoOrThreeCellsAwayAndComesBackAfterItsCooldown()
    {
        ClearBoard(P(0, 2));
        Manager.SelectAbility(1);
        Assert.Equal(1, Manager.GetAbilitySelected());
        // With the hero at (0,2), the jump reaches (0,5), three cells up the same column, but not
        // (0,3) one cell away or (0,6) four away.
        Assert.Contains(P(0, 5), Targets());
        Assert.DoesNotContain(P(0, 3), Targets());
        Assert.DoesNotContain(P(0, 6), Targets());

        // Tapping a cell that is not a target leaves the hero where it is and keeps the ability
        // selected for another tap.
        Tap(P(0, 3));
        Assert.Equal(P(0, 2), Hero.currentPositionCell);
        Assert.True(Manager.hasAbilitySelected);
        Tap(P(0, 5));
        Assert.Equal(P(0, 5), Hero.currentPositionCell);
        // The jump frees the cell it started from, so (0,2) is no longer occupied.
        Assert.False(Cell(P(0, 2)).isOcupied);
        AssertUsed();

        // Right after use the jump cannot be selected, and it stays that way through the first
        // enemy turn; only after the second enemy turn does selecting it work again.
        Manager.SelectAbility(1);
        Assert.False(Manager.hasAbilitySelected);
        NpcTurn();
        Manager.SelectAbility(1);
        Assert.False(Manager.hasAbilitySelected);
        NpcTurn();
        Manager.SelectAbility(1);
        Assert.True(Manager.hasAbilitySelected);
    }

    [Fact]
    public void TheJumpKillsTheEnemyItLandsOnOnlyWithJumpKill()
    {
        ClearBoard(P(0, 2));
        Character melee = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(0, 4));
        Spawn((int)Character.CharacterTypeReference.DemonBosstype1, P(2, 3));
        Manager.SelectAbility(1);
        // Without hasJumpKill, the cell held by the melee enemy is not a jump target.
        Assert.DoesNotContain(P(0, 4), Targets());

        Manager.hasJumpKill = true;
        Manager.SelectAbility(1);
        // With hasJumpKill the melee enemy's cell becomes a target, the boss type 1 cell stays
        // excluded, and landing there removes the melee enemy.
        Assert.Contains(P(0, 4), Targets());
        Assert.DoesNotContain(P(2, 3), Targets());
        Tap(P(0, 4));
        Assert.False(melee.hasSpawn);
        Assert.Equal(P(0, 4), Hero.currentPositionCell);
        AssertUsed();
    }

    [Fact]
    public void TheHolyGrenadeHurtsTheEnemiesOnAndAroundItsTargetUntilNoneIsLeft()
    {
        ClearBoard(P(0, 2));
        Character melee = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(0, 5));
        Character boss = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(0, 6));
        Character away = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(0, 7));
        Manager.SelectAbility(2);
        // The grenade can target (0,5) but not (0,3), which is right beside the hero.
        Assert.Contains(P(0, 5), Targets());
        Assert.DoesNotContain(P(0, 3), Targets());
        // Hitting (0,5) removes the melee enemy on it and takes the type 2 boss beside it from 12
        // to 10. The same-type boss two cells away keeps 12.
        Tap(P(0, 5));
        Assert.False(melee.hasSpawn);
        Assert.Equal(10, boss.healthPoints);
        Assert.Equal(12, away.healthPoints);
        // The only grenade is spent, so the next selection fails and no cell lights up.
        Assert.Equal(0, Manager.numberOfHolyGrenades);
        AssertUsed();

        Manager.SelectAbility(2);
        Assert.False(Manager.hasAbilitySelected);
        Assert.Empty(Targets());
    }

    [Fact]
    public void KnivesHitAnEnemyWithinTwoCellsAndNeedOneOnTheTarget()
    {
        ClearBoard(P(0, 2));
        Character boss = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(0, 4));
        Manager.SelectAbility(3);
        // Knives reach (0,3) but not (0,5), three cells away.
        Assert.Contains(P(0, 3), Targets());
        Assert.DoesNotContain(P(0, 5), Targets());
        // Tapping the empty (0,3) keeps the selection and all three knives. Hitting the boss at
        // (0,4) costs one knife and 2 of its health.
        Tap(P(0, 3));
        Assert.True(Manager.hasAbilitySelected);
        Assert.Equal(3, Manager.numberOfKnives);
        Tap(P(0, 4));
        Assert.Equal(10, boss.healthPoints);
        Assert.Equal(2, Manager.numberOfKnives);
        AssertUsed();
    }

    [Fact]
    public void TheCrossbowShootsAlongItsSixLinesOverLava()
    {
        ClearBoard(P(0, 2));
        // Lava at (0,3) is also marked unwalkable, yet the shot still reaches past it.
        Cell(P(0, 3)).isLava = true;
        Cell(P(0, 3)).isWalkable = false;
        Character boss = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(0, 5));
        Manager.SelectAbility(4);
        // (0,6) beyond the lava on the hero's column is a target, and so is (2,2) on another of
        // the six lines. The lava cell itself is not a target, nor is (1,3), which lies off every
        // line from (0,2).
        Assert.Contains(P(0, 6), Targets());
        Assert.Contains(P(2, 2), Targets());
        Assert.DoesNotContain(P(0, 3), Targets());
        Assert.DoesNotContain(P(1, 3), Targets());
        Tap(P(0, 5));
        Assert.Equal(10, boss.healthPoints);
        Assert.Equal(2, Manager.numberOfBolts);
        AssertUsed();
    }

    [Fact]
    public void TheStunGrenadeStunsTheEnemiesAroundItsTargetForTwoTurns()
    {
        ClearBoard(P(0, 2));
        Character stunned = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(0, 6));
        Character free = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(2, 6));
        Manager.SelectAbility(5);
        // Tapping (0,5) stuns the enemy at (0,6) beside it, while the one at (2,6) stays free and
        // moves on this turn.
        Tap(P(0, 5));
        Assert.Equal(0, Manager.numberOfStunGrenades);
        AssertUsed();
        Assert.Equal(P(0, 6), stunned.currentPositionCell);
        Assert.NotEqual(P(2, 6), free.currentPositionCell);
        // The stunned enemy keeps its cell for one more enemy turn and then reports no longer
        // stunned. In the turn after, it steps to (0,5).
        NpcTurn();
        Assert.Equal(P(0, 6), stunned.currentPositionCell);
        Assert.False(stunned.IsStunned());
        NpcTurn();
        Assert.Equal(P(0, 5), stunned.currentPositionCell);
    }
}
