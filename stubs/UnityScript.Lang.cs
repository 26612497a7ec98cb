// Stand-in for the UnityScript runtime (UnityScript.Lang), which no registry serves: its growing
// Array and the runtime services that compiled UnityScript calls, with only the members src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object>();

		public int length
		{
			get { return this.items.Count; }
		}

		/// <summary>
		/// A set at or past the end grows the array, filling the gap with null.
		/// </summary>
		public object this[int index]
		{
			get { return this.items[index]; }
			set
			{
				while (this.items.Count <= index)
					this.items.Add(null);
				this.items[index] = value;
			}
		}

		public void Push(object value)
		{
			this.items.Add(value);
		}

		public Array Concat(Array other)
		{
			Array joined = new Array();
			joined.items.AddRange(this.items);
			joined.items.AddRange(other.items);
			return joined;
		}

		public System.Array ToBuiltin(Type type)
		{
			System.Array builtin = System.Array.CreateInstance(type, this.items.Count);
			for (int i = 0; i < this.items.Count; i++)
				builtin.SetValue(this.items[i], i);
			return builtin;
		}
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object collection)
		{
			return ((IEnumerable)collection).GetEnumerator();
		}

		/// <summary>
		/// Writes a changed value-type item back into the collection being enumerated. The items
		/// here are references, so there is nothing to write back.
		/// </summary>
		public static void Update(IEnumerator enumerator, object item)
		{
		}
	}
}
