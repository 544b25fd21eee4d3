/*
 * Runs a 7-by-16 staggered hex board, holding each placed hex's Transform in hexGrid, choosing and
 * placing the next hex group, saving and restoring the board through PlayerPrefs, and resolving
 * merges, bombs and gravity. StartDeleteHexs rebuilds connections and runs the DeleteHexs
 * coroutine. Each pass merges at most one same-number cluster of three or more, then DecreaseRow
 * compacts the columns, and the pass restarts itself until nothing changes. After that it fires
 * any bomb, or calls Spawn when Spawnable is set. Spawn clears Spawnable and offers a random group
 * only if GetAvialableSpacePosition finds room, otherwise the game ends. Hex.isChecked and
 * HexGridPos.flag and distance are scratch state that is reset between passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HexGridManager : MonoBehaviour {
	/// <summary>
	/// Keys for the PlayerPrefs strings written by StoreHexGrid and read back by RestoreHexGrid.
	/// </summary>
	public const string PrefsHexGridString = "HexGridString";
	public const string PrefsHexGroupString = "HexGroupString";

	/// <summary>
	/// Adjacent columns are xStep apart and each row index adds yStepHalf, so a cell two rows away
	/// is one yStep (2 × 0.3705 = 0.741) away.
	/// </summary>
	public const float xStep = 0.64173f;
	public const float yStep = 0.741f;
	public const float yStepHalf = 0.3705f;

	/// <summary>
	/// Minimum size of a same-number cluster that merges; Boom also receives it as the row span for
	/// bomb tiles.
	/// </summary>
	public const int destroyCount = 3;
	/// <summary>
	/// StoreHexGrid places separators using the literal limits 6 and 15, which match these sizes.
	/// </summary>
	public const int column = 7;
	public const int row = 16;

	/// <summary>
	/// Score interval between coin rewards; nextCoinScore advances by this much per reward.
	/// </summary>
	const int NextCoinScoreStep = 100;

	public GameObject[] hexGroupPrefabs;
	public GameObject[] hexPrefabs;
	public GameObject[] hexColorPrefabs;
	public GameObject[] hexShadowPrefabs;
	public Color[] hexColors;

	public GameObject hex9Bomb;

	public GameObject hexagonPrefab;

	public GameObject rotator;
	public TrashController trashController;
	public HammerController hammerController;
	public UndoController undoController;
	public SurpriseBoxController surpriseBoxController;
	public CoinManager coinManager;
	public ConnectionManager connectionManager;
	ScoreManager scoreManager;
	ComboMananger comboManager;

	/// <summary>
	/// Counts clusters merged by DeleteHexs and is never reset here.
	/// </summary>
	int mergeCount = 0;

	public int MergeCount
	{
		get { return mergeCount; }
	}

	/// <summary>
	/// Indexed [column, row]; hexes sit only in cells whose column and row differ in parity, and
	/// null means empty.
	/// </summary>
	public Transform[,] hexGrid = new Transform[column, row];
	/// <summary>
	/// Hex numbers the spawner may use; AddAvailableHexNumber keeps the list free of duplicates.
	/// </summary>
	public List<int> availableHexNumbers = new List<int>();

	/// <summary>
	/// Group waiting to be placed; StoreHexGrid reads its hexes from the children of its first
	/// child.
	/// </summary>
	public GameObject nextHexGroup;

	int nextCoinScore = NextCoinScoreStep;

	/// <summary>
	/// Spawn clears this and DeleteHexs calls Spawn only when it is set, so a new group appears
	/// only after Start, Revive or the setter has raised it.
	/// </summary>
	bool spawnable;
	public bool Spawnable
	{
		get { return spawnable; }
		set { spawnable = value; }
	}

	/// <summary>
	/// Topmost valid row for a column: even columns use odd rows, so 15, and odd columns use 14;
	/// DecreaseRow walks down from here.
	/// </summary>
	public int GetStartRowByColumn(int x)
	{
		if (x % 2 == 0)
		{
			return 15; // row index of hex (0~15)
		}
		else
		{
			return 14; // row index of hex (0~15)
		}
	}

	/// <summary>
	/// First valid column for a row: odd rows start at column 0 and even rows at 1, and DeleteHexs
	/// then steps by 2.
	/// </summary>
	public int GetStartColumnByRow(int y)
	{
		if (y % 2 != 0)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// A cell is usable when it is inside the board and its column and row have different parity,
	/// e.g. (0,1) is valid and (2,2) is not.
	/// </summary>
	public bool IsHexGridPosCorrect(int x, int y)
	{
		return InsideHexGrid(x, y) && !(x % 2 == y % 2);
	}

	void Awake()
	{
		// Both managers are looked up once on the GameObject named "Canvas".
		scoreManager = GameObject.Find("Canvas").GetComponent<ScoreManager>();
		comboManager = GameObject.Find("Canvas").GetComponent<ComboMananger>();
	}

	/// <summary>
	/// Serialises hexGrid row by row, writing each cell's HexNumber or 0 when empty, with cells
	/// joined by "," and rows by ";". For example, a row holding a 2 in column 1 reads
	/// "0,2,0,0,0,0,0".
	/// </summary>
	public void StoreHexGrid()
	{
		string hexGridString = string.Empty;
		for (int j = 0; j < row; j++)
		{
			for (int i = 0; i < column; i++)
			{
				if (hexGrid[i, j] != null)
				{
					hexGridString += hexGrid[i, j].GetComponent<Hex>().HexNumber;
				}
				else
				{
					hexGridString += "0";
				}

				// 6 and 15 are the last column and row indices, so no trailing separator is
				// written.
				if (i < 6)
				{
					hexGridString += ",";
				}
			}
			if (j < 15)
			{
				hexGridString += ";";
			}
		}

		PlayerPrefs.SetString(PrefsHexGridString, hexGridString);

		// The next group's hex numbers are saved in child order as a comma list, such as "1,3,2".
		string hexGroupString = string.Empty;
		int hexGroupLength = nextHexGroup.transform.GetChild(0).childCount;
		for (int j = 0; j < nextHexGroup.transform.GetChild(0).childCount; j++)
		{
			hexGroupString += nextHexGroup.transform.GetChild(0).GetChild(j).GetComponent<Hex>().HexNumber;
			if (j < hexGroupLength - 1)
			{
				hexGroupString += ",";
			}
		}
		PlayerPrefs.SetString(PrefsHexGroupString, hexGroupString);
	}

	/// <summary>
	/// Rebuilds the board from the strings StoreHexGrid wrote, where the position of each field
	/// gives its column and row; int.Parse throws on a field that is not a number.
	/// </summary>
	public void RestoreHexGrid()
	{
		int rowIndex = 0;
		foreach (var rowString in PlayerPrefs.GetString(PrefsHexGridString).Split(';'))
		{
			int colIndex = 0;
			foreach (var colString in rowString.Split(','))
			{
				int hexNumber = int.Parse(colString);
				// 0 marks an empty cell, so nothing is created for it.
				if (hexNumber != 0)
				{
					GameObject hex = Instantiate(hexagonPrefab);
					hex.transform.SetParent(transform);
					hex.transform.position = GetPosition(new HexGridPos(colIndex, rowIndex));
					hex.GetComponent<Hex>().HexNumber = hexNumber;

					hexGrid[colIndex, rowIndex] = hex.transform;
				}
				colIndex++;
			}
			rowIndex++;
		}

		// The current group is replaced: three or fewer saved numbers select hexGroupPrefabs[0],
		// more select hexGroupPrefabs[1].
		Destroy(nextHexGroup);
		var savedGroupNumbers = PlayerPrefs.GetString(PrefsHexGroupString).Split(',');
		GameObject restoredHexGroup = savedGroupNumbers.Length <= 3 ? Instantiate(hexGroupPrefabs[0]) : Instantiate(hexGroupPrefabs[1]);
		restoredHexGroup.transform.SetParent(transform);
		// Passing the group to Spawn adopts it as nextHexGroup with no random choice or
		// repositioning; its hex numbers are then overwritten in child order.
		Spawn(restoredHexGroup);
		int index = 0;
		foreach (var hexGroupNumber in PlayerPrefs.GetString(PrefsHexGroupString).Split(','))
		{
			nextHexGroup.transform.GetChild(0).GetChild(index).GetComponent<Hex>().HexNumber = int.Parse(hexGroupNumber);
			index++;
		}

		connectionManager.MakeConnections();
		// The coin threshold restarts one step above the restored score, e.g. score 340 gives 440.
		nextCoinScore = scoreManager.Score + NextCoinScoreStep;
	}

	public void AddAvailableHexNumber(int number)
	{
		if (availableHexNumbers.IndexOf(number) == -1)
		{
			availableHexNumbers.Add(number);
		}
	}

	/// <summary>
	/// Rebuilds the pool: 1 to 3 always; 4 and 5 once the tip is completed, plus 6 from score 500
	/// and 7 from score 1000; then every number on the board. E.g. score 700 with the tip done
	/// gives 1 to 6 plus board numbers such as 8.
	/// </summary>
	public void RefreshAvailableHexNumbers()
	{
		availableHexNumbers.Clear();
		availableHexNumbers.Add(1);
		availableHexNumbers.Add(2);
		availableHexNumbers.Add(3);

		if (TipController.IsTipCompleted())
		{
			availableHexNumbers.Add(4);
			availableHexNumbers.Add(5);
			if (scoreManager.Score >= 500)
			{
				availableHexNumbers.Add(6);
			}
			if (scoreManager.Score >= 1000)
			{
				availableHexNumbers.Add(7);
			}
		}

		for (int i = 0; i < column; i++)
		{
			for(int j = 0; j < row; j++)
			{
				if (hexGrid[i, j] != null)
				{
					AddAvailableHexNumber(hexGrid[i, j].GetComponent<Hex>().HexNumber);
				}
			}
		}
	}

	void Start()
	{
		// With no group assigned in the scene a fresh one is spawned; otherwise the existing group
		// is kept and only the number pool is built.
		if (nextHexGroup == null)
		{
			spawnable = true;
			Spawn();
		}
		else
		{
			RefreshAvailableHexNumbers();
		}
	}

	/// <summary>
	/// With an argument, adopts that group; without one, rebuilds the number pool and picks a
	/// random prefab among those that still fit, calling GameOver if none fits. Spawnable is
	/// cleared and the item controllers refresh in every case.
	/// </summary>
	public void Spawn(GameObject nextHexGroup = null)
	{
		spawnable = false;
		if (nextHexGroup != null)
		{
			this.nextHexGroup = nextHexGroup;
			this.nextHexGroup.transform.SetParent(transform);

			connectionManager.MakeNextHexGroupConnection(this.nextHexGroup);
		}
		else
		{
			RefreshAvailableHexNumbers();
			List<GameObject> hexGroups = GetAvialableHexGroups();
			if (hexGroups.Count > 0)
			{
				this.nextHexGroup = Instantiate(hexGroups[Random.Range(0, hexGroups.Count)]);
				this.nextHexGroup.transform.SetParent(transform);

				connectionManager.MakeNextHexGroupConnection(this.nextHexGroup);

				// Only a freshly picked group is moved to the rotator; an adopted group keeps its
				// position.
				this.nextHexGroup.transform.position = this.rotator.transform.position;
			}
			else
			{
				GameManager.Instance.GameOver();
			}
		}

		// refresh
		trashController.Refresh();
		hammerController.Refresh();
		undoController.Refresh();
		surpriseBoxController.Refresh(scoreManager.Score);
	}

	public void UpdateBackHexGrid(Transform[,] hexGrid, GameObject nextHexGroup)
	{
		undoController.UpdateHexGrid(hexGrid, nextHexGroup);
	}

	/// <summary>
	/// Keeps the prefabs for which GetAvialableSpacePosition finds an empty placement; an empty
	/// list means no group fits.
	/// </summary>
	public List<GameObject> GetAvialableHexGroups()
	{
		var hexGroups = new List<GameObject>();
		for (int i = 0; i < hexGroupPrefabs.Length; i++) // 3,4,5
		{
			if (GetAvialableSpacePosition(hexGroupPrefabs[i]) != null)
			{
				hexGroups.Add(hexGroupPrefabs[i]);
			}
		}
		return hexGroups;
	}

	/// <summary>
	/// Compacts each column toward higher row indices. Walking down from the top valid row in steps
	/// of 2, it counts empty cells and moves each hex up past them. E.g. column 0 with row 14 empty
	/// and a hex at 12 gives space 1, so the hex moves to row 14 and its target y rises by one
	/// yStep. Returns true if any hex moved.
	/// </summary>
	public bool DecreaseRow() // hex 줄여주는 거
	{
		bool isRowDecreased = false;

		for (int col = 6; col >= 0; col--) // hex 줄여주는 거다! 
		{
			int rowIndex = GetStartRowByColumn(col);

			int space = 0;
			for (int row = rowIndex; row >= 0; row -= 2)
			{
				if (hexGrid[col, row] == null)
				{
					space++;
				}
				else if (space > 0)
				{
					isRowDecreased = true;

					hexGrid[col, row + space * 2] = hexGrid[col, row];
					hexGrid[col, row] = null;

					Vector3 upPos = hexGrid[col, row + space * 2].position;
					upPos.y += yStep * space;
					hexGrid[col, row + space * 2].GetComponent<Hex>().StartToTargetPos(upPos);
					// The moved hex's connections are dropped; callers rebuild them with
					// MakeConnections.
					connectionManager.RemoveConnection(hexGrid[col, row + space * 2].GetComponent<Hex>().gameObject.GetInstanceID());
				}
			}
		}

		return isRowDecreased;
	}

	/// <summary>
	/// Grid to world, e.g. (3, 4) maps to (1.925, 1.482); GetHexGridPosition inverts this by
	/// rounding.
	/// </summary>
	public Vector2 GetPosition(HexGridPos hgp)
	{
		return new Vector2(hgp.x * xStep, hgp.y * yStepHalf);
	}

	public HexGridPos GetHexGridPosition(Vector2 v)
	{
		return new HexGridPos(
			Mathf.RoundToInt(v.x / xStep),
			Mathf.RoundToInt(v.y / yStepHalf)
		);
	}

	/// <summary>
	/// Connections are rebuilt before the merge pass runs.
	/// </summary>
	public void StartDeleteHexs()
	{
		connectionManager.MakeConnections();

		StartCoroutine(DeleteHexs());
	}

	public void DeleteAllHex()
	{
		for (int i = 0; i < column; i++)
		{
			for (int j = 0; j < row; j++)
			{
				if (hexGrid[i, j] != null)
				{
					connectionManager.RemoveConnection(hexGrid[i, j].gameObject.GetInstanceID());
					Destroy(hexGrid[i, j].gameObject);
					hexGrid[i, j] = null;
				}
			}
		}
	}

	/// <summary>
	/// Uses the two Transforms' world positions, so both cells must be occupied. All six neighbours
	/// lie about 0.741 away (vertical is yStep, diagonal is √(0.64173² + 0.3705²) ≈ 0.741), and the
	/// next nearest cells are 1.283 or more away, so 0.841 accepts only adjacent hexes.
	/// </summary>
	bool IsHexsConnected(HexGridPos hex1Pos, HexGridPos hex2Pos)
	{
		return GetDistance(hex1Pos, hex2Pos) <= 0.841f;
	}

	/// <summary>
	/// Labels a cluster by depth-first recursion, where flag 0 means unlabelled, 1 labelled and 2
	/// expanded. Each unlabelled connected entry gets the caller's distance plus one and flag 1,
	/// then is expanded in turn, and expansion marks it 2 so it is not expanded again. Call
	/// ResetFlag on the list first.
	/// </summary>
	void SetDistances(HexGridPos hexGridPos, List<HexGridPos> hexPosList)
	{
		if (hexGridPos.flag == 2) // main이면 제외하고
			return;

		if (hexGridPos.flag == 1)
			hexGridPos.flag = 2;

		List<HexGridPos> hexGridPosArray = new List<HexGridPos>();
		for (int i = 0; i < hexPosList.Count; i++)		
		{
			if (hexPosList[i].flag < 1 && IsHexsConnected(hexGridPos, hexPosList[i]))
			{
				hexPosList[i].distance = hexGridPos.distance + 1;
				hexPosList[i].flag = 1;
				hexGridPosArray.Add(hexPosList[i]);
			}
		}

		for (int i = 0; i < hexGridPosArray.Count; i++)
		{
			SetDistances(hexGridPosArray[i], hexPosList);
		}
	}

	void ResetFlag(List<HexGridPos> hexPosList)
	{
		for (int i = 0; i < hexPosList.Count; i++)
		{
			hexPosList[i].flag = 0;
			hexPosList[i].distance = 0;
		}
	}

	/// <summary>
	/// Sum of column and row differences, e.g. (1,1) to (3,4) gives 5.
	/// </summary>
	float GetGridDistance(HexGridPos hgp1, HexGridPos hgp2)
	{
		return Mathf.Abs(hgp1.x - hgp2.x) + Mathf.Abs(hgp1.y - hgp2.y);
	}

	float GetDistance(HexGridPos hgp1, HexGridPos hgp2)
	{
		return Vector2.Distance(GetTransformByHexGridPos(hgp1).position, GetTransformByHexGridPos(hgp2).position);
	}

	/// <summary>
	/// There is no bounds check, so callers pass positions inside the board.
	/// </summary>
	Transform GetTransformByHexGridPos(HexGridPos hgp)
	{
		return hexGrid[hgp.x, hgp.y];
	}

	/// <summary>
	/// Sorts by ascending distance around the middle element, removing the pivot from the list
	/// passed in and sending entries equal to the pivot to its right. E.g. distances [2,0,1] take
	/// pivot 0, then sort [2,1] around 1, giving [0,1,2].
	/// </summary>
	List<HexGridPos> Quicksort(List<HexGridPos> list) // 정렬
	{
		if (list.Count <= 1)
		{
			return list;
		}

		int pivotIndex = list.Count / 2;
		HexGridPos pivot = list[pivotIndex];
		list.RemoveAt(pivotIndex); //정렬하는 함수

		List<HexGridPos> leftside = new List<HexGridPos>();
		List<HexGridPos> rightSide = new List<HexGridPos>();

		foreach (HexGridPos hgp in list)
		{
			if (hgp.distance < pivot.distance)
			{
				leftside.Add(hgp);
			}
			else
			{
				rightSide.Add(hgp);
			}
		}

		List<HexGridPos> resultArray = Quicksort(leftside);
		resultArray.Add(pivot);
		resultArray.AddRange(Quicksort(rightSide));
		return resultArray;
	}

	/// <summary>
	/// For each later entry sharing the first entry's row, gap is half their column difference in
	/// integer division. Entries left of the first's column plus gap and right of the other's
	/// column minus gap are counted, and the two swap if more lie on the right. E.g. columns 1 and
	/// 5 give gap 2 and both limits 3.
	/// </summary>
	void FindTargetHexGridPos(List<HexGridPos> hexPosList) //머지하는 타겟 찾기 --> 머지하려는 hex들중 가운데가 있는지 찾아 가운데를 target으로 합쳐준다. 
	{
		int i = 1;
		while(hexPosList[0].y == hexPosList[i].y) //y 가 같은 상황에서
		{
			int gap = Mathf.FloorToInt(Mathf.Abs(hexPosList[0].x - hexPosList[i].x) / 2); //gap 차이가 0,1,2일때 x방향
			int leftLimitX = hexPosList[0].x + gap;
			int rightLimitX = hexPosList[i].x - gap;
			int readyForMergeCountLeft = 0;
			int readyForMergeCountRight = 0;
			for (int j = 0; j < hexPosList.Count; j++)
			{
				if (hexPosList[j].x < leftLimitX) 
				{
					readyForMergeCountLeft++;
				}
				else if (hexPosList[j].x > rightLimitX)
				{
					readyForMergeCountRight++;
				}
			}

			if (readyForMergeCountRight > readyForMergeCountLeft) // hexPosList[0]이 오른쪽의 그룹이고, num이 왼쪽 그룹.
			{
				HexGridPos hgp = hexPosList[0];
				hexPosList[0] = hexPosList[i];
				hexPosList[i] = hgp;
			}

			i++;
		}
	}


	/// <summary>
	/// Clears rows 0 to 5 without scoring: with 6, Boom covers rows −1 to 5, where row −1 fails the
	/// bounds check, and sweeps column pairs (2,3), (1,4), (0,5) and (−1,6). Spawning is then
	/// enabled for the pass that follows.
	/// </summary>
	public void Revive()
	{
		StartCoroutine(BoomAndDelete(new HexGridPos(2, 2), 6, false));

		spawnable = true;
	}

	/// <summary>
	/// Awards coinCount coins one at a time, 0.05 s apart.
	/// </summary>
	IEnumerator CallEarnHex(Vector2 pos, int coinCount = 1)
	{
		for (int i = 0; i < coinCount; i++)
		{
			coinManager.EarnHex(pos);
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Boom is not awaited; the merge pass starts after a fixed 1.5 s.
	/// </summary>
	IEnumerator BoomAndDelete(HexGridPos hexGridPos, int boomRowNumber, bool isScoreAble)
	{
		StartCoroutine(Boom(hexGridPos, boomRowNumber, isScoreAble));
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(DeleteHexs());
	}

	/// <summary>
	/// Scans rows from 0 upward and valid columns left to right, merging the first cluster of at
	/// least destroyCount equal numbers and then ending the scan. Smaller clusters only reset
	/// isChecked so later cells can be filled again.
	/// </summary>
	public IEnumerator DeleteHexs()
	{
		bool isDeleted = false;

		for (int row = 0; row < HexGridManager.row; row++)
		{
			for (int col = GetStartColumnByRow(row); col < column; col += 2)
			{
				if (hexGrid[col, row] != null) //스타트 좌표 넣는 것
				{
					int hexNumber = hexGrid[col, row].GetComponent<Hex>().HexNumber;
					List<HexGridPos> hexPosList = new List<HexGridPos>();
					GetSameColorHexPos(hexNumber, new HexGridPos(col, row), hexPosList); //GetSameColorHexPos : 재귀적으로 출력



					// Distances are measured from the first entry (highest row, leftmost), then
					// sorted so that index 0, the smallest distance, is the hex that survives and
					// grows.
					if (hexPosList.Count >= destroyCount) //merge
					{
						mergeCount++;
						ResetFlag(hexPosList);
						SetDistances(hexPosList[0], hexPosList); // 기준 hex(hexPosList[0])을 중심으로 주변 hex들에게 distance를 저장
						hexPosList = Quicksort(hexPosList);
						for (int i = hexPosList.Count - 1; i >= 0; i--)
						{
							GetTransformByHexGridPos(hexPosList[i]).GetComponent<Hex>().EnableHexColor();
						}

						int followCount = hexPosList[hexPosList.Count - 1].distance;
						// Working inward from the farthest hex, each one is scored, flown toward a
						// connected earlier entry, and cleared from the grid. A 0.13 s pause
						// separates distance levels so the rings collapse one after another.
						for (int i = hexPosList.Count - 1; i > 0; i--)
						{
							HexGridPos toMergePos = hexPosList[i];
							if (toMergePos.distance != followCount)
							{
								followCount = toMergePos.distance;
								yield return new WaitForSeconds(0.13f);
							}

							// toMergePos starts as the hex itself, so with no connected entry of
							// smaller distance it disappears in place.
							for (int j = i - 1; j >= 0; j--)
							{
								if (IsHexsConnected(hexPosList[i], hexPosList[j]) && hexPosList[j].distance < toMergePos.distance)
								{
									toMergePos = hexPosList[j];
								}
							}
							scoreManager.Score += GetTransformByHexGridPos(hexPosList[i]).GetComponent<Hex>().HexNumber;
							if (scoreManager.Score >= nextCoinScore)
							{
								nextCoinScore += NextCoinScoreStep;
								StartCoroutine(CallEarnHex(GetTransformByHexGridPos(hexPosList[i]).position));
							}
							GetTransformByHexGridPos(hexPosList[i]).GetComponent<Hex>().StartDisappear2(GetTransformByHexGridPos(toMergePos).position);
							connectionManager.RemoveConnection(GetTransformByHexGridPos(hexPosList[i]).GetComponent<Hex>().gameObject.GetInstanceID());
							hexGrid[hexPosList[i].x, hexPosList[i].y] = null;
						}

						// The survivor scores its number before growing; IncreaseHexNumber runs
						// after 0.16 s and the new number joins the pool.
						scoreManager.Score += GetTransformByHexGridPos(hexPosList[0]).GetComponent<Hex>().HexNumber;
						CheckNextCoinScore(GetTransformByHexGridPos(hexPosList[0]).position);

						yield return new WaitForSeconds(0.16f);
						GetTransformByHexGridPos(hexPosList[0]).GetComponent<Hex>().IncreaseHexNumber();

						AddAvailableHexNumber(GetTransformByHexGridPos(hexPosList[0]).GetComponent<Hex>().HexNumber);

						// A combo awards ComboNumber coins and 10 extra points.
						if (comboManager.MakeCombo(GetTransformByHexGridPos(hexPosList[0]).transform.position))
						{
							StartCoroutine(CallEarnHex(GetTransformByHexGridPos(hexPosList[0]).position, comboManager.ComboNumber));
							scoreManager.Score += 10;
							CheckNextCoinScore(GetTransformByHexGridPos(hexPosList[0]).position);
						}

						yield return new WaitForSeconds(0.1f);
						connectionManager.MakeConnections();

						yield return new WaitForSeconds(0.2f);
						// Setting row past the end stops the outer loop after the break leaves the
						// inner one, so at most one cluster merges per pass.
						ResetHexCheck();
						row = HexGridManager.row;
						isDeleted = true;
						break;
					}
					else
					{
						ResetHexCheck();
					}
				}
			}
		}

		// If hexes moved, connections are rebuilt and a new pass starts, and a merge also starts a
		// new pass. Only a pass with neither fires the first bomb found (3 rows, scored) and
		// stops, because BoomAndDelete starts its own pass. Otherwise the combo resets and a group
		// spawns if Spawnable is set.
		if (DecreaseRow()) //row가 있으면 하나씩 내려줌
		{
			yield return new WaitForSeconds(0.05f);
			connectionManager.MakeConnections();

			yield return new WaitForSeconds(0.25f);
			StartCoroutine(DeleteHexs());
		}
		else if (isDeleted)
		{
			StartCoroutine(DeleteHexs());
		}
		else
		{
			HexGridPos boomHgp = GetBoomPos();
			if (boomHgp != null)
			{
				StartCoroutine(BoomAndDelete(boomHgp, HexGridManager.destroyCount, true));
				yield break;
			}
			if (spawnable)
			{
				comboManager.Reset();
				// GetComponentInParent looks on this GameObject before its parents.
				GetComponentInParent<HexGridManager>().Spawn();
			}
		}
	}

	/// <summary>
	/// Returns the first bomb tile, scanning from the highest row index down to row 0 and left to
	/// right.
	/// </summary>
	HexGridPos GetBoomPos() //오른쪽 아래 쪽부터 찾기
	{
		// A new HexGridPos is returned; null means no bomb is on the board.
		for (int row = HexGridManager.row - 1; row >= 0; row--)
		{
			for (int col = 0; col < column; col++)
			{
				if (hexGrid[col, row] != null && GetTransformByHexGridPos(new HexGridPos(col, row)).GetComponent<Hex>().IsHexBomb())
				{
					return new HexGridPos(col, row);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Detonates the start cell's bomb, then sweeps outward over rows y ± rowNumber/2 in integer
	/// division, e.g. 3 at row 7 gives rows 6 to 8. A start on the last row uses rows 13 to 15
	/// instead.
	/// </summary>
	IEnumerator Boom(HexGridPos startHexGridPos, int rowNumber, bool isScoreAble)
	{
		// default boom
		if (hexGrid[startHexGridPos.x, startHexGridPos.y] != null)
		{
			hexGrid[startHexGridPos.x, startHexGridPos.y].GetComponentInChildren<HexBomb>().StartBoom(hexGrid[startHexGridPos.x, startHexGridPos.y]);
			hexGrid[startHexGridPos.x, startHexGridPos.y] = null;
			yield return new WaitForSeconds(0.02f);
		}

		// 옆 boom
		int leftC = startHexGridPos.x;
		// The left sweep starts on the bomb's column and the right on the next, so only the left
		// one can meet the start cell, which it skips. Both move out one column per step until
		// both are off the board.
		int rightC = startHexGridPos.x + 1;
		int startR = startHexGridPos.y - rowNumber / 2;
		int endR = startHexGridPos.y + rowNumber / 2;
		if (startHexGridPos.y == HexGridManager.row - 1)
		{
			startR = startHexGridPos.y - 2;
			endR = startHexGridPos.y;
		}

		// The start bomb counts once even when its cell was empty, and each spawned blast adds
		// bombScore whether or not a hex was there.
		int totalBombScore = HexBomb.bombScore;

		while(leftC >= 0 || rightC <= column - 1)
		{
			for(int row = startR; row <= endR; row++)
			{
				if (!startHexGridPos.Equals(leftC, row) && IsHexGridPosCorrect(leftC, row))
				{
					GameObject boom = Instantiate(hex9Bomb);
					boom.transform.SetParent(transform);
					boom.transform.position = GetPosition(new HexGridPos(leftC, row));
					boom.transform.localScale = Vector3.zero;
					// The blast receives whatever the cell holds, which may be null.
					boom.GetComponent<HexBomb>().StartBoom(hexGrid[leftC, row]);
					totalBombScore += HexBomb.bombScore;
				}

				if (IsHexGridPosCorrect(rightC, row))
				{
					GameObject boom = Instantiate(hex9Bomb);
					boom.transform.SetParent(transform);
					boom.transform.position = GetPosition(new HexGridPos(rightC, row));
					boom.transform.localScale = Vector3.zero;
					boom.GetComponent<HexBomb>().StartBoom(hexGrid[rightC, row]);
					totalBombScore += HexBomb.bombScore;
				}
				// The 0.02 s wait per row and 0.05 s per column pair stagger the blasts.
				yield return new WaitForSeconds(0.02f);
			}
			leftC--;
			rightC++;

			yield return new WaitForSeconds(0.05f);
		}

		// Score is added once the sweep finishes, and only when isScoreAble.
		if (isScoreAble)
		{
			scoreManager.Score += totalBombScore;
		}

		CheckNextCoinScore(GetPosition(startHexGridPos));
	}

	/// <summary>
	/// Pays one coin per call, so a large jump is caught up on later calls: threshold 100 and score
	/// 250 pay once and move the threshold to 200, and the next call pays again because 250 ≥ 200.
	/// </summary>
	void CheckNextCoinScore(Vector2 pos)
	{
		if (scoreManager.Score >= nextCoinScore)
		{
			nextCoinScore += NextCoinScoreStep;
			StartCoroutine(CallEarnHex(pos));
		}
	}

	/// <summary>
	/// Recursive flood fill over the six neighbours. Each visited hex is marked isChecked before
	/// its number is compared, so a different number stops the fill and is not revisited until
	/// ResetHexCheck. Matches are inserted so the list stays ordered by row descending, then column
	/// ascending.
	/// </summary>
	void GetSameColorHexPos(int hexNumber, HexGridPos hexGridPos, List<HexGridPos> hexPosList)
	{
		if (!InsideHexGrid(hexGridPos) || hexGrid[hexGridPos.x, hexGridPos.y] == null || hexGrid[hexGridPos.x, hexGridPos.y].GetComponent<Hex>().isChecked)
		{
			return;
		}
		hexGrid[hexGridPos.x, hexGridPos.y].GetComponent<Hex>().isChecked = true;
		if (hexGrid[hexGridPos.x, hexGridPos.y].GetComponent<Hex>().HexNumber != hexNumber)
		{
			return;
		}

		// hexPos 리스트에 넣기.
		bool isTopRight = false;
		for (int i = 0; i < hexPosList.Count; i++)
		{
			if (hexGridPos.y > hexPosList[i].y || (hexGridPos.y == hexPosList[i].y && hexGridPos.x < hexPosList[i].x))
			{
				hexPosList.Insert(i, hexGridPos);
				isTopRight = true;
				break;
			}
		}
		if (!isTopRight)
		{
			hexPosList.Add(hexGridPos);
		}

		// hex 6방향 체크.
		for (int i = 1; i < 7; i++)
		{
			HexGridPos newPos;
			switch (i)
			{
				case 1:
					newPos = new HexGridPos(hexGridPos.x, hexGridPos.y - 2);
					break;
				case 2:
					newPos = new HexGridPos(hexGridPos.x - 1, hexGridPos.y - 1);
					break;
				case 3:
					newPos = new HexGridPos(hexGridPos.x + 1, hexGridPos.y - 1);
					break;
				case 4:
					newPos = new HexGridPos(hexGridPos.x + 1, hexGridPos.y + 1);
					break;
				case 5:
					newPos = new HexGridPos(hexGridPos.x - 1, hexGridPos.y + 1);
					break;
				default:
					newPos = new HexGridPos(hexGridPos.x, hexGridPos.y + 2);
					break;
			}

			GetSameColorHexPos(hexNumber, newPos, hexPosList);
		}
	}

	public bool InsideHexGrid(int x, int y)
	{
		return x >= 0 && x < column && y >= 0 && y < row;
	}

	public bool InsideHexGrid(HexGridPos pos)
	{
		return pos.x >= 0 && pos.x < column && pos.y >= 0 && pos.y < row;
	}
	public bool InsideHexGridByX(HexGridPos pos)
	{
		return pos.x >= 0 && pos.x < column;
	}
	public bool InsideHexGridByY(HexGridPos pos)
	{
		return pos.y >= 0 && pos.y < row;
	}

	public void ResetHexCheck()
	{
		for (int col = 0; col < column; col++)
		{
			for (int row = 0; row < HexGridManager.row; row++)
			{
				if (hexGrid[col, row] != null)
				{
					hexGrid[col, row].GetComponent<Hex>().isChecked = false;
				}
			}
		}
	}

	public bool IsHexGridEmpty()
	{
		for (int col = 0; col < column; col++)
		{
			for (int row = 0; row < HexGridManager.row; row++)
			{
				if (hexGrid[col, row] != null)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Result of a placement search: the offsets that fit and the anchor column; the anchor row is
	/// not kept.
	/// </summary>
	public class PatternAndColumn
	{
		public List<HexGridPos> pattern;
		public int column;
	}

	/// <summary>
	/// Tries each valid anchor column by column with rows ascending, testing patterns in order. It
	/// returns the first pattern whose cells are all inside and empty, and null when there is no
	/// pattern or no fit.
	/// </summary>
	public PatternAndColumn GetAvialableSpacePosition(GameObject nextHexGroup)
	{
		List<List<HexGridPos>> patterns = new List<List<HexGridPos>>();
		patterns = GetPatterns(nextHexGroup, patterns);

		for (int col = 0; col < column; col++)
		{
			int startRow = 0;
			if (col % 2 == 0)
			{
				startRow = 1;
			}
			for (int row = startRow; row < HexGridManager.row; row += 2)
			{
				foreach (List<HexGridPos> pattern in patterns) {
					bool isSuccess = true;

					for (int i = 0; i < pattern.Count; i++)
					{
						if (col + pattern[i].x < 0 || col + pattern[i].x >= HexGridManager.column || row + pattern[i].y < 0 || row + pattern[i].y >= HexGridManager.row)
						{
							isSuccess = false;
							break;
						}
						if (hexGrid[col + pattern[i].x, row + pattern[i].y] != null)
						{
							isSuccess = false;
							break;
						}
					}

					if (isSuccess)
					{
						var pAc = new PatternAndColumn();
						pAc.pattern = pattern;
						pAc.column = col;

						return pAc;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Adds (column, row) offset patterns by exact GameObject name, and any other name adds none.
	/// Every offset has an even column-plus-row sum, so an anchor on a valid cell only tests valid
	/// cells.
	/// </summary>
	List<List<HexGridPos>> GetPatterns(GameObject nextHexGroup, List<List<HexGridPos>> patterns)
	{
		if (nextHexGroup.name == "HexGroup3")
		{
			List<HexGridPos> pattern1 = new List<HexGridPos>();
			pattern1.Add(new HexGridPos(0, 0)); // col, row
			pattern1.Add(new HexGridPos(0, 2));
			pattern1.Add(new HexGridPos(0, 4));

			patterns.Add(pattern1);

			List<HexGridPos> pattern2 = new List<HexGridPos>();
			pattern2.Add(new HexGridPos(0, 2));
			pattern2.Add(new HexGridPos(1, 1));
			pattern2.Add(new HexGridPos(2, 0));

			patterns.Add(pattern2);

			List<HexGridPos> pattern3 = new List<HexGridPos>();
			pattern3.Add(new HexGridPos(0, 0));
			pattern3.Add(new HexGridPos(1, 1));
			pattern3.Add(new HexGridPos(2, 2));

			patterns.Add(pattern3);
		}

		if (nextHexGroup.name == "HexGroup4")
		{
			List<HexGridPos> pattern1 = new List<HexGridPos>();
			pattern1.Add(new HexGridPos(0, 0));
			pattern1.Add(new HexGridPos(1, 1));
			pattern1.Add(new HexGridPos(1, 3));
			pattern1.Add(new HexGridPos(2, 0));

			patterns.Add(pattern1);

			List<HexGridPos> pattern2 = new List<HexGridPos>();
			pattern2.Add(new HexGridPos(0, 0));
			pattern2.Add(new HexGridPos(1, -3));
			pattern2.Add(new HexGridPos(1, -1));
			pattern2.Add(new HexGridPos(2, 0));

			patterns.Add(pattern2);		
		}

		if (nextHexGroup.name == "HexGroup5")
		{
			List<HexGridPos> pattern1 = new List<HexGridPos>();
			pattern1.Add(new HexGridPos(0, 0));
			pattern1.Add(new HexGridPos(1, 1));
			pattern1.Add(new HexGridPos(-1, -1));
			pattern1.Add(new HexGridPos(-1, 1));
			pattern1.Add(new HexGridPos(1, -1));

			patterns.Add(pattern1);

			List<HexGridPos> pattern2 = new List<HexGridPos>();
			pattern2.Add(new HexGridPos(0, 0));
			pattern2.Add(new HexGridPos(-1, -1));
			pattern2.Add(new HexGridPos(1, 1));
			pattern2.Add(new HexGridPos(0, 2));
			pattern2.Add(new HexGridPos(0, -2));
			
			patterns.Add(pattern2);

			List<HexGridPos> pattern3 = new List<HexGridPos>();
			pattern3.Add(new HexGridPos(0, 0));
			pattern3.Add(new HexGridPos(-1, 1));
			pattern3.Add(new HexGridPos(1, -1));
			pattern3.Add(new HexGridPos(0, 2));
			pattern3.Add(new HexGridPos(0, -2));

			patterns.Add(pattern3);
		}

		return patterns;
	}
}
