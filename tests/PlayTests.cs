/*
 * Plays seeded games through Scene, the way the host example does, and checks what its screen
 * shows. Each test starts from Grid.Started(1). Most then lay a board with Grid.Lay and set public
 * counters such as moves, numArrows, points or max to reach a case quickly. They then press keys
 * and read cells through Grid.Cell, Grid.Cells and Hole, and the text line through Grid.Texts.
 * Scene.Press runs two seconds of frames, so the move's animations have ended before the screen is
 * read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game, played through the host example's scene and read off its screen.
/// </summary>
public class PlayTests
{
	/// <summary>
	/// Returns the only hole cell, found by its leading O; Single throws if there is none or more
	/// than one.
	/// </summary>
	static string Hole(Game game)
	{
		return Grid.Cells(game).Single(cell => cell.StartsWith("O"));
	}

	[Fact]
	public void TheGameStartsWithTenTilesAndOneHole()
	{
		// Seed 1 fixes the opening board: ten cells filled, one of them the hole O1. The rest are
		// 1, 2 or 3, with the * the screen adds for a square in threeColor, and all counters read
		// 0.
		Game game = Grid.Started(1);
		string[] tiles = Grid.Cells(game).Where(cell => cell != ".").ToArray();
		Assert.Equal(10, tiles.Length);
		Assert.Equal(new[] { "O1" }, tiles.Where(cell => cell.StartsWith("O")));
		Assert.All(tiles.Where(cell => cell != "O1"), cell => Assert.Contains(cell, new[] { "1", "2", "3*" }));
		Assert.Equal("moves 0  score 0  best 0", Grid.Texts(game));
	}

	[Fact]
	public void AKeySlidesTheTilesOneCellAndMerges()
	{
		Game game = Grid.Started(1);
		game.numArrows = 1;
		Grid.Lay(game,
			". . . .",
			". . . .",
			". . 2 .",
			"1 2 . O1");
		// The merging tile shrinks as it moves and never turns inside out.
		Engine.Frame(Scene.Step, "left");
		// Frames run here one by one rather than through Scene.Press, so that every frame of the
		// move can be checked for a negative x scale.
		for (float t = 0; t < 2f; t += Scene.Step)
		{
			Engine.Frame(Scene.Step);
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Tile>(), tile => tile.transform.localScale.x < 0);
		}
		// The 1 and 2 in row 0 merge into a 3 at the left edge. The hole slides from (3, 0) to (2,
		// 0) and its value rises from 1 to 2, and the 2 in row 1 moves only one cell.
		Assert.Equal("3*", Grid.Cell(game, 0, 0));
		Assert.Equal(".", Grid.Cell(game, 1, 0));
		Assert.Equal("O2", Grid.Cell(game, 2, 0));
		Assert.Equal("2", Grid.Cell(game, 1, 1));
		Assert.Equal(".", Grid.Cell(game, 2, 1));
		// Four cells are filled: the 3, the hole, the moved 2 and one new tile somewhere in column
		// 3, the edge opposite the move.
		Assert.Equal(4, Grid.Cells(game).Count(cell => cell != "."));
		Assert.Single(Enumerable.Range(0, 4), y => Grid.Cell(game, 3, y) != ".");
		Assert.StartsWith("moves 1  score 0", Grid.Texts(game));

		// space is not a move key, so the screen must come out the same.
		string screen = Scene.Screen(game);
		Scene.Press("space");
		Assert.Equal(screen, Scene.Screen(game));
	}

	[Fact]
	public void TheHoleScoresAndComesBackOnTheOppositeEdge()
	{
		Game game = Grid.Started(1);
		game.numArrows = 1;
		Grid.Lay(game,
			". . . .",
			". . . .",
			". . . .",
			"3 O4 . .");
		// The 3 moves into the hole worth 4: score and best become 12, +12 shows and the hole
		// reads -10. The next move only adds one to it.
		Scene.Press("left");
		Assert.Equal("O-10", Grid.Cell(game, 0, 0));
		Assert.Equal("moves 1  score 12  best 12  +12", Grid.Texts(game));
		Scene.Press("down");
		Assert.Equal("O-9", Hole(game));

		Grid.Lay(game,
			"O5 . . .",
			"1 . . .",
			". . . .",
			". . . .");
		// The hole leaves the top edge and comes back on the bottom one, its value again one
		// higher.
		Scene.Press("up");
		Assert.Equal("1", Grid.Cell(game, 0, 3));
		Assert.Equal("O6", Grid.Cell(game, 0, 0));

		// With the hole's slot the only one left, a tile takes it and the hole waits a move.
		Grid.Lay(game,
			"O5 1 1 2",
			"1 1 1 2",
			"1 1 1 2",
			"1 1 1 2");
		// Every other cell is full, so up fills the hole's slot with a tile and no hole shows;
		// after right, the hole returns in column 0 as O7.
		Scene.Press("up");
		Assert.DoesNotContain(Grid.Cells(game), cell => cell.StartsWith("O"));
		Scene.Press("right");
		Assert.Equal("O7", Hole(game));
		Assert.Contains("O7", Enumerable.Range(0, 4).Select(y => Grid.Cell(game, 0, y)));
	}

	[Fact]
	public void ArrowsComeOneAHundredMovesAndFlyOffAtTheirEdge()
	{
		Game game = Grid.Started(1);
		Grid.Lay(game,
			"-1 . . .",
			". . . .",
			". . . .",
			". . . O1");
		// moves is set to 98, so the left press makes 99 and the right press 100, when the second
		// arrow appears.
		game.numArrows = 1;
		game.moves = 98;
		Scene.Press("left");
		// -1 is an arrow pointing up, shown as ^, and it stays in column 0 on left.
		Assert.Equal("^", Grid.Cell(game, 0, 3));
		Assert.Single(Grid.Cells(game), cell => "^<v>".Contains(cell));
		Scene.Press("right");
		Assert.Equal(2, Grid.Cells(game).Count(cell => "^<v>".Contains(cell)));

		Grid.Lay(game,
			"-1 . . .",
			". . . .",
			". . . .",
			". . . O1");
		// With numArrows at 2, the up arrow at the top edge flies off and leaves (0, 3) empty,
		// while the hole moves to (3, 1) reading 11.
		game.numArrows = 2;
		Scene.Press("up");
		Assert.Equal(".", Grid.Cell(game, 0, 3));
		Assert.Equal("O11", Grid.Cell(game, 3, 1));
	}

	[Fact]
	public void WallsBlockMergesAndComeAfterFiftyMoves()
	{
		Game game = Grid.Started(1);
		game.numArrows = 100;
		Vector2 left = new Vector2(-1, 0);
		Grid.Lay(game,
			". . . .",
			". . . .",
			". 1 . .",
			"1 2 . O1");
		// Both tiles in column 1 get the easy wall for left. Refresh redraws them, and
		// CalculateSpawns runs again because Lay computed spawns before the walls were set.
		Grid.At(Grid.Of(game), 1, 0).SetWalls(game.GetEasyWall(left));
		Grid.At(Grid.Of(game), 1, 1).SetWalls(game.GetEasyWall(left));
		Grid.At(Grid.Of(game), 1, 0).tile.Refresh();
		Grid.At(Grid.Of(game), 1, 1).tile.Refresh();
		game.CalculateSpawns();
		Scene.Press("left");
		// The walled 2 does not merge into the 1, while the walled 1 in row 1 still slides into
		// the empty cell.
		Assert.Equal(new[] { "1", "#2" }, new[] { Grid.Cell(game, 0, 0), Grid.Cell(game, 1, 0) });
		Assert.Equal("#1", Grid.Cell(game, 0, 1));

		int walled = 0;
		for (int i = 0; i < 100; i++)
		{
			Grid.Lay(game,
				". . . .",
				". . . .",
				". . . .",
				". . . O1");
			// At move 50, the spawned tile sometimes carries the easy wall for the move's
			// direction; out of 100 tries, between 1 and 20 must do so.
			game.moves = 50;
			Scene.Press("left");
			Square spawned = Grid.Of(game).Single(s => s.value > 0);
			if (spawned.walls.Any(w => w))
			{
				Assert.Equal(game.GetEasyWall(left), spawned.walls);
				walled++;
			}
		}
		Assert.InRange(walled, 1, 20);
	}

	[Fact]
	public void AKeyWithNoSlotLosesAndTheNextRestarts()
	{
		Game game = Grid.Started(1);
		Grid.Lay(game,
			"1 1 1 1",
			"1 1 1 1",
			"1 O1 1 1",
			"1 1 1 1");
		game.points = 42;
		game.max = 42;
		// Up finds no slot, so the game is lost. The next key restarts it with moves and score at
		// 0, best kept at 42, and ten tiles again.
		Scene.Press("up");
		Assert.EndsWith("lost", Grid.Texts(game));
		Scene.Press("left");
		Assert.Equal("moves 0  score 0  best 42", Grid.Texts(game));
		Assert.Equal(10, Grid.Cells(game).Count(cell => cell != "."));
	}

	[Fact]
	public void TilesShowTheirSquareAndComeFromThePool()
	{
		Game game = Grid.Started(1);
		Tile tile = game.SpawnTile();
		Square square = new Square();
		// A hole square with value -5 and holeValue 5 shows 5 in white with the hole drawn; a
		// holeValue of 0 greys the text to 0.5.
		square.SetValue(-5);
		square.holeValue = 5;
		tile.SetSquare(square);
		Assert.Equal(("5", new Color(1, 1, 1)), (tile.text.text, tile.text.color));
		Assert.True(tile.holeRender.enabled);
		square.holeValue = 0;
		tile.Refresh();
		Assert.Equal(("0", new Color(0.5f, 0.5f, 0.5f)), (tile.text.text, tile.text.color));

		// -3 is an arrow rotated 180, drawn as v on the screen, with no text. The hard right wall
		// turns on walls 1, 3 and 4.
		square.SetValue(-3);
		square.SetWalls(game.GetHardWall(new Vector2(1, 0)));
		tile.Refresh();
		Assert.Equal((string.Empty, 180f), (tile.text.text, tile.arrow.rotation.eulerAngles.z));
		Assert.Equal(new[] { false, true, false, true, true }, tile.walls.Select(w => w.enabled));
		Assert.False(tile.holeRender.enabled);

		// An empty square shows no text at scale 2, while 100 is drawn smaller, at 1.25.
		square.SetValue(0);
		tile.Refresh();
		Assert.Equal((string.Empty, 2f), (tile.text.text, tile.text.scale.x));
		square.SetValue(100);
		tile.Refresh();
		Assert.Equal(("100", 1.25f), (tile.text.text, tile.text.scale.x));
		tile.Hide();

		// 600 random presses from the seeded source must write nothing to standard error, where
		// LogError goes, and must end with 20 live Tile objects.
		StringWriter errors = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(errors);
		string[] keys = { "left", "up", "right", "down" };
		for (int i = 0; i < 600; i++)
			Scene.Press(keys[UnityEngine.Random.Range(0, 4)]);
		Console.SetError(stderr);
		Assert.Equal(string.Empty, errors.ToString());
		Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<Tile>().Length);
	}
}
