using UnityEngine;
using System;

/// <summary>
/// One tile of the playfield. It follows the slide position; once it has left the bottom during
/// play, an unpressed black tile is a miss and any other tile goes back to its pool.
/// </summary>
public class Tile : MonoBehaviour
{
	public float tileHeight;
	public float generatedHeight;
	public bool isBlack;
	public bool isBonus;
	public bool isLong;
	public bool isStart;
	public int idNote;
	public int idRow;
	public bool isPointerDown;
	public Action clickAction;
	public GameObject wave;

	/// <summary>
	/// Clears what a pooled tile carries over and fits it to tileHeight, which is set first.
	/// </summary>
	public virtual void Init()
	{
		isBlack = false;
		isBonus = false;
		isPointerDown = false;
		idRow = -1;
		generatedHeight = GameController.instance.lastTileHeight;
		foreach (tk2dSprite sprite in GetComponentsInChildren<tk2dSprite>())
			sprite.color = Color.white;
		foreach (scale2Dtk scale in GetComponentsInChildren<scale2Dtk>())
			scale.Start();
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, generatedHeight - GameController.instance.slidePosition, pos.z);
		if (transform.localPosition.y + tileHeight >= 0)
			return;
		GameControllerState state = GameController.instance.state;
		if (state != GameControllerState.play && state != GameControllerState.play_bonus && state != GameControllerState.play_endless)
			return;
		if (isBlack && !isPointerDown)
			GameController.instance.TileMissed(this);
		else
			TileManager.instance.PutTile(this);
	}

	void OnMouseDown()
	{
		if (clickAction != null)
			clickAction();
	}

	/// <summary>
	/// Later taps on a pressed tile are ignored; a gold bonus tile pays one coin.
	/// </summary>
	public virtual void Press()
	{
		isPointerDown = true;
		if (isBonus)
			GameController.instance.coins++;
	}
}
