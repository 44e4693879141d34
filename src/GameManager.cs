/*
 * Holds the player's state for one dungeon run: ability charges, the jump cooldown, the language
 * and the dungeon flags. Awake finds the GameGenerator on the object tagged "board". Start runs
 * after Awake, so it can use that generator: it builds an easy level, places the hero, asks for
 * melee and ranged enemies and starts the dungeon timer. SelectAbility asks the generator to show
 * an ability's targets. The matching SetUse method then clears the selection and either spends a
 * charge or starts the jump cooldown, which RefreshCooldowns lowers by one per call.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameLanguage
    {
        English,
        Portuguese,
        Spanish
    }

    public GameLanguage language;
    public bool isTrainingDungeon;
    public bool hasJumpKill;
    public int dungeonChoosen;

    public GameObject ChestInfoText;
    public AudioSource ChestOpenAudio;

    public int numberOfHolyGrenades, numberOfKnives, numberOfBolts, numberOfStunGrenades;

    public bool hasAbilitySelected = false;
    /// <summary>
    /// Zero means no ability is selected; otherwise it holds the 1 to 5 numbering used by
    /// SelectAbility.
    /// </summary>
    private int abilitySelected = 0;
    /// <summary>
    /// Turns left before the jump can be selected again; zero means it is available.
    /// </summary>
    private int jumpCooldown = 0;
    private const int turnsOfJumpCooldown = 3;

    GameGenerator gameGenerator;

    void Awake()
    {
        // If no object carries the "board" tag, this line fails, and every later use of
        // gameGenerator depends on it.
        gameGenerator = GameObject.FindGameObjectWithTag("board").GetComponent<GameGenerator>();
    }

    void Start()
    {
        gameGenerator.GenerateEasyLevel();

        // Child 6 only exists after GenerateEasyLevel has built the board, so the order of these
        // two steps matters.
        WalkableNodeCell startCell = gameGenerator.transform.GetChild(6).GetComponent<WalkableNodeCell>();
        Character hero = gameGenerator.Player1.GetComponent<Character>();
        hero.SetTypeOfCharacter((int)Character.CharacterTypeReference.Player);
        hero.currentPositionCell = startCell.myFlatHexPoint;
        // The start cell is marked occupied before any enemy is spawned below.
        startCell.isOcupied = true;
        hero.transform.position = startCell.transform.position + gameGenerator.characterVecCompensator;
        hero.SetSortingLayer(startCell.gameSprite.GetComponent<SpriteRenderer>().sortingOrder);

        gameGenerator.SpawnGroupsOfEnemies(2, (int)Character.CharacterTypeReference.NpcMelee);
        gameGenerator.SpawnGroupsOfEnemies(1, (int)Character.CharacterTypeReference.NpcRanged);
        gameGenerator.StartCountingDungeonTime();
    }

    /// <summary>
    /// An ability button: 1 jump, 2 holy grenade, 3 knives, 4 crossbow, 5 stun grenade. With a charge
    /// left (for the jump, no cooldown left) the ability is selected and its targets are shown.
    /// </summary>
    public void SelectAbility(int ability)
    {
        // Slot 0 is filler, so the ability number indexes the array directly, and ability 0 always
        // finds no charge. The jump counts as one charge only while jumpCooldown is 0. For
        // example, ability 3 with numberOfKnives at 0 returns at once and changes nothing. A
        // number above 5 or below 0 throws an index exception.
        int[] chargesOfAbility = { 0, jumpCooldown == 0 ? 1 : 0, numberOfHolyGrenades, numberOfKnives, numberOfBolts, numberOfStunGrenades };
        if (chargesOfAbility[ability] <= 0)
        {
            return;
        }
        // Targets from any earlier selection are cleared before the new ones are shown.
        gameGenerator.SetPossiblePointsAbilityOff();
        hasAbilitySelected = true;
        abilitySelected = ability;
        // Both grenades, 2 and 5, use the same targeting call with the same argument.
        switch (ability)
        {
            case 1:
                gameGenerator.SetPossiblePointsOfJump(3);
                break;
            case 2:
            case 5:
                gameGenerator.SetPossiblePointsOfHE(3);
                break;
            case 3:
                gameGenerator.SetPossiblePointsOfKnive(2);
                break;
            case 4:
                gameGenerator.SetPossiblePointsOfCrossbow(4);
                break;
        }
    }

    public int GetAbilitySelected()
    {
        return abilitySelected;
    }

    /// <summary>
    /// Each SetUse method calls this, so the selection and the shown targets are reset the same way
    /// whatever ability was used.
    /// </summary>
    private void SetAbilityUsed()
    {
        hasAbilitySelected = false;
        abilitySelected = 0;
        gameGenerator.SetPossiblePointsAbilityOff();
    }

    public void SetUseJump()
    {
        SetAbilityUsed();
        // With turnsOfJumpCooldown at 3, the jump can be selected again after three
        // RefreshCooldowns calls: 3, 2, 1, then 0.
        jumpCooldown = turnsOfJumpCooldown;
    }

    public void SetUseHE()
    {
        SetAbilityUsed();
        numberOfHolyGrenades--;
    }

    public void SetUseKnives()
    {
        SetAbilityUsed();
        numberOfKnives--;
    }

    public void SetUseCrossbow()
    {
        SetAbilityUsed();
        numberOfBolts--;
    }

    public void SetUseStunGrenade()
    {
        SetAbilityUsed();
        numberOfStunGrenades--;
    }

    public void RefreshCooldowns()
    {
        if (jumpCooldown > 0)
        {
            jumpCooldown--;
        }
    }

    /// <summary>
    /// Equipment 0 gives three bolts, 1 gives three knives, 2 gives one holy grenade and 3 gives
    /// one stun grenade. Any other value changes nothing.
    /// </summary>
    public void IncreaseNumberOfGivenEquipmentNumber(int equipment)
    {
        switch (equipment)
        {
            case 0:
                numberOfBolts += 3;
                break;
            case 1:
                numberOfKnives += 3;
                break;
            case 2:
                numberOfHolyGrenades += 1;
                break;
            case 3:
                numberOfStunGrenades += 1;
                break;
        }
    }

    public int GetLanguage()
    {
        // Returns the enum's position: English 0, Portuguese 1, Spanish 2.
        return (int)language;
    }

    public bool IsTrainingDungeon()
    {
        return isTrainingDungeon;
    }

    public bool HasJumpKill()
    {
        return hasJumpKill;
    }

    public int GetDungeonChoosen()
    {
        return dungeonChoosen;
    }
}
