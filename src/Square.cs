/*
 * State of one board cell: value, holeValue, wall flags, grid coords, move bookkeeping, and the
 * Tile drawing it, which Tile.SetSquare links back.
 */
using System;
using UnityEngine;

[Serializable]
public class Square
{
	public int value;
	
	public int holeValue;
	
	public bool[] walls;
	
	public Vector2 coords;
	
	public Tile tile;
	
	public Transform transform;
	
	public MoveResult moveResult;
	
	public Vector2 moveTo;
	
	public int points;

	public Square()
	{
		this.moveResult = MoveResult.NONE;
		this.moveTo = new Vector2(0f, 0f);
		this.points = -1;
		this.walls = new bool[5];
		this.tile = null;
	}
	public Square(Square from)
	{
		this.moveResult = MoveResult.NONE;
		this.moveTo = new Vector2(0f, 0f);
		this.points = -1;
		this.Copy(from);
	}
	
	/// <summary>
	/// walls is shared by reference, and moveTo resets to the copied coords. tile, transform,
	/// moveResult and points are not copied.
	/// </summary>
	public virtual void Copy(Square from)
	{
		this.value = from.value;
		this.holeValue = from.holeValue;
		this.walls = from.walls;
		this.coords = from.coords;
		this.moveTo = this.coords;
	}
	
	/// <summary>
	/// A fresh walls array leaves any array shared through Copy untouched. The tile is hidden but
	/// stays linked.
	/// </summary>
	public virtual void Clear()
	{
		this.SetWalls(new bool[5]);
		this.SetValue(0);
		this.holeValue = 0;
		if (this.tile)
		{
			this.tile.Hide();
		}
	}
	
	public virtual void SetWalls(bool[] newWalls)
	{
		this.walls = newWalls;
	}
	
	public virtual void SetValue(int v)
	{
		this.value = v;
	}
}
