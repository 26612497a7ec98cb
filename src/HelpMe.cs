/*
 * Static helpers for a Unity game. They cover a sign that treats near-zero as zero, copy-and-grow
 * arrays, UnityScript Array editing, row-major grid index conversion, degree-based angle and
 * vector maths, an overshooting easing curve, and Bresenham line rasterising. The three shorter
 * Blerp overloads fill in defaults and pass down to the seven-argument form, which shapes its
 * humps with BlerpHelp; Stretch is a Blerp call with fixed bounds.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HelpMe
{
	public HelpMe()
	{
	}
	/// <summary>
	/// Mathf.Sign returns 1 for zero, so values approximately equal to 0 are mapped to 0 first:
	/// 1e-9 gives 0 and -3 gives -1.
	/// </summary>
	public static int Sign(float n)
	{
		return !Mathf.Approximately(n, 0) ? (int)Mathf.Sign(n) : 0;
	}
	/// <summary>
	/// All amnt slots hold the same put object, and the result is converted to a built-in array
	/// whose element type is `type`, coerced to a Type.
	/// </summary>
	public static System.Array fill(int amnt, object put, object type)
	{
		UnityScript.Lang.Array retVal = new UnityScript.Lang.Array();
		for (int i = 0; i < amnt; i++)
		{
			retVal[i] = put;
		}
		return retVal.ToBuiltin((Type)RuntimeServices.Coerce(type, typeof(Type)));
	}
	/// <summary>
	/// Returns a new array one longer, leaving arr unchanged, so each push copies the whole array.
	/// PushString and PushLong do the same.
	/// </summary>
	public static int[] PushInt(int[] arr, int value)
	{
		int[] retVal = new int[arr.Length + 1];
		int i = 0;
		for (; i < arr.Length; i++)
		{
			retVal[i] = arr[i];
		}
		retVal[i] = value;
		return retVal;
	}
	public static string[] PushString(string[] arr, string value)
	{
		string[] retVal = new string[arr.Length + 1];
		int i = 0;
		for (; i < arr.Length; i++)
		{
			retVal[i] = arr[i];
		}
		retVal[i] = value;
		return retVal;
	}
	public static long[] PushLong(long[] arr, long value)
	{
		long[] retVal = new long[arr.Length + 1];
		int i = 0;
		for (; i < arr.Length; i++)
		{
			retVal[i] = arr[i];
		}
		retVal[i] = value;
		return retVal;
	}
	/// <summary>
	/// Compares with the runtime equality operator and returns the first matching index, or -1.
	/// </summary>
	public static int IndexOf(object what, UnityScript.Lang.Array arr)
	{
		int i = 0;
		for (; i < arr.length; i++)
		{
			if (RuntimeServices.EqualityOperator(arr[i], what))
			{
				return i;
			}
		}
		return -1;
	}
	public static float MakeFloat(float f)
	{
		return f * 1f;
	}
	public static int MakeInt(int i)
	{
		return i;
	}
	public static long MinLong(long a, long b)
	{
		return a >= b ? b : a;
	}
	public static long MaxLong(long a, long b)
	{
		return a <= b ? b : a;
	}
	public static Component Get(Transform trans, string name, Type type)
	{
		return ((Component)trans.Find(name)).GetComponent(type);
	}
	public static void Enable(Behaviour behaviour, bool flag)
	{
		behaviour.enabled = flag;
	}
	/// <summary>
	/// A child that has a renderer is toggled and its own children are not visited. A child without
	/// a renderer is recursed into. The root's renderer is set last.
	/// </summary>
	public static void Render(Transform what, bool flag)
	{
	    System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(what);
	    while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			if (!(item is Transform))
			{
				item = (Transform)RuntimeServices.Coerce(item, typeof(Transform));
			}
			Transform t = (Transform)item;
			if (t.renderer)
			{
				t.renderer.enabled = flag;
				UnityRuntimeServices.Update(enumerator, t);
			}
			else
			{
				HelpMe.Render(t, flag);
				UnityRuntimeServices.Update(enumerator, t);
			}
		}
		if (what.renderer)
		{
			what.renderer.enabled = flag;
		}
	}
	/// <summary>
	/// Returns a new array with `what` at index `where`, and later items move one place right. For
	/// example [a,b,c] with where 1 gives [a,what,b,c]. `where` must not exceed arr.length.
	/// </summary>
	public static UnityScript.Lang.Array Insert(object what, int where, UnityScript.Lang.Array arr)
	{
		int i;
		UnityScript.Lang.Array pre = new UnityScript.Lang.Array();
		for (i = 0; i < where; i++)
		{
			pre.Push(arr[i]);
		}
		pre.Push(what);
		UnityScript.Lang.Array post = new UnityScript.Lang.Array();
		for (i = where; i < arr.length; i++)
		{
			post.Push(arr[i]);
		}
		return pre.Concat(post);
	}
	/// <summary>
	/// Swaps in place and returns the same array. An index at or past the length makes it return
	/// arr unchanged.
	/// </summary>
	public static UnityScript.Lang.Array Swap(int a, int b, UnityScript.Lang.Array arr)
	{
		if (a >= arr.length || b >= arr.length)
		{
			return arr;
		}
		object temp = arr[a];
		arr[a] = arr[b];
		arr[b] = temp;
		return arr;
	}
	public static int OneDee(Vector2 coordinates, int width, int height)
	{
		return HelpMe.OneDee((int)coordinates.x, (int)coordinates.y, width, height);
	}
	/// <summary>
	/// Row-major order: (3,2) with width 5 gives 13. TwoDee reverses it, so 13 becomes (3,2).
	/// </summary>
	public static int OneDee(int x, int y, int width, int height)
	{
		return y * width + x;
	}
	public static Vector2 TwoDee(int index, int width, int height)
	{
		int x = index % width;
		int y = index / width;
		return new Vector2(x, y);
	}
	public static float GetDiffAngle(Vector2 one, Vector2 two)
	{
		Vector2 diff = one - two;
		// The result is the angle of one-two in degrees, in -180..180.
		return Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
	}
	/// <summary>
	/// Angle in degrees; magnitude 2 at 90 gives about (0,2).
	/// </summary>
	public static Vector2 Vector(float magnitude, float angle)
	{
		float radAngle = angle * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(radAngle) * magnitude, Mathf.Sin(radAngle) * magnitude);
	}
	public static float GetAngle(Vector2 vec)
	{
		return Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
	}
	/// <summary>
	/// Fisher–Yates in place. Random.Range's integer max is exclusive, so j falls in 0..i.
	/// </summary>
	public static UnityScript.Lang.Array Shuffle(UnityScript.Lang.Array myArray)
	{
		int i = myArray.length;
		if (i == 0)
		{
			return myArray;
		}
		while (--i != 0)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			object tempi = myArray[i];
			object tempj = myArray[j];
			myArray[i] = tempj;
			myArray[j] = tempi;
		}
		return myArray;
	}
	/// <summary>
	/// Inverse lerp: with x1=2, x2=6 and progress 3 the result is 0.25. If x1 equals x2, float
	/// division gives infinity or NaN.
	/// </summary>
	public static float RLerp(float x1, float x2, float progress)
	{
		return (progress - x1) / (x2 - x1);
	}
	/// <summary>
	/// With min=max=0 the in-phase offset is 0 and the middle is 0. The value only rises during the
	/// last popupOutTime of t, to a peak of stretchiness at that phase's midpoint.
	/// </summary>
	public static float Stretch(float t, float stretchiness, float popupInTime, float popupOutTime)
	{
		return Blerp(0f, 0f, t, 0f, 1f, popupInTime, popupOutTime) * stretchiness;
	}
	/// <summary>
	/// popup is 10% of the range: 0..10 gives inMin -1 and outMax 11.
	/// </summary>
	public static float Blerp(float min, float max, float t)
	{
		float popup = Mathf.Lerp(min, max, 0.1f) - min;
		return Blerp(min, max, t, min - popup, max + popup);
	}
	public static float Blerp(float min, float max, float t, float inMin, float outMax)
	{
		return Blerp(min, max, t, inMin, outMax, 0.1f, 0.1f);
	}
	/// <summary>
	/// During (0,inTime) the value dips below min by up to inLen. During (1-outTime,1) it rises
	/// above max by up to outLen. Between these it lerps min..max, clamped. With 0,10,-1,11 and
	/// 0.1/0.1, t=0.05 gives -1 and t=0.5 gives 5. An inTime of 0 disables the dip.
	/// </summary>
	public static float Blerp(float min, float max, float t, float inMin, float outMax, float inTime, float outTime)
	{
		float inLen = min - inMin;
		float outLen = outMax - max;
		float change = 0f;
		if (t < inTime && t > 0f)
		{
			t /= inTime;
			change = HelpMe.BlerpHelp(t, 1f) * inLen;
			return min - change;
		}
		else if (t > 1f - outTime && t < 1f)
		{
			t = (t - (1f - outTime)) / outTime;
			change = HelpMe.BlerpHelp(t, 1f) * outLen;
			return max + change;
		}
		else if (min == max)
		{
			return min;
		}
		else
		{
			t = (t - inTime) / (1f - outTime - inTime);
			return Mathf.Lerp(min, max, t);
		}
	}
	/// <summary>
	/// A parabola that is 0 at x=0 and x=1 and peaks at c when x is 0.5.
	/// </summary>
	public static float BlerpHelp(float x, float c)
	{
		float b = 0.5f;
		float a = -4f * c;
		return a * Mathf.Pow(x - b, 2f) + c;
	}
	/// <summary>
	/// Both endpoints are included, and consecutive points are 8-neighbours. Tracing (0,0)→(2,1):
	/// err starts at 1; it steps x, then x and y, giving (0,0),(1,0),(2,1).
	/// </summary>
	public static Vector2[] BreLineAlgorithm(int x0, int y0, int x1, int y1)
	{
		UnityScript.Lang.Array retVal = new UnityScript.Lang.Array();
		float dx = Mathf.Abs(x1 - x0);
		float dy = Mathf.Abs(y1 - y0);
		int stepX;
		int stepY;
		if (x0 < x1)
		{
			stepX = 1;
		}
		else
		{
			stepX = -1;
		}
		if (y0 < y1)
		{
			stepY = 1;
		}
		else
		{
			stepY = -1;
		}
		int err = (int)(dx - dy);
		while (true)
		{
			retVal.Push(new Vector2(x0, y0));
			if (x0 == x1 && y0 == y1)
			{
				return (Vector2[])retVal.ToBuiltin(typeof(Vector2));
			}
			float e2 = 2 * err;
			if (e2 > -dy)
			{
				err = (int)(err - dy);
				x0 += stepX;
			}
			if (e2 < dx)
			{
				err = (int)(err + dx);
				y0 += stepY;
			}
		}
	}
}
