using UnityEngine;

/// <summary>
/// A chord tile two lanes wide: it takes one tap for each of its notes.
/// </summary>
public class TileFat : Tile
{
	public int notesCount;
	public int chordsCount;
	public float initalSlideSpeed;

	public override void Init()
	{
		base.Init();
		initalSlideSpeed = GameController.instance.slideSpeed;
	}

	public override void Press()
	{
		notesCount--;
		if (notesCount == 0)
			base.Press();
	}
}
