using UnityEngine;

/// <summary>
/// Diamonds shop window; it shows and hides as the coins shop does.
/// </summary>
public class DiamondsMenu : CoinsMenu
{
	public static new DiamondsMenu instance;

	void Awake()
	{
		instance = this;
		Hide(true);
	}
}
