/*
 * Tests Game.ShiftGrid through leftward moves on grids built from text rows by Grid.Squares. The
 * cases cover sliding and merging past walls, the hole's values, arrows leaving at an edge, and a
 * full grid that is lost. Each test reads the returned ReturnInfo by position through Grid.At.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that every move rests on, through Game.ShiftGrid.
/// </summary>
public class RuleTests
{
	static readonly Vector2 Left = new Vector2(-1, 0);
	/// <summary>
	/// xUnit builds a new class instance for each test, so every test gets a fresh Game component.
	/// </summary>
	Game game = new GameObject("Game").AddComponent<Game>();

	[Fact]
	public void TilesSlideAndMergeUnlessAWallIsBetween()
	{
		// Text rows run top down, so the last string is y = 0 and the first is y = 3; Grid.At
		// takes x, then y.
		Square[] squares = Grid.Squares(
			"1 2 . .",
			". 2 . .",
			"1 1 . .",
			"1 2 . .");
		// The 2s of rows 2 and 3 have a wall on their left.
		Grid.At(squares, 1, 2).SetWalls(this.game.GetEasyWall(Left));
		Grid.At(squares, 1, 3).SetWalls(this.game.GetEasyWall(Left));
		ReturnInfo o = this.game.ShiftGrid(squares, Left);

		// The bottom row's 1 and 2 merge leftward into 3 at x = 0, which leaves x = 1 empty.
		Assert.Equal(3, Grid.At(o.squares, 0, 0).value);
		Assert.Equal(0, Grid.At(o.squares, 1, 0).value);
		// Two 1s do not merge, so this row keeps 1 1.
		Assert.Equal(new[] { 1, 1 }, new[] { Grid.At(o.squares, 0, 1).value, Grid.At(o.squares, 1, 1).value });
		Assert.Equal(2, Grid.At(o.squares, 0, 2).value);
		Assert.Equal(new[] { 1, 2 }, new[] { Grid.At(o.squares, 0, 3).value, Grid.At(o.squares, 1, 3).value });
		// ShiftGrid leaves this square of the input array unchanged.
		Assert.Equal(2, Grid.At(squares, 1, 0).value);
		Assert.Equal(new[] { 0, 1, 2, 3 }, o.spawnOptions);
	}

	[Fact]
	public void TheHoleTakesAMultipleOfThreeWhileItsValueIsAboveZero()
	{
		ReturnInfo o = this.game.ShiftGrid(Grid.Squares(
			". . . .",
			". . . .",
			". . . .",
			"3 O4 . ."), Left);
		Assert.Equal(-5, Grid.At(o.squares, 0, 0).value);
		Assert.Equal(-11, Grid.At(o.squares, 0, 0).holeValue);
		Assert.Equal(12, Grid.At(o.squares, 0, 0).points);
		Assert.Equal(0, Grid.At(o.squares, 1, 0).value);

		o = this.game.ShiftGrid(Grid.Squares(
			". . . .",
			". . . .",
			". . . .",
			"6 O0 . ."), Left);
		Assert.Equal(6, Grid.At(o.squares, 0, 0).value);
		Assert.Equal(-5, Grid.At(o.squares, 1, 0).value);
		Assert.Equal(-1, o.holeExit);

		o = this.game.ShiftGrid(Grid.Squares(
			". . . .",
			"O7 . . .",
			". . . .",
			"2 . . ."), Left);
		Assert.Equal(2, o.holeExit);
		Assert.Equal(7, o.holeValue);
		Assert.Equal(0, Grid.At(o.squares, 0, 2).value);
		Assert.Equal(new[] { 0, 1, 3 }, o.spawnOptions);
	}

	[Fact]
	public void AnArrowFliesOffOnlyAtTheEdgeItPointsTo()
	{
		ReturnInfo o = this.game.ShiftGrid(Grid.Squares(
			". . . .",
			". . . .",
			"-1 . . .",
			"-2 . . ."), Left);
		Assert.Equal(0, Grid.At(o.squares, 0, 0).value);
		// The -2 at the left edge leaves with MoveResult.FLY, while the -1 above it stays put.
		Assert.Equal(MoveResult.FLY, Grid.At(o.squares, 0, 0).moveResult);
		Assert.Equal(-1, Grid.At(o.squares, 0, 1).value);
		Assert.True(o.angered);
	}

	[Fact]
	public void AFullGridWhereNothingMovesIsLost()
	{
		ReturnInfo o = this.game.ShiftGrid(Grid.Squares(
			"1 1 1 1",
			"1 1 1 1",
			"1 O1 1 1",
			"1 1 1 1"), Left);
		// No tile can move left, so the move is lost and nothing can spawn.
		Assert.True(o.lost);
		Assert.Empty(o.spawnOptions);
	}
}
