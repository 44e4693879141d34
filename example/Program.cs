/*
 * Runs the game as a text session: it seeds and builds the scene, prints the board, then reads one
 * command per line from standard input until input ends. "a N" only selects ability N through the
 * manager. A bare number taps that child of the board's transform, then steps frames until the
 * hero may move again. After each accepted command the board is printed again; any other line
 * prints a usage hint and skips the reprint.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Gamelogic.Grids;
using HedgehogTeam.EasyTouch;

/// <summary>
/// The host's part: loads the scene, then reads taps ("N" taps child N) and ability buttons
/// ("a N") from standard input, stepping game time until the turn is over after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Indexed by typeOfCharacter, so its ten marks follow the order of
    /// Character.CharacterTypeReference.
    /// </summary>
    const string enemyMarks = "@mrwRMBdTS";

    public static void Main(string[] args)
    {
        // Without an argument the seed comes from the tick count, so each run differs; a
        // non-numeric argument makes int.Parse throw.
        Scene.Load(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int number;
            // Only abilities 1 to 5 pass this check, and selecting one steps no frames.
            if (words.Length == 2 && words[0] == "a" && int.TryParse(words[1], out number) && number >= 1 && number <= 5)
            {
                Scene.manager.SelectAbility(number);
            }
            else if (words.Length == 1 && int.TryParse(words[0], out number) && number >= 0 && number < Scene.board.transform.childCount)
            {
                // The range check above keeps GetChild from throwing on a bad number.
                EasyTouch.SimpleTap(Scene.board.transform.GetChild(number).gameObject);
                StepUntilTurnIsOver();
            }
            else
            {
                Console.WriteLine("Type a cell's number to tap it, or 'a N' to press ability N's button (1 jump, 2 holy grenade, 3 knives, 4 crossbow, 5 stun grenade).");
                continue;
            }
            Print();
        }
    }

    public static void StepUntilTurnIsOver()
    {
        Character hero = Scene.board.Player1.GetComponent<Character>();
        // The loop continues while the hero still runs a coroutine or the board still refuses
        // player moves. The 1000-frame cap ends it if the turn never comes back.
        for (int frame = 0; frame < 1000 && (Host.IsRunningCoroutine(hero) || !Scene.board.CanPlayerMove()); frame++)
        {
            Host.StepFrame();
        }
    }

    static void Print()
    {
        GameGenerator board = Scene.board;
        Character hero = board.Player1.GetComponent<Character>();
        // Cell (X, Y) goes to row 28 - 2Y - X and column 4(X + 4) + 1. For example, (0,0) lands at
        // row 28, column 17, and (1,0) at row 27, column 21. Points outside the 32 by 38 area make
        // CopyTo throw.
        char[][] rows = new char[32][];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = new string(' ', 38).ToCharArray();
        }
        foreach (FlatHexPoint point in board.GetGrid())
        {
            WalkableNodeCell cell = board.GetGrid()[point].GetComponent<WalkableNodeCell>();
            // Only three characters are copied, so cell numbers of 100 or more lose their last
            // digit.
            string text = Mark(cell, hero) + cell.numberInGrid.ToString("00");
            text.CopyTo(0, rows[28 - 2 * point.Y - point.X], 4 * (point.X + 4) + 1, 3);
        }
        StringBuilder output = new StringBuilder();
        foreach (char[] row in rows)
        {
            // Rows that no cell reached are left out.
            if (new string(row).Trim().Length > 0)
            {
                output.AppendLine(new string(row).TrimEnd());
            }
        }
        GameManager manager = Scene.manager;
        output.AppendLine("health " + hero.healthPoints + "  holy grenades " + manager.numberOfHolyGrenades + "  knives " + manager.numberOfKnives
            + "  bolts " + manager.numberOfBolts + "  stun grenades " + manager.numberOfStunGrenades + "  time " + board.GetDungeonTimeCounter());
        if (manager.ChestInfoText.activeSelf)
        {
            output.AppendLine(manager.ChestInfoText.GetComponent<Text>().text);
        }
        if (hero.healthPoints <= 0)
        {
            output.AppendLine("The hero is dead.");
        }
        Console.Write(output);
    }

    static char Mark(WalkableNodeCell cell, Character hero)
    {
        // The order of these checks sets what shows when several apply: hero, enemy, target,
        // pentagram, chest, then terrain.
        if (cell.myFlatHexPoint.Equals(hero.currentPositionCell))
        {
            return '@';
        }
        if (Scene.board.HasEnemyInPointAndSpawned(cell.myFlatHexPoint))
        {
            return enemyMarks[Scene.board.ReturnEnemyNPCinPoint(cell.myFlatHexPoint).GetComponent<Character>().typeOfCharacter];
        }
        if (cell.gameTargetsPlayer.activeSelf)
        {
            return '*';
        }
        if (cell.GetHasPentaOfFire())
        {
            return 'P';
        }
        if (cell.isChest)
        {
            // A chest still closed prints as 'C' and an opened one as 'c'.
            return cell.isClose ? 'C' : 'c';
        }
        return cell.isLava ? '~' : cell.isEntrance ? 'E' : '.';
    }
}
