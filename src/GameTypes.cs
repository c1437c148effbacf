/*
 * Shared game-wide enums for ads, controller mode and state, language, menus, restart menu, tile
 * pools and tone playback, plus the Note record.
 */
using UnityEngine;

public enum AdsMode
{
	normal = 0,
	always = 1,
}

public enum GameControllerMode
{
	arcade = 0,
	challange = 1,
}

public enum GameControllerState
{
	init = 0,
	play = 1,
	play_bonus = 2,
	play_endless = 3,
	return_to_tile = 4,
	blink_tile = 5,
	finish = 6,
}

public enum LangType
{
	normal = 0,
	china = 1,
	japan = 2,
	korean = 3,
}

public enum LevelInfoState
{
	text = 0,
	animated_text = 1,
	bonus = 2,
}

public enum MenuPages
{
	Home = 0,
	Songs = 1,
	Awards = 2,
	Options = 3,
}

/// <summary>
/// A value type, so assigning a Note copies all three int fields.
/// </summary>
public struct Note
{
	public int time;
	public int tone;
	public int track;
}

public enum RestartMenuState
{
	none = 0,
	show = 1,
	show_end = 2,
}

/// <summary>
/// Explicit values run from 0 to 16 with no gaps.
/// </summary>
public enum TilePoolId
{
	tileWhite = 0,
	tileWhiteStart = 1,
	tileBlack = 2,
	tileGreen = 3,
	tileBlackLong = 4,
	tileWhiteLong = 5,
	tileBlue = 6,
	tileBlueLong = 7,
	tileStartInfo = 8,
	tileGold = 9,
	tileRed = 10,
	tileRedStart = 11,
	tileRedLong = 12,
	tileTone = 13,
	tileBlackFat = 14,
	tileBlueFat = 15,
	tileRedFat = 16,
}

public enum ToneState
{
	wait = 0,
	play = 1,
	stop = 2,
}
