/*
 * Builds in code the objects the game looks up: a manager tagged "manager", a board tagged "board"
 * with its cell and character prefabs, and the hero. Unity's random generator is seeded before the
 * scene is loaded, so the UnityEngine.Random draws used to build the board repeat for the same
 * seed. Each cell prefab carries tagged child objects that the board code switches on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using Gamelogic.Grids;

/// <summary>
/// Builds the scene that Unity would load: the manager, the board with its cell and character
/// prefabs, and the hero. The sprites are blank placeholders.
/// </summary>
public static class Scene
{
    public static GameGenerator board;
    public static GameManager manager;

    public static void Load(int seed)
    {
        UnityEngine.Random.InitState(seed);
        Host.LoadScene(Build);
    }

    static void Build()
    {
        GameObject managerObject = new GameObject("GameManager");
        managerObject.tag = "manager";
        manager = managerObject.AddComponent<GameManager>();
        manager.ChestOpenAudio = managerObject.AddComponent<AudioSource>();
        manager.ChestInfoText = new GameObject("ChestInfoText");
        manager.ChestInfoText.AddComponent<Text>();
        manager.ChestInfoText.AddComponent<RectTransform>();
        // The chest text starts hidden; Program.Print shows it only while it is active.
        manager.ChestInfoText.SetActive(false);
        // These are the starting stocks of the four thrown or fired items that Program.Print
        // reports.
        manager.numberOfHolyGrenades = 1;
        manager.numberOfKnives = 3;
        manager.numberOfBolts = 3;
        manager.numberOfStunGrenades = 1;

        GameObject cellPrefab = new GameObject("Cell");
        SpriteCell spriteCell = cellPrefab.AddComponent<SpriteCell>();
        spriteCell.Dimensions = new Vector2(100, 87);
        WalkableNodeCell cell = cellPrefab.AddComponent<WalkableNodeCell>();
        // Each child's tag equals its name. GenerateProps finds the bloodground and prop1 children
        // by that tag, which is why those two need no field.
        cell.gameSprite = AddChild(cellPrefab, "hexsprite", true);
        AddChild(cellPrefab, "bloodground", false);
        cell.pentagram = AddChild(cellPrefab, "pentagram", false);
        cell.pentaspikes = AddChild(cellPrefab, "pentaspikes", false);
        AddChild(cellPrefab, "prop1", false);
        cell.rewardChest = AddChild(cellPrefab, "chest", false);
        cell.gameTargetsPlayer = AddChild(cellPrefab, "target", false);
        // Index 0 must be the closed sprite, because GenerateProps gives new chests
        // chestSprites[0].
        cell.chestSprites = Sprites("chest closed", "chest open");
        Host.KeepAsPrefab(cellPrefab);

        GameObject characterPrefab = new GameObject("Character");
        characterPrefab.AddComponent<SpriteRenderer>();
        characterPrefab.AddComponent<Character>();
        Host.KeepAsPrefab(characterPrefab);

        GameObject hero = new GameObject("Player1");
        hero.AddComponent<SpriteRenderer>();
        hero.AddComponent<Character>();

        GameObject boardObject = new GameObject("GameGenerator");
        // Character.Awake finds the board through this tag, so it must match.
        boardObject.tag = "board";
        board = boardObject.AddComponent<GameGenerator>();
        board.cellPrefab = spriteCell;
        board.root = boardObject;
        board.SpacingX = 1;
        board.SpacingY = 1;
        // The order must stay ground, lava, exit, matching images 0, 1 and 2 in
        // EnableObjectWithImage.
        board.hexCellSprites = Sprites("ground", "lava", "exit");
        board.bloodGroundSprites = Sprites("blood");
        board.skeletonPropSprites = Sprites("skeleton");
        board.Player1 = hero;
        board.CharacterPrefab = characterPrefab;
        // MoveToCell adds this offset to a cell's position when it places a character.
        board.characterVecCompensator = new Vector3(0, 20, 0);
    }

    /// <summary>
    /// The active flag decides whether the child starts shown.
    /// </summary>
    static GameObject AddChild(GameObject parent, string tag, bool active)
    {
        GameObject child = new GameObject(tag);
        child.tag = tag;
        child.AddComponent<SpriteRenderer>();
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// Returns blank sprites that carry only the given names, in the given order.
    /// </summary>
    static Sprite[] Sprites(params string[] names)
    {
        Sprite[] sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            sprites[i] = new Sprite();
            sprites[i].name = names[i];
        }
        return sprites;
    }
}
