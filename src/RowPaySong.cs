/*
 * Init stores a paid song's settings and fills its name, author and price texts, while the bought
 * flag lives in PlayerPrefs under songPath + "_bought". StartClick starts an owned song through
 * SongRow.StartSong. Otherwise it charges coins when coinPrize is positive and gems when it is
 * not, and opens the matching shop window if the balance is short, charging nothing.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// A paid song: bought once for coins or gems, whichever price is set, then started like a free
/// row.
/// </summary>
public class RowPaySong : MonoBehaviour
{
	public TextMeshPro tmName;
	public TextMeshPro tmAuthor;
	public TextMeshPro tmPrice;

	private string rowNum;
	private string songPath;
	private string songName;
	private string authorName;
	private int speed;
	private float tempoScale;
	private float stickHeight;
	private GameControllerFlags flags;
	private int coinPrize;
	private int gemPrize;

	public void Init(string inRowNum, string inSongPath, string inSongName, string inAuthorName, int inSpeed, float inTempoScale, float inStickHeight, GameControllerFlags inFlags, int inCoinPrize, int inGemPrize)
	{
		rowNum = inRowNum;
		songPath = inSongPath;
		songName = inSongName;
		authorName = inAuthorName;
		speed = inSpeed;
		tempoScale = inTempoScale;
		stickHeight = inStickHeight;
		flags = inFlags;
		coinPrize = inCoinPrize;
		gemPrize = inGemPrize;

		tmName.text = Menu.instance.GetSongName(rowNum, LocalizationManager.GetText(songName));
		tmAuthor.text = authorName;
		UpdateLockedState();
	}

	bool IsBought()
	{
		// A key that was never set reads 0, so every song starts out unbought.
		return PlayerPrefs.GetInt(songPath + "_bought") != 0;
	}

	public void UpdateLockedState()
	{
		if (IsBought())
			tmPrice.text = LocalizationManager.GetText("Bought");
		else if (coinPrize > 0)
			tmPrice.text = coinPrize + LocalizationManager.GetText(" coins");
		else
			tmPrice.text = gemPrize + LocalizationManager.GetText(" gems");
	}

	public void StartClick()
	{
		if (IsBought())
		{
			SongRow.StartSong(rowNum, songPath, songName, authorName, speed, tempoScale, stickHeight, flags);
			return;
		}

		// With both prices positive, only coins are charged. With both at 0, the gem branch
		// charges nothing and the song is still marked bought.
		if (coinPrize > 0)
		{
			if (PlayerProfile.instance.coins < coinPrize)
			{
				CoinsMenu.instance.Show();
				return;
			}
			PlayerProfile.instance.coins -= coinPrize;
		}
		else
		{
			if (PlayerProfile.instance.diamonds < gemPrize)
			{
				DiamondsMenu.instance.Show();
				return;
			}
			PlayerProfile.instance.diamonds -= gemPrize;
		}
		// The click that buys does not start the song; the next click finds it bought and starts
		// it.
		PlayerPrefs.SetInt(songPath + "_bought", 1);
		PlayerProfile.instance.Save();
		UpdateLockedState();
		AudioSource.PlayClipAtPoint(Menu.instance.sndBuyValid, transform.position);
	}
}
