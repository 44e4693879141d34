/*
 * Builds a flat-hex board of SpriteCell instances, assigns sprite sorting orders, and lays out
 * easy, boss and training levels on the board's child cells. Awake finds the GameManager, builds
 * the grid and its world-space map, then calls BuildNPCs. Each level generator follows the same
 * order: ResetAllNPC, reset every cell's base image with a random horizontal flip, apply further
 * images to chosen cells, then GenerateProps. The random generators then repeat until
 * isPossibleToGetToEnding passes. Touch events from EasyTouch are subscribed while the component
 * is enabled. SaveGameLevel writes each cell's state through ES2.
 */
using UnityEngine;
using Gamelogic.Grids;
using HedgehogTeam.EasyTouch;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public partial class GameGenerator : GridBehaviour<FlatHexPoint> {
	GameManager gameManager;

	public SpriteCell cellPrefab;
	public GameObject root;
	public int width,height;
	public float SpacingX, SpacingY;

	FlatHexGrid<SpriteCell> grid;
	IMap3D<FlatHexPoint> map;

	public Sprite[] hexCellSprites;
	public Sprite[] bloodGroundSprites;
	public Sprite[] skeletonPropSprites;

	public GameObject Player1, Player2, Player3, Player4;
	public Vector3 characterVecCompensator;
	public GameObject CharacterPrefab;
	private List<GameObject> NpcList = new List<GameObject>();

	/// <summary>
	/// Flag read through CanPlayerMove and written through SetPlayerCanMove.
	/// </summary>
	private bool playerCanAction = true;

	private FlatHexPoint lastPointMainSelection;
	private bool hasLastSelectionMain = false;

	private bool lastCharacterCompletedAction = false;

	private bool canStartCountingDown = false;

	private List<FlatHexPoint> PlayerPointsInRange = new List<FlatHexPoint> ();
	private List<FlatHexPoint> PointsInRange = new List<FlatHexPoint> ();
	private List<FlatHexPoint> PointsInWarlockRange = new List<FlatHexPoint> ();
	private List<FlatHexPoint> PointsInDemonMasterRange = new List<FlatHexPoint> ();
	private List<FlatHexPoint> PlayerRangedListPoint = new List<FlatHexPoint> ();
	private List<FlatHexPoint> PlayerRangedWarlockListPoint = new List<FlatHexPoint> ();
	private List<FlatHexPoint> PointsInDemonBoss1Range = new List<FlatHexPoint> ();
	private int currentDungeonTime = 120;

	public FlatHexGrid<SpriteCell> GetGrid ()
	{
		return grid;
	}

	public IMap3D<FlatHexPoint> GetMap ()
	{
		return map;
	}

	public bool CanPlayerMove () {
		return playerCanAction;
	}

	public void SetPlayerCanMove(bool value) {
		playerCanAction = value;
	}

	void OnEnable()
	{
		// Handlers are added here and removed in both OnDisable and OnDestroy. Removing a delegate
		// that is not subscribed does nothing, so the double removal on destroy is harmless.
		EasyTouch.On_SimpleTap += On_SimpleTap;
		EasyTouch.On_LongTap += On_LongTap;
		EasyTouch.On_LongTapEnd += On_LongTapEnd;
	}

	void OnDisable()
	{
		UnsubscribeEvent();
	}

	void OnDestroy()
	{
		UnsubscribeEvent();
	}	

	void UnsubscribeEvent()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
		EasyTouch.On_LongTap -= On_LongTap;
		EasyTouch.On_LongTapEnd -= On_LongTapEnd;
	}



	void Awake () {
		// Throws if no object is tagged "manager" in the scene.
		gameManager = GameObject.FindGameObjectWithTag ("manager").GetComponent<GameManager> ();
		transform.position = new Vector3 (0, -340, 0);

		// The grid and map are built before BuildNPCs runs.
		BuildGrid ();
		BuildNPCs (20);

	}
		

	void BuildGrid ()
	{
		int i = 0;
		// The shape is eight Diamond(5) pieces joined by Union, each piece followed by
		// Translate(0, 1). Cells shared by overlapping pieces appear only once in the result.
		grid = FlatHexGrid<SpriteCell>.BeginShape ()
			.Diamond (5).Translate(0, 1).Union()
			.Diamond (5).Translate(0, 1).Union()
			.Diamond (5).Translate(0, 1).Union()
			.Diamond (5).Translate(0, 1).Union()
			.Diamond (5).Translate(0, 1).Union()
			.Diamond (5).Translate(0, 1).Union()
			.Diamond (5).Translate(0, 1).Union()
			.Diamond (5).Translate(0, 1)
			.EndShape ();
		
		// HadamardMul scales the cell size per axis. For example, Dimensions (100, 80) with
		// SpacingX 1.1 and SpacingY 1 gives a cell spacing of (110, 80). AnchorCellCenter puts
		// cell centres on the mapped points, and To3DXY maps onto the XY plane.
		map 
			= new FlatHexMap (cellPrefab.Dimensions.HadamardMul(new Vector2(SpacingX, SpacingY)))
				.AnchorCellCenter()
				.To3DXY ();

		foreach (var p in grid)
		{
			SpriteCell cell = Instantiate (cellPrefab);
			Vector3 position = map [p];
			
			cell.transform.parent = root.transform;
			cell.transform.localPosition = position;
			// The running index i is both the cell's name and its numberInGrid, so each cell gets
			// a number in grid enumeration order.
			cell.name = i.ToString ();
			grid [p] = cell;
			cell.GetComponent<WalkableNodeCell> ().myFlatHexPoint = p;
			cell.GetComponent<WalkableNodeCell> ().numberInGrid = i;

			i++;
		}

		SetLayerOrder ();
	}

	/// <summary>
	/// Each child of this object gets a base order of 50 minus 10 per earlier child, so children
	/// lower in the list draw beneath earlier ones. Tagged sprites inside a child are offset from
	/// that base: hexsprite +0, pentagram and prop1 +1, bloodground and prop2 +2, pentaspikes and
	/// hero_remains +3, chest +5. For example, the child at index 2 has base 30, so its chest draws
	/// at 35.
	/// </summary>
	void SetLayerOrder() {
		int inRow = 0;
		int startSortingOrder = 50;
		int rowCounter = 0;
		for (int y = 0; y < gameObject.transform.childCount; y++) {
			for (int x = 0; x < gameObject.transform.GetChild (y).childCount; x++) {
				
				//hexsprite
				if (gameObject.transform.GetChild (y).GetChild (x).gameObject.tag == "hexsprite") {
					gameObject.transform.GetChild (y).GetChild (x).gameObject.GetComponent<SpriteRenderer> ().sortingOrder = startSortingOrder ;
				}
				//bloodground
				if (gameObject.transform.GetChild (y).GetChild (x).gameObject.tag == "bloodground") {
					gameObject.transform.GetChild (y).GetChild (x).gameObject.GetComponent<SpriteRenderer> ().sortingOrder = startSortingOrder + 2 ;
				}

				//pentagram
				if (gameObject.transform.GetChild (y).GetChild (x).gameObject.tag == "pentagram") {
					gameObject.transform.GetChild (y).GetChild (x).gameObject.GetComponent<SpriteRenderer> ().sortingOrder = startSortingOrder + 1;
				}

				//pentaspikes
				if (gameObject.transform.GetChild (y).GetChild (x).gameObject.tag == "pentaspikes") {
					gameObject.transform.GetChild (y).GetChild (x).gameObject.GetComponent<Renderer>().sortingOrder = startSortingOrder + 3 ;
				}

				//prop1
				if (gameObject.transform.GetChild (y).GetChild (x).gameObject.tag == "prop1") {
					gameObject.transform.GetChild (y).GetChild (x).gameObject.GetComponent<Renderer>().sortingOrder = startSortingOrder + 1 ;
				}
				//prop2
				if (gameObject.transform.GetChild (y).GetChild (x).gameObject.tag == "prop2") {
					gameObject.transform.GetChild (y).GetChild (x).gameObject.GetComponent<Renderer>().sortingOrder = startSortingOrder + 2 ;
				}
				//hero_remains
				if (gameObject.transform.GetChild (y).GetChild (x).gameObject.tag == "hero_remains") {
					gameObject.transform.GetChild (y).GetChild (x).gameObject.GetComponent<Renderer>().sortingOrder = startSortingOrder + 3 ;
				}
				//chest
				if (gameObject.transform.GetChild (y).GetChild (x).gameObject.tag == "chest") {
					gameObject.transform.GetChild (y).GetChild (x).gameObject.GetComponent<Renderer>().sortingOrder = startSortingOrder + 5 ;
				}
			}
			inRow++;
			startSortingOrder -= 10;
			if (inRow == 5*rowCounter+rowCounter) {
				startSortingOrder = 50 - 10*rowCounter;
			}
		}
	}

	/// <summary>
	/// Returns true for even values, including negative even ones; in C#, -3 % 2 is -1, so negative
	/// odd values return false.
	/// </summary>
	private bool PairOrNot(int value) {
		return (value % 2) == 0;
	}
		
	public void GenerateEasyLevel() {
		ResetAllNPC ();
		
		// EnableObjectWithImage with image 0 runs once for every child tagged hexsprite in the
		// cell.
		foreach (Transform cell in transform.GetChildren()) {
			foreach (Transform item in cell.GetChildren()) {
				if (item.tag == "hexsprite") {
					EnableObjectWithImage (cell.gameObject, 0);

					//random x flip
					if (UnityEngine.Random.Range (0, 2) == 0) {
						item.gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					} else {
						item.gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					}

				}
			}
		}

		// Random.Range(2, 4) yields 2 or 3. That count goes to GetPositionsForLava, and each
		// returned index is a child position that gets image 1 before ExpandTileRamifications is
		// called on that cell's grid point.
		int[] lavaTiles = GetPositionsForLava (UnityEngine.Random.Range(2, 4));
		for (int i = 0; i < lavaTiles.Length; i++) {
			EnableObjectWithImage (transform.GetChild(lavaTiles[i]).gameObject, 1);
			ExpandTileRamifications (transform.GetChild(lavaTiles[i]).GetComponent<WalkableNodeCell>().myFlatHexPoint, 3, 1);
		}
		// Image 2 on child 81 is the same step as SetEntrancePoint.
		EnableObjectWithImage (transform.GetChild(81).gameObject, 2);

		//props
		GenerateProps(false);
		// The whole level is generated again with new random choices for as long as the check
		// fails. Each retry is a nested call.
		if ( isPossibleToGetToEnding() == false ) {
			GenerateEasyLevel ();
		}
	}

	public void SetEntrancePoint() {
		EnableObjectWithImage (transform.GetChild(81).gameObject, 2);
	}

	public void SaveGameLevel() {
		for (int i = 0; i < transform.childCount; i++) {
			// The six fields are joined by ';' in the order isLava, isEnding, has-penta, penta
			// timer, isChest, isClose. Booleans become "True" or "False" through string
			// concatenation. Any reader must split on ';' in this same order.
			string saveData = 
				transform.GetChild(i).GetComponent<WalkableNodeCell>().isLava + ";" +
				transform.GetChild(i).GetComponent<WalkableNodeCell>().isEnding + ";" +
				transform.GetChild(i).GetComponent<WalkableNodeCell>().GetHasPentaOfFire() + ";" +
				transform.GetChild(i).GetComponent<WalkableNodeCell>().GetPentaOfFireTimer() + ";" +
				transform.GetChild(i).GetComponent<WalkableNodeCell>().isChest + ";" +
				transform.GetChild(i).GetComponent<WalkableNodeCell>().isClose;

			// Each cell has its own key, saveTile followed by the child index, all in game.txt.
			ES2.Save (saveData, "game.txt?tag=saveTile" + i);
		}
	}

	/// <summary>
	/// Follows the GenerateEasyLevel steps but uses the boss variants for choosing and expanding
	/// image-1 cells. It does not set image 2 on child 81.
	/// </summary>
	public void GenerateBossLevel() {
		ResetAllNPC();

		foreach (Transform cell in transform.GetChildren()) {
			foreach (Transform item in cell.GetChildren()) {
				if (item.tag == "hexsprite") {
					EnableObjectWithImage (cell.gameObject, 0);

					//random x flip
					if (UnityEngine.Random.Range (0, 2) == 0) {
						item.gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					} else {
						item.gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					}

				}
			}
		}

		// As in the easy level, 2 or 3 is passed in and the returned values are used as child
		// indices.
		int[] lavaTiles = GetPositionsForLavalBoss (UnityEngine.Random.Range(2, 4));
		for (int i = 0; i < lavaTiles.Length; i++) {
			EnableObjectWithImage (transform.GetChild(lavaTiles[i]).gameObject, 1);
			ExpandTileRamificationsBossLevel (transform.GetChild(lavaTiles[i]).GetComponent<WalkableNodeCell>().myFlatHexPoint, 3, 1);
		}

		//props
		GenerateProps(false);
		// This retries in the same way as the easy level, regenerating until the ending check
		// passes.
		if ( isPossibleToGetToEnding() == false ) {
			GenerateBossLevel ();
		}
	}

	//TRAINING LEVELS

	private void GenerateTrainingLevel1() {
		
		// Only resets NPCs and the base cell images. No other images, props or reachability check
		// are applied.
		ResetAllNPC();

		foreach (Transform cell in transform.GetChildren()) {
			foreach (Transform item in cell.GetChildren()) {
				if (item.tag == "hexsprite") {
					EnableObjectWithImage (cell.gameObject, 0);

					//random x flip
					if (UnityEngine.Random.Range (0, 2) == 0) {
						item.gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					} else {
						item.gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					}

				}
			}
		}



	}

	private void GenerateTrainingLevel2() {
		ResetAllNPC();

		foreach (Transform cell in transform.GetChildren()) {
			foreach (Transform item in cell.GetChildren()) {
				if (item.tag == "hexsprite") {
					EnableObjectWithImage (cell.gameObject, 0);

					//random x flip
					if (UnityEngine.Random.Range (0, 2) == 0) {
						item.gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					} else {
						item.gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					}

				}
			}
		}

		// Image 1 is applied to a fixed set of 21 child indices. These indices assume the child
		// order matches the numbering from BuildGrid.
		EnableObjectWithImage (transform.GetChild(62).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(54).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(55).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(47).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(48).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(40).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(41).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(33).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(34).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(70).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(63).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(64).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(50).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(43).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(42).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(53).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(45).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(46).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(32).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(24).gameObject, 1);
		EnableObjectWithImage (transform.GetChild(25).gameObject, 1);

	}
}
