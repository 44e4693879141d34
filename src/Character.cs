/*
 * Holds one character's state (type, cell, health, stun, demon timer) and carries out its actions
 * on the board. Every action ends in EndAction. For the hero that blocks player moves and starts
 * the NPC turn; for an NPC it raises the spawn timer and sets canAction. Moves run as the WalkPath
 * coroutine and keep each cell's isOcupied flag matched to the characters' positions. All damage
 * goes through GetHit, which removes a dead NPC but leaves the hero on the board with health at
 * zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gamelogic.Grids;

public class Character : MonoBehaviour
{
    /// <summary>
    /// These values index healthAndDamageOfType and Program's marks, so their order must not
    /// change.
    /// </summary>
    public enum CharacterTypeReference
    {
        Player = 0,
        NpcMelee = 1,
        NpcRanged = 2,
        NpcMagic = 3,
        DemonRisertype = 4,
        DemonMaster = 5,
        DemonBosstype1 = 6,
        DemonType1 = 7,
        DemonBosstype3 = 8,
        DemonBosstype2 = 9
    }

    // Full health and damage of each type, in the order of CharacterTypeReference.
    private static readonly int[,] healthAndDamageOfType =
    {
        { 10, 2 }, { 2, 1 }, { 2, 1 }, { 2, 2 }, { 3, 1 }, { 3, 1 }, { 8, 2 }, { 1, 1 }, { 10, 2 }, { 12, 1 }
    };
    /// <summary>
    /// SendFlashbang sets stunnedTurns to this value. With 2, IsStunned stays true until
    /// RefreshState has run twice.
    /// </summary>
    private const int turnsOfStun = 2;
    private const int turnsOfPentaOfFire = 2;

    /// <summary>
    /// Holds a CharacterTypeReference value and is used as the row index into
    /// healthAndDamageOfType.
    /// </summary>
    public int typeOfCharacter;
    public FlatHexPoint currentPositionCell;
    /// <summary>
    /// RemoveFromBoard frees the character's cell only while this is true.
    /// </summary>
    public bool hasSpawn;
    public int healthPoints;
    public bool canAction;

    GameGenerator gameGenerator;

    private List<FlatHexPoint> pathToWalk;
    /// <summary>
    /// RefreshState lowers this on every call, so it can go below zero; IsStunned only tests for a
    /// value above zero.
    /// </summary>
    private int stunnedTurns = 0;
    /// <summary>
    /// Counts NPC actions. The spawn, spell and jump actions reset it to zero.
    /// </summary>
    private int spawnDemonTimer = 0;

    void Awake()
    {
        // A GameObject tagged "board" with a GameGenerator must already exist when this runs.
        gameGenerator = GameObject.FindGameObjectWithTag("board").GetComponent<GameGenerator>();
    }

    /// <summary>
    /// Restores full health from the table and clears stun and timer. A type outside 0 to 9 throws.
    /// </summary>
    public void SetTypeOfCharacter(int type)
    {
        typeOfCharacter = type;
        healthPoints = healthAndDamageOfType[type, 0];
        stunnedTurns = 0;
        spawnDemonTimer = 0;
    }

    public void SetSortingLayer(int cellSortingOrder)
    {
        // The offset of 4 sorts the character in front of the cell sprite it stands on.
        GetComponent<SpriteRenderer>().sortingOrder = cellSortingOrder + 4;
    }

    public void SetMoveCharacter(IEnumerable<FlatHexPoint> path)
    {
        pathToWalk = path.ToPointList();
        // It is started by name so that CancelPreviousMove can stop it with
        // StopCoroutine("WalkPath").
        StartCoroutine("WalkPath");
    }

    private IEnumerator WalkPath()
    {
        // The path starts at the character's own cell. An NPC takes one step a turn, the hero walks
        // it all, and neither steps into a cell that another character holds by then.
        for (int i = 1; i < pathToWalk.Count; i++)
        {
            // Each step waits 0.2 s, so a three-step hero walk takes 0.6 s before the turn ends.
            yield return new WaitForSeconds(0.2f);
            // A cell taken meanwhile ends the walk early; EndAction still runs after the loop.
            if (gameGenerator.GetGrid()[pathToWalk[i]].GetComponent<WalkableNodeCell>().isOcupied)
            {
                break;
            }
            MoveToCell(pathToWalk[i]);
            if (typeOfCharacter != (int)CharacterTypeReference.Player)
            {
                break;
            }
        }
        EndAction();
    }

    private void MoveToCell(FlatHexPoint point)
    {
        // The old cell is freed before the new one is marked, so one character never holds two
        // cells.
        gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = false;
        currentPositionCell = point;
        WalkableNodeCell cell = gameGenerator.GetGrid()[point].GetComponent<WalkableNodeCell>();
        cell.isOcupied = true;
        transform.position = cell.transform.position + gameGenerator.characterVecCompensator;
        SetSortingLayer(cell.gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
    }

    private void EndAction()
    {
        if (typeOfCharacter == (int)CharacterTypeReference.Player)
        {
            gameGenerator.SetPlayerCanMove(false);
            gameGenerator.DoNPCTurn();
        }
        else
        {
            spawnDemonTimer++;
            canAction = true;
        }
    }

    public void ActionAttackCharacter(GameObject target)
    {
        // The damage comes from the attacker's row: the hero (type 0) deals 2 and NpcMelee deals
        // 1.
        target.GetComponent<Character>().GetHit(healthAndDamageOfType[typeOfCharacter, 1]);
        EndAction();
    }

    public void FireNormalArrow(GameObject target)
    {
        ActionAttackCharacter(target);
    }

    public void FireMagicWarlock(GameObject target)
    {
        ActionAttackCharacter(target);
    }

    public void FireBossWeapon1(GameObject target)
    {
        ActionAttackCharacter(target);
    }

    public void GetHitFromTerrain(int minDamage, int maxDamage)
    {
        // Unity's integer Random.Range leaves out the upper bound, so (1, 5) deals 1 to 4.
        GetHit(UnityEngine.Random.Range(minDamage, maxDamage));
    }

    private void GetHit(int damage)
    {
        healthPoints -= damage;
        // Only NPCs are removed; the hero's health simply stays at zero or below.
        if (healthPoints <= 0 && typeOfCharacter != (int)CharacterTypeReference.Player)
        {
            RemoveFromBoard();
        }
    }

    public void RemoveFromBoard()
    {
        // The guard keeps a second removal from clearing a cell that another character may hold by
        // then.
        if (hasSpawn)
        {
            gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = false;
        }
        hasSpawn = false;
        // The object is parked rather than destroyed, so it stays in NpcList for reuse.
        transform.position = new Vector3(0, 10000, 0);
    }

    public bool IsStunned()
    {
        return stunnedTurns > 0;
    }

    public void RefreshState()
    {
        stunnedTurns--;
        canAction = true;
    }

    public int GetSpawnDemonTimer()
    {
        return spawnDemonTimer;
    }

    public void SendDemonRiserPower(FlatHexPoint point)
    {
        // The demon is spawned only on an accessible cell, but the turn ends either way.
        if (gameGenerator.IsCellAccessible(gameGenerator.GetGrid()[point]))
        {
            gameGenerator.SpawnEnemyAt((int)CharacterTypeReference.DemonType1, point);
        }
        EndAction();
        // NPC EndAction has just raised the timer, so this reset must come after it.
        spawnDemonTimer = 0;
    }

    public void ThrowDemonMasterSpell(FlatHexPoint point)
    {
        gameGenerator.GetGrid()[point].GetComponent<WalkableNodeCell>().SetPentaOfFire(turnsOfPentaOfFire);
        EndAction();
        spawnDemonTimer = 0;
    }

    public void JumpTo(FlatHexPoint point)
    {
        if (gameGenerator.HasEnemyInPointAndSpawned(point))
        {
            Character enemy = gameGenerator.ReturnEnemyNPCinPoint(point).GetComponent<Character>();
            // Damage equal to the enemy's remaining health removes it and frees its cell before
            // the hero moves in.
            enemy.GetHit(enemy.healthPoints);
        }
        MoveToCell(point);
        EndAction();
        spawnDemonTimer = 0;
    }

    public void SendHE(FlatHexPoint point)
    {
        // Every spawned enemy on the point or a neighbouring cell takes the user's damage once.
        foreach (Character enemy in GetEnemiesOnAndAround(point))
        {
            enemy.GetHit(healthAndDamageOfType[typeOfCharacter, 1]);
        }
        EndAction();
    }

    public void SendFlashbang(FlatHexPoint point)
    {
        foreach (Character enemy in GetEnemiesOnAndAround(point))
        {
            // Assigning instead of adding means a second flashbang resets the count to 2 rather
            // than raising it.
            enemy.stunnedTurns = turnsOfStun;
        }
        EndAction();
    }

    public void SetThrowKnive(FlatHexPoint point)
    {
        // This expects a spawned enemy at the point.
        ActionAttackCharacter(gameGenerator.ReturnEnemyNPCinPoint(point));
    }

    public void SetUseCrossbow(FlatHexPoint point)
    {
        ActionAttackCharacter(gameGenerator.ReturnEnemyNPCinPoint(point));
    }

    private List<Character> GetEnemiesOnAndAround(FlatHexPoint point)
    {
        // The list of points is the neighbours plus the point itself.
        List<FlatHexPoint> points = gameGenerator.GetGrid().GetNeighbors(point).ToPointList();
        points.Add(point);
        List<Character> enemies = new List<Character>();
        foreach (FlatHexPoint enemyPoint in points)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(enemyPoint))
            {
                enemies.Add(gameGenerator.ReturnEnemyNPCinPoint(enemyPoint).GetComponent<Character>());
            }
        }
        return enemies;
    }
}
