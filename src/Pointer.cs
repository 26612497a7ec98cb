/*
 * Tracks an integer cell on a board centred on 0 that wraps at its edges. It places three
 * transforms: its own at the current cell, oldPos at the previous one, and trail halfway between,
 * turned to the step's axis. Reset parks the marker and trail at 10000. Start caches the
 * transform, so it must run before Reset or Move.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Pointer : MonoBehaviour
{
	public int x;

	public int y;

	public int oldX;

	public int oldY;

	public bool wrapped;

	public Transform oldPos;

	public Transform trail;

	private Transform trans;
	
	public virtual void Start()
	{
		this.trans = this.transform;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Reset()
	{
		this.x = 0;
		this.y = 0;
		this.oldX = 0;
		this.oldY = 0;
		Vector3 position = this.trans.position;
		position.x = 10000;
		this.trans.position = position;
		position = this.trans.position;
		position.y = 10000;
		this.trans.position = position;
		Vector3 trailPosition = this.trail.position;
		trailPosition.x = 10000;
		this.trail.position = trailPosition;
		trailPosition = this.trail.position;
		trailPosition.y = 10000;
		this.trail.position = trailPosition;
		this.oldPos.position = this.trail.position;
		this.wrapped = true;
	}
	
	public virtual bool Move(int dx, int dy)
	{
		// Cells run from -size to size. Stepping past an edge lands on the opposite edge: with
		// gridSize 4, x=2 plus dx=1 becomes -2.
		float size = Game.gridSize * 0.5f;
		this.oldX = this.x;
		this.oldY = this.y;
		this.x += dx;
		this.y += dy;
		this.wrapped = false;
		if (this.x < -size)
		{
			this.x = (int)size;
			this.wrapped = true;
		}
		if (this.x > size)
		{
			this.x = (int)(-size);
			this.wrapped = true;
		}
		if (this.y < -size)
		{
			this.y = (int)size;
			this.wrapped = true;
		}
		if (this.y > size)
		{
			this.y = (int)(-size);
			this.wrapped = true;
		}
		Vector3 position = this.trans.position;
		position.x = this.x;
		this.trans.position = position;
		position = this.trans.position;
		position.y = this.y;
		this.trans.position = position;
		Vector3 oldPosition = this.oldPos.position;
		oldPosition.x = this.oldX;
		this.oldPos.position = oldPosition;
		oldPosition = this.oldPos.position;
		oldPosition.y = this.oldY;
		this.oldPos.position = oldPosition;
		// The trail is only drawn for non-wrapping steps. Old (1,0) to new (2,0) puts it at
		// (1.5,0), and a vertical step turns it 90°. On a wrap it is parked instead.
		if (!this.wrapped)
		{
			Vector3 trailPosition = this.trail.position;
			trailPosition.x = (this.x + this.oldX) * 0.5f;
			this.trail.position = trailPosition;
			trailPosition = this.trail.position;
			trailPosition.y = (this.y + this.oldY) * 0.5f;
			this.trail.position = trailPosition;
			Quaternion rotation = this.trail.rotation;
			Vector3 eulerAngles = rotation.eulerAngles;
			eulerAngles.z = (dy != 0) ? 90f : 0f;
			rotation.eulerAngles = eulerAngles;
			this.trail.rotation = rotation;
		}
		else
		{
			Vector3 trailPosition = this.trail.position;
			trailPosition.x = 10000;
			this.trail.position = trailPosition;
			trailPosition = this.trail.position;
			trailPosition.y = 10000;
			this.trail.position = trailPosition;
		}
		return true;
	}
	
	public virtual void Main()
	{
	}
}
