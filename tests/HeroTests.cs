/*
 * Checks how the hero handles a turn: each test clears the board, places the hero and enemies,
 * taps cells, then asserts on positions, occupancy flags, inventory counters and the chest
 * message. AssertHeroOn is the shared end state. It checks the hero's cell and its occupied flag,
 * the transform at that cell plus characterVecCompensator, and that control came back.
 */
using System.Linq;
using Gamelogic.Grids;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroTests : GameTest
{
    void AssertHeroOn(FlatHexPoint point)
    {
        Assert.Equal(point, Hero.currentPositionCell);
        Assert.True(Cell(point).isOcupied);
        Assert.Equal(Cell(point).transform.position + Board.characterVecCompensator, Hero.transform.position);
        Assert.True(Board.CanPlayerMove());
    }

    [Fact]
    public void TheHeroWalksToATappedCellThenTheEnemiesActAndControlComesBack()
    {
        ClearBoard(P(0, 2));
        Character melee = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(0, 9));
        Tap(P(0, 6));
        AssertHeroOn(P(0, 6));
        Assert.False(Cell(P(0, 2)).isOcupied);
        // The melee enemy started on (0, 9), so ending on (0, 8) shows the enemy turn moved it one
        // cell toward the hero.
        Assert.Equal(P(0, 8), melee.currentPositionCell);
    }

    [Fact]
    public void ATapWhileTheHeroWalksSetsTheNewPath()
    {
        ClearBoard(P(0, 2));
        EasyTouch.SimpleTap(Board.GetGrid()[P(0, 8)].gameObject);
        // After 0.3 seconds of a walk toward (0, 8), the hero has moved one cell, so the next tap
        // lands mid-walk.
        Host.Step(0.3f);
        Assert.Equal(P(0, 3), Hero.currentPositionCell);
        Tap(P(2, 3));
        AssertHeroOn(P(2, 3));
        // Only one occupied cell on the whole grid shows that redirecting left no stale occupancy
        // on the abandoned path.
        Assert.Equal(1, Board.GetGrid().Count(point => Cell(point).isOcupied));
    }

    [Fact]
    public void TapsDoNothingWhileTheHeroHasNoControlOrOnLava()
    {
        ClearBoard(P(0, 2));
        Cell(P(0, 5)).isLava = true;
        Cell(P(0, 5)).isWalkable = false;
        Tap(P(0, 5));
        Assert.Equal(P(0, 2), Hero.currentPositionCell);
        Board.SetPlayerCanMove(false);
        // With control removed, the tap is sent directly and a full second is stepped, which gives
        // any walk time to show.
        EasyTouch.SimpleTap(Board.GetGrid()[P(0, 3)].gameObject);
        Host.Step(1);
        Assert.Equal(P(0, 2), Hero.currentPositionCell);
    }

    [Fact]
    public void TheHeroWalksBesideATappedChestAndOntoTheExit()
    {
        ClearBoard(P(0, 2));
        Cell(P(0, 6)).isChest = Cell(P(0, 6)).isClose = true;
        Cell(P(0, 6)).isWalkable = false;
        Tap(P(0, 6));
        // The closed chest is not walkable, so the walk stops on the adjacent cell and the chest
        // stays closed.
        AssertHeroOn(P(0, 5));
        Assert.True(Cell(P(0, 6)).isClose);

        Board.SetEntrancePoint();
        Tap(P(0, 11));
        AssertHeroOn(P(0, 11));
    }

    [Theory]
    [InlineData(GameManager.GameLanguage.English, "You've found 3 Bolts|You've found 3 Knives|You've found 1 Holy Grenade|You've found 1 Stun Grenade")]
    [InlineData(GameManager.GameLanguage.Portuguese, "Encontrou 3 Setas|Encontrou 3 Facas|Encontrou 1 Granada Santa|Encontrou 1 Granada de Atordoar")]
    [InlineData(GameManager.GameLanguage.Spanish, "Has encontrado 3 Flechas|Has encontrado 3 Cuchillos|Has encontrado 1 Granada Santa|Has encontrado 1 Granada de Aturdir")]
    public void AnAdjacentChestOpensOnceWithItsRewardAndAFadingMessage(GameManager.GameLanguage language, string messages)
    {
        ClearBoard(P(0, 5));
        Cell(P(0, 6)).isChest = Cell(P(0, 6)).isClose = true;
        Cell(P(0, 6)).isWalkable = false;
        Manager.language = language;
        int[] before = { Manager.numberOfBolts, Manager.numberOfKnives, Manager.numberOfHolyGrenades, Manager.numberOfStunGrenades };

        Tap(P(0, 6));
        int[] gained = { Manager.numberOfBolts - before[0], Manager.numberOfKnives - before[1], Manager.numberOfHolyGrenades - before[2], Manager.numberOfStunGrenades - before[3] };
        // Exactly one counter must rise. Its index, in the order bolts, knives, holy grenades,
        // stun grenades, also picks the message from the pipe-separated list. For example, if
        // knives rise by 3, reward is 1 and the English text is the second entry. Bolts and knives
        // come in threes, grenades singly.
        int reward = gained.Select((count, index) => count > 0 ? index : -1).Single(index => index >= 0);
        Assert.Equal(reward < 2 ? 3 : 1, gained[reward]);
        Text text = Manager.ChestInfoText.GetComponent<Text>();
        Assert.Equal(messages.Split('|')[reward], text.text);
        Assert.True(Manager.ChestInfoText.activeSelf && Manager.ChestOpenAudio.isPlaying);
        Assert.False(Cell(P(0, 6)).isClose);
        Assert.Same(Cell(P(0, 6)).chestSprites[1], Cell(P(0, 6)).rewardChest.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Board.CanPlayerMove());

        // The message stays opaque for 3 seconds and is near half alpha at 4. It is still shown at
        // 4.96 and hidden with alpha 0 by 5.06.
        Host.Step(3);
        Assert.Equal(1f, text.color.a, 2);
        Host.Step(1);
        Assert.Equal(0.5f, text.color.a, 1);
        Host.Step(0.96f);
        Assert.True(Manager.ChestInfoText.activeSelf);
        Host.Step(0.1f);
        Assert.False(Manager.ChestInfoText.activeSelf);
        Assert.Equal(0f, text.color.a, 2);

        // A second tap shows no message and leaves the counter at its value after the first
        // opening.
        Tap(P(0, 6));
        Assert.False(Manager.ChestInfoText.activeSelf);
        Assert.Equal(before[reward] + gained[reward], new[] { Manager.numberOfBolts, Manager.numberOfKnives, Manager.numberOfHolyGrenades, Manager.numberOfStunGrenades }[reward]);
    }

    [Fact]
    public void TheHeroAttacksAnAdjacentEnemyAndKillsIt()
    {
        ClearBoard(P(0, 5));
        Character melee = Spawn((int)Character.CharacterTypeReference.NpcMelee, P(0, 6));
        Character boss = Spawn((int)Character.CharacterTypeReference.DemonBosstype2, P(1, 5));
        Tap(P(0, 6));
        Assert.False(melee.hasSpawn);
        // The killed melee enemy frees its cell, and the hero stays where it was.
        Assert.False(Cell(P(0, 6)).isOcupied);
        AssertHeroOn(P(0, 5));
        Tap(P(1, 5));
        // The boss survives the attack with 10 health points.
        Assert.Equal(10, boss.healthPoints);
        AssertHeroOn(P(0, 5));
    }
}
