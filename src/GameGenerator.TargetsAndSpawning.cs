/*
 * Computes which hex cells the player and enemies can target, and places enemy NPCs on the grid.
 * The player ability methods fill the shared PlayerPointsInRange list and switch on each chosen
 * cell's gameTargetsPlayer marker. SetPossiblePointsAbilityOff turns those markers off again, and
 * IsValidPointToUseAbility checks a chosen point against the same list. The enemy-side methods
 * build PointsInRange or PointsInDemonMasterRange from a character's currentPositionCell, and the
 * getters return those lists. Spawning takes the first NPC in NpcList whose hasSpawn is false,
 * marks its cell isOcupied, and so removes that cell from every later search that checks
 * occupancy.
 */
using System.Collections.Generic;
using UnityEngine;
using Gamelogic;
using Gamelogic.Grids;
using System.Linq;

public partial class GameGenerator : GridBehaviour<FlatHexPoint> {

	/// <summary>
	/// A free walkable cell qualifies, and so does the player's own cell. The player's cell counts
	/// as occupied, so without the position check the player's current cell would be rejected.
	/// </summary>
	public bool IsCellAccessibleWithPlayerInIt(SpriteCell cell) {
		return ((cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied) || cell.GetComponent<WalkableNodeCell>().myFlatHexPoint.Equals(Player1.GetComponent<Character>().currentPositionCell));
	}

	/// <summary>
	/// A chest cell counts as accessible even when it is not walkable or is occupied.
	/// </summary>
	public bool IsCellAccessibleWithChest(SpriteCell cell) {
		return (cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied) || cell.GetComponent<WalkableNodeCell>().isChest;
	}

	/// <summary>
	/// Clear only empties the list; it does not switch off markers lit by an earlier call. Call
	/// SetPossiblePointsAbilityOff first, otherwise the old markers stay visible and nothing tracks
	/// them any more. Each step costs 1, so the search reaches every cell up to maxRange steps
	/// away.
	/// </summary>
	public void SetPossiblePointsOfJump(int maxRange) {
		PlayerPointsInRange.Clear();
		FlatHexPoint hexPoint = Player1.GetComponent<Character>().currentPositionCell;
		var points =  grid.GetPointsInRange(hexPoint, GiveAlwaysTrue, (p, q) => 1, maxRange);

		int count = 0;
		// The count check skips the first enumerated point. The distance > 1 test also excludes
		// the player's cell and the adjacent ring. With maxRange 3, the targets are the cells at
		// distance 2 or 3.
		if (gameManager.HasJumpKill()) {
			foreach (FlatHexPoint hexPointTarget in points) {
				if (count != 0 
					&& hexPointTarget.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1
					&& GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isWalkable
					) {
					
					// With the jump-kill upgrade an occupied cell can be a target when an enemy
					// stands on it, unless it is a demon boss 1, a demon or a demon boss 3; other
					// occupied cells without a spawned enemy remain targets as well.
					if (HasEnemyInPointAndSpawned(hexPointTarget)) {
						if (ReturnEnemyNPCinPoint(hexPointTarget).GetComponent<Character>().typeOfCharacter != (int)Character.CharacterTypeReference.DemonBosstype1 &&
							ReturnEnemyNPCinPoint(hexPointTarget).GetComponent<Character>().typeOfCharacter != (int)Character.CharacterTypeReference.DemonType1 &&
							ReturnEnemyNPCinPoint(hexPointTarget).GetComponent<Character>().typeOfCharacter != (int)Character.CharacterTypeReference.DemonBosstype3
							) {
							GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
							PlayerPointsInRange.Add(hexPointTarget);
						}
					}
					else {
						GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
						PlayerPointsInRange.Add(hexPointTarget);
					}
				
				}
				count++;
			}
		}
		else {
			// Without jump-kill, a target must be walkable and unoccupied, so both enemies and
			// other blockers rule a cell out.
			foreach (FlatHexPoint hexPointTarget in points) {
				if (count != 0
					&& hexPointTarget.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1
					&& !GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isOcupied
					&& GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isWalkable
					) {
					GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
					PlayerPointsInRange.Add(hexPointTarget);
				}
				count++;
			}
		}
	}

	/// <summary>
	/// Hides the markers for every point in the current list but leaves the list unchanged.
	/// IsValidPointToUseAbility therefore still accepts those points until the next
	/// SetPossiblePoints* call clears the list.
	/// </summary>
	public void SetPossiblePointsAbilityOff() {
		foreach (FlatHexPoint hexPoint in PlayerPointsInRange) {
			GetGrid()[hexPoint].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(false);
		}
	}

