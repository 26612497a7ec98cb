/*
 * Draws one Square. SetSquare links tile and square both ways and sets text, arrow, hole and walls
 * from it. The coroutines Appear, Bounce and MoveToPos animate scale and position once per fixed
 * update. Hide parks the tile off-board, clears its mode flags and sets available, which every
 * coroutine checks after each wait in order to stop.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Tile : MonoBehaviour
{
	public tk2dTextMesh text;
	
	public Transform arrow;
	
	public Renderer arrowRender;
	
	public Renderer holeRender;
	
	public Renderer[] walls;
	
	public Color startColor;
	
	public Color endColor;
	
	public Color greatColor;
	
	public bool available;
	
	public  bool hideAfterMove;
	
	public  bool shrinkOnMove;
	
	public  bool useHoleLogic;
	
	public bool shaking;
	
	[System.NonSerialized]
	public Square @base;
	
	[System.NonSerialized]
	public Transform trans;
	
	private float shakeAmnt = 0.1f;

	public float bounceAmnt = 1.8f;

	public float appearTime = 0.5f;

	public float moveTime = 0.5f;

	public float holeTime = 0.25f;

	public virtual void Awake()
	{
		this.@base = null;
		this.trans = this.transform;
	}

	/// <summary>
	/// Jitters the arrow by up to shakeAmnt each frame; MoveToPos and Hide switch this off.
	/// </summary>
	public virtual void Update()
	{
		if (this.shaking)
		{
			this.arrow.localPosition = new Vector3(Random.value, Random.value, 0f)*this.shakeAmnt;
		}
	}
	
	/// <summary>
	/// Uses the same 0.51 offset MoveToPos adds to its target.
	/// </summary>
	public virtual void GotoCoords(Vector2 coords)
	{
		coords = Game.CoordsToWorld(coords);
		coords.x += 0.51f;
		coords.y += 0.51f;
		this.trans.position = coords;
	}
	
	/// <summary>
	/// The old square is unlinked only if it still points here, so a square another tile has taken
	/// keeps its link. A null square shows blank text and no walls.
	/// </summary>
	public virtual void SetSquare(Square square)
	{
		if (@base != null && @base.tile == this)
		{
			@base.tile = null;
		}
		@base = square;
		float value = 0f;
		bool[] newWalls = new bool[5];
		float holeValue = 0f;
		if (@base != null)
		{
			value = @base.value;
			newWalls = @base.walls;
			holeValue = @base.holeValue;
			@base.tile = this;
		}

		this.text.text = (value <= 0f)?string.Empty:(value+string.Empty);
		// Values under 100 with holeValue in 0..99 get scale 2; for example 128 gets 1.25.
		float factor = ((value < 100 && holeValue >= 0) && holeValue < 100) ? 2f : 1.25f;
		this.text.scale = new Vector3(factor, factor, factor);
		this.text.color = new Color(0f, 0f, 0f);
		this.arrowRender.enabled = false;
		this.holeRender.enabled = false;
		// -5 marks a hole showing holeValue, white when positive and grey otherwise.
		if (value == -5)
		{
			this.holeRender.enabled = true;
			this.text.text = @base.holeValue+string.Empty;
			this.text.color = (holeValue > 0f)?new Color(1f, 1f, 1f):new
				Color(0.5f, 0.5f, 0.5f);
		}
		else if (value < 0)
		{
			this.arrowRender.enabled = true;
			float angle = (-1f - value) * 90f;
			Quaternion rot = this.arrow.rotation;
			Vector3 eulerAngles = rot.eulerAngles;
			eulerAngles.z = angle;
			rot.eulerAngles = eulerAngles;
			this.arrow.rotation = rot;
		}
		// Slot 0 is skipped, so newWalls needs at least walls.Length entries.
		for (int i = 1; i < this.walls.Length; i++)
		{
			this.walls[i].renderer.enabled = newWalls[i];
		}
		this.text.Commit();
	}
	
	public virtual void Refresh()
	{
		if (this.@base == null)
		{
			return;
		}
		this.SetSquare(this.@base);
	}
	
	/// <summary>
	/// With inTime 0 there is no dip. Scale lerps 0→1 over the first 30%, swells toward bounceAmnt,
	/// and ends at 1.
	/// </summary>
	public virtual IEnumerator Appear()
	{
		float t = 0f;
		
		float scale;
		while (t < this.appearTime)
		{
			float p = Mathf.Clamp01(t / this.appearTime);
			scale = HelpMe.Blerp(0f, 1f, p, 0f, this.bounceAmnt, 0f, 0.7f);
			this.trans.localScale = new Vector3(scale, scale, scale);
			t += Time.deltaTime;
			yield return new WaitForFixedUpdate();
			if (this.available)
			{
				yield break;
			}
		}
		this.trans.localScale = new Vector3(1f, 1f, 1f);
	}
	
	/// <summary>
	/// min=max=1 holds scale at 1 for the first 30%, then bulges toward bounceAmnt.
	/// </summary>
	public virtual IEnumerator Bounce()
	{
		float t = 0f;
		float scale;
		scale = 1f;
		while (t < this.appearTime)
		{
			float p = Mathf.Clamp01(t / this.appearTime);
			scale = HelpMe.Blerp(1f, 1f, p, 1f, this.bounceAmnt, 0f, 0.7f);
			this.trans.localScale = new Vector3(scale, scale, scale);
			t += Time.deltaTime;
			yield return new WaitForFixedUpdate();
			if (this.available)
			{
				yield break;
			}
		}
		this.trans.localScale = new Vector3(1f, 1f, 1f);
	}
	
	public virtual void MoveToBase()
	{
		this.StartCoroutine(this.MoveToPos(this.@base.transform.position));
	}
	
	public virtual void MoveToCoords( Vector3 coords)
	{
		this.StartCoroutine(this.MoveToPos(Game.CoordsToWorld(coords)));
	}
	
	/// <summary>
	/// sin(p) over 0..π/2 eases out. shrinkOnMove fades scale and alpha from 1 to 0. A tile using
	/// hole logic whose hole renderer is on grows to bounceAmnt, waits holeTime on arrival, shrinks
	/// back over moveTime, then clears useHoleLogic.
	/// </summary>
	public virtual IEnumerator MoveToPos( Vector3 endPos)
	{
		this.shaking = false;
		float t = 0;
		Vector3 startPos = this.transform.position;
		endPos.x += 0.51f;
		endPos.y += 0.51f;
		while (t < this.moveTime)
		{
			float p = Mathf.Clamp01(t / this.moveTime) * Mathf.PI * 0.5f;
			this.trans.position = Vector3.Lerp(startPos, endPos, Mathf.Sin(p));
			if (this.shrinkOnMove)
			{
				p = Mathf.Clamp01(t / this.moveTime);
				this.trans.localScale = new Vector3(1f - p, 1f - p, 1f - p);
				this.SetAlpha(1f - p);
			}
			else if (this.useHoleLogic && this.holeRender.enabled)
			{
				p = Mathf.Clamp01(t / this.moveTime);
				float scale = Mathf.Lerp(1f, this.bounceAmnt, p);
				this.trans.localScale = new Vector3(scale, scale, scale);
			}
			t += Time.deltaTime;
			yield return new WaitForFixedUpdate();
			if (this.available)
			{
				yield break;
			}
		}
		this.trans.position = endPos;

		if (this.useHoleLogic) {
			float scale = 1f;
			t = 0;
			if (this.holeRender.enabled) {
				while (t < this.holeTime) {
					t += Time.deltaTime;
					yield return new WaitForFixedUpdate();
					if (this.available) {
						yield break;
					}
				}
				t = 0;
				while (t < this.moveTime) {
					float p = Mathf.Clamp01(t / this.moveTime);
					scale = Mathf.Lerp(this.bounceAmnt, 1f, p);
					this.trans.localScale = new Vector3(scale, scale, scale);
					t += Time.deltaTime;
					yield return new WaitForFixedUpdate();
					if (this.available) {
						yield break;
					}
				}
				this.useHoleLogic = false;
			}
		}
		if (this.hideAfterMove)
		{
			this.Hide();
		}
	}

	public virtual void Hide()
	{
		this.trans.position = new Vector3(100f, 100f, 0f);
		this.trans.localScale = new Vector3(1f, 1f, 1f);
		this.hideAfterMove = false;
		this.shrinkOnMove = false;
		this.useHoleLogic = false;
		this.shaking = false;
		this.available = true;
		this.SetAlpha(1f);
	}

	/// <summary>
	/// Alpha is set on the arrow's material and the text, then committed.
	/// </summary>
	public virtual void SetAlpha(float n)
	{
		Color arrowColor = this.arrowRender.material.color;
		arrowColor.a = n;
		this.arrowRender.material.color = arrowColor;
		Color textColor = this.text.color;
		textColor.a = n;
		this.text.color = textColor;
		this.text.Commit();
	}
	
	public virtual void Main()
	{
	}
}
