using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world as the start makes it: the boot scene, which loads Main, driven by the start's
/// own commands.
/// </summary>
public static class World
{
	public static string PrefsFile;

	/// <summary>
	/// An empty world in English, as a new process has it, with the start's scenes registered.
	/// </summary>
	public static void Reset(string prefsFile = null)
	{
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Host.Reset(PrefsFile);
		Application.systemLanguage = SystemLanguage.English;
		LocalizationManager.LoadLanguageAuto();
		MainScene.Register();
	}

	public static void Start(string prefsFile = null)
	{
		Reset(prefsFile);
		Host.LoadScene("Boot");
		Commands.Wait(0.1f);
	}

	public static string Run(params string[] lines)
	{
		return string.Concat(lines.Select(Commands.Run));
	}

	public static T Find<T>(string name = null, int n = 1) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().Where(c => name == null || c.name == name).ElementAt(n - 1);
	}

	public static string Text(string name, int n = 1)
	{
		return Find<TextMeshPro>(name, n).text;
	}

	public static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static bool Logged(string line)
	{
		return Host.Lines.Contains(line);
	}

	/// <summary>
	/// The lowest black tile still to tap, or null.
	/// </summary>
	public static Tile NextBlack()
	{
		return UnityEngine.Object.FindObjectsOfType<Tile>().Where(t => t.isBlack && !t.isPointerDown).OrderBy(t => t.transform.localPosition.y).FirstOrDefault();
	}

	public static int Lane(Tile tile)
	{
		return Mathf.RoundToInt(tile.transform.localPosition.x / 270f) + 2;
	}

	/// <summary>
	/// Taps the tile through the start's tap, a little above its bottom edge.
	/// </summary>
	public static void Tap(Tile tile)
	{
		Run("tap " + Lane(tile) + " " + (tile.transform.localPosition.y + 10f));
	}

	/// <summary>
	/// Taps the lane beside a single black tile, which holds a white one.
	/// </summary>
	public static void TapBeside(Tile tile)
	{
		Run("tap " + (Lane(tile) == 0 ? 1 : Lane(tile) - 1) + " " + (tile.transform.localPosition.y + 10f));
	}

	/// <summary>
	/// Fewer than full lives, so the refill timer runs from 300 s, as it does after a first spend.
	/// </summary>
	public static void SetLives(int lives)
	{
		PlayerProfile.instance.lives = lives;
		PlayerProfile.instance.livesTimer = 300f;
	}

	/// <summary>
	/// Starts a free row from the list, as its button does, and waits for the level.
	/// </summary>
	public static void PlayRow(int row)
	{
		Run("press Menu ShowPage 1", "press SongRow#" + row + " StartClick", "wait 0.1");
	}

	/// <summary>
	/// Taps each black tile in order, one frame apart, until done says so.
	/// </summary>
	public static void TapBlacksUntil(Func<bool> done)
	{
		for (int i = 0; i < 2000 && !done(); i++)
		{
			Tile black = NextBlack();
			if (black != null && black.transform.localPosition.y < 1500f)
				Tap(black);
			Run("wait 0.02");
		}
	}

	public static void TapThroughSong()
	{
		TapBlacksUntil(() => GameController.instance.state == GameControllerState.play_bonus);
	}

	/// <summary>
	/// Makes the melody the record's song, at one life, and starts it through the record's button.
	/// </summary>
	public static void PlayMelody(string path, float tempo, bool toneCheck = false, bool trackCheck = false, float stickHeight = 200f)
	{
		PlayerPrefs.SetString("lastRowNum", "T");
		PlayerPrefs.SetString("lastLevelName", path);
		PlayerPrefs.SetString("lastSongName", "Test");
		PlayerPrefs.SetInt("lastSpeed", 1500);
		PlayerPrefs.SetFloat("lastTempo", tempo);
		PlayerPrefs.SetFloat("lastStickHeight", stickHeight);
		PlayerPrefs.SetInt("lastLivesPrice", 1);
		PlayerPrefs.SetInt("lastIsToneCheck", toneCheck ? 1 : 0);
		PlayerPrefs.SetInt("lastIsTrackCheck", trackCheck ? 1 : 0);
		Run("press Menu StartPlastinkaClick", "wait 0.1");
	}

	/// <summary>
	/// Writes a melody where Resources reads it and returns its path.
	/// </summary>
	public static string Melody(string name, params (int time, int tone, int track)[] notes)
	{
		string path = "melodies/test_" + name + ".mid";
		File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json"), "{\"notes\":[" + string.Join(",", notes.Select(n => "{\"time\":" + n.time + ",\"tone\":" + n.tone + ",\"track\":" + n.track + "}")) + "]}");
		return path;
	}
}
