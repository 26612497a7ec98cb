/*
 * Outcome kinds for a square's move; Square starts at NONE.
 */
using UnityScript.Lang;
using System;

[Serializable]
public enum MoveResult
{
	NONE,
	IDLE,
	SHIFT,
	BOUNCE,
	MERGE,
	FLY,
	HOLE
}
