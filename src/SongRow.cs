using UnityEngine;
using TMPro;

/// <summary>
/// A free song of the list. It is locked below levelStrictInt; its button makes it the record's
/// song and starts it.
/// </summary>
public class SongRow : MonoBehaviour
{
	public TextMeshPro tmName;
	public TextMeshPro tmAuthor;
	public TextMeshPro LevelStrict;
	/// <summary>
	/// Shown with ButtonStart.
	/// </summary>
	public TextMeshPro tmBest;
	public GameObject ButtonStart;

	public string SongNameStr;
	public int levelStrictInt;

	private string rowNum;
	private string songPath;
	private string authorName;
	private int speed;
	private float tempoScale;
	private float stickHeight;
	private GameControllerFlags flags;

	public void Init(string inRowNum, string inSongPath, string inSongName, string inAuthorName, int inSpeed, float inTempoScale, float inStickHeight, int inLevelStrict, GameControllerFlags inFlags)
	{
		rowNum = inRowNum;
		songPath = inSongPath;
		SongNameStr = inSongName;
		authorName = inAuthorName;
		speed = inSpeed;
		tempoScale = inTempoScale;
		stickHeight = inStickHeight;
		levelStrictInt = inLevelStrict;
		flags = inFlags;

		tmName.text = Menu.instance.GetSongName(rowNum, LocalizationManager.GetText(SongNameStr));
		tmAuthor.text = authorName;
		UpdateLevelStrict();
	}

	public void UpdateLevelStrict()
	{
		LevelStrict.text = LocalizationManager.GetText("Level ") + levelStrictInt + LocalizationManager.GetText(" needed");
		LevelStrict.font = LocalizationManager.GetCurrentFont();
	}

	public void UpdateLockedState()
	{
		bool locked = PlayerProfile.instance.level < levelStrictInt;
		ButtonStart.SetActive(!locked);
		LevelStrict.gameObject.SetActive(locked);
		tmBest.text = "" + PlayerPrefs.GetInt(songPath + "_best");
	}

	public void StartClick()
	{
		if (PlayerProfile.instance.level < levelStrictInt)
			return;
		StartSong(rowNum, songPath, SongNameStr, authorName, speed, tempoScale, stickHeight, flags);
	}

	/// <summary>
	/// Makes the song the last chosen one, at one life, and starts it as the record's button does,
	/// so it works from the results screen too.
	/// </summary>
	public static void StartSong(string rowNum, string songPath, string songName, string authorName, int speed, float tempoScale, float stickHeight, GameControllerFlags flags)
	{
		PlayerPrefs.SetString("lastRowNum", rowNum);
		PlayerPrefs.SetString("lastLevelName", songPath);
		PlayerPrefs.SetString("lastSongName", songName);
		PlayerPrefs.SetString("lastAuthorName", authorName);
		PlayerPrefs.SetInt("lastSpeed", speed);
		PlayerPrefs.SetFloat("lastTempo", tempoScale);
		PlayerPrefs.SetFloat("lastStickHeight", stickHeight);
		PlayerPrefs.SetInt("lastLivesPrice", 1);
		PlayerPrefs.SetInt("lastMode", (int)flags.mode);
		PlayerPrefs.SetInt("lastIsToneCheck", flags.isToneCheck ? 1 : 0);
		PlayerPrefs.SetInt("lastIsTrackCheck", flags.isTrackCheck ? 1 : 0);
		PlayerPrefs.Save();

		Menu.instance.ShowPage((int)MenuPages.Home);
		Menu.instance.StartPlastinkaClick();
	}
}
