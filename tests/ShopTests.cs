/*
 * Drives the shop through scripted presses, then checks the profile's lives and coins, the shown
 * texts and which menus are active. Each test starts a fresh world, so the values set just before
 * a press are what each purchase sees.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void LivesAreBoughtForCoinsOrARewardedVideoAndTooFewCoinsOpenTheCoinsShop()
	{
		World.Start();
		World.SetLives(10);
		PlayerProfile.instance.coins = 300;
		World.Run("press Menu StartPlastinkaClick");
		LivesMenu.instance.Show();
		// Option 1 turns 300 coins into 80 and 10 lives into 15, so 5 lives cost 220 coins.
		World.Run("press LivesMenu BuyLives 1");
		Assert.Equal(15, PlayerProfile.instance.lives);
		Assert.Equal(80, PlayerProfile.instance.coins);
		Assert.Equal("15", LivesMenu.instance.tmLives.text);
		Assert.Equal("15+", World.Text("tmLives"));

		World.Run("press LivesMenu BuyLives 0");
		Assert.True(World.Logged("ads: rewarded video"));
		Assert.Equal(17, PlayerProfile.instance.lives);
		Assert.False(World.Active("LoadingMenu"));

		// With only 80 coins left, option 2 opens the coins shop and changes neither count.
		World.Run("press LivesMenu BuyLives 2");
		Assert.True(World.Active("CoinsMenu"));
		Assert.Equal(17, PlayerProfile.instance.lives);
		Assert.Equal(80, PlayerProfile.instance.coins);
	}

	[Fact]
	public void OneLifeComesEachThreeHundredSecondsOutsidePlayUpToTwentyFiveAndOfflineLivesAreAddedAtStart()
	{
		World.Start();
		World.SetLives(23);
		for (int i = 0; i < 299; i++)
			Host.RunFrame(1f);
		Assert.Equal(23, PlayerProfile.instance.lives);
		// 299 one-second frames leave the 300 s timer just short; 1.5 s more crosses it.
		Host.RunFrame(1.5f);
		Assert.Equal(24, PlayerProfile.instance.lives);
		for (int i = 0; i < 900; i++)
			Host.RunFrame(1f);
		// 900 s would give three lives, but the count stops at 25.
		Assert.Equal(25, PlayerProfile.instance.lives);
		Assert.Equal(25, PlayerPrefs.GetInt("lives"));

		World.SetLives(20);
		World.PlayRow(1);
		World.Tap(World.NextBlack());
		float timer = PlayerProfile.instance.livesTimer;
		World.Run("wait 0.2");
		Assert.Equal(timer, PlayerProfile.instance.livesTimer);

		string prefs = World.PrefsFile;
		PlayerPrefs.SetInt("lives", 10);
		// A tick is 100 ns, so one unit here is 0.1 s and 9000 units are 900 s, three refills: 10
		// becomes 13.
		PlayerPrefs.SetInt("LastLiveEarn", (int)(DateTime.Now.Ticks / 1000000) - 9000);
		PlayerPrefs.Save();
		World.Start(prefs);
		Assert.Equal(13, PlayerProfile.instance.lives);
	}

	[Fact]
	public void APaidSongIsBoughtWithCoinsThenPlaysTooFewCoinsOrGemsOpenTheirShops()
	{
		World.Start();
		PlayerProfile.instance.coins = 60;
		World.Run("press RowPaySong#3 StartClick");
		Assert.True(World.Active("CoinsMenu"));
		World.Run("press CoinsMenu Hide false", "press RowPaySong#2 StartClick");
		Assert.True(World.Active("DiamondsMenu"));
		Assert.False(World.Active("CoinsMenu"));

		World.Run("press RowPaySong#1 StartClick");
		// Row 1 takes 50 of the 60 coins; a second press starts it.
		Assert.Equal(10, PlayerProfile.instance.coins);
		Assert.Equal("Bought", World.Text("tmPrice"));
		Assert.False(GameController.instance.gameObject.activeSelf);
		World.Run("press RowPaySong#1 StartClick", "wait 0.1");
		Assert.Equal("melodies/Korobeiniki2.mid", GameController.instance.levelName);
		Assert.True(GameController.instance.gameObject.activeSelf);
	}
}
