/*
 * xUnit facts that drive the menu through the World, Host and Commands helpers. Each fact opens
 * with World.Reset or World.Start, feeds scripted commands (presses, waits, drags, keys) through
 * World.Run, and asserts on which objects are active, the texts shown, PlayerPrefs and the Host
 * log lines. Between commands the facts often set PlayerProfile.instance fields or PlayerPrefs
 * directly, which steers the next command, such as whether a row is open or a start can be paid
 * for.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartLoadsMainAndHomeShowsTheLastSongAndCounters()
	{
		World.Reset();
		Host.LoadScene("Boot");
		// Menu must be absent in the same step that loads Boot. It appears only after the 0.1 s
		// wait, and by then the Loading object must also be gone.
		Assert.Null(Object.FindObjectOfType<Menu>());
		Commands.Wait(0.1f);

		Assert.NotNull(Object.FindObjectOfType<Menu>());
		Assert.Null(GameObject.Find("Loading"));
		Assert.Equal("1. Jingle Bells", World.Text("tmPlastinkaSongName"));
		Assert.Equal("1. Jingle Bells", World.Text("tmWoodSongName"));
		Assert.Equal("25+", World.Text("tmLives"));
		Assert.Equal("0+", World.Text("tmCoinsTotal"));
		Assert.Equal("0+", World.Text("tmDiamods"));
	}

	[Fact]
	public void ShowPageActivatesOnePageRefreshesRowsAndPlaysTheRecordOnlyOnHome()
	{
		World.Start();
		World.Run("press Menu ShowPage 1");
		Assert.True(World.Active("PageSongs"));
		Assert.False(World.Active("PageHome") || World.Active("PageAwards") || World.Active("PageOptions"));
		Assert.Equal("Level 1 needed", World.Text("tmLevelStrict", 1));

		// Raising the level to 1 and showing the songs page again proves the rows are refreshed on
		// each show: rows needing level 1 now get their start button, while rows needing level 2
		// still do not.
		PlayerProfile.instance.level = 1;
		// Clearing the log here means the record-sound checks below see only what the next
		// ShowPage presses log, so nothing logged earlier can affect them.
		Host.Lines.Clear();
		World.Run("press Menu ShowPage 1");
		SongRow[] rows = Object.FindObjectsOfType<SongRow>();
		Assert.All(rows.Where(r => r.levelStrictInt == 1), r => Assert.True(r.ButtonStart.activeSelf));
		Assert.All(rows.Where(r => r.levelStrictInt == 2), r => Assert.False(r.ButtonStart.activeSelf));
		Assert.DoesNotContain(Host.Lines, l => l.StartsWith("sound: sndPlastinka"));
		World.Run("press Menu ShowPage 0");
		Assert.Contains("sound: sndPlastinka volume 1 delay 0", Host.Lines);
		// The record sound starts at pitch 0. The drag fact further down shows a fast drag raising
		// it.
		Assert.Equal(0f, Menu.instance.sndPlastinka.pitch);

		World.Run("press Menu ShowPage 3", "press PageOptions LangClick");
		Assert.True(World.Active("PanelLang"));
		// Going Home and back to Options must drop the language panel and show the main panel
		// again.
		World.Run("press Menu ShowPage 0", "press Menu ShowPage 3");
		Assert.True(World.Active("PanelMain"));
		Assert.False(World.Active("PanelLang"));
	}

	[Fact]
	public void SongListsHoldTheFreeRowsWithLevelLocksAndThePaidRowsTwice()
	{
		World.Start();
		World.Run("press Menu ShowPage 1");
		SongRow[] rows = Object.FindObjectsOfType<SongRow>();
		// These counts cover every SongRow and RowPaySong the scene search finds at that moment.
		// The paid count must still be 23 after the switch to Home.
		Assert.Equal(78, rows.Length);
		Assert.Equal("1. Jingle Bells", rows[0].tmName.text);
		Assert.True(rows[0].ButtonStart.activeSelf);
		Assert.False(rows[0].LevelStrict.gameObject.activeSelf);
		// With the starting profile, row index 4 is locked: its start button is hidden and its
		// lock text names level 2. Row 0, by contrast, is open with its lock text hidden.
		Assert.Equal("5. Tico-Tico no fuba", rows[4].tmName.text);
		Assert.False(rows[4].ButtonStart.activeSelf);
		Assert.Equal("Level 2 needed", rows[4].LevelStrict.text);
		Assert.Equal(23, Object.FindObjectsOfType<RowPaySong>().Length);

		World.Run("press Menu ShowPage 0");
		RowPaySong[] paid = Object.FindObjectsOfType<RowPaySong>();
		Assert.Equal(23, paid.Length);
		Assert.Equal("I. Peddlers", paid[0].tmName.text);
		Assert.Equal("50 coins", paid[0].tmPrice.text);
		Assert.Equal("2 gems", paid[1].tmPrice.text);
		Assert.Equal("Premium", Menu.instance.PanelHomeSlide.transform.GetChild(0).name);
	}

	[Fact]
	public void TheRecordsSongTakesLivesShowsLoadingAndSlidesTheMenuAwayOrOpensTheLivesShop()
	{
		World.Start();
		// A price of 3 against only 2 lives is too few, so the start must open the lives shop and
		// leave the game off. With 20 lives the same price leaves 17, both in the profile and in
		// PlayerPrefs.
		PlayerPrefs.SetInt("lastLivesPrice", 3);
		PlayerProfile.instance.lives = 2;
		World.Run("press Menu StartPlastinkaClick", "wait 0.5");
		Assert.True(World.Active("LivesMenu"));
		Assert.Equal("2", World.Text("tmLives", 2));
		Assert.False(GameController.instance.gameObject.activeSelf);

		World.SetLives(20);
		World.Run("press Menu StartPlastinkaClick");
		Assert.True(World.Active("LoadingMenu"));
		Assert.Equal("Loading...", World.Text("tmInfo"));
		World.Run("wait 1");
		Assert.Equal(17, PlayerProfile.instance.lives);
		Assert.Equal(17, PlayerPrefs.GetInt("lives"));
		Assert.True(GameController.instance.gameObject.activeSelf);
		Assert.Equal("melodies/jingbell.mid", GameController.instance.levelName);
		// The menu must have slid to x -1080 to make way for the level. Precision 1 compares to
		// one decimal place.
		Assert.Equal(-1080f, Menu.instance.transform.localPosition.x, 1);
		Assert.False(World.Active("LoadingMenu"));
	}

	[Fact]
	public void ChoosingAnOpenRowMakesItTheRecordsSongAndStartsItALockedRowDoesNothing()
	{
		World.Start();
		World.Run("press Menu ShowPage 1", "press SongRow#5 StartClick", "wait 0.2");
		// The locked row leaves the saved last row at "1", starts no game and stays on the songs
		// page.
		Assert.Equal("1", PlayerPrefs.GetString("lastRowNum"));
		Assert.False(GameController.instance.gameObject.activeSelf);
		Assert.True(World.Active("PageSongs"));

		PlayerProfile.instance.level = 1;
		World.SetLives(20);
		World.Run("press Menu ShowPage 1", "press SongRow#3 StartClick");
		Assert.True(World.Active("PageHome"));
		Assert.Equal("3. La Cucaracha", World.Text("tmPlastinkaSongName"));
		World.Run("wait 0.2");
		Assert.Equal("melodies/la_cucaracha.mid", GameController.instance.levelName);
		Assert.True(GameController.instance.mode.isToneCheck);
		// Starting from a row takes one life here, 20 down to 19. This fact sets no
		// lastLivesPrice.
		Assert.Equal(19, PlayerProfile.instance.lives);
	}

	[Fact]
	public void EscapeAsksToQuitInTheMenuAndLeavesALevelBeforeTheFirstTap()
	{
		World.Start();
		World.Run("key escape", "wait 0.1");
		Assert.True(World.Active("PanelExit"));
		Assert.Equal("Do you want to quit the game?", World.Text("tmInfo"));
		World.Run("press LoadingMenu ExitGame");
		Assert.True(Host.QuitCalled);

		// The second half starts the game again and presses escape a second into row 1, before any
		// tile is tapped. The game object must switch off and the menu must be back at x 0 with
		// the Canvas active.
		World.Start();
		World.PlayRow(1);
		World.Run("wait 1", "key escape", "wait 0.1");
		Assert.False(GameController.instance.gameObject.activeSelf);
		Assert.Equal(0f, Menu.instance.transform.localPosition.x);
		Assert.True(World.Active("Canvas"));
	}

	[Fact]
	public void DraggingTheRecordTiltsAndGrowsItMovesTheButtonAndPanelAndAFastDragRaisesThePitch()
	{
		World.Start();
		// The baselines are read after 0.2 s, so the drag is measured as a change from them rather
		// than against fixed positions.
		World.Run("wait 0.2");
		float button = Menu.instance.ButtonStart.localPosition.y;
		float panel = Menu.instance.WoodPanel.localPosition.y;
		// A drag of 100 must tilt the record to 75 degrees, move the start button up 300 and the
		// wood panel down 60, and scale the record to 1.195, each to three decimals. The pitch
		// rises above 0 right after the drag and falls back to exactly 0 a second later.
		World.Run("drag RecordParent 100", "wait 0.02");
		Assert.Equal(75f, Menu.instance.plastinka.rotation.eulerAngles.z, 3);
		Assert.Equal(button + 300f, Menu.instance.ButtonStart.localPosition.y, 3);
		Assert.Equal(panel - 60f, Menu.instance.WoodPanel.localPosition.y, 3);
		Assert.Equal(1.195f, Menu.instance.plastinka.localScale.x, 3);
		Assert.True(Menu.instance.sndPlastinka.pitch > 0f);
		World.Run("wait 1");
		Assert.Equal(0f, Menu.instance.sndPlastinka.pitch);
	}

	[Fact]
	public void AnalyticsLogsScreensAndEvents()
	{
		World.Start();
		World.Run("press Menu ShowPage 2", "press Menu ShowPage 3");
		Assert.True(World.Logged("analytics screen: Main Menu"));
		Assert.True(World.Logged("analytics screen: Home Screen"));
		Assert.True(World.Logged("analytics screen: Restart Menu"));
		Assert.True(World.Logged("analytics screen: Awards Screen"));
		Assert.True(World.Logged("analytics screen: Options Screen"));

		World.Run("press Menu ShowPage 0");
		// To reach the restart menu, row 1 is started and a tap beside the next black tile fails
		// the run. Go to Menu is pressed 1.5 s later.
		World.PlayRow(1);
		World.TapBeside(World.NextBlack());
		World.Run("wait 1.5", "press RestartMenu GoToMenu");
		Assert.True(World.Logged("analytics event: Restart Menu / Go to Menu"));
	}

	[Fact]
	public void TheTestObjectLoadsMainWhenItStarts()
	{
		World.Reset();
		new GameObject("test").AddComponent<test>();
		// One frame is enough: after it the object named test is gone and a Menu exists.
		Host.RunFrame(Commands.FrameTime);
		Assert.Null(GameObject.Find("test"));
		Assert.NotNull(Object.FindObjectOfType<Menu>());
	}
}
