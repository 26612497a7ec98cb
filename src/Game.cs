/*
 * Runs a sliding-number puzzle on a gridSize by gridSize board: each arrow key moves every tile at
 * most one cell, positive tiles merge when their sum is a multiple of three, and a hole tile
 * scores by swallowing multiples of three. Start builds the board and a pool of tiles, then
 * StartGame deals the opening tiles. On each key press, Update checks the per-direction spawn
 * slots, runs ShiftGrid on a copy of the squares, copies the result back, animates each tile from
 * its recorded MoveResult and spawns a new tile on the trailing edge. CalculateSpawns reruns
 * ShiftGrid for all four directions after every board change, so the spawn slots are ready before
 * the next key press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;


/// <summary>
/// Holds an int in a class instance; GetNext reads list entries back with an as-cast to this type,
/// so every entry added to those lists must be an Xint.
/// </summary>
[System.Serializable]
public class Xint{
	public int n;
	public Xint(int num){
		n = num;
	}
}


/// <summary>
/// Result of one simulated move from ShiftGrid: the moved copy of the board plus what Update needs
/// to animate, score and spawn.
/// </summary>
[System.Serializable]
public class ReturnInfo {
	public Square[] squares;
	/// <summary>
	/// Indices along the trailing edge whose squares are empty after the shift, excluding holeExit;
	/// empty when nothing fits or the move loses.
	/// </summary>
	public int[] spawnOptions;
	/// <summary>
	/// Row or column index where the hole left the board, or -1 when it stayed.
	/// </summary>
	public int holeExit;
	public int holeValue;
	public int openSpaces;
	public int numbersMoved;
	public bool lost;
	/// <summary>
	/// Set when an arrow tile flies off; Update then raises the hole value by 10 instead of 1.
	/// </summary>
	public bool angered;
}


[System.Serializable]
public class Game : MonoBehaviour
{
	public Transform squarePrefab;
	public Tile tilePrefab;
	public Pointer pointer;
	public int moves = 0;
	public int saved = 0;
	public int points = 0;
	public int max = 0;

	public Transform marker;

	/// <summary>
	/// Arrow tiles currently on the board; Update allows at most moves / 100 + 1 of them.
	/// </summary>
	public int numArrows = 0;
	/// <summary>
	/// Set after the one-free-square rescue spawn so the next move cannot get it again; cleared by
	/// a spawn made with more than one free square.
	/// </summary>
	public bool saviored = false;
	/// <summary>
	/// A hole that left the board while the new tile took its re-entry slot; it spawns on the next
	/// move with queuedHoleVal.
	/// </summary>
	public bool queuedHole = false;
	public int queuedHoleVal = -1;

	public tk2dTextMesh save;
	public tk2dTextMesh high;
	public tk2dTextMesh current;
	public tk2dTextMesh add;
	/// <summary>
	/// Bumped by each AddPoints call; a running popup coroutine quits once the value differs from
	/// the one it captured.
	/// </summary>
	public int addID = 0;


	public Color aliveColor;
	public Color threeColor;
	public Color deadColor;

	[System.NonSerialized]
	public static int gridSize = 4;
	Square[] squares;
	Renderer[] grid;
	/// <summary>
	/// Indexed by dirToID, slots 1 to 4: the trailing-edge index where the next tile spawns for
	/// that direction, or -1 when none is free. Slot 0 stays -1.
	/// </summary>
	int[] spawn;
	/// <summary>
	/// Per direction, the row or column where the hole would leave the board on that move, or -1.
	/// </summary>
	int[] spawnHole;
	bool lost;
	Square holeSquare;
	Tile[] tileCache;
	PseudoList numbers;
	PseudoList random;
	PseudoList gridPos;

	/// <summary>
	/// Builds the squares and their world-space cells, fills a pool of gridSize*gridSize + 4 hidden
	/// tiles (20, four more than the board holds), seeds the number and random lists, then waits
	/// half a second before dealing the first game.
	/// </summary>
	public IEnumerator Start()
	{
		squares = new Square[gridSize * gridSize];
		grid = new Renderer[gridSize * gridSize];
		for (int x = 0; x < gridSize; x++)
		{
			for (int y = 0; y < gridSize; y++)
			{
				Transform p = ((Transform)Instantiate(squarePrefab)).transform;
				grid[OneDee(x, y)] = p.renderer;
				p.position = CoordsToWorld(x, y);
				int z = 15;
				p.position = new Vector3(p.position.x, p.position.y, z);
				p.parent = this.transform;
				squares[OneDee(x, y)] = new Square();
				squares[OneDee(x, y)].coords = new Vector2(x, y);
				squares[OneDee(x, y)].transform = p.transform;
			}
		}
		tileCache = new Tile[gridSize * gridSize + 4];
		for (int i = 0; i < tileCache.Length; i++)
		{
			tileCache[i] = (Tile)Instantiate(tilePrefab);
			tileCache[i].Hide();
		}
		spawn = new int[5];
		spawnHole = new int[5];

		for (int i = 0; i < 5; i++)
		{
			spawn[i] = -1;
			spawnHole[i] = -1;
		}
		max = 0;
		numbers = new PseudoList(10);
		numbers.Add(new Xint(1));
		numbers.Add(new Xint(2));
		numbers.Add(new Xint(3));
		numbers.GenerateList();
		numbers.Shuffle();

		// Values 0 to 99; Update draws from this and compares against a threshold of 10 or 20 to
		// decide whether a spawned tile gets walls.
		random = new PseudoList(1);
		for (int i = 0; i < 100; i++)
		{
			random.Add(new Xint(i));
		}
		random.GenerateList();
		random.Shuffle();

		gridPos = new PseudoList(1);
		for (int i = 0; i < Game.gridSize; i++)
		{
			gridPos.Add(new Xint(i));
		}
		gridPos.GenerateList();


		yield return new WaitForSeconds(0.5f);


		StartGame();


		yield break;
	}
	/// <summary>
	/// Deals 10 tiles onto distinct empty squares. Exactly one is a hole (-5, holeValue 1): each
	/// placement has a 25% chance to be it, and the tenth is forced to be the hole if none was made
	/// yet. The rest are 1 to 3, as Random.Range's int upper bound is exclusive.
	/// </summary>
	public void StartGame()
	{
		pointer.Reset();

		for (int i = 0; i < gridSize * gridSize; i++)
		{
			squares[i].Clear();
		}

		int q = 10;
		bool madeHole = false;
		while (q > 0)
		{
			int x = Random.Range(0, gridSize * gridSize);

			// Occupied picks do not decrement q, so the loop keeps drawing until ten empty squares
			// are filled.
			if (squares[x].value != 0)
				continue;

			if (!madeHole && (Random.value < 0.25f || q == 1))
			{
				squares[x].SetValue(-5);
				squares[x].holeValue = 1;
				madeHole = true;
			}
			else
				squares[x].SetValue(Random.Range(1, 4));

			Tile tile = SpawnTile();
			tile.SetSquare(squares[x]);
			tile.GotoCoords(TwoDee(x));
			tile.StartCoroutine(tile.Appear());
			q--;
		}

		marker.position = new Vector3(1000, 1000, 0);

		add.text = string.Empty;
		add.Commit();

		holeSquare = null;
		lost = false;
		moves = 0;
		saved = 0;
		numArrows = 0;
		saviored = false;
		addID = 0;

		queuedHole = false;
		queuedHoleVal = -1;

		// Spawn slots must be recomputed for the fresh board, or the first key press would be
		// judged against the previous game's slots.
		ColorGrid();

		CalculateSpawns();
	}
	/// <summary>
	/// Hands out the first free pooled tile and marks it taken; logs an error and returns null when
	/// every tile is in use.
	/// </summary>
	public Tile SpawnTile()
	{
		for (int i = 0; i < tileCache.Length; i++)
		{
			Tile tile = tileCache[i];
			if (!tile.available)
				continue;

			tile.available = false;
			return tile;
		}
		Debug.LogError("RAN OUT OF TILES");
		return null;
	}
	public void Update()
	{
		// Once lost, every cell is repainted deadColor each frame until a key press restarts.
		if (lost)
		{
			for (int i = 0; i < gridSize * gridSize; i++)
			{
				grid[i].material.color = deadColor;
			}
		}

		bool hit = false;
		Vector2 moveDir = Vector2.zero;

		if (Input.GetKeyDown("left"))
		{
			moveDir = new Vector2(-1, 0);
			hit = true;
		}
		else if (Input.GetKeyDown("right"))
		{
			moveDir = new Vector2(1, 0);
			hit = true;
		}
		else if (Input.GetKeyDown("up"))
		{
			moveDir = new Vector2(0, 1);
			hit = true;
		}
		else if (Input.GetKeyDown("down"))
		{
			moveDir = new Vector2(0, -1);
			hit = true;
		}
		if (!hit)
			return;

		// A direction with no free spawn slot and no hole exit is a loss; ShiftGrid's loss case
		// leaves both at -1. This press only marks the loss, and the next press restarts.
		if (!lost && spawn[dirToID(moveDir)] == -1 && spawnHole[dirToID(moveDir)] == -1)
			lost = true;
		else
		{
			if (!lost)
			{
				moves++;
				max = Mathf.Max(points, max);

			}
			else
			{
				// A key press after a loss resets the counters and deals a new game instead of
				// moving.
				moves = 0;
				points = 0;
			}
			UpdateText();
			if (lost)
			{
				StartGame();
				return;
			}
			// ShiftGrid works on copies, so the live squares change only when the result is copied
			// back below.
			ReturnInfo theSquares = ShiftGrid(squares, moveDir);
			lost = theSquares.lost;
			if (lost)
				return;

			for (int i = 0; i < squares.Length; i++)
			{
				squares[i].Copy(theSquares.squares[i]);
			}

			int ones = 0;
			int twos = 0;
			int threes = 0;
			holeSquare = null;

			// Same traversal as ShiftGrid, starting at the edge tiles move toward: for moveDir
			// (1,0), x runs 3, 2, 1, 0 and y runs 0 to 3.
			int sign = moveDir.x != 0 ? (int)-moveDir.x : 1;
			int sign2 = moveDir.y != 0 ? (int)-moveDir.y : 1;

			for (int x = moveDir.x <= 0 ? 0 : gridSize - 1; x >= 0 && x < gridSize; x += sign)
			{
				for (int y = moveDir.y <= 0 ? 0 : gridSize - 1; y >= 0 && y < gridSize; y += sign2)
				{
					Vector2 aVec = new Vector2(x, y);
					Vector2 bVec = aVec + moveDir;

					int i = OneDee(aVec);
					Square oldSquare = theSquares.squares[i];
					Square newSquare = squares[i];
					Square nextSquare = InBounds(bVec) ? squares[OneDee(bVec)] : null;
					Tile tile = newSquare.tile;

					// The moveResult on the snapshot says how this cell's tile animates: SHIFT and
					// HOLE rebind it to its destination square, MERGE and FLY slide it off and
					// hide it, BOUNCE plays in place.
					MoveResult m = oldSquare.moveResult;
					switch (m)
					{
						case MoveResult.SHIFT:
							tile.SetSquare(nextSquare);
							tile.MoveToBase();
							tile.Refresh();
							break;
						case MoveResult.BOUNCE:
							tile.StartCoroutine(tile.Bounce());
							tile.Refresh();
							break;
						case MoveResult.MERGE:
							tile.MoveToCoords(oldSquare.moveTo);
							tile.hideAfterMove = true;
							tile.shrinkOnMove = true;
							newSquare.tile = null;
							break;
						case MoveResult.FLY:
							tile.MoveToCoords(oldSquare.moveTo);
							tile.hideAfterMove = true;
							newSquare.tile = null;
							// A visible arrow flying off counts as saved and frees an arrow slot.
							if (tile.arrowRender.enabled)
							{
								numArrows--;
								saved++;
							}

							break;
						case MoveResult.HOLE:
							tile.SetSquare(squares[OneDee(oldSquare.moveTo)]);
							tile.useHoleLogic = true;
							tile.MoveToBase();
							break;

					}
					if (oldSquare.points >= 0)
						StartCoroutine(AddPoints(oldSquare.points));

					if (newSquare.value == 1)
						ones++;
					if (newSquare.value == 2)
						twos++;
					// Any positive multiple of three counts, so 6 and 12 add to threes.
					if(newSquare.value > 0 && newSquare.value % 3 == 0)
						threes++;

					if (newSquare.value == -5)
						holeSquare = newSquare;


					if (tile)
						tile.shaking = false;
				}
			}

			// Falls back to the hole's exit slot when no empty trailing-edge square was found.
			int spawnID = spawn[dirToID(moveDir)];
			if (spawnID == -1)
				spawnID = spawnHole[dirToID(moveDir)];

			// New tiles enter on the edge opposite the move: moving down (0,-1) uses row
			// gridSize-1, moving left uses column gridSize-1.
			Vector2 spawnPos = new Vector2(0, 0);
			if (moveDir.x == 0)
			{
				spawnPos.y = moveDir.y <= 0 ? gridSize - 1 : 0;
				spawnPos.x = spawnID;
			}
			else
			{
				spawnPos.x = moveDir.x <= 0 ? gridSize - 1 : 0;
				spawnPos.y = spawnID;
			}

			int j = OneDee(spawnPos);
			int newNum = GetNext(numbers);
			if (queuedHole)
			{
				newNum = -5;
				squares[j].holeValue = queuedHoleVal;
				queuedHole = false;
				holeSquare = squares[j];
			}
			else if (theSquares.openSpaces == 1 && !saviored)
			{
				// The value with the strictly lowest count wins, and ties fall to 3: ones 2, twos
				// 5, threes 4 spawns 1; ones 2, twos 2, threes 4 spawns 3.
				if (ones < twos && ones < threes)
					newNum = 1;
				else if (twos < ones && twos < threes)
					newNum = 2;
				else
					newNum = 3;
				saviored = true;
			}
			else if (theSquares.openSpaces > 1)
			{
				int threshold = 10;
				if (moves > 100)
					threshold = 20;

				// At 250 moves up to 3 arrows are allowed. The arrow's value is the negated
				// direction id, -2 for a left move, and ShiftGrid lets it fly off only on a move
				// in that same direction.
				if (numArrows < moves / 100 + 1)
				{
					newNum = -dirToID(moveDir);
					numArrows++;
				}
				else if (GetNext(random) < threshold)
				{
					// Tiers are checked hardest first and fall through: at 150 moves a roll of
					// 0.03 fails the hard check but gets a medium wall.
					float wallRoll = Random.value;
					if (wallRoll < 0.04f && moves > 200)
						squares[j].SetWalls(GetHardWall(moveDir));
					else if (wallRoll < 0.1f && moves > 100)
						squares[j].SetWalls(GetMediumWall(moveDir));
					else if (wallRoll < 0.5f && moves > 50)
						squares[j].SetWalls(GetEasyWall(moveDir));
				}
				saviored = false;
			}
			squares[j].SetValue(newNum);
			Tile t = SpawnTile();
			t.SetSquare(squares[j]);
			// Starts three cells outside the board behind its square and slides in.
			t.GotoCoords(spawnPos - moveDir * 3);
			t.MoveToBase();

			// With no hole left after the shift, it re-enters at the spawnHole index on the
			// trailing edge, or is queued when the new tile already took that slot.
			if (holeSquare == null)
			{
				if (spawnID == spawnHole[dirToID(moveDir)])
				{
					queuedHole = true;
					queuedHoleVal = theSquares.holeValue;
				}
				else
				{
					if (moveDir.x == 0)
					{
						spawnPos.y = moveDir.y <= 0 ? gridSize - 1 : 0;
						spawnPos.x = spawnHole[dirToID(moveDir)];
					}
					else
					{
						spawnPos.x = moveDir.x <= 0 ? gridSize - 1 : 0;
						spawnPos.y = spawnHole[dirToID(moveDir)];
					}
					j = OneDee(spawnPos);
					squares[j].SetValue(-5);
					squares[j].holeValue = theSquares.holeValue;

					holeSquare = squares[j];
					t = SpawnTile();
					t.SetSquare(squares[j]);
					t.GotoCoords(spawnPos - moveDir * 3);
					t.MoveToBase();
				}
			}
			if (holeSquare != null)
			{
				// The hole's value grows each move, by 10 when an arrow flew off; a queued hole
				// grows its queued value instead.
				holeSquare.holeValue += !theSquares.angered ? 1 : 10;
				holeSquare.tile.Refresh();
				if (theSquares.angered && holeSquare.tile)
					holeSquare.tile.StartCoroutine(holeSquare.tile.Bounce());
			}
			else
				queuedHoleVal += !theSquares.angered ? 1 : 10;

			CalculateSpawns();
			ColorGrid();
		}
	}
	/// <summary>
	/// Simulates one move on copies of s without touching the live squares or tiles, so
	/// CalculateSpawns can call it for each direction. Scanning from the leading edge means a
	/// target cell is processed first, so a tile can follow into a square freed this pass, while a
	/// merged result is never visited again.
	/// </summary>
	public ReturnInfo ShiftGrid(Square[] s, Vector2 moveDir)
	{
		ReturnInfo o = new ReturnInfo();
		o.squares = new Square[gridSize * gridSize];
		for (int i = 0; i < o.squares.Length; i++)
		{
			o.squares[i] = new Square(s[i]);
		}

		int sign = moveDir.x != 0 ? (int)-moveDir.x : 1;
		int sign2 = moveDir.y != 0 ? (int)-moveDir.y : 1;

		o.spawnOptions = new int[0];
		o.numbersMoved = 0;
		o.openSpaces = 0;
		o.lost = false;
		o.angered = false;
		o.holeExit = -1;
		o.holeValue = 0;

		Vector2 aVec = Vector2.zero;
		for (int x = moveDir.x <= 0 ? 0 : gridSize - 1; x >= 0 && x < gridSize; x += sign)
		{
			for (int y = moveDir.y <= 0 ? 0 : gridSize - 1; y >= 0 && y < gridSize; y += sign2)
			{
				aVec = new Vector2(x, y);
				Square s1 = o.squares[OneDee(aVec)];

				if (s1.value == 0)
					continue;

				Vector2 bVec = aVec + moveDir;

				if (InBounds(bVec))
				{
					Square s2 = o.squares[OneDee(bVec)];

					int sum = s2.value + s1.value;
					// A wall on either facing side blocks a merge but not a move into an empty
					// square.
					bool wall = s1.walls[dirToID(moveDir)];
					if (!wall)
						wall = s2.walls[dirToID(-moveDir)];
					// Empty targets always take the tile; otherwise both must be positive with a
					// sum divisible by three: 1+2, 3+3 and 3+6 merge, 1+1 and 2+2 do not.
					if (s2.value == 0 || (sum % 3 == 0 && s1.value > 0 && s2.value > 0 && !wall))
					{
						if (s2.value == 0)
						{
							s2.SetValue(sum);
							s2.SetWalls(s1.walls);
							s2.holeValue = s1.holeValue;
							s1.moveResult = MoveResult.SHIFT;
							s1.moveTo = bVec;
						}
						else
						{
							s2.SetValue(sum);
							s2.SetWalls(new bool[5]);
							s1.moveResult = MoveResult.MERGE;
							s1.moveTo = bVec;
							s2.moveResult = MoveResult.BOUNCE;
							s2.moveTo = bVec;
						}

						s1.Clear();
						o.numbersMoved++;
					}
					else if(s2.value == -5 && s1.value % 3 == 0 || s1.value == -5 && s2.value % 3 == 0)
					{
						
						Square hSquare = s1.value != -5 ? s2 : s1;
						Square xSquare = s1.value != -5 ? s1 : s2;
						if (hSquare.holeValue > 0)
						{
							
							// Score is holeValue times the swallowed number, so 4 and 6 give 24;
							// Mathf.Max makes a negative value score zero.
							s2.points = hSquare.holeValue * Mathf.Max(xSquare.value, 0);

							hSquare.moveResult = MoveResult.HOLE;
							hSquare.moveTo = bVec;

							xSquare.moveResult = MoveResult.MERGE;
							xSquare.moveTo = bVec;
							if (s2 == xSquare)
							{
								hSquare = s2;
								hSquare.SetValue(-5);
							}
							
							// -5 - 6 = -11 keeps the hole inactive until Update's per-move
							// increments lift holeValue above zero.
							hSquare.holeValue = -5 - 6;
							hSquare.SetWalls(new bool[5]);
							
							o.numbersMoved++;
							s1.Clear();
						}
					}
				}
				else
				{
					// Off the board only an arrow matching the move or the hole can leave; other
					// edge tiles stay put.
					if (s1.value == -dirToID(moveDir))
					{
						s1.SetValue(0);
						s1.moveResult = MoveResult.FLY;
						s1.moveTo = aVec + moveDir * 2.5f;
						o.angered = true;
						o.numbersMoved++;
					}
					else if (s1.value == -5)
					{
						// Index along the edge: the row for horizontal moves, the column for
						// vertical ones.
						o.holeExit = (int)(moveDir.x != 0 ? aVec.y : aVec.x);
						o.holeValue = s1.holeValue;

						s1.SetValue(0);
						s1.moveResult = MoveResult.FLY;
						s1.moveTo = aVec + moveDir * 2.5f;
						o.numbersMoved++;
					}
				}
			}
		}

		for (int i = 0; i < gridSize * gridSize; i++)
		{
			if (o.squares[i].value == 0)
				o.openSpaces++;
		}

		// A loss needs both a full board and no tile moving.
		o.lost = o.lost || o.openSpaces <= 0 && o.numbersMoved <= 0;

		if (o.lost)
			return o;

		// Collects empty trailing-edge squares, skipping holeExit, which Update keeps for the
		// hole's re-entry.
		UnityScript.Lang.Array arrayTemp = new UnityScript.Lang.Array();
		if (moveDir.x == 0)
		{
			aVec.y = moveDir.y <= 0 ? gridSize - 1 : 0;
			for (int x = 0; x < gridSize; x++)
			{
				aVec.x = x;
				if (o.squares[OneDee(aVec)].value == 0 && x != o.holeExit)
					arrayTemp.Push(x);
			}
		}
		else
		{
			aVec.x = moveDir.x <= 0 ? gridSize - 1 : 0;
			for (int y = 0; y < gridSize; y++)
			{
				aVec.y = y;
				if (o.squares[OneDee(aVec)].value == 0 && y != o.holeExit)
					arrayTemp.Push(y);
			}
		}
		o.spawnOptions = (int[])arrayTemp.ToBuiltin(typeof(int));
		return o;
	}


	/// <summary>
	/// Adds n to the score at once, then animates the "+n" popup: a 0.25 s scale bounce with
	/// fade-in, a 1 s hold and a 2 s fade-out, stepping once per fixed update. A newer call changes
	/// addID, so this one stops at its next check.
	/// </summary>
	public IEnumerator AddPoints(int n)
	{
		addID++;
		int useID = addID;
		points += n;
		max = Mathf.Max(points, max);
		UpdateText();
		add.text = "+" + n;
		Color color = add.color;
		color.a = 0;
		add.color = color;
		float bounceTime = 0.25f;
		float fadeTime = 2f;
		float t = 0f;
		float scale = 1f;
		//bounce in!
		while (t < bounceTime)
		{
			float p = Mathf.Clamp01(t / bounceTime);
			scale = HelpMe.Blerp(1, 1, p, 1, 1.6f, 0, 0.7f);

			add.scale = new Vector3(scale, scale, scale) * 1.5f;
			color = add.color;
			color.a = p;
			add.color = color;
			add.Commit();

			t += Time.deltaTime;
			yield return new WaitForFixedUpdate();
			if (useID != addID)
				yield break;
		}

		add.scale = new Vector3(1, 1, 1) * 1.5f;
		add.Commit();

		//pause!
		yield return new WaitForSeconds(1f);
		if (useID != addID)
			yield break;

		//fade out!
		t = 0f;
		while (t < fadeTime)
		{
			float p = Mathf.Clamp01(t / fadeTime);

			color = add.color;
			color.a = 1 - p;
			add.color = color;
			add.Commit();

			t += Time.deltaTime;
			yield return new WaitForFixedUpdate();
			if (useID != addID)
				yield break;
		}
		yield break;
	}
	/// <summary>
	/// high shows max, current shows points and save shows the move count.
	/// </summary>
	public void UpdateText()
	{
		high.text = max + string.Empty;
		high.Commit();

		current.text = points + string.Empty;
		current.Commit();

		save.text = moves + string.Empty;
		save.Commit();
	}
	/// <summary>
	/// Simulates each direction on the current board and picks a random free trailing-edge index
	/// for it, or -1, plus the hole exit; Update relies on these to detect a loss and place spawns.
	/// </summary>
	public void CalculateSpawns()
	{
		for (int x = 1; x <= 4; x++)
		{
			ReturnInfo shifted = ShiftGrid(squares, idToDir(x));

			if (shifted.spawnOptions.Length == 0)
				spawn[x] = -1;
			else
				spawn[x] = shifted.spawnOptions[Random.Range(0, shifted.spawnOptions.Length)];
			spawnHole[x] = shifted.holeExit;

		}
	}
	public void ColorGrid()
	{
		for (int i = 0; i < gridSize * gridSize; i++)
		{
			// Positive multiples of three get threeColor.
			grid[i].material.color = squares[i].value > 0 && squares[i].value % 3 == 0 ? threeColor : aliveColor;
		}
	}
	/// <summary>
	/// Adding gridSize*0.5 undoes the CoordsToWorld offset, then grid indices origin-1 to origin on
	/// each axis are taken: (0,0) gives the four centre squares, points near the border give fewer.
	/// </summary>
	public Square[] SurroundingSquares(int cx, int cy)
	{
		Vector2 origin = new Vector2(cx + gridSize * 0.5f, cy + gridSize * 0.5f);
		UnityScript.Lang.Array arrayTemp = new UnityScript.Lang.Array();
		for (int x = (int)(origin.x - 1); x <= origin.x; x++)
		{
			for (int y = (int)(origin.y - 1); y <= origin.y; y++)
			{
				if (x < 0 || x >= gridSize || y < 0 || y >= gridSize)
					continue;

				arrayTemp.Push(squares[OneDee(x, y)]);
			}
		}
		return arrayTemp.ToBuiltin(typeof(Square)) as Square[];
	}
	
	public int GetNext(PseudoList list)
	{
		return (list.GetNext() as Xint).n;
	}

	/// <summary>
	/// Walls are bool[5] indexed by dirToID; the easy wall blocks only the side facing the move.
	/// </summary>
	public bool[] GetEasyWall(Vector2 moveDir)
	{
		bool[] k = new bool[5];
		int id = dirToID(moveDir);
		k[id] = true;
		return k;
	}
	/// <summary>
	/// The move side plus, at even odds, the opposite side or one random perpendicular side.
	/// </summary>
	public bool[] GetMediumWall(Vector2 moveDir)
	{
		bool[] k = new bool[5];
		k[dirToID(moveDir)] = true;
		if (Random.value < 0.5f)
			k[dirToID(-moveDir)] = true;
		else
		{
			if (moveDir.x != 0)
				moveDir = new Vector2(0, Random.value < 0.5f ? -1 : 1);
			else
				moveDir = new Vector2(Random.value < 0.5f ? -1 : 1, 0);
			k[dirToID(moveDir)] = true;
		}

		return k;
	}
	/// <summary>
	/// The move side and both perpendicular sides, leaving only the side opposite the move open;
	/// moving right (id 4) sets 4, 1 and 3.
	/// </summary>
	public bool[] GetHardWall(Vector2 moveDir)
	{
		bool[] k = new bool[5];
		k[dirToID(moveDir)] = true;
		if (moveDir.x != 0)
		{
			moveDir = new Vector2(0, 1);
			k[dirToID(moveDir)] = true;
			k[dirToID(-moveDir)] = true;
		}
		else
		{
			moveDir = new Vector2(1, 0);
			k[dirToID(moveDir)] = true;
			k[dirToID(-moveDir)] = true;
		}
		return k;
	}
	public static bool InBounds(Vector2 v)
	{
		return v.x >= 0 && v.x < gridSize && v.y >= 0 && v.y < gridSize;
	}
	/// <summary>
	/// Ids: 1 up, 2 left, 3 down, 4 right; any other id gives the zero vector.
	/// </summary>
	public static Vector2 idToDir(int id)
	{
		Vector2 n = new Vector2();
		switch (id)
		{
			case 1:
				n = new Vector2(0, 1);
				break;
			case 2:
				n = new Vector2(-1, 0);
				break;
			case 3:
				n = new Vector2(0, -1);
				break;
			case 4:
				n = new Vector2(1, 0);
				break;
		}
		return n;
	}
	/// <summary>
	/// Checks y before x, so a diagonal such as (1,1) maps to 1; the zero vector maps to 0.
	/// </summary>
	public static int dirToID(Vector2 dir)
	{
		return dir.y > 0 ? 1 :
				dir.x < 0 ? 2 :
				dir.y < 0 ? 3 :
				dir.x > 0 ? 4 : 0;
	}
	public static Vector3 CoordsToWorld(Vector2 coords)
	{
		return CoordsToWorld((int)coords.x, (int)coords.y);
	}
	/// <summary>
	/// Centres the grid on the origin: with gridSize 4, cells land at -2 to 1 on each axis.
	/// </summary>
	public static Vector3 CoordsToWorld(int x, int y)
	{
		Vector3 a = new Vector3();
		a.x = x - gridSize * 0.5f;
		a.y = y - gridSize * 0.5f;
		return a;
	}
	public int OneDee(Vector2 coords)
	{
		return OneDee((int)coords.x, (int)coords.y);
	}
	/// <summary>
	/// Row-major index: (3,2) gives 3 + 2 * 4 = 11.
	/// </summary>
	public int OneDee(int x, int y)
	{
		return x + y * gridSize;
	}
	/// <summary>
	/// Inverse of OneDee: 11 gives (3,2).
	/// </summary>
	public Vector2 TwoDee(int i)
	{
		return new Vector2(i % gridSize, Mathf.Floor(i / gridSize));
	}
}
