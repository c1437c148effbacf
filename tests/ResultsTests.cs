/*
 * Facts for the results screen and the profile rewards. Each run ends with a tap beside a black
 * tile. Timed waits then check the counting of score, best, coins and experience, the level-up,
 * the restart, menu and next buttons, triple coins after a rewarded video, the challenge rows, and
 * progress read back by World.Start(prefs). PlayWithACoinAndFail is shared by the facts that need
 * a score above 9 and one coin.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultsTests
{
	/// <summary>
	/// Plays row 1 through its notes, takes one gold tile in the bonus, then taps a white one.
	/// </summary>
	static void PlayWithACoinAndFail()
	{
		World.PlayRow(1);
		World.TapThroughSong();
		World.Run("wait 4");
		World.Tap(Object.FindObjectsOfType<Tile>().Where(t => t.isBonus && t.transform.localPosition.y > 0).OrderBy(t => t.transform.localPosition.y).First());
		World.Run("wait 7.5");
		// After 7.5 s of the bonus phase, the loop waits in 0.05 s steps until a black tile exists
		// at or below local y 1000, so the failing tap has a row to land beside.
		while (World.NextBlack() == null || World.NextBlack().transform.localPosition.y > 1000f)
			World.Run("wait 0.05");
		World.TapBeside(World.NextBlack());
		World.Run("wait 1.1");
	}

	[Fact]
	public void ResultsShowTheScoreKeepTheBestPayExperienceAndCoinsAndShowStarsAndAnAd()
	{
		World.Start();
		PlayerPrefs.SetInt("melodies/jingbell.mid_best", 5);
		PlayerProfile.instance.level = 1;
		PlayerProfile.instance.expa = 500;
		PlayWithACoinAndFail();
		int score = GameController.instance.score;
		Assert.True(score > 9);
		Assert.True(RestartMenu.instance.gameObject.activeInHierarchy);
		// The screen first shows the old best of 5 while the prefs already hold the new score. The
		// text only catches up after the 3.1 s wait.
		Assert.Equal("Your Best: 5", World.Text("tmBest"));
		Assert.Equal(score, PlayerPrefs.GetInt("melodies/jingbell.mid_best"));
		Assert.Equal("1. Jingle Bells", World.Text("tmSongName"));
		Assert.True(World.Logged("ads: interstitial"));
		Assert.True(RestartMenu.instance.btnTrippleCoins.activeSelf);

		World.Run("wait 3.1");
		Assert.Equal("Your Best: " + score, World.Text("tmBest"));
		Assert.Equal(score.ToString(), World.Text("tmScore"));
		Assert.Equal("1", World.Text("tmCoins"));
		Assert.Equal(1, PlayerProfile.instance.coins);
		// The experience added is (score × 0.5 + 2) × 3, cut to an int: a score of 10 adds 21,
		// giving 521.
		Assert.Equal(500 + (int)((score * 0.5f + 2) * 3), PlayerProfile.instance.expa);
		Assert.True(RestartMenu.instance.StarBlinks.All(s => s.activeSelf));
		Assert.True(RestartMenu.instance.btnNext.activeSelf);
		Assert.Equal(1, RestartMenu.instance.nextSongIndex);
	}

	[Fact]
	public void ExperiencePastTheThresholdOpensLevelUpAndAddsTwoHundredCoins()
	{
		World.Start();
		PlayerProfile.instance.expa = 499;
		World.PlayRow(1);
		World.Tap(World.NextBlack());
		World.TapBeside(World.NextBlack());
		World.Run("wait 3.6");
		Assert.Equal(1, PlayerProfile.instance.level);
		// Experience ends one past the threshold crossed, 501 here and 1101 in RuleTests, and the
		// level-up pays 200 coins, which the home counter shows as "200+".
		Assert.Equal(501, PlayerProfile.instance.expa);
		Assert.True(World.Active("LevelUp"));
		Assert.Equal("1", World.Text("tmLevel"));
		Assert.Equal(200, PlayerProfile.instance.coins);
		Assert.Equal("200+", World.Text("tmCoinsTotal"));
	}

	[Fact]
	public void ResultsButtonsRestartForTheLivesPriceGoBackToTheMenuAndStartTheNextSong()
	{
		World.Start();
		PlayerProfile.instance.level = 1;
		World.SetLives(20);
		World.PlayRow(1);
		World.Tap(World.NextBlack());
		World.TapBeside(World.NextBlack());
		World.Run("wait 1.2", "press RestartMenu RestartLevel");
		// From 20 lives, the row's start and the restart leave 18. The restart puts the game back
		// in init with score 0 and the Canvas off.
		Assert.Equal(18, PlayerProfile.instance.lives);
		Assert.Equal(GameControllerState.init, GameController.instance.state);
		Assert.Equal(0, GameController.instance.score);
		Assert.False(World.Active("Canvas"));

		World.Tap(World.NextBlack());
		World.TapBeside(World.NextBlack());
		World.Run("wait 1.2", "press RestartMenu GoToMenu", "wait 0.6");
		// 0.6 s after Go to Menu the results are closed, the menu is back at x 0 and the game
		// object is off.
		Assert.False(RestartMenu.instance.gameObject.activeSelf);
		Assert.Equal(0f, Menu.instance.transform.localPosition.x);
		Assert.False(GameController.instance.gameObject.activeSelf);

		World.Run("press Menu StartPlastinkaClick", "wait 0.6");
		World.Tap(World.NextBlack());
		World.TapBeside(World.NextBlack());
		World.Run("wait 1.2", "press RestartMenu NextLevel", "wait 0.2");
		// Next Level moves on to the following song, saves its name and loads its melody.
		Assert.Equal("Mexican Hat Dance", PlayerPrefs.GetString("lastSongName"));
		Assert.Equal("melodies/mexican_hat_dance.mid", GameController.instance.levelName);
		Assert.Equal(GameControllerState.init, GameController.instance.state);
	}

	[Fact]
	public void TripleCoinsPaysTwiceTheRunsCoinsMoreAfterARewardedVideo()
	{
		World.Start();
		PlayWithACoinAndFail();
		World.Run("wait 3", "press RestartMenu trippleCoins", "wait 0.6");
		Assert.True(World.Logged("ads: rewarded video"));
		// The run earned one coin, and tripling after the rewarded video adds two more: the
		// profile and the coin text both read 3, and the button is then hidden.
		Assert.Equal(3, PlayerProfile.instance.coins);
		Assert.Equal("3", World.Text("tmCoins"));
		Assert.False(RestartMenu.instance.btnTrippleCoins.activeSelf);
	}

	[Fact]
	public void ChallengesOpenAtTheirLevelCostTwoLivesSpeedUpKeepTheBestAndComment()
	{
		World.Start();
		World.Run("press Menu ShowPage 2");
		RowChallangeSong bronze = World.Find<RowChallangeSong>();
		Assert.False(bronze.ButtonStart.activeSelf);
		Assert.Equal("Level 2 needed", bronze.LevelStrict.text);

		PlayerProfile.instance.level = 2;
		World.SetLives(20);
		// Showing Home and then the challenge page again makes the rows pick up the new level. The
		// bronze row opens while the second challenge row stays locked.
		World.Run("press Menu ShowPage 0", "press Menu ShowPage 2");
		Assert.True(bronze.ButtonStart.activeSelf);
		Assert.False(World.Find<RowChallangeSong>(null, 2).ButtonStart.activeSelf);
		World.Run("press RowChallangeSong StartChallange", "wait 0.1");
		// A challenge start takes two lives, 20 down to 18, and runs in challange mode on its own
		// melody.
		Assert.Equal(18, PlayerProfile.instance.lives);
		Assert.Equal(GameControllerMode.challange, GameController.instance.mode.mode);
		Assert.Equal("melodies/jingbell1.mid", GameController.instance.levelName);

		World.Tap(World.NextBlack());
		World.Run("wait 0.5");
		float speed = GameController.instance.slideSpeed;
		Assert.True(speed > 2040f);
		World.TapBeside(World.NextBlack());
		// The fail text shows (speed - 2) / 480 with three decimals, while the score screen uses
		// speed / 480. At a speed of 2400 these read 4.996 and 5.000.
		Assert.Equal(((speed - 2) / 480).ToString("F3"), World.Text("tmInfoText"));
		World.Run("wait 1.1");
		Assert.Equal((speed / 480f).ToString("F3"), World.Text("tmScore"));
		// The saved best is the speed cut to an int, so the row's best text divides that int by
		// 480: 2400.7 is stored as 2400 and shown as 5.000.
		Assert.Equal((int)speed, PlayerPrefs.GetInt("melodies/jingbell1.mid_best"));
		World.Run("wait 0.6");
		Assert.Equal("One More Try", World.Text("tmScoreComment"));
		World.Run("press RestartMenu GoToMenu", "press Menu ShowPage 2");
		Assert.Equal(((int)speed / 480f).ToString("F3"), bronze.tmBest.text);
	}

	[Fact]
	public void ProgressIsReadBackAtTheNextStartAndANewRestartVersionWipesIt()
	{
		World.Start();
		World.SetLives(20);
		PlayerProfile.instance.level = 3;
		PlayWithACoinAndFail();
		World.Run("wait 3");
		int best = GameController.instance.score;
		string prefs = World.PrefsFile;

		World.Start(prefs);
		// 19 is the 20 lives set above less the one life the row start took. Coins, level and the
		// song's best also come back from the saved prefs.
		Assert.Equal(19, PlayerProfile.instance.lives);
		Assert.Equal(1, PlayerProfile.instance.coins);
		Assert.Equal(3, PlayerProfile.instance.level);
		Assert.Equal("1+", World.Text("tmCoinsTotal"));
		Assert.Equal(best, PlayerPrefs.GetInt("melodies/jingbell.mid_best"));

		// Saving a restartVersion of 4 and starting again wipes the progress: lives go back to 25,
		// coins and the song's best to 0, the same as on a first start.
		PlayerPrefs.SetInt("restartVersion", 4);
		PlayerPrefs.Save();
		World.Start(prefs);
		Assert.Equal(25, PlayerProfile.instance.lives);
		Assert.Equal(0, PlayerProfile.instance.coins);
		Assert.Equal(0, PlayerPrefs.GetInt("melodies/jingbell.mid_best"));
	}
}
