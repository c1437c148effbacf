/*
 * Gameplay facts: each starts row 1 or a melody built with World.Melody, presses tiles through
 * World helpers, and checks GameController state, score, speed and bonus counters, the kinds of
 * tile left in the scene and the sound lines in the Host log. Tiles are sorted by generatedHeight
 * to get them in play order. NextBlack, Tap, TapBeside and TapBlacksUntil are the helpers that
 * pick and press tiles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void TappingTheBlackTilesInOrderScoresAndPlaysTheirTonesALaterRowIsIgnored()
	{
		World.Start();
		World.PlayRow(1);
		Assert.Equal("Music: <#ffd463>1. Jingle Bells</color>", World.Text("Music:"));
		Assert.Equal("Best Score: <#ffd463>0</color>", World.Text("Best Score:"));
		Tile[] blacks = Object.FindObjectsOfType<Tile>().Where(t => t.isBlack).OrderBy(t => t.generatedHeight).ToArray();
		// The first black has idRow -1 and carries no idNote assert. Tapping it switches the state
		// to play and scores 1, and the first note then sits at idRow 0.
		Assert.Equal(new[] { -1, 0, 1 }, blacks.Take(3).Select(t => t.idRow));
		Assert.Equal(new[] { 0, 1 }, blacks.Skip(1).Take(2).Select(t => t.idNote));
		Assert.Equal(480f, blacks[0].tileHeight);

		World.Tap(blacks[0]);
		Assert.Equal(GameControllerState.play, GameController.instance.state);
		Assert.Equal(1, GameController.instance.score);
		// Tapping the row after next before the next one is ignored: the score stays 1 and the
		// tile is not marked pressed, yet the same tile counts once its turn comes.
		World.Tap(blacks[2]);
		Assert.Equal(1, GameController.instance.score);
		Assert.False(blacks[2].isPointerDown);
		World.Tap(blacks[1]);
		Assert.Equal(2, GameController.instance.score);
		Assert.True(World.Logged("sound: 36 volume 1 delay 0"));
		World.Tap(blacks[2]);
		Assert.Equal(3, GameController.instance.score);
		Assert.True(World.Logged("sound: 38 volume 1 delay 0"));
		World.Run("wait 0.1");
		Assert.Equal("3", World.Text("tmInfoText"));
	}

	[Fact]
	public void EachSpeedBonusShowsStarsThenCrownsAndRaisesTheSpeedByFivePercent()
	{
		World.Start();
		World.PlayRow(1);
		float speed = GameController.instance.slideSpeed;
		LevelInfoText info = LevelInfoText.instance;
		// Index bonus - 1 gives the icon that must be on after each bonus: star1 for the first
		// three, korona1 for the fourth. star2 is on only at bonuses 2 and 3.
		GameObject[] icons = { info.star1, info.star1, info.star1, info.korona1 };
		for (int bonus = 1; bonus <= 4; bonus++)
		{
			World.TapBlacksUntil(() => GameController.instance.bonusScore >= bonus);
			Assert.Equal(bonus, GameController.instance.bonusScore);
			// The expected speed compounds: after four bonuses it is 1.05^4, about 1.2155 times
			// the start, checked to two decimals.
			speed *= 1.05f;
			Assert.Equal(speed, GameController.instance.slideSpeed, 2);
			World.Run("wait 0.04");
			Assert.True(icons[bonus - 1].activeSelf);
			Assert.Equal(bonus == 4, info.korona1.activeSelf);
			Assert.Equal(bonus == 2 || bonus == 3, info.star2.activeSelf);
		}
	}

	[Fact]
	public void TappingAWhiteTilePutsARedOneThereBlinksAndOpensTheResults()
	{
		World.Start();
		World.PlayRow(1);
		Tile black = World.NextBlack();
		World.TapBeside(black);
		Tile red = Object.FindObjectsOfType<Tile>().Single(t => t.GetComponent<TilePoolEntity>().id == TilePoolId.tileRed);
		// The red tile must stand at the height of the row the missed tap belonged to, read from
		// that row's black tile.
		Assert.Equal(black.transform.position.y, red.transform.position.y);
		Assert.Equal(GameControllerState.blink_tile, GameController.instance.state);
		World.Run("wait 0.5");
		Assert.True(red.GetComponent<tk2dSprite>().color.a < 1f);
		// The results are not open at 0.5 s but are by 1.1 s, so the red tile's blink, already
		// fading below full alpha, ends between those times.
		Assert.False(RestartMenu.instance.gameObject.activeSelf);
		World.Run("wait 0.6");
		Assert.Equal(GameControllerState.finish, GameController.instance.state);
		Assert.True(RestartMenu.instance.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AnUnpressedBlackLeavingTheBottomScrollsTheViewBackBlinksAndOpensTheResults()
	{
		World.Start();
		World.PlayRow(1);
		World.Tap(World.NextBlack());
		Tile missed = World.NextBlack();
		// The loop caps the wait at 300 steps of 0.02 s, which is 6 s of game time. If the missed
		// black never fails the run, the loop stops anyway and the next assert reports it.
		for (int i = 0; i < 300 && GameController.instance.state == GameControllerState.play; i++)
			World.Run("wait 0.02");
		Assert.Equal(GameControllerState.return_to_tile, GameController.instance.state);
		Tile red = Object.FindObjectsOfType<Tile>().Single(t => t.GetComponent<TilePoolEntity>().id == TilePoolId.tileRedStart);
		Assert.Equal(World.Lane(missed), World.Lane(red));
		World.Run("wait 0.4");
		Assert.Equal(GameControllerState.return_to_tile, GameController.instance.state);
		// During return_to_tile the view scrolls back until slidePosition equals the missed tile's
		// generatedHeight, with the red start tile at local y 0 in the missed tile's lane.
		Assert.Equal(missed.generatedHeight, GameController.instance.slidePosition);
		Assert.Equal(0f, red.transform.localPosition.y);
		World.Run("wait 1.1");
		Assert.Equal(GameControllerState.finish, GameController.instance.state);
		Assert.True(RestartMenu.instance.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AfterTheLastNoteBonusesShowGoldTilesPayCoinsAndElevenSecondsLaterEndlessRowsCome()
	{
		World.Start();
		World.PlayRow(1);
		World.TapThroughSong();
		World.Run("wait 0.3");
		Assert.Equal("Bonuses", World.Text("tmInfoText"));
		Assert.True(World.Logged("sound: sndFinishLevel volume 1 delay 0"));
		World.Run("wait 4");
		// The lowest bonus tile still above local y 0 is taken, and tapping it must add one coin
		// and keep the state at play_bonus.
		Tile gold = Object.FindObjectsOfType<Tile>().Where(t => t.isBonus && t.transform.localPosition.y > 0).OrderBy(t => t.transform.localPosition.y).First();
		World.Tap(gold);
		Assert.Equal(1, GameController.instance.coins);
		Assert.True(gold.isPointerDown);
		Assert.Equal(GameControllerState.play_bonus, GameController.instance.state);

		// 0.3 + 4 + 7 = 11.3 s after the last note, the state must be play_endless. A 1000-high
		// tile is present, and a second later an unpressed black row has arrived.
		World.Run("wait 7");
		Assert.Equal(GameControllerState.play_endless, GameController.instance.state);
		Assert.Equal("Infinity", World.Text("tmInfoText"));
		Assert.Contains(Object.FindObjectsOfType<Tile>(), t => t.tileHeight == 1000f);
		World.Run("wait 1");
		Assert.Contains(Object.FindObjectsOfType<Tile>(), t => t.isBlack && !t.isPointerDown);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFatTileTakesOneTapForEachNoteOfItsChord(bool chordEndsTheSong)
	{
		World.Start();
		int[] chord = { 84, 81, 79, 77, 76, 74, 72 };
		// One note at 0, the seven-note chord at 128 and, unless the chord ends the song, one more
		// note at 256. Only the song that ends with the chord is played with the track check.
		var notes = new[] { (0, 72, 1) }.Concat(chord.Select(t => (128, t, 1)));
		if (!chordEndsTheSong)
			notes = notes.Append((256, 72, 1));
		World.PlayMelody(World.Melody("chord" + chordEndsTheSong, notes.ToArray()), 1f, trackCheck: chordEndsTheSong);
		World.Tap(World.NextBlack());
		World.Tap(World.NextBlack());
		TileFat fat = Object.FindObjectsOfType<TileFat>().Single();
		Assert.Equal(669f, fat.tileHeight);
		Assert.True(fat.isBlack);
		// The chord has seven notes, so six taps leave the fat tile unfinished (2 + 6 = 8) and it
		// stays the next black. The seventh tap completes it at 9 and moves on.
		for (int i = 0; i < 6; i++)
			World.Tap(fat);
		Assert.False(fat.isPointerDown);
		Assert.Equal(8, GameController.instance.score);
		Assert.Same(fat, World.NextBlack());
		World.Tap(fat);
		Assert.True(fat.isPointerDown);
		Assert.Equal(9, GameController.instance.score);
		Assert.NotSame(fat, World.NextBlack());
		// After the first three sound lines, the fat tile's taps must log the chord's tones in
		// order, each 24 below its tone: 84 logs 60, and 72 logs 48.
		Assert.Equal(chord.Select(t => "sound: " + (t - 24) + " volume 1 delay 0"), Host.Lines.Where(l => l.StartsWith("sound: ")).Skip(3));
		if (!chordEndsTheSong)
			return;
		World.TapThroughSong();
		Assert.Equal(GameControllerState.play_bonus, GameController.instance.state);
		// The row must count, or every black of the endless phase that follows is ignored.
		World.TapBlacksUntil(() => GameController.instance.score > 9);
		Assert.Equal(10, GameController.instance.score);
	}
}
