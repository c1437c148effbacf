/// <summary>
/// How a song is played: its mode and which check ValidateNote applies to chord notes.
/// </summary>
public class GameControllerFlags
{
	public GameControllerMode mode;
	public bool isToneCheck;
	public bool isTrackCheck;
	/// <summary>
	/// Kept as given; every row passes -24.
	/// </summary>
	public int toneOffset;

	public GameControllerFlags(GameControllerMode inMode, bool inIsToneCheck, bool inIsTrackCheck, int inToneOffset)
	{
		mode = inMode;
		isToneCheck = inIsToneCheck;
		isTrackCheck = inIsTrackCheck;
		toneOffset = inToneOffset;
	}
}
