using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Grids written as rows, row 3 first: a number (negative for an arrow), "." for an empty cell
/// and "O" followed by the hole's value for the hole.
/// </summary>
static class Grid
{
	public static Square[] Squares(params string[] rows)
	{
		Square[] squares = new Square[16];
		for (int i = 0; i < squares.Length; i++)
		{
			int x = i % 4;
			int y = i / 4;
			string cell = rows[3 - y].Split(' ', StringSplitOptions.RemoveEmptyEntries)[x];
			squares[i] = new Square();
			squares[i].coords = new Vector2(x, y);
			if (cell.StartsWith("O"))
			{
				squares[i].SetValue(-5);
				squares[i].holeValue = int.Parse(cell.Substring(1));
			}
			else if (cell != ".")
				squares[i].SetValue(int.Parse(cell));
		}
		return squares;
	}

	public static Square At(Square[] squares, int x, int y)
	{
		return squares[x + y * 4];
	}

	/// <summary>
	/// The started game's own squares.
	/// </summary>
	public static Square[] Of(Game game)
	{
		return (Square[])typeof(Game).GetField("squares", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
	}

	/// <summary>
	/// Lays the rows out on a started game, placing tiles as StartGame does.
	/// </summary>
	public static void Lay(Game game, params string[] rows)
	{
		Square[] laid = Squares(rows);
		Square[] squares = Of(game);
		for (int i = 0; i < squares.Length; i++)
		{
			squares[i].Clear();
			if (laid[i].value == 0)
				continue;
			squares[i].SetValue(laid[i].value);
			squares[i].holeValue = laid[i].holeValue;
			Tile tile = game.SpawnTile();
			tile.SetSquare(squares[i]);
			tile.GotoCoords(squares[i].coords);
		}
		game.CalculateSpawns();
		game.ColorGrid();
	}

	/// <summary>
	/// A started game, with the random numbers seeded.
	/// </summary>
	public static Game Started(int seed)
	{
		UnityEngine.Random.InitState(seed);
		Game game = Scene.Build();
		Scene.Start();
		return game;
	}

	/// <summary>
	/// The cell at (x, y) of the screen's grid, as the host example prints it.
	/// </summary>
	public static string Cell(Game game, int x, int y)
	{
		return Cells(game)[(3 - y) * 4 + x];
	}

	/// <summary>
	/// The screen's grid cells, row 3 first.
	/// </summary>
	public static string[] Cells(Game game)
	{
		return Scene.Screen(game).Split('\n').Take(4).SelectMany(row => row.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
	}

	/// <summary>
	/// The line under the grid.
	/// </summary>
	public static string Texts(Game game)
	{
		return Scene.Screen(game).Split('\n')[4];
	}
}
