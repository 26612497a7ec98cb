using System;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part of the engine: the scene that Unity would load, built in code with the
/// Inspector fields set, frames at a fixed step, and the screen as a renderer would read it.
/// </summary>
public static class Scene
{
	public const float Step = 0.02f;

	public static Game Build()
	{
		Engine.NewScene();
		Game game = new GameObject("Game").AddComponent<Game>();
		game.squarePrefab = Part("Square", null, false).AddComponent<Renderer>().transform;

		GameObject tile = new GameObject("Tile", false);
		Tile prefab = tile.AddComponent<Tile>();
		prefab.text = Part("Text", tile, false).AddComponent<tk2dTextMesh>();
		prefab.arrowRender = Part("Arrow", tile, false).AddComponent<Renderer>();
		prefab.arrow = prefab.arrowRender.transform;
		prefab.holeRender = Part("Hole", tile, false).AddComponent<Renderer>();
		prefab.walls = new Renderer[5];
		for (int i = 0; i < prefab.walls.Length; i++)
		{
			prefab.walls[i] = Part("Wall" + i, tile, false).AddComponent<Renderer>();
			prefab.walls[i].enabled = false;
		}
		game.tilePrefab = prefab;

		game.pointer = new GameObject("Pointer").AddComponent<Pointer>();
		game.pointer.trail = new GameObject("Trail").transform;
		game.pointer.oldPos = new GameObject("OldPos").transform;
		game.marker = new GameObject("Marker").transform;
		game.save = Text("Moves");
		game.current = Text("Score");
		game.high = Text("Best");
		game.add = Text("Add");
		game.add.text = string.Empty;

		game.aliveColor = new Color(0.8f, 0.8f, 0.8f);
		game.threeColor = new Color(1f, 0.8f, 0.2f);
		game.deadColor = new Color(0.3f, 0.3f, 0.3f);
		return game;
	}

	static GameObject Part(string name, GameObject parent, bool live)
	{
		GameObject part = new GameObject(name, live);
		if (parent != null)
			part.transform.parent = parent.transform;
		return part;
	}

	static tk2dTextMesh Text(string name)
	{
		tk2dTextMesh text = new GameObject(name).AddComponent<tk2dTextMesh>();
		text.text = "0";
		return text;
	}

	/// <summary>
	/// Runs frames until the game has started and its tiles have appeared.
	/// </summary>
	public static void Start()
	{
		Run(1f);
	}

	/// <summary>
	/// The key is down for one frame, then frames run until the move's animations have ended.
	/// </summary>
	public static void Press(string key)
	{
		Engine.Frame(Step, key);
		Run(2f);
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Step)
			Engine.Frame(Step);
	}

	/// <summary>
	/// The grid, row 3 on top: each tile's text, with O before a hole's value, an arrow's
	/// direction, # for a tile with a wall and * for a cell in threeColor; "." for an empty cell.
	/// Under it the moves, score and best texts, the "+N" text while it shows, and "lost".
	/// </summary>
	public static string Screen(Game game)
	{
		int size = Game.gridSize;
		string[,] cells = new string[size, size];
		Color gridColor = game.aliveColor;
		foreach (Transform square in game.transform)
		{
			gridColor = square.renderer.material.color;
			Vector2 at = square.position;
			cells[(int)Math.Round(at.x + size * 0.5f), (int)Math.Round(at.y + size * 0.5f)] = gridColor.Equals(game.threeColor) ? "*" : string.Empty;
		}
		foreach (Tile tile in UnityEngine.Object.FindObjectsOfType<Tile>().Where(t => !t.available))
		{
			string mark = tile.holeRender.enabled ? "O" : string.Empty;
			if (tile.arrowRender.enabled)
				mark = "^<v>"[(int)Math.Round(tile.arrow.rotation.eulerAngles.z / 90) % 4].ToString();
			if (tile.walls.Any(w => w.enabled))
				mark += "#";
			Vector2 at = tile.transform.position;
			int x = (int)Math.Round(at.x + size * 0.5f - 0.51f);
			int y = (int)Math.Round(at.y + size * 0.5f - 0.51f);
			cells[x, y] = mark + tile.text.text + cells[x, y];
		}
		StringBuilder screen = new StringBuilder();
		for (int y = size - 1; y >= 0; y--)
		{
			StringBuilder line = new StringBuilder();
			for (int x = 0; x < size; x++)
				line.Append((cells[x, y] == string.Empty ? "." : cells[x, y]).PadRight(7));
			screen.AppendLine(line.ToString().TrimEnd());
		}
		screen.Append("moves " + game.save.text + "  score " + game.current.text + "  best " + game.high.text);
		if (game.add.text != string.Empty && game.add.color.a > 0.05f)
			screen.Append("  " + game.add.text);
		if (gridColor.Equals(game.deadColor))
			screen.Append("  lost");
		return screen.ToString();
	}
}
