/*
 * Holds the player's experience, level, lives, coins and diamonds as a singleton saved in
 * PlayerPrefs. Awake clears every saved key when the stored reset number differs from 5; this
 * happens before Start reads the values. Lives refill toward a cap of 25. Start adds the lives
 * earned offline from the saved LastLiveEarn stamp, and Update counts a 300-second timer that
 * pauses during play states. Save writes all values and refreshes the Menu and RestartMenu labels.
 * Level progress is measured against the cumulative thresholds in expLevels.
 */
using UnityEngine;
using System;

public class PlayerProfile : MonoBehaviour {
	/// <summary>
	/// Set in Awake; other classes reach the profile through this reference.
	/// </summary>
	public static PlayerProfile instance;

	public int expa;
	public int level;
	public int lives;
	public int coins;
	public int diamonds;

	public float livesTimer;

	/// <summary>
	/// Cumulative experience thresholds, indexed by level. With 29 entries, levels 0 to 28 can
	/// progress; at level 29 or above GetLevelPercents returns "-", GetPercentsForExp returns 0,
	/// and EarnExpa ignores new experience.
	/// </summary>
	public int[] expLevels = {500, 1100, 1800, 2600, 3500, 4500, 5600, 6800, 8100, 9500, 11000, 12600, 14300, 16100, 18000, 20000, 22100, 24300, 26600, 29000, 31500, 34100, 36800, 39600, 42500, 45500, 48600, 51800, 55100};

	void Awake()
	{
		instance = this;

		// A mismatch also happens on a fresh install, which reads 0. Raising this number wipes
		// every key, including mute, bests and lives, for all players on their next launch.
		int restartVersion = 5;
		if(PlayerPrefs.GetInt("restartVersion") != restartVersion) {
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("restartVersion", restartVersion);
			PlayerPrefs.Save();
		}
	}

	void Start()
	{
		expa = PlayerPrefs.GetInt("expa");
		level = PlayerPrefs.GetInt("level");

		lives = PlayerPrefs.GetInt("lives");
		// Only a missing saved value gives 25; zero lives stay zero on restart.
		if (!PlayerPrefs.HasKey("lives"))
			lives = 25;

		coins = PlayerPrefs.GetInt("coins");
		diamonds = PlayerPrefs.GetInt("diamonds");

		int lastLiveEarn = PlayerPrefs.GetInt("LastLiveEarn");
		if(lastLiveEarn != 0 && lives < 25) {
			// Ticks/1000000 counts units of 0.1 s, so 3000 units are 300 s per life, as online; 9000
			// units offline give 3 lives. The int cast of ticks wraps around.
			lives += ((int)(DateTime.Now.Ticks / 1000000) - lastLiveEarn) / 3000;
			if(lives > 25) {
				lives = 25;
			}
			PlayerPrefs.SetInt("LastLiveEarn", (int)(DateTime.Now.Ticks / 1000000));
		}

		livesTimer = 300;
	}

	void Update()
	{
		if(GameController.instance.state == GameControllerState.play || GameController.instance.state == GameControllerState.play_bonus || GameController.instance.state == GameControllerState.play_endless) {
			return;
		}
		
		// Reached only outside the three play states, so the timer is frozen during a run.
		livesTimer -= Time.deltaTime;
		// At full lives the timer is held at 300, so a life spent from full comes back after 300 s.
		if(lives >= 25) {
			livesTimer = 300;
			return;
		}
		if(livesTimer < 0) {
			// Adding 300 instead of resetting to 300 keeps any overshoot, so a long frame does not
			// lose time.
			livesTimer += 300;
			lives++;
			// Restamped on each online refill so that Start's offline catch-up counts only from
			// this moment.
			PlayerPrefs.SetInt("LastLiveEarn", (int)(DateTime.Now.Ticks / 1000000));
			Save();
		}
	}

	public void Save()
	{
		PlayerPrefs.SetInt("expa", expa);
		PlayerPrefs.SetInt("level", level);
		PlayerPrefs.SetInt("lives", lives);
		PlayerPrefs.SetInt("coins", coins);
		PlayerPrefs.SetInt("diamonds", diamonds);
        PlayerPrefs.Save();

		// Labels are refreshed only when a Menu instance exists; otherwise the values are saved
		// without a UI update.
		if(Menu.instance == null) {
			return;
		}
		
		Menu.instance.UpdateTextStates();
		RestartMenu.instance.UpdateTextStates();
	}
	
	public string GetLevelPercents()
	{
		if(level > expLevels.Length - 1) {
			return "-";
		}
		
		if(level == 0) {
			// Integer percent within the current band. For example, at level 1 with expa 800: (800
			// − 500) × 100 / (1100 − 500) = 50, giving "50%". Integer division truncates.
			return (expa * 100 / (expLevels[level])).ToString() + "%";
		} else {
			return ((expa - expLevels[level - 1]) * 100 / (expLevels[level] - expLevels[level - 1])).ToString() + "%";
		}
	}
	
	public int GetPercentsForExp(int inExp)
	{
		if(level > expLevels.Length - 1) {
			return 0;
		}
		
		int exLevel = 0;

		if(level > expLevels.Length - 1) {
			return 0;
		}
		
		if(level == 0) {
			exLevel = inExp * 100 / (expLevels[0]);
			return exLevel;
		} else {
			// inExp is scaled against the width of the current band and capped at 100. For
			// example, at level 2 the width is 1800 − 1100 = 700, so 350 gives 50.
			exLevel = inExp * 100 / (expLevels[level] - expLevels[level - 1]);
			if(exLevel > 100){
				return 100;
			}
			return exLevel;
		}
	}
	
	public void EarnExpa(int earned)
	{
		if(level > expLevels.Length - 1) {
			return;
		}
		
		expa += earned;
		// Only exceeding the threshold levels up; reaching exactly 500 does not. Experience is
		// then set to threshold + 1, so any excess is dropped and one call gains at most one
		// level. For example, at level 0, expa 400 + 300 = 700 becomes 501 at level 1.
		if(expa > expLevels[level]) {
			expa = expLevels[level] + 1;
			level++;
			ShowNextLevelPrize();
		}
		
		Save();
	}
	
	public void EarnCoins(int earned)
	{
		coins += earned;
		Save();
	}

	void ShowNextLevelPrize()
	{
		LevelUp.instance.Show();
	}
}
