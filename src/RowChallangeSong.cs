using UnityEngine;
using TMPro;

/// <summary>
/// Drives one challenge row of the menu, with Difficulty 0, 1 or 2 picking its song.
/// UpdateLockedState shows the saved best divided by 480 and a random player count. It also locks
/// the start button when the player's level is below levelStrictInt. StartChallange takes 2 lives,
/// shows the loading screen and sets a flag; the next Update consumes the flag, loads the level
/// through GameController and opens the begin screen.
/// </summary>
public class RowChallangeSong : MonoBehaviour {
	public int levelStrictInt;
	public TextMeshPro LevelStrict;
	public GameObject ButtonStart;
	public TextMeshPro tmBest;
	public TextMeshPro tmWorldBest;
	public TextMeshPro tmPeople;
	public GameObject GrayAward;
	public GameObject LabelMain;
	public int Difficulty;

	/// <summary>
	/// Set by StartChallange and consumed once by the next Update.
	/// </summary>
	private bool isStart;
	
	void Start() {
		UpdateLockedState();
	}
	
	void Update()
	{
		if(isStart) {
			// Cleared first so the load runs only once per start.
			isStart = false;
			
			if(Difficulty == 0)
			{
				// Arguments are the row letter, MIDI path, level name, localized title, numeric
				// tuning values and challenge-mode flags. Any Difficulty outside 0 to 2 loads
				// nothing but still activates the controller.
				GameController.instance.LoadLevel("A", "melodies/jingbell1.mid", "Bronze Challenge", LocalizationManager.GetText("Jingle Bells"), 2000, 1.0f, 200.0f, 2, new GameControllerFlags(GameControllerMode.challange, false, true, -24));
			}
			else if(Difficulty == 1)
			{
				GameController.instance.LoadLevel("B", "melodies/turkish1.mid", "Silver Challenge", LocalizationManager.GetText("Turkish March"), 2500, 1.5f, 470.0f, 2, new GameControllerFlags(GameControllerMode.challange, false, true, -24));
			}
			else if(Difficulty == 2)
			{
				GameController.instance.LoadLevel("C", "melodies/Sutka-Bach1.mid", "Gold Challenge", LocalizationManager.GetText("Joke"), 2500, 1.0f, 200.0f, 2, new GameControllerFlags(GameControllerMode.challange, false, true, -24));
			}
			
			GameController.instance.gameObject.SetActive(true);
			Menu.instance.ShowBeginGame();
		}
	}
	
	public void UpdateLockedState()
	{
		if(Difficulty == 0) {
			// Shows 0.000 when no best has been saved under this key.
			tmBest.text = ((float)PlayerPrefs.GetInt("melodies/jingbell1.mid_best") / 480f).ToString("F3");
			// Random.Range with ints excludes the upper bound, so the count is 5001 to 5998. A new
			// number is drawn on every call.
			tmPeople.text = (5000 + Random.Range(1, 999)).ToString();
		} else if(Difficulty == 1) {
			tmBest.text = ((float)PlayerPrefs.GetInt("melodies/turkish1.mid_best") / 480f).ToString("F3");
			tmPeople.text = (3000 + Random.Range(1, 999)).ToString();
		} else if(Difficulty == 2) {
			tmBest.text = ((float)PlayerPrefs.GetInt("melodies/Sutka-Bach1.mid_best") / 480f).ToString("F3");
			tmPeople.text = (1000 + Random.Range(1, 999)).ToString();
		}
		
		// Locked rows hide the start button and show the required level with the current font.
		if(PlayerProfile.instance.level < levelStrictInt) {
			ButtonStart.gameObject.SetActive(false);
			LevelStrict.text = (LocalizationManager.GetText("Level ") + levelStrictInt + LocalizationManager.GetText(" needed"));
			LevelStrict.font = LocalizationManager.GetCurrentFont();
			LevelStrict.gameObject.SetActive(true);
			GrayAward.gameObject.SetActive(true);
		} else {
			ButtonStart.gameObject.SetActive(true);
			LevelStrict.gameObject.SetActive(false);
			GrayAward.gameObject.SetActive(false);
			LabelMain.gameObject.SetActive(true);
		}
	}
	
	public void StartChallange() {
		// Costs exactly 2 lives; with fewer, the lives menu opens instead.
		if(PlayerProfile.instance.lives >= 2) {
			PlayerProfile.instance.lives = PlayerProfile.instance.lives - 2;
			isStart = true;
			LoadingMenu.instance.ShowLoading();
		} else {
			LivesMenu.instance.Show();
		}
	}
}
