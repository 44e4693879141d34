/*
 * Turns taps on hex cells into hero actions and then runs the enemy turn that follows. A simple
 * tap either fires the selected ability at the tapped point, or, when no ability is selected,
 * attacks, walks, enters an entrance or opens a chest. Movement is planned by grid.AStar from the
 * hero's current cell and handed to Character.SetMoveCharacter. DoNPCTurn starts
 * CheckForNPCActions, which gives each spawned NPC one action through NpcBehaviour and then polls
 * every frame until all spawned NPCs have canAction true. Only then are cells and cooldowns
 * refreshed, playerCanAction is restored if the hero still has health, and every spawned NPC's
 * canAction is cleared for the next turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gamelogic;
using Gamelogic.Grids;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    /// <summary>
    /// Entry point for a short tap. Nothing happens unless something was picked and playerCanAction
    /// is true. The picked object's WalkableNodeCell supplies the hex point, and whether an ability
    /// is selected decides between the ability branch and the plain move or attack branch.
    /// </summary>
    void On_SimpleTap(Gesture gesture)
    {
        if (gesture.GetCurrentPickedObject() != null && playerCanAction)
        {
            // Each ability block below tests a different id from 1 to 5 against
            // GetAbilitySelected. In every block the game manager records the use first, and then
            // the hero's Character carries it out at the tapped point.
            if(gameManager.hasAbilitySelected)
            {
                // Jump (id 1) also refuses a point whose enemy is DemonBosstype1, DemonType1 or
                // DemonBosstype3. Because of the && chain, IsValidPointToUseAbility is tested
                // before the enemy's type is read.
                var myFlatHexPoint = gesture.GetCurrentPickedObject().GetComponent<WalkableNodeCell>().myFlatHexPoint;

                //USE JUMP
                if(gameManager.GetAbilitySelected() == 1 && IsValidPointToUseAbility(myFlatHexPoint)
                    && ReturnEnemyNPCinPoint(myFlatHexPoint).GetComponent<Character>().typeOfCharacter != (int)Character.CharacterTypeReference.DemonBosstype1
                    && ReturnEnemyNPCinPoint(myFlatHexPoint).GetComponent<Character>().typeOfCharacter != (int)Character.CharacterTypeReference.DemonType1
                    && ReturnEnemyNPCinPoint(myFlatHexPoint).GetComponent<Character>().typeOfCharacter != (int)Character.CharacterTypeReference.DemonBosstype3)
                {
                    gameManager.SetUseJump();
                    Player1.GetComponent<Character>().JumpTo(myFlatHexPoint);
                }
                //USE HE
                if(gameManager.GetAbilitySelected() == 2 && IsValidPointToUseAbility(myFlatHexPoint))
                {
                    gameManager.SetUseHE();
                    Player1.GetComponent<Character>().SendHE(myFlatHexPoint);
                }
                //USE KNIVE
                if(gameManager.GetAbilitySelected() == 3 && IsValidPointToUseAbility(myFlatHexPoint) && HasEnemyInPointAndSpawned(myFlatHexPoint))
                {
                    // Knives (id 3) and crossbow (id 4) also require a spawned enemy on the point,
                    // while HE (id 2) and the stun grenade (id 5) need only a valid point.
                    gameManager.SetUseKnives();
                    Player1.GetComponent<Character>().SetThrowKnive(myFlatHexPoint);
                }
                //USE CROSSBOW
                if(gameManager.GetAbilitySelected() == 4 && IsValidPointToUseAbility(myFlatHexPoint) && HasEnemyInPointAndSpawned(myFlatHexPoint))
                {                   
                    gameManager.SetUseCrossbow();
                    Player1.GetComponent<Character>().SetUseCrossbow(myFlatHexPoint);
                }

                //USE STUN GRENADE
                if(gameManager.GetAbilitySelected() == 5 && IsValidPointToUseAbility(myFlatHexPoint))
                {
                    gameManager.SetUseStunGrenade();
                    Player1.GetComponent<Character>().SendFlashbang(myFlatHexPoint);
                }
            }
            else
            {
                // With no ability selected, an adjacent cell can be attacked or opened directly,
                // while a farther cell can only be walked to. The checks below are separate ifs,
                // not else-ifs, so every one whose condition holds runs on the same tap.
                var myFlatHexPoint = gesture.GetCurrentPickedObject().GetComponent<WalkableNodeCell>().myFlatHexPoint;
                if (PointIsMyNeighbour(myFlatHexPoint))
                {
                    // An adjacent spawned enemy is attacked in place rather than walked to.
                    if (HasEnemyInPointAndSpawned(myFlatHexPoint))
                    {
                        Player1.GetComponent<Character>().ActionAttackCharacter(ReturnEnemyNPCinPoint(myFlatHexPoint));
                    }
                    if (ThePointHasEnemyNearby(myFlatHexPoint))
                    {
                    }
                    //See if it is the entrance point of next level
                    if (IsEntrancePoint(myFlatHexPoint))
                    {
                        MovePlayerToEntrance(myFlatHexPoint);
                    }
                    if (IsWalkablePoint(myFlatHexPoint))
                    {
                        MovePlayerTo(myFlatHexPoint);
                    }
                    // An adjacent chest is opened from where the hero already stands, and
                    // TryToOpenChest ignores a chest that is already open.
                    if (grid[myFlatHexPoint].GetComponent<WalkableNodeCell>().isChest)
                    {
                        TryToOpenChest(myFlatHexPoint);
                    }
                }
                else
                {
                    // Farther cells are checked in a different order, walk, then entrance, then
                    // chest approach, and none of these checks attacks.
                    if (IsWalkablePoint(myFlatHexPoint))
                    {
                        MovePlayerTo(myFlatHexPoint);
                    }
                    if (IsEntrancePoint(myFlatHexPoint))
                    {
                        MovePlayerToEntrance(myFlatHexPoint);
                    }
                    // A distant chest is not opened by this tap. The hero is walked to the cell
                    // before it, and a later tap made while adjacent opens it.
                    if (grid[myFlatHexPoint].GetComponent<WalkableNodeCell>().isChest)
                    {
                        MovePlayerNextToChest(myFlatHexPoint);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows a chest message and schedules its fade. The text stays fully opaque for 3 s, its alpha
    /// is tweened to 0 over the next 2 s, and DisableChestInfoText hides the object at 5 s, when
    /// the fade ends. Cancelling the running tween and the pending coroutine first lets a new
    /// message restart that timeline instead of being hidden early by the previous one.
    /// </summary>
    private void SetChestInfoText(string textToSet)
    {
        LeanTween.cancel(gameManager.ChestInfoText);
        // StopCoroutine given a name only stops coroutines that were started by that same name,
        // which is why the coroutine is also started by string below.
        StopCoroutine("DisableChestInfoText");
        gameManager.ChestInfoText.GetComponent<Text>().text = textToSet;
        // Alpha is reset to 1 because an earlier fade may have left the text fully transparent.
        gameManager.ChestInfoText.GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
        gameManager.ChestInfoText.SetActive(true);
        LeanTween.alphaText(gameManager.ChestInfoText.GetComponent<RectTransform>(), 0, 2f).setDelay(3f);
        StartCoroutine("DisableChestInfoText");
    }

    /// <summary>
    /// Waits out the 3 s delay plus the 2 s fade before hiding the text.
    /// </summary>
    private IEnumerator DisableChestInfoText()
    {
        yield return new WaitForSeconds(5f);
        gameManager.ChestInfoText.SetActive(false);
    }

    /// <summary>
    /// Opens a closed chest only once. It clears isClose so repeated taps do nothing, swaps the
    /// chest sprite to chestSprites[1], awards one of four rewards and shows the matching message.
    /// </summary>
    private void TryToOpenChest(FlatHexPoint thisPoint)
    {
        if (grid[thisPoint].GetComponent<WalkableNodeCell>().isClose)
        {
            gameManager.ChestOpenAudio.Play();
            grid[thisPoint].GetComponent<WalkableNodeCell>().isClose = false;
            grid[thisPoint].GetComponent<WalkableNodeCell>().rewardChest.GetComponent<SpriteRenderer>().sprite = grid[thisPoint].GetComponent<WalkableNodeCell>().chestSprites[1];
            // The int overload of Random.Range excludes its upper bound, so random is 0 to 3. The
            // mapping is 0 bolts, 1 knives, 2 holy grenade and 3 stun grenade, and the same index
            // is passed to IncreaseNumberOfGivenEquipmentNumber.
            int random = UnityEngine.Random.Range(0, 4);
            gameManager.IncreaseNumberOfGivenEquipmentNumber(random);
            switch(random)
            {
                case 0:
                    // The message is chosen per language. For a language other than English,
                    // Portuguese or Spanish, the reward is still counted but no text is shown.
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.English)
                    {
                        SetChestInfoText("You've found 3 Bolts");
                    }
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.Portuguese)
                    {
                        SetChestInfoText("Encontrou 3 Setas");
                    }
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.Spanish)
                    {
                        SetChestInfoText("Has encontrado 3 Flechas");
                    }
                break;
                case 1:
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.English)
                    {
                        SetChestInfoText("You've found 3 Knives");
                    }
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.Portuguese)
                    {
                        SetChestInfoText("Encontrou 3 Facas");
                    }
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.Spanish)
                    {
                        SetChestInfoText("Has encontrado 3 Cuchillos");
                    }
                break;
                case 2:
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.English)
                    {
                        SetChestInfoText("You've found 1 Holy Grenade");
                    }
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.Portuguese)
                    {
                        SetChestInfoText("Encontrou 1 Granada Santa");
                    }
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.Spanish)
                    {
                        SetChestInfoText("Has encontrado 1 Granada Santa");
                    }
                break;
                case 3:
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.English)
                    {
                        SetChestInfoText("You've found 1 Stun Grenade");
                    }
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.Portuguese)
                    {
                        SetChestInfoText("Encontrou 1 Granada de Atordoar");
                    }
                    if (gameManager.GetLanguage() == (int)GameManager.GameLanguage.Spanish)
                    {
                        SetChestInfoText("Has encontrado 1 Granada de Aturdir");
                    }
                break;
            }

        }
    }

    /// <summary>
    /// Plans a walk to an entrance cell. The target must pass IsCellAccessibleWithEntrance, which
    /// is the same predicate the search applies to every cell, so entrance cells count as passable
    /// here.
    /// </summary>
    void MovePlayerToEntrance(FlatHexPoint thisPoint)
    {
        if (playerCanAction && IsCellAccessibleWithEntrance(grid[thisPoint]))
        {
            // A heuristic of 0 with a step cost of 1 makes the search return a fewest-steps path.
            // The first search only confirms that a path exists, so CancelPreviousMove is reached
            // only for a reachable tap and an unreachable one leaves the current movement running.
            // The search then runs again to obtain the path.
            if (grid.AStar(
                Player1.GetComponent<Character>().currentPositionCell,
                thisPoint,
                (a, b) => 0,
                IsCellAccessibleWithEntrance,
                (a, b) => 1.0f) != null)
            {
                CancelPreviousMove();
                var path = grid.AStar(
                Player1.GetComponent<Character>().currentPositionCell,
                thisPoint,
                (a, b) => 0,
                IsCellAccessibleWithEntrance,
                (a, b) => 1.0f);
                Player1.GetComponent<Character>().SetMoveCharacter(path);
            }
        }
    }

    /// <summary>
    /// Follows the same plan as MovePlayerToEntrance, but uses IsCellAccessible both as the target
    /// check and as the passability test.
    /// </summary>
    void MovePlayerTo(FlatHexPoint thisPoint)
    {
        if (playerCanAction && IsCellAccessible(grid[thisPoint]))
        {
            if (grid.AStar(
                Player1.GetComponent<Character>().currentPositionCell,
                thisPoint,
                (a, b) => 0,
                IsCellAccessible,
                (a, b) => 1.0f) != null)
            {
                CancelPreviousMove();
                var path = grid.AStar(
                Player1.GetComponent<Character>().currentPositionCell,
                thisPoint,
                (a, b) => 0,
                IsCellAccessible,
                (a, b) => 1.0f);
                Player1.GetComponent<Character>().SetMoveCharacter(path);
            }
        }
    }

    /// <summary>
    /// Paths to the chest with IsCellAccessibleWithChest so the chest cell itself can be a search
    /// target, then drops the last point with ButLast. For example, a path ending B, Chest makes
    /// the hero stop on B, next to the chest.
    /// </summary>
    void MovePlayerNextToChest(FlatHexPoint thisPoint)
    {
        //chest not open, but filter to reveal, you can move to it
        if (playerCanAction && IsCellAccessibleWithChest(grid[thisPoint]))
        {
            if (grid.AStar(
                Player1.GetComponent<Character>().currentPositionCell,
                thisPoint,
                (a, b) => 0,
                IsCellAccessibleWithChest,
                (a, b) => 1.0f) != null)
            {
                CancelPreviousMove();
                var path = grid.AStar(
                Player1.GetComponent<Character>().currentPositionCell,
                thisPoint,
                (a, b) => 0,
                IsCellAccessibleWithChest,
                (a, b) => 1.0f);
                Player1.GetComponent<Character>().SetMoveCharacter(path.ButLast());
            }
        }
    }

    void On_LongTap(Gesture gesture)
    {
    }
    void On_LongTapEnd(Gesture gesture)
    {
    }

    //this step is made to avoid race conditions, this way the player will only have the new available cells to interact
    //after all NPCs finished their turn, and not refresh the cells on each NPC action
    public void SetHasCompletedCharacterAction()
    {
        // CheckForAllEnemiesCompletedAction also sets this flag, and either write releases the
        // WaitUntil in CheckForNPCActions.
        lastCharacterCompletedAction = true;
    }

    /// <summary>
    /// Calls RefreshCell on the WalkableNodeCell of every direct child, so each child of this
    /// object is expected to carry one.
    /// </summary>
    private void RefreshCells()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<WalkableNodeCell>().RefreshCell();
        }
    }

    /// <summary>
    /// Starts the enemy turn. Both of the hero's ranged point lists are updated before
    /// CheckForNPCActions is started by name.
    /// </summary>
    public void DoNPCTurn()
    {
        UpdatePlayerRangedListPoints();
        UpdatePlayerRangedWarlockListPoints();
        StartCoroutine("CheckForNPCActions");
    }

    IEnumerator CheckForNPCActions()
    {
        // The flag is cleared before any NPC acts so the wait below cannot pass on the true value
        // left over from the previous turn.
        lastCharacterCompletedAction = false;
        for (int i = 0; i < NpcList.Count; i++)
        {
            // A stunned NPC loses its action and only has its state refreshed. Once the hero is
            // dead the others are only marked done. NPCs that have not spawned are skipped entirely.
            if (NpcList[i].GetComponent<Character>().hasSpawn && !NpcList[i].GetComponent<Character>().IsStunned() && ArePlayersAlive())
            {                
                NpcBehaviour(NpcList[i]);
            }
            else if(NpcList[i].GetComponent<Character>().hasSpawn && NpcList[i].GetComponent<Character>().IsStunned())
            {
                NpcList[i].GetComponent<Character>().RefreshState();
            }
            else if (NpcList[i].GetComponent<Character>().hasSpawn)
            {
                NpcList[i].GetComponent<Character>().canAction = true;
            }
        }
        // The poller starts only after every NPC has been given its action for this turn. The
        // coroutine then waits until the poller or SetHasCompletedCharacterAction sets the flag.
        StartCoroutine("CheckForAllEnemiesCompletedAction");
        yield return new WaitUntil(() => lastCharacterCompletedAction == true);
        // Cells and cooldowns are refreshed once per enemy turn, after all NPCs are done, rather
        // than after each NPC.
        RefreshCells();
        gameManager.RefreshCooldowns();
        // A hero with no health points left is not given control back.
        if(Player1.GetComponent<Character>().healthPoints > 0)
        {
            playerCanAction = true;
        }

        // Clearing canAction on every spawned NPC makes the next turn's poll wait for fresh
        // completions.
        SetAllSpawnedEnemiesCanActionFalse();
    }

    /// <summary>
    /// Only spawned NPCs are reset, matching the set the completion poll checks.
    /// </summary>
    void SetAllSpawnedEnemiesCanActionFalse()
    {
        for (int i = 0; i < NpcList.Count; i++)
        {
            if (NpcList[i].GetComponent<Character>().hasSpawn)
            {
                NpcList[i].GetComponent<Character>().canAction = false;
            }
        }
    }


    /// <summary>
    /// Completion poll. It checks that every spawned NPC has canAction true, yields one frame, then
    /// either sets lastCharacterCompletedAction or starts a fresh copy of itself to check again.
    /// Unspawned NPCs are ignored, so a list with none spawned finishes after a single frame.
    /// </summary>
    IEnumerator CheckForAllEnemiesCompletedAction()
    {
        var canGetOut = true;
        for (int i = 0; i < NpcList.Count; i++)
        {
            if (NpcList[i].GetComponent<Character>().hasSpawn)
            {
                if(!NpcList[i].GetComponent<Character>().canAction)
                {
                    canGetOut = false;
                }
            }
        }

        // The result is taken before this yield, so the flag is set one frame after the last NPC
        // finishes.
        yield return null;

        if(!canGetOut)
        {
            StartCoroutine("CheckForAllEnemiesCompletedAction");
        }
        else
        {
            lastCharacterCompletedAction = true;
        }
    }

    /// <summary>
    /// Gives one NPC its single action for the turn, chosen by typeOfCharacter. Within each type's
    /// branch, the acted flag lets only the first applicable option run, which is usually an attack
    /// when the hero is in that type's range and otherwise a move. A type matched by none of the
    /// branches gets no action here.
    /// </summary>
    void NpcBehaviour(GameObject thisNPC)
    {
        bool acted = false;

        //TYPE ZERO - means that the character is controlled by the player
        //Do nothing, use skills and queue actions

        //TYPE ONE - means it's a NPC Melee type
        if (thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.NpcMelee)
        {
            if (IsPlayerNear(thisNPC))
            {
                if (!acted)
                {
                    acted = true;
                    thisNPC.GetComponent<Character>().ActionAttackCharacter(Player1);
                }
            }
            if (!acted)
            {
                acted = true;
                MoveNPCFunction(thisNPC);
            }
        }

        //TYPE TWO - NPC Ranged Type
        if (thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.NpcRanged)
        {
            if (IsPlayerInRange(thisNPC))
            {
                //ranged thingy code
                if (!acted)
                {
                    acted = true;
                    thisNPC.GetComponent<Character>().FireNormalArrow(Player1);
                }
            }
            if (!acted)
            {
                acted = true;
                MoveNPCHunter(thisNPC);
            }
        }

        //TYPE THREE - Warlock
        if (thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.NpcMagic)
        {
            if (IsPlayerInRangeOfWarlock(thisNPC))
            {
                //ranged thingy code
                if (!acted)
                {
                    acted = true;
                    thisNPC.GetComponent<Character>().FireMagicWarlock(Player1);
                }
            }
            if (!acted)
            {
                acted = true;
                MoveNPCWarlock(thisNPC);
            }
        }

        //TYPE FOUR - DemonRiser
        if (thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.DemonRisertype)
        {
            // A DemonRiser summons on a random spawn point once its spawn timer reaches 2 and
            // spawn points exist. Otherwise it moves using the warlock movement.
            if (thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 2 && !acted && HasPointsToSpawn(thisNPC))
            {
                acted = true;
                thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
            }
            if (!acted)
            {
                acted = true;
                MoveNPCWarlock(thisNPC);
            }
        }

        //TYPE FIVE - DemonMaster
        if (thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.DemonMaster)
        {
            // A DemonMaster casts at a point next to the hero only when the hero is in its range
            // and its spawn timer is at least 2. Otherwise it moves like a warlock.
            if (isPlayerInRangeOfDemonMaster(thisNPC) && !acted && thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 2)
            {
                acted = true;
                thisNPC.GetComponent<Character>().ThrowDemonMasterSpell(GetNeighbourPointOfPlayerInDemonMasterRange());
            }
            if (!acted)
            {
                acted = true;
                MoveNPCWarlock(thisNPC);
            }
        }

        //TYPE SIX - DemonBossType1
        if(thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.DemonBosstype1)
        {
            if (IsPlayerInRangeOfDemonBoss1(thisNPC))
            {
                //Calous ranges
                if (!acted)
                {
                    acted = true;
                    thisNPC.GetComponent<Character>().FireBossWeapon1(Player1);
                }
            }
            if (!acted)
            {
                acted = true;
                //Calous movement
                MoveNPCDemonBoss1(thisNPC);
            }
        }

        //TYPE SEVEN - DemonType1
        if (thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.DemonType1)
        {
            if (IsPlayerNear(thisNPC))
            {
                if (!acted)
                {
                    acted = true;
                    thisNPC.GetComponent<Character>().ActionAttackCharacter(Player1);
                }
            }
            if (!acted)
            {
                acted = true;
                MoveNPCFunction(thisNPC);
            }
        }

        //TYPE EIGHT - DemonBossType3
        if (thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.DemonBosstype3)
        {
            //count number of turns to summon a demon riser

            if (!acted && thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 4)
            {
                //here random for Demon Riser or Jump
                var random = UnityEngine.Random.Range(0, 2);
                // Random.Range(0, 2) yields 0 or 1, so once the timer reaches 4 the boss either
                // summons a DemonRiser or jumps, each about half the time.
                if (random == 0)
                {
                    //spawn riser here
                    acted = true;
                    thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
                }
                else
                {
                    //do the jump spell
                    acted = true;
                    thisNPC.GetComponent<Character>().JumpTo(GetPointToJumpBoss3(thisNPC.GetComponent<Character>().currentPositionCell));
                }
            }
            // Within the DemonBoss1 range test, the boss picks one of three attacks.
            // Random.Range(0, 3) yields 0, 1 or 2, and each value matches exactly one of the ifs
            // below.
            if (!acted && IsPlayerInRangeOfDemonBoss1(thisNPC)) // "DemonMaster Spell" "Demon Mage arrow" "Boss1 Caster"
            {
                var random = UnityEngine.Random.Range(0, 3);
                if (random == 0)
                {
                    acted = true;
                    thisNPC.GetComponent<Character>().FireBossWeapon1(Player1);
                }
                if (random == 1)
                {
                    acted = true;
                    thisNPC.GetComponent<Character>().ThrowDemonMasterSpell(GetNeighbourPointOfPlayerInDemonMasterRange());
                }
                if (random == 2)
                {
                    acted = true;
                    thisNPC.GetComponent<Character>().FireMagicWarlock(Player1);
                }
            }
            // With no summon, jump or attack this turn, the boss walks using the melee movement.
            if (!acted)
            {
                acted = true;
                MoveNPCFunction(thisNPC);
            }
        }

        //TYPE NINE - DemonBossType2
        if (thisNPC.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.DemonBosstype2)
        {
            // DemonBosstype2 takes no action on its turn and only marks itself done, so the
            // completion poll is not held up.
            if(!acted)
            {
                acted = true;
                thisNPC.GetComponent<Character>().canAction = true;
            }            
        }
    }

    /// <summary>
    /// Melee movement. It first paths to the hero's own cell using IsCellAccessibleWithPlayerInIt,
    /// which lets the occupied cell be a target. If that fails it steps to a random reachable
    /// neighbour, and if neither works it marks itself done.
    /// </summary>
    void MoveNPCFunction(GameObject thisNPC)
    {
        bool canMoveQuick = false;
        var thisPoint = Player1.GetComponent<Character>().currentPositionCell;
        if (IsCellAccessibleWithPlayerInIt(grid[thisPoint]))
        {
            if (grid.AStar(
                thisNPC.GetComponent<Character>().currentPositionCell,
                thisPoint,
                (a, b) => 0,
                IsCellAccessibleWithPlayerInIt,
                (a, b) => 1.0f) != null)
            {
                var path = grid.AStar(
                thisNPC.GetComponent<Character>().currentPositionCell,
                thisPoint,
                (a, b) => 0,
                IsCellAccessibleWithPlayerInIt,
                (a, b) => 1.0f);
                thisNPC.GetComponent<Character>().SetMoveCharacter(path);
                canMoveQuick = true;
            }
        }
        if(!canMoveQuick)
        {
            List<FlatHexPoint> listOfPointsToCheck = new List<FlatHexPoint>();
            foreach (var point in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
            {
                listOfPointsToCheck.Add(point);
            }
            // Shuffling makes the fallback step a random neighbour rather than always the first
            // one in GetNeighbors order.
            listOfPointsToCheck.Shuffle();
            foreach (var point in listOfPointsToCheck)
            {
                if (IsCellAccessible(grid[point]))
                {
                    if (grid.AStar(
                        thisNPC.GetComponent<Character>().currentPositionCell,
                        point,
                        (a, b) => 0,
                        IsCellAccessible,
                        (a, b) => 1.0f) != null)
                    {
                        var path = grid.AStar(
                        thisNPC.GetComponent<Character>().currentPositionCell,
                        point,
                        (a, b) => 0,
                        IsCellAccessible,
                        (a, b) => 1.0f);
                        thisNPC.GetComponent<Character>().SetMoveCharacter(path);
                        canMoveQuick = true;
                    }
                }
                // Stops at the first neighbour that is both accessible and reachable, so only one
                // move is issued.
                if(canMoveQuick)
                {
                    break;
                }
            }
        }

        // No move was issued, so canAction is set here. Otherwise the completion poll would keep
        // waiting for this NPC.
        if(!canMoveQuick)
        {
            thisNPC.GetComponent<Character>().canAction = true;
        }
    }
}
