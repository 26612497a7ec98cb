/*
 * A shuffled bag. Every added object appears `randomness` times in list, and GetNext deals from
 * list in order, reshuffling at the end, so each object comes up randomness times per pass. Add
 * rebuilds list from objects unshuffled. NewRange fills the bag with consecutive integers and
 * shuffles it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PseudoList
{
	public object[] objects;
	
	public object[] list;
	
	private int randomness;
	
	private int index;

	public PseudoList()
	{
		this.list = new object[0];
		this.randomness = 1;
		this.objects = new object[0];
	}
	public PseudoList(int randomness)
	{
		this.list = new object[0];
		this.objects = new object[0];
		this.randomness = randomness;
	}
	
	/// <summary>
	/// At least one object must have been added. The reshuffle happens right after the last item is
	/// taken.
	/// </summary>
	public virtual object GetNext()
	{
		object result = this.list[this.index];
		this.index++;
		if (this.index >= this.list.Length)
		{
			this.Shuffle();
			this.index = 0;
		}
		return result;
	}
	
	/// <summary>
	/// Rebuilding puts list back in grouped order and keeps index.
	/// </summary>
	public virtual void Add(object @object)
	{
		object[] temp = new object[this.objects.Length + 1];
		int num = 0;
		for (; num < this.objects.Length; num++)
		{
			temp[num] = this.objects[num];
		}
		temp[num] = @object;
		this.objects = temp;
		this.GenerateList();
	}
	
	/// <summary>
	/// Objects [A,B] with randomness 2 give [A,A,B,B].
	/// </summary>
	public virtual void GenerateList()
	{
		this.list = new object[this.objects.Length * this.randomness];
		int num = 0;
		for (int i = 0; i < this.objects.Length; i++)
		{
			for (int j = 0; j < this.randomness; j++)
			{
				this.list[num] = this.objects[i];
				num++;
			}
		}
	}
	
	public virtual void Shuffle()
	{
		int i = this.list.Length;
		if (i == 0)
		{
			return;
		}
		while (--i != 0)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			object tempi = this.list[i];
			object tempj = this.list[j];
			this.list[i] = tempj;
			this.list[j] = tempi;
		}
		this.index = 0;
	}
	
	/// <summary>
	/// max is exclusive: NewRange(1,4,2) gives 1,1,2,2,3,3 shuffled.
	/// </summary>
	public static PseudoList NewRange(int min, int max, int randomness)
	{
		PseudoList objectList = new PseudoList(randomness);
		for (int i = min; i < max; i++)
		{
			objectList.Add(i);
		}
		objectList.Shuffle();
		return objectList;
	}
}
