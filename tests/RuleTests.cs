/*
 * Facts for the level-building rules and the profile arithmetic: row spacing and where blacks may
 * stand, when a fat chord tile appears, ValidateNote under the tone and track checks, experience
 * percents and level-ups, and the TileGenerator's scrolling rows. Row and RowHeights group tiles
 * by generatedHeight, so a row means every tile sharing one height.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	static Tile[] Row(float height)
	{
		// Bonus tiles are left out, so only the level's own tiles of that height count.
		return Object.FindObjectsOfType<Tile>().Where(t => t.generatedHeight == height && !t.isBonus).ToArray();
	}

	static float[] RowHeights()
	{
		// The start-info tile is left out, so heights[0] is the first row of the level.
		return Object.FindObjectsOfType<Tile>().Where(t => t.GetComponent<TilePoolEntity>().id != TilePoolId.tileStartInfo).Select(t => t.generatedHeight).Distinct().OrderBy(h => h).ToArray();
	}

	[Fact]
	public void TwoBlacksOnlyOnShortRowsNeverSideBySideAndTheFirstRowIsExactly480()
	{
		World.Start();
		// Notes 64 apart with a stick height of 100 give short rows, the only kind allowed two
		// blacks. In the wide melody below, with notes 256 apart, each row has one black, and the
		// 960 second gap comes with a long tile.
		World.PlayMelody(World.Melody("close", Enumerable.Range(0, 30).Select(i => (i * 64, 60 + i % 12, 1)).ToArray()), 1f, stickHeight: 100f);
		float[] heights = RowHeights();
		Assert.Equal(480f, heights[1] - heights[0]);
		Assert.Single(Row(heights[0]), t => t.isBlack);
		int pairs = 0;
		foreach (float h in heights.Take(heights.Length - 1))
		{
			int[] lanes = Row(h).Where(t => t.isBlack).Select(World.Lane).OrderBy(l => l).ToArray();
			if (lanes.Length == 2)
			{
				pairs++;
				// Neighbouring lanes (gap 1) fail, and so does a gap of 3, so with lanes numbered
				// 0 to 3 a pair can only be 0 and 2 or 1 and 3.
				Assert.NotEqual(1, lanes[1] - lanes[0]);
				Assert.NotEqual(3, lanes[1] - lanes[0]);
			}
		}
		Assert.True(pairs > 0);

		World.Start();
		World.PlayMelody(World.Melody("wide", Enumerable.Range(0, 30).Select(i => (i * 256, 60 + i % 12, 1)).ToArray()), 1f);
		heights = RowHeights();
		Assert.Equal(480f, heights[1] - heights[0]);
		Assert.Equal(960f, heights[2] - heights[1]);
		Assert.All(heights, h => Assert.Single(Row(h), t => t.isBlack));
		Assert.True(Row(heights[2]).Single(t => t.isBlack).isLong);
	}

	[Fact]
	public void AFatRowComesOnlyAfterTheFirstNote()
	{
		World.Start();
		(int, int, int)[] chord = Enumerable.Range(0, 7).Select(i => (0, 72 - i, 1)).ToArray();
		World.PlayMelody(World.Melody("chords", chord.Concat(chord.Select(n => (128, n.Item2, 1))).Append((256, 60, 1)).ToArray()), 1f);
		TileFat fat = Object.FindObjectsOfType<TileFat>().Single();
		// The first chord takes note ids 0 to 6 yet makes no fat tile. The single fat tile starts
		// at note 7, the second chord, and holds its seven notes.
		Assert.Equal(7, fat.idNote);
		Assert.Equal(7, fat.notesCount);
		Tile first = Object.FindObjectsOfType<Tile>().Single(t => t.isBlack && t.idRow == 0);
		Assert.False(first is TileFat);
	}

	[Fact]
	public void ValidateNoteChecksTonesAnOctaveBelowOrOtherTracks()
	{
		World.Start();
		string tones = World.Melody("tones", (0, 96, 2), (0, 84, 1), (0, 59, 1), (128, 100, 1), (128, 50, 2));
		World.PlayMelody(tones, 1f, toneCheck: true);
		GameController game = GameController.instance;
		// The same melody is played three ways. The pair (2, 0) passes under the tone check and is
		// refused with no check at all, while (0, 1) passes only under the track check.
		Assert.True(game.ValidateNote(2, 0));
		Assert.False(game.ValidateNote(1, 0));
		Assert.False(game.ValidateNote(4, 3));

		World.Start();
		World.PlayMelody(tones, 1f, trackCheck: true);
		game = GameController.instance;
		Assert.True(game.ValidateNote(0, 1));
		Assert.False(game.ValidateNote(1, 0));

		World.Start();
		World.PlayMelody(tones, 1f);
		Assert.False(GameController.instance.ValidateNote(2, 0));
	}

	[Fact]
	public void ProfileExperienceAndPercentArithmetic()
	{
		World.Start();
		PlayerProfile p = PlayerProfile.instance;
		p.expa = 250;
		// At level 0 the numbers fit a first threshold of 500: 250 reads 50%, and 600 gives 120.
		Assert.Equal("50%", p.GetLevelPercents());
		Assert.Equal(120, p.GetPercentsForExp(600));
		p.level = 1;
		p.expa = 800;
		Assert.Equal("50%", p.GetLevelPercents());
		Assert.Equal(100, p.GetPercentsForExp(700));
		// At level 1, 800 reading 50% fits a next threshold of 1100. EarnExpa(1000) must then end
		// at level 2 with 1101, one past it, and pay 200 coins.
		p.EarnExpa(1000);
		Assert.Equal(2, p.level);
		Assert.Equal(1101, p.expa);
		Assert.Equal(200, p.coins);
		p.level = p.expLevels.Length;
		// At the last level there is no next threshold: the percent text is "-", GetPercentsForExp
		// gives 0 and EarnExpa leaves the experience unchanged.
		Assert.Equal("-", p.GetLevelPercents());
		Assert.Equal(0, p.GetPercentsForExp(100));
		p.EarnExpa(100);
		Assert.Equal(1101, p.expa);
	}

	[Fact]
	public void TileGeneratorMakesRowsOfFourAsTheFieldScrollsAndDestroysTilesBelowTheBottom()
	{
		World.Reset();
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Generator").AddComponent<TileGenerator>();
		Host.RunFrame(Commands.FrameTime);
		TileElement[] tiles = Object.FindObjectsOfType<TileElement>();
		// After one frame the generator has made 8 tiles, two rows of four, and the camera stands
		// at y 960.
		Assert.Equal(8, tiles.Length);
		Assert.Equal(960f, Camera.main.transform.position.y);
		Mesh firstMesh = tiles[0].GetComponent<MeshFilter>().mesh;
		Commands.Wait(1f);
		tiles = Object.FindObjectsOfType<TileElement>();
		Assert.Equal(0, tiles.Length % 4);
		// After a second no tile is left at initOff 0 and one sits at 1920, so rows were removed
		// at the bottom and added above. No tile lies below y -480.
		Assert.DoesNotContain(tiles, t => t.initOff == 0f);
		// The first tile's mesh must compare equal to null, the way a destroyed Unity object
		// compares, even though the reference was kept.
		Assert.True(firstMesh == null);
		Assert.Contains(tiles, t => t.initOff == 1920f);
		Assert.All(tiles, t => Assert.True(t.transform.position.y >= -480f));
	}
}
