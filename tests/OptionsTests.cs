/*
 * Facts for the options page and LocalizationManager: mute, language choice, the store links and
 * leaderboard, and phrase lookup with its fallbacks. They press PageOptions handlers through
 * World.Run and check texts, AudioListener.volume, PlayerPrefs and Host log lines.
 * World.Start(World.PrefsFile) restarts from the saved preferences to show what persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests
{
	[Fact]
	public void MuteSwitchesTheListenerOffAndIsKept()
	{
		World.Start();
		World.Run("press Menu ShowPage 3", "press PageOptions SwitchMute");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Off", World.Text("tmMute"));
		Assert.Equal(1, PlayerPrefs.GetInt("isMute"));
		// Restarting from the saved prefs must keep the listener at 0, and a second press of the
		// switch must bring it back to 1.
		World.Start(World.PrefsFile);
		Assert.Equal(0f, AudioListener.volume);
		World.Run("press Menu ShowPage 3", "press PageOptions SwitchMute");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void ChoosingALanguageTranslatesTextsAndRowsAndMarksItADragIsNoChoice()
	{
		World.Start();
		World.Run("press Menu ShowPage 3", "press PageOptions LangClick", "press PageOptions PlayButtonDown", "press PageOptions SelectRussianLang");
		Assert.Equal("Настройки", World.Text("Options"));
		Assert.Equal("Вкл", World.Text("tmMute"));
		Assert.True(World.Active("PanelMain"));
		World.Run("press PageOptions LangClick");
		Assert.True(GameObject.Find("PanelLang").transform.FindChild("Russian").FindChild("Selected").gameObject.activeSelf);
		Assert.Equal("Выбран", World.Text("Selected"));
		// Exactly one Selected mark may exist in the whole scene, so a previous language keeps no
		// mark of its own.
		Assert.Single(Object.FindObjectsOfType<TMPro.TextMeshPro>(), t => t.name == "Selected");

		// PlayButtonDown comes before each language press. After a drag of 150 on Content the
		// English press is not taken as a choice, so Russian stays current and the song rows and
		// the record keep their Russian texts.
		World.Run("press PageOptions PlayButtonDown", "drag Content 150", "press PageOptions SelectEnglishLang");
		Assert.Equal("Russian", LocalizationManager.currentLanguage);
		World.Run("press Menu ShowPage 1");
		Assert.Equal("Уровень 1 нужен", World.Text("tmLevelStrict"));
		World.Run("press Menu ShowPage 0");
		Assert.Equal("1. Бубенцы", World.Text("tmPlastinkaSongName"));
	}

	[Fact]
	public void LinksOpenTheirAddressesAndTheLeaderboardOpensOnceSignedIn()
	{
		World.Start();
		// Three of the four presses open store addresses. The records table also signs in first,
		// then opens exactly one board, whose id ends in Gold, with the Today scope.
		World.Run("press Menu ShowPage 3", "press PageOptions Review", "press PageOptions Rate", "press PageOptions TryOtherGames", "press PageOptions tableRecords");
		Assert.Equal(3, Host.Lines.Count(l => l.StartsWith("open URL: https://play.google.com/store/apps/")));
		Assert.True(AppodealManager.instance.gamecenterLogin);
		Assert.Single(Host.Lines, l => l.StartsWith("leaderboard: ") && l.EndsWith("Gold Today"));
	}

	[Fact]
	public void AMissingPhraseShowsItsKeySetTextAddsOrReplacesAndAnUnknownLanguageFallsBackToEnglish()
	{
		World.Start();
		Assert.Equal("No Such Phrase", LocalizationManager.GetText("No Such Phrase"));
		LocalizationManager.SetText("No Such Phrase", "Added");
		Assert.Equal("Added", LocalizationManager.GetText("No Such Phrase"));
		LocalizationManager.SetText("Options", "Replaced");
		Assert.Equal("Replaced", LocalizationManager.GetText("Options"));

		World.Run("press Menu ShowPage 3", "press PageOptions LangClick", "press PageOptions PlayButtonDown", "press PageOptions SelectGermanLang");
		Assert.Equal("German", LocalizationManager.currentLanguage);
		// After the switch to German, the Options label shows the English phrase rather than the
		// earlier SetText replacement, while currentLanguage still reads German.
		Assert.Equal("Options", World.Text("Options"));

		// With LANGUAGE set to Auto, LoadLanguageAuto follows Application.systemLanguage: Russian
		// gives the Russian phrase, and Chinese Simplified is kept as the current language under
		// its spaced name.
		Application.systemLanguage = SystemLanguage.Russian;
		PlayerPrefs.SetString("LANGUAGE", "Auto");
		LocalizationManager.LoadLanguageAuto();
		Assert.Equal("Настройки", LocalizationManager.GetText("Options"));

		Application.systemLanguage = SystemLanguage.ChineseSimplified;
		LocalizationManager.LoadLanguageAuto();
		Assert.Equal("Chinese Simplified", LocalizationManager.currentLanguage);
	}
}
