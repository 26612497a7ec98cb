/*
 * Exercises the helper calls on their own: HelpMe's array, easing, geometry and scene helpers,
 * PseudoList's draws, Pointer's moves, and Game's grid helpers. Most tests build plain objects
 * directly and run no frames. Only GeometryAndTheGrid starts a game through Grid.Started, because
 * OneDee, TwoDee, SurroundingSquares and the wall getters are called on an instance. Array and
 * Items wrap UnityScript arrays so that results compare as object arrays.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The scripts' helper calls: HelpMe, PseudoList, Pointer and Game's grid helpers.
/// </summary>
public class HelperTests
{
	static UnityScript.Lang.Array Array(params object[] items)
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		foreach (object item in items)
			array.Push(item);
		return array;
	}

	/// <summary>
	/// ToBuiltin(typeof(object)) gives an object[], so results compare element by element with
	/// boxed ints.
	/// </summary>
	static object[] Items(UnityScript.Lang.Array array)
	{
		return (object[])array.ToBuiltin(typeof(object));
	}

	[Fact]
	public void HelpMeArrays()
	{
		string put = "x";
		// fill puts the same instance in every slot, which Assert.Same checks, and a count of 0
		// gives an empty array.
		string[] filled = (string[])HelpMe.fill(3, put, typeof(string));
		Assert.Equal(3, filled.Length);
		Assert.All(filled, item => Assert.Same(put, item));
		Assert.Empty(HelpMe.fill(0, put, typeof(string)));

		Assert.Equal(new[] { 1, 2 }, HelpMe.PushInt(new[] { 1 }, 2));
		Assert.Equal(new[] { "a", "b" }, HelpMe.PushString(new[] { "a" }, "b"));
		Assert.Equal(new[] { 1L, 2L }, HelpMe.PushLong(new[] { 1L }, 2L));

		UnityScript.Lang.Array array = Array(1, 3, 5);
		// The first IndexOf passes 3 as object and finds it at index 1; a missing value gives -1.
		Assert.Equal(1, HelpMe.IndexOf((object)3, array));
		Assert.Equal(-1, HelpMe.IndexOf(4, array));
		// Insert at index 3, equal to the length, appends. Insert returns a new array, and the
		// last assert shows the original still reads 1, 3, 5.
		Assert.Equal(new object[] { 1, 3, 5, 7 }, Items(HelpMe.Insert(7, 3, array)));
		Assert.Equal(new object[] { 1, 2, 3, 5 }, Items(HelpMe.Insert(2, 1, array)));
		Assert.Equal(new object[] { 1, 3, 5 }, Items(array));

		// Swap changes the array in place and returns it. An index past the end, as in Swap(0, 3),
		// leaves it unchanged without throwing.
		Assert.Same(array, HelpMe.Swap(0, 2, array));
		Assert.Equal(new object[] { 5, 3, 1 }, Items(array));
		HelpMe.Swap(0, 3, array);
		Assert.Equal(new object[] { 5, 3, 1 }, Items(array));
		// Shuffle's order is random, so only its sorted contents are checked.
		Assert.Equal(new object[] { 1, 3, 5 }, Items(HelpMe.Shuffle(array)).OrderBy(i => i));
	}

	[Fact]
	public void HelpMeEasing()
	{
		// Blerp dips to -1 below the start at t 0.05, reaches the midpoint 5 at 0.5 and overshoots
		// to 11 at 0.95. With -2 and 12 passed, t 0.95 gives 12.
		Assert.Equal(-1f, HelpMe.Blerp(0, 10, 0.05f), 4);
		Assert.Equal(5f, HelpMe.Blerp(0, 10, 0.5f), 4);
		Assert.Equal(11f, HelpMe.Blerp(0, 10, 0.95f), 4);
		Assert.Equal(12f, HelpMe.Blerp(0, 10, 0.95f, -2, 12), 4);
		Assert.Equal(1.6f, HelpMe.Blerp(1, 1, 0.65f, 1, 1.6f, 0, 0.7f), 4);
		Assert.Equal(1.5f, HelpMe.BlerpHelp(0.25f, 2), 4);
		Assert.Equal(2f, HelpMe.Stretch(0.9f, 2, 0, 0.2f), 4);
		// RLerp inverts a lerp: 3 sits a quarter of the way from 2 to 6, since (3 - 2) / (6 - 2) =
		// 0.25.
		Assert.Equal(0.25f, HelpMe.RLerp(2, 6, 3), 4);
	}

	[Fact]
	public void GeometryAndTheGrid()
	{
		// HelpMe.Sign treats 1e-9 as zero, unlike Mathf.Sign, which gives 1 for any non-negative
		// value.
		Assert.Equal(new[] { 0, -1, 1 }, new[] { HelpMe.Sign(1e-9f), HelpMe.Sign(-3), HelpMe.Sign(0.5f) });
		// OneDee flattens with x + y × width, so 2 + 3 × 5 = 17, and TwoDee turns 17 back into (2,
		// 3).
		Assert.Equal(17, HelpMe.OneDee(new Vector2(2, 3), 5, 5));
		Assert.Equal(new Vector2(2, 3), HelpMe.TwoDee(17, 5, 5));
		Assert.Equal(-135f, HelpMe.GetDiffAngle(new Vector2(0, 0), new Vector2(1, 1)), 3);
		Assert.Equal(90f, HelpMe.GetAngle(new Vector2(0, 2)), 3);
		Assert.Equal(2f, HelpMe.Vector(2, 90).y, 3);
		Vector2[] line = HelpMe.BreLineAlgorithm(0, 0, 2, 3);
		Assert.Equal(new Vector2(0, 0), line[0]);
		Assert.Equal(new Vector2(2, 3), line[line.Length - 1]);
		// The line from (0, 0) to (2, 3) includes both ends and one point per step along y, the
		// longer axis, which gives 4 points.
		Assert.Equal(4, line.Length);

		// Grid coordinate (0, 0) maps to world (-2, -2), which is half the 4-cell grid left of and
		// below the origin.
		Assert.Equal(new Vector3(-2, -2, 0), Game.CoordsToWorld(0, 0));
		Game game = Grid.Started(1);
		// Game's own OneDee uses width 4: 1 + 2 × 4 = 9.
		Assert.Equal(9, game.OneDee(1, 2));
		Assert.Equal(new Vector2(1, 2), game.TwoDee(9));
		// In bounds means 0 to 3 on both axes.
		Assert.Equal(new[] { true, false, false }, new[] { Game.InBounds(new Vector2(3, 0)), Game.InBounds(new Vector2(4, 0)), Game.InBounds(new Vector2(0, -1)) });
		for (int id = 1; id <= 4; id++)
			Assert.Equal(id, Game.dirToID(Game.idToDir(id)));
		// Direction ids run 1 to 4 and round-trip; id 2 is left, and a zero vector has id 0.
		Assert.Equal(new Vector2(-1, 0), Game.idToDir(2));
		Assert.Equal(0, Game.dirToID(Vector2.zero));

		// SurroundingSquares takes a world point. The grid's centre touches the four middle
		// squares, ordered by x and then y, and the corner point (-2, -2) touches only square (0,
		// 0).
		Assert.Equal(new[] { new Vector2(1, 1), new Vector2(1, 2), new Vector2(2, 1), new Vector2(2, 2) }, game.SurroundingSquares(0, 0).Select(s => s.coords));
		Assert.Equal(new[] { new Vector2(0, 0) }, game.SurroundingSquares(-2, -2).Select(s => s.coords));

		Vector2 right = new Vector2(1, 0);
		// Wall arrays have five flags. For right, the easy wall sets only the last flag, and the
		// hard wall also sets flags 1 and 3.
		Assert.Equal(new[] { false, false, false, false, true }, game.GetEasyWall(right));
		Assert.Equal(new[] { false, true, false, true, true }, game.GetHardWall(right));
		// Medium walls are random, so twenty draws check that each one has the last flag plus
		// exactly one other.
		for (int i = 0; i < 20; i++)
		{
			bool[] medium = game.GetMediumWall(right);
			Assert.True(medium[4]);
			Assert.Equal(2, medium.Count(w => w));
		}
	}

	[Fact]
	public void HelpMeSceneHelpers()
	{
		Transform root = new GameObject("Root").AddComponent<Renderer>().transform;
		Renderer a = new GameObject("A").AddComponent<Renderer>();
		a.transform.parent = root;
		Renderer a1 = new GameObject("A1").AddComponent<Renderer>();
		a1.transform.parent = a.transform;
		Transform b = new GameObject("B").transform;
		b.parent = root;
		Renderer b1 = new GameObject("B1").AddComponent<Renderer>();
		b1.transform.parent = b;

		// Get finds A by name among root's children and returns its Renderer.
		Assert.Same(a, HelpMe.Get(root, "A", typeof(Renderer)));
		// After Render(root, false), root, A and B1 are off. A1 stays on; it sits under A, which
		// has its own Renderer, while B1 sits under B, which has none.
		HelpMe.Render(root, false);
		Assert.Equal(new[] { false, false, true, false }, new[] { root.renderer.enabled, a.enabled, a1.enabled, b1.enabled });

		Pointer pointer = new GameObject("Pointer").AddComponent<Pointer>();
		HelpMe.Enable(pointer, false);
		Assert.False(pointer.enabled);
	}

	[Fact]
	public void PseudoListHandsOutEachItemRandomnessTimesAPass()
	{
		// NewRange(1, 4, 2) covers 1 to 3 and leaves out 4. Each pass of six draws gives every
		// value exactly twice, and this is checked over three passes.
		PseudoList range = PseudoList.NewRange(1, 4, 2);
		for (int pass = 0; pass < 3; pass++)
			Assert.Equal(new object[] { 1, 1, 2, 2, 3, 3 }, Enumerable.Range(0, 6).Select(i => range.GetNext()).OrderBy(i => i));

		PseudoList words = new PseudoList(2);
		words.Add("a");
		words.Add("b");
		// A hand-built list is filled with GenerateList and Shuffle before drawing; with 2 passed
		// to the constructor, each word comes out twice in four draws.
		words.GenerateList();
		words.Shuffle();
		Assert.Equal(new object[] { "a", "a", "b", "b" }, Enumerable.Range(0, 4).Select(i => words.GetNext()).OrderBy(i => i));

		// Drawing from an empty list throws IndexOutOfRangeException.
		Assert.Throws<IndexOutOfRangeException>(() => new PseudoList().GetNext());
	}

	[Fact]
	public void PointerMovesWrapsAndLeavesATrail()
	{
		Pointer pointer = new GameObject("Pointer").AddComponent<Pointer>();
		pointer.trail = new GameObject("Trail").transform;
		pointer.oldPos = new GameObject("OldPos").transform;
		// No frame runs in this test, so Start is called directly. Reset sets wrapped and parks
		// the pointer, trail and oldPos at 10000.
		pointer.Start();
		pointer.Reset();
		Assert.True(pointer.wrapped);
		Assert.Equal(new[] { 10000f, 10000f, 10000f }, new[] { pointer.transform.position.x, pointer.trail.position.y, pointer.oldPos.position.x });

		// A vertical move turns the trail to 90 degrees and a horizontal one to 0; after the
		// second move, oldPos sits at (0, 1).
		pointer.Move(0, 1);
		Assert.False(pointer.wrapped);
		Assert.Equal(new Vector3(0, 0.5f, 0), pointer.trail.position);
		Assert.Equal(90f, pointer.trail.rotation.eulerAngles.z);
		pointer.Move(2, 0);
		Assert.Equal(new Vector3(1, 1, 0), pointer.trail.position);
		Assert.Equal(0f, pointer.trail.rotation.eulerAngles.z);
		Assert.Equal(new Vector3(0, 1, 0), pointer.oldPos.position);

		// This move wraps: wrapped is set, the pointer lands at (-2, 1) and the trail is parked at
		// 10000 again, as after Reset.
		pointer.Move(1, 0);
		Assert.True(pointer.wrapped);
		Assert.Equal(new Vector3(-2, 1, 0), pointer.transform.position);
		Assert.Equal(10000f, pointer.trail.position.x);
	}
}