	/// <summary>
	/// Valid means the point is in the list built by the most recent SetPossiblePoints* call.
	/// </summary>
	bool IsValidPointToUseAbility(FlatHexPoint hexPoint) {
		if (PlayerPointsInRange.Contains(hexPoint)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Takes the same distance ring as the jump, 2 to maxRange, but checks neither walkability nor
	/// occupancy, so walls and occupied cells are targets too.
	/// </summary>
	public void SetPossiblePointsOfHE(int maxRange) {
		PlayerPointsInRange.Clear();
		FlatHexPoint hexPoint = Player1.GetComponent<Character>().currentPositionCell;
		var points = grid.GetPointsInRange(hexPoint, GiveAlwaysTrue, (p, q) => 1, maxRange);
		int count = 0;
		foreach (FlatHexPoint hexPointTarget in points) {
			if (count != 0 && hexPointTarget.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1) {
				GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
				PlayerPointsInRange.Add(hexPointTarget);
			}
			count++;
		}
	}

	/// <summary>
	/// Only the first enumerated point is dropped, so adjacent cells at distance 1 are included,
	/// unlike the jump and HE rings. No terrain or occupancy check is made.
	/// </summary>
	public void SetPossiblePointsOfKnive(int maxRange) {
		PlayerPointsInRange.Clear();
		FlatHexPoint hexPoint = Player1.GetComponent<Character>().currentPositionCell;
		var points = grid.GetPointsInRange(hexPoint, GiveAlwaysTrue, (p, q) => 1, maxRange);
		int count = 0;
		foreach (FlatHexPoint hexPointTarget in points) {
			if (count != 0) {
				GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
				PlayerPointsInRange.Add(hexPointTarget);
			}
			count++;
		}
	}

	/// <summary>
	/// Casts six straight lines from the player, one per hex direction, each up to maxRange steps
	/// long. Occupied cells do not stop a line.
	/// </summary>
	public void SetPossiblePointsOfCrossbow(int maxRange) {
		PlayerPointsInRange.Clear();
		FlatHexPoint startPoint = Player1.GetComponent<Character>().currentPositionCell;
		FlatHexPoint incrementPoint = startPoint;
		// A lava cell is stepped over without being added, so the line continues past it. Example
		// with maxRange 3 going north and lava at step 2: the cells at steps 1 and 3 are added. If
		// the next cell is off the grid, incrementPoint stops moving, and the remaining iterations
		// find nothing.
		for (int i = 0; i < maxRange; i++) {
			if (GetGrid().Contains(incrementPoint + FlatHexPoint.North)) {
				if ( !GetGrid()[incrementPoint + FlatHexPoint.North].GetComponent<WalkableNodeCell>().isLava) {
					PlayerPointsInRange.Add(incrementPoint + FlatHexPoint.North);
					incrementPoint += FlatHexPoint.North;
				}
				else {
					incrementPoint += FlatHexPoint.North;
				}
			}
		}
		incrementPoint = Player1.GetComponent<Character>().currentPositionCell;
		for (int i = 0; i < maxRange; i++) {
			if (GetGrid().Contains(incrementPoint + FlatHexPoint.NorthWest)) {
				if (!GetGrid()[incrementPoint + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell>().isLava) {
					PlayerPointsInRange.Add(incrementPoint + FlatHexPoint.NorthWest);
					incrementPoint += FlatHexPoint.NorthWest;
				}
				else {
					incrementPoint += FlatHexPoint.NorthWest;
				}
			}
		}
		incrementPoint = Player1.GetComponent<Character>().currentPositionCell;
		for (int i = 0; i < maxRange; i++) {
			if (GetGrid().Contains(incrementPoint + FlatHexPoint.NorthEast)) {
				if (!GetGrid()[incrementPoint + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell>().isLava) {
					PlayerPointsInRange.Add(incrementPoint + FlatHexPoint.NorthEast);
					incrementPoint += FlatHexPoint.NorthEast;
				}
				else {
					incrementPoint += FlatHexPoint.NorthEast;
				}
			}
		}
		incrementPoint = Player1.GetComponent<Character>().currentPositionCell;
		for (int i = 0; i < maxRange; i++) {
			if (GetGrid().Contains(incrementPoint + FlatHexPoint.South)) {
				if (!GetGrid()[incrementPoint + FlatHexPoint.South].GetComponent<WalkableNodeCell>().isLava) {
					PlayerPointsInRange.Add(incrementPoint + FlatHexPoint.South);
					incrementPoint += FlatHexPoint.South;
				}
				else {
					incrementPoint += FlatHexPoint.South;
				}
			}
		}
		incrementPoint = Player1.GetComponent<Character>().currentPositionCell;
		for (int i = 0; i < maxRange; i++) {
			if (GetGrid().Contains(incrementPoint + FlatHexPoint.SouthWest)) {
				if (!GetGrid()[incrementPoint + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell>().isLava) {
					PlayerPointsInRange.Add(incrementPoint + FlatHexPoint.SouthWest);
					incrementPoint += FlatHexPoint.SouthWest;
				}
				else {
					incrementPoint += FlatHexPoint.SouthWest;
				}
			}
		}
		incrementPoint = Player1.GetComponent<Character>().currentPositionCell;
		for (int i = 0; i < maxRange; i++) {
			if (GetGrid().Contains(incrementPoint + FlatHexPoint.SouthEast)) {
				if (!GetGrid()[incrementPoint + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell>().isLava) {
					PlayerPointsInRange.Add(incrementPoint + FlatHexPoint.SouthEast);
					incrementPoint += FlatHexPoint.SouthEast;
				}
				else {
					incrementPoint += FlatHexPoint.SouthEast;
				}
			}
		}

		// Markers are lit only after all six lines are built. The six directions are distinct, so
		// no point is added twice.
		foreach (FlatHexPoint hexPointTarget in PlayerPointsInRange) {
			GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
		}
	}

	/// <summary>
	/// Picks a random landing cell 3 or 4 steps from fromThisPoint. The cell must be free and
	/// walkable, so the jump never lands next to or on top of another character.
	/// </summary>
	private FlatHexPoint GetPointToJumpBoss3(FlatHexPoint fromThisPoint) {
		List<FlatHexPoint> auxPoints = new List<FlatHexPoint>();
		FlatHexPoint hexPoint = fromThisPoint;
		var points = grid.GetPointsInRange(hexPoint, GiveAlwaysTrue, (p, q) => 1, 4);
		int count = 0;
		foreach (FlatHexPoint hexPointTarget in points) {
			if (count != 0 
				&& hexPointTarget.DistanceFrom(fromThisPoint) > 2
				&& !GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isOcupied
				&& GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isWalkable) {
				
				auxPoints.Add(hexPointTarget);
			}
			count++;
		}
		// RandomItem picks from every cell that passed the filter, so each qualifying cell is
		// equally likely.
		return auxPoints.RandomItem();
	}

	/// <summary>
	/// Returns the live list rather than a copy. A later UpdatePointsInRange or
	/// UpdatePointsNeighbours call clears and refills the same object the caller holds.
	/// </summary>
	public List<FlatHexPoint> GetPointsInRange() {
		return PointsInRange;
	}

	public List<FlatHexPoint> GetPointsInWarlockRange() {
		return PointsInWarlockRange;
	}

	public List<FlatHexPoint> GetPointsInDemonBoss1Range() {
		return PointsInDemonBoss1Range;
	}

	/// <summary>
	/// The numbers are indexes of this object's children, and each child is read as a grid cell.
	/// Random.Range with int arguments excludes the upper bound, so every entry can be drawn.
	/// </summary>
	public void SpawnGroupsOfEnemies(int quantityToSpawn, int typeOfEnemy) {
		int[] listOfSpawnPoints = { 10, 16, 17, 23, 24, 25, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87 };
		int i = 0;
		// i only advances when an NPC is actually placed. A draw that hits an unsuitable cell, or
		// finds no NPC with hasSpawn false, just draws again. The caller must therefore ensure at
		// least quantityToSpawn free spawn cells and unspawned NPCs exist.
		while (i < quantityToSpawn) {
			int randomId = listOfSpawnPoints[UnityEngine.Random.Range(0, listOfSpawnPoints.Length)];
			if (this.transform.GetChild(randomId).GetComponent<WalkableNodeCell>().isWalkable &&
				!this.transform.GetChild(randomId).GetComponent<WalkableNodeCell>().isOcupied &&
				!this.transform.GetChild(randomId).GetComponent<WalkableNodeCell>().isChest) {

				for (int j = 0; j < NpcList.Count; j++) {
					if (NpcList[j].GetComponent<Character>().hasSpawn == false) {
						NpcList[j].GetComponent<Character>().hasSpawn = true;
						
						NpcList[j].GetComponent<Character>().currentPositionCell = this.transform.GetChild(randomId).GetComponent<WalkableNodeCell>().myFlatHexPoint;
						// Marking the cell occupied makes the isOcupied check reject it on later
						// draws, so two NPCs are never placed on the same cell here.
						this.transform.GetChild(randomId).gameObject.GetComponent<WalkableNodeCell>().isOcupied = true;

						NpcList[j].transform.position = this.gameObject.transform.GetChild(randomId).transform.position + characterVecCompensator;
						// The NPC takes the sorting order of the cell's sprite, so it layers
						// correctly with the tiles around it.
						NpcList[j].GetComponent<Character>().SetSortingLayer(this.transform.GetChild(randomId).GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
						NpcList[j].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);
						i++;
						break;
					}
				}
			}
		}
	}


	/// <summary>
	/// The target child cell is not checked for walkability, occupancy or chest. If no NPC in
	/// NpcList has hasSpawn false, nothing happens. Unlike the FlatHexPoint overload, this one does
	/// not set canAction.
	/// </summary>
	public void SpawnEnemyAt(int typeOfEnemy, int idLocation) {
		for (int j = 0; j < NpcList.Count; j++) {
			if (NpcList[j].GetComponent<Character>().hasSpawn == false) {
				NpcList[j].GetComponent<Character>().hasSpawn = true;

				NpcList[j].GetComponent<Character>().currentPositionCell = this.transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().myFlatHexPoint;
				this.transform.GetChild(idLocation).gameObject.GetComponent<WalkableNodeCell>().isOcupied = true;

				NpcList[j].transform.position = this.gameObject.transform.GetChild(idLocation).transform.position + characterVecCompensator;
				NpcList[j].GetComponent<Character>().SetSortingLayer(this.transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
				NpcList[j].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);
				break;
			}
		}
	}

	/// <summary>
	/// Places the NPC by grid point instead of child index, with the same unchecked placement. It
	/// also sets canAction to true, so the spawned NPC can act.
	/// </summary>
	public void SpawnEnemyAt(int typeOfEnemy, FlatHexPoint pointOfSpawn) {
		for (int j = 0; j < NpcList.Count; j++) {
			if (NpcList[j].GetComponent<Character>().hasSpawn == false) {
				NpcList[j].GetComponent<Character>().hasSpawn = true;

				NpcList[j].GetComponent<Character>().currentPositionCell = pointOfSpawn;
				grid[pointOfSpawn].GetComponent<WalkableNodeCell>().isOcupied = true;

				NpcList[j].transform.position = grid[pointOfSpawn].transform.position + characterVecCompensator;
				NpcList[j].GetComponent<Character>().SetSortingLayer(grid[pointOfSpawn].GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
				NpcList[j].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);
				NpcList[j].GetComponent<Character>().canAction = true;
				break;
			}
		}
	}

	/// <summary>
	/// Fills PointsInRange with the adjacent cells that are walkable and not lava. Occupancy is not
	/// checked. This shares PointsInRange with UpdatePointsInRange, so whichever ran last decides
	/// what GetPointsInRange returns.
	/// </summary>
	public void UpdatePointsNeighbours(GameObject thisCharacter) {
		PointsInRange.Clear();
		FlatHexPoint hexPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
		foreach (FlatHexPoint point in grid.GetNeighbors(hexPoint)) {
			if(GetGrid()[point].GetComponent<WalkableNodeCell>().isWalkable 
				&& !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava
				) {
				PointsInRange.Add(point);
			}
		}
	}

	public void UpdatePointsInRange(GameObject thisCharacter) {
		PointsInRange.Clear();
		FlatHexPoint hexPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
		// Only the ranged enemy gets ranged points; for any other type PointsInRange is left empty
		// after the Clear.
		if (thisCharacter.GetComponent<Character>().typeOfCharacter == (int)Character.CharacterTypeReference.NpcRanged) {

			// Dungeons 1 and 2 give the ranged enemy one more step of reach.
			int maxRange = 4;
			if (gameManager.GetDungeonChoosen() == 1 || gameManager.GetDungeonChoosen() == 2) {
				maxRange = 5;
			}

			// On step 0 the adjacent cell is never added. It is only passed over, unless a spawned
			// enemy stands there, in which case the line stops. With maxRange 4 this adds cells at
			// distance 2, 3 and 4.
			for (int i = 0; i < maxRange; i++) {
				if (GetGrid().Contains(hexPoint + FlatHexPoint.North) && i > 0) {
					if ( !GetGrid()[hexPoint + FlatHexPoint.North].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.North)) {
						PointsInRange.Add(hexPoint + FlatHexPoint.North);
						hexPoint += FlatHexPoint.North;
					}
					else {
						if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.North)) {
							break;
						}
						else {
							hexPoint += FlatHexPoint.North;
						}
					}
				}
				else {
					if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.North)) {
						break;
					}
					else {
						hexPoint += FlatHexPoint.North;
					}
				}
			}
			// Every direction restarts from the character's cell, because hexPoint was moved along
			// the previous line.
			hexPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
			for (int i = 0; i < maxRange; i++) {
				if (GetGrid().Contains(hexPoint + FlatHexPoint.NorthWest) && i > 0) {
					if (!GetGrid()[hexPoint + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.NorthWest)) {
						PointsInRange.Add(hexPoint + FlatHexPoint.NorthWest);
						hexPoint += FlatHexPoint.NorthWest;
					}
					else {
						if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.NorthWest)) {
							break;
						}
						else {
							hexPoint += FlatHexPoint.NorthWest;
						}
					}
				}
				else {
					if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.NorthWest)) {
						break;
					}
					else {
						hexPoint += FlatHexPoint.NorthWest;
					}
				}
			}
			hexPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
			for (int i = 0; i < maxRange; i++) {
				if (GetGrid().Contains(hexPoint + FlatHexPoint.NorthEast) && i > 0) {
					if (!GetGrid()[hexPoint + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.NorthEast)) {
						PointsInRange.Add(hexPoint + FlatHexPoint.NorthEast);
						hexPoint += FlatHexPoint.NorthEast;
					}
					else {
						if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.NorthEast)) {
							break;
						}
						else {
							hexPoint += FlatHexPoint.NorthEast;
						}
					}
				}
				else {
					if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.NorthEast)) {
						break;
					}
					else {
						hexPoint += FlatHexPoint.NorthEast;
					}
				}
			}
			hexPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
			for (int i = 0; i < maxRange; i++) {
				if (GetGrid().Contains(hexPoint + FlatHexPoint.South) && i > 0) {
					if (!GetGrid()[hexPoint + FlatHexPoint.South].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.South)) {
						PointsInRange.Add(hexPoint + FlatHexPoint.South);
						hexPoint += FlatHexPoint.South;
					}
					else {
						if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.South)) {
							break;
						}
						else {
							hexPoint += FlatHexPoint.South;
						}
					}
				}
				else {
					if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.South)) {
						break;
					}
					else {
						hexPoint += FlatHexPoint.South;
					}
				}
			}
			hexPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
			for (int i = 0; i < maxRange; i++) {
				if (GetGrid().Contains(hexPoint + FlatHexPoint.SouthWest) && i > 0) {
					if (!GetGrid()[hexPoint + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.SouthWest)) {
						PointsInRange.Add(hexPoint + FlatHexPoint.SouthWest);
						hexPoint += FlatHexPoint.SouthWest;
					}
					else {
						if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.SouthWest)) {
							break;
						}
						else {
							hexPoint += FlatHexPoint.SouthWest;
						}
					}
				}
				else {
					if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.SouthWest)) {
						break;
					}
					else {
						hexPoint += FlatHexPoint.SouthWest;
					}
				}
			}
			hexPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
			for (int i = 0; i < maxRange; i++) {
				if (GetGrid().Contains(hexPoint + FlatHexPoint.SouthEast) && i > 0) {
					if (!GetGrid()[hexPoint + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.SouthEast)) {
						PointsInRange.Add(hexPoint + FlatHexPoint.SouthEast);
						hexPoint += FlatHexPoint.SouthEast;
					}
					else {
						if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.SouthEast)) {
							break;
						}
						else {
							hexPoint += FlatHexPoint.SouthEast;
						}
					}
				}
				else {
					if (HasEnemyInPointAndSpawned(hexPoint + FlatHexPoint.SouthEast)) {
						break;
					}
					else {
						hexPoint += FlatHexPoint.SouthEast;
					}
				}
			}
		}
	}

	/// <summary>
	/// Collects cells 2 to 4 steps away that are walkable and not lava. Occupied cells stay in, so
	/// characters can be targeted. The first enumerated point is skipped, as in the other range
	/// searches.
	/// </summary>
	public void UpdatePointsInDemonMasterRange(GameObject thisCharacter) {
		PointsInDemonMasterRange.Clear();
		FlatHexPoint hexPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
		var points = grid.GetPointsInRange(hexPoint, GiveAlwaysTrue, (p, q) => 1, 4);
		int count = 0;
		foreach (FlatHexPoint hexPointTarget in points) {
			if (count != 0
				&& hexPointTarget.DistanceFrom(thisCharacter.GetComponent<Character>().currentPositionCell) > 1
				&& GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isWalkable
				&& !GetGrid()[hexPointTarget].GetComponent<WalkableNodeCell>().isLava) {
				PointsInDemonMasterRange.Add(hexPointTarget);
			}
			count++;
		}
	}
}
