/*
 * Shows the result screen after a run and hands out its rewards. Show finds the next song, saves
 * new bests and resets the counters. It then starts DOTween tweens that count up score, bonus
 * stars or crowns, experience percent and coins, and slides the panel in. The completion callbacks
 * of the experience and coin tweens credit PlayerProfile. For 2.5 seconds after Show, the button
 * handlers first force every tween to finish, which pays the rewards at once. If that raised the
 * level, they stop so the level-up is seen. Restarting spends lives at the saved price or opens
 * the lives menu.
 */
using System;

using UnityEngine;
using DG.Tweening;
using TMPro;

public class RestartMenu : MonoBehaviour
{
	public static RestartMenu instance;
	
	public AudioClip sndEarnStar;
	public AudioClip sndScore;
	public AudioClip sndGood;
	public AudioClip sndBad;

	private RestartMenuState state;
	
	/// <summary>
	/// Counters driven by the tweens; Show resets all of them to 0 on each call.
	/// </summary>
	private float allocatedScore;
	private float allocatedCoins;
	private float allocatedExp;
	private float allocatedBonus;
	private int bonusStep;
	private float showTime;

	public GameObject canvas;
	public GameObject btnNext;
	public GameObject btnTable;
	public GameObject btnTrippleCoins;
	public GameObject Stars;
	public GameObject Korons;
	
	public GameObject[] StarBlinks;
	public GameObject[] KoronaBlinks;

	public TextMeshPro tmScore;
	public TextMeshPro tmScoreComment;
	public TextMeshPro tmBest;
	public TextMeshPro tmCoins;
	public TextMeshPro tmExp;
	public TextMeshPro tmExpProgress;
	public TextMeshPro tmExpLevel;
	public TextMeshPro tmLives;
	public TextMeshPro tmCoinsTotal;
	public TextMeshPro tmDiamods;
	public TextMeshPro tmSongName;
	public TextMeshPro tmAuthor;
	
	public int nextSongIndex;

	/// <summary>
	/// Seconds during which a button press fast-forwards the tweens instead of acting. Show sets
	/// 2.5 and Update counts it down.
	/// </summary>
	public float blockTime;

	public GoogleAnalyticsV4 googleAnalytics;

	void Awake()
	{
		Application.targetFrameRate = 60;
		instance = this;
		canvas = GameObject.Find("Canvas");
		// The menu starts hidden; Show activates it and the canvas.
		gameObject.SetActive(false);

		googleAnalytics.LogScreen("Restart Menu");
	}
	
	void Start()
	{
		state = RestartMenuState.none;
	}
	
	void Update()
	{
		if(blockTime > 0) {
			blockTime -= Time.deltaTime;
		}
	}
	
	public void UpdateTextStates()
	{
		tmLives.text = string.Empty + PlayerProfile.instance.lives + "+";
		tmCoinsTotal.text = PlayerProfile.instance.coins.ToString() + "+";
		tmDiamods.text = PlayerProfile.instance.diamonds.ToString() + "+";
		
		tmExpLevel.text = PlayerProfile.instance.level.ToString();
		tmExpProgress.text = PlayerProfile.instance.GetLevelPercents();
	}
	
	public void Show()
	{
		if(AppodealManager.instance != null) {
			AppodealManager.instance.ShowAds();
		}

		blockTime = 2.5f;

		nextSongIndex = -1;
		// Finds the played song by name and takes the following row. The last row is not compared,
		// so finishing it, or a name not found, leaves -1 and hides Next.
		for(int i = 0; i < Menu.instance.songRows.Length - 1; i++) {
			SongRow song = Menu.instance.songRows[i];
			if(song.SongNameStr.CompareTo(GameController.instance.songName) == 0) {
				nextSongIndex = i + 1;
				break;
			}
		}
		
		btnTrippleCoins.SetActive(false);
		// Next is shown only when a following song exists and its level requirement is no higher
		// than the player's level. It is checked again after experience is awarded, since a
		// level-up can unlock it.
		btnNext.SetActive(nextSongIndex > 0 && Menu.instance.songRows[nextSongIndex].levelStrictInt <= PlayerProfile.instance.level);

		tmSongName.text = Menu.instance.GetSongName(GameController.instance.rowNum, LocalizationManager.GetText(GameController.instance.songName));
		tmSongName.font = LocalizationManager.GetCurrentFont();
		tmAuthor.text = LocalizationManager.GetText(GameController.instance.authorName);
		tmAuthor.font = LocalizationManager.GetCurrentFont();
		// Read before any overwrite, so the label and the bonus-tween callback compare against the
		// old best.
		int oldBest = PlayerPrefs.GetInt(GameController.instance.levelName + "_best");

		UpdateTextStates();
		float timeReqDone = 2.5f;
		// Arcade stores the score as its best. Challenge stores slideSpeed as an int, shows it
		// divided by 480 with three decimals (2640 gives 5.500), and shortens the tweens to 0.5 s.
		if(GameController.instance.mode.mode == GameControllerMode.arcade) {
			tmBest.text = LocalizationManager.GetText("Your Best:") + " " + oldBest;
			
			if(GameController.instance.score > oldBest) {
				PlayerPrefs.SetInt(GameController.instance.levelName + "_best", GameController.instance.score);
				PlayerPrefs.Save();
			}
			if(GameController.instance.bonusScore > PlayerPrefs.GetInt(GameController.instance.levelName + "_bonusStep")) {
				PlayerPrefs.SetInt(GameController.instance.levelName + "_bonusStep", GameController.instance.bonusScore);
				PlayerPrefs.Save();
			}
		} else if(GameController.instance.mode.mode == GameControllerMode.challange) {
			timeReqDone = 0.5f;
			tmBest.text = LocalizationManager.GetText("Your Best:") + " " + ((float)oldBest / 480f).ToString("F3");
			
			if(GameController.instance.slideSpeed > oldBest) {
				PlayerPrefs.SetInt(GameController.instance.levelName + "_best", (int)GameController.instance.slideSpeed);
				PlayerPrefs.Save();
			}
		}
		
		tmBest.font = LocalizationManager.GetCurrentFont();
		
		tmScoreComment.font = LocalizationManager.GetCurrentFont();
		tmScoreComment.gameObject.SetActive(false);
		
		canvas.SetActive(true);
		gameObject.SetActive(true);
		
		// Starts offset along x by 1920 × aspect; the tween at the end of Show slides it to the
		// origin in 0.5 s.
		transform.localPosition = new Vector3(1920f * Camera.main.aspect, 0, 0);
		
		allocatedScore = 0;
		allocatedCoins = 0;
		allocatedExp = 0;
		allocatedBonus = 0;
		bonusStep = 0;
		
		showTime = 0;

		// For example, score 100 and coins 10 give (50 + 20) × 3 = 210 experience; challenge
		// divides it by 5, giving 42.
		float exp = (GameController.instance.score * 0.5f + GameController.instance.coins * 2) * 3;
		state = RestartMenuState.show;
		
		if(GameController.instance.mode.mode == GameControllerMode.arcade) {
			Stars.SetActive(true);
		} else if(GameController.instance.mode.mode == GameControllerMode.challange) {
			Stars.SetActive(false);
			exp = exp / 5;
		}
		Korons.SetActive(false);
		for(int i = 0; i < 3; i++)
		{
			StarBlinks[i].SetActive(false);
			KoronaBlinks[i].SetActive(false);
		}

		if(GameController.instance.mode.mode == GameControllerMode.arcade)
		{
			// Counts from 0 to bonusScore. The while loop advances one step per whole unit passed,
			// even several in one frame, and plays a sound for each. Steps 1 to 3 light
			// StarBlinks[0..2]; step 4 swaps the stars for crowns, and steps 4 to 6 light
			// KoronaBlinks[0..2].
			DOTween.To(()=> allocatedBonus, x=> { allocatedBonus = x;
				while(Mathf.RoundToInt(x) > bonusStep) {
					bonusStep++;
					
					AudioSource.PlayClipAtPoint(sndEarnStar, transform.position);
					if(bonusStep == 4)
					{
						Stars.SetActive(false);
						Korons.SetActive(true);
					}

					if(bonusStep <= 3) {
						StarBlinks[bonusStep - 1].SetActive(true);
						StarBlinks[bonusStep - 1].transform.DOPunchScale( new Vector3(0.8f, 0.8f, 0.8f ), 0.2f, 3, 1);
					}
					else
					{
						KoronaBlinks[bonusStep - 4].SetActive(true);
						KoronaBlinks[bonusStep - 4].transform.DOPunchScale( new Vector3(0.8f, 0.8f, 0.8f ), 0.2f, 3, 1);
					}
					
				}
			}, GameController.instance.bonusScore, timeReqDone + 0.5f).SetEase(Ease.InSine).OnComplete(()=> {
				// The best label shows the new score only after the bonus count ends.
				if(GameController.instance.score > oldBest)
				{
					tmBest.text = LocalizationManager.GetText("Your Best:") + " " + GameController.instance.score;
				}
			});
			
			
			DOTween.To(()=> allocatedScore, x=> { allocatedScore = x;
				tmScore.text = Mathf.RoundToInt(allocatedScore).ToString();
			}, GameController.instance.score, timeReqDone);
		}
		else if(GameController.instance.mode.mode == GameControllerMode.challange) {
			// Challenge shows its score at once, without a count-up.
			tmScore.text = ((float)GameController.instance.slideSpeed / 480f).ToString("F3");
			
			if(GameController.instance.slideSpeed > oldBest) {
				tmBest.text = LocalizationManager.GetText("Your Best:") + " " + tmScore.text;
			}
		}
		
		float cAllocTime = Time.time;
		DOTween.To(()=> allocatedExp, x=> { allocatedExp = x;
			tmExp.text = PlayerProfile.instance.GetPercentsForExp(Mathf.RoundToInt(allocatedExp)).ToString() + "%";
			
			// Plays the tick sound at most once per 0.1 s. The mark advances by 0.1 rather than
			// jumping to now, so ticks stay evenly spaced.
			if(Time.time > cAllocTime + 0.1f) {
				TonePool.instance.PlaySound(51, 0.5f);
				cAllocTime += 0.1f;
			}
		}, exp, timeReqDone).OnComplete(()=> {
			// Experience is credited only here, so DOTween.CompleteAll in the handlers credits it
			// immediately and may call the level-up.
			PlayerProfile.instance.EarnExpa(Mathf.RoundToInt(exp));
			tmExpLevel.text = (PlayerProfile.instance.level + 1).ToString();
			tmExpProgress.text = PlayerProfile.instance.GetLevelPercents();
			
			btnNext.SetActive(nextSongIndex > 0 && Menu.instance.songRows[nextSongIndex].levelStrictInt <= PlayerProfile.instance.level);
			
			if(GameController.instance.mode.mode == GameControllerMode.challange) {
				// Speeds below 5.5 get "One More Try" and below 7 get "Keep Going". Otherwise a
				// percent is shown as speed / 0.14; for example, 7.7 gives 55.
				if(GameController.instance.slideSpeed / 480f < 5.5f) {
					tmScoreComment.text = LocalizationManager.GetText("One More Try");
					AudioSource.PlayClipAtPoint(sndBad, transform.position);
				} else if(GameController.instance.slideSpeed / 480f < 7f) {
					tmScoreComment.text = LocalizationManager.GetText("Keep Going");
					AudioSource.PlayClipAtPoint(sndGood, transform.position);
				} else {
					float exLev = GameController.instance.slideSpeed / 480f / 0.14f;
					tmScoreComment.text = LocalizationManager.GetText("You Beat ") + Mathf.RoundToInt(exLev) + LocalizationManager.GetText("% Players Globally");
					AudioSource.PlayClipAtPoint(sndGood, transform.position);
				}
				tmScoreComment.gameObject.SetActive(true);
			}
		});
		
		DOTween.To(()=> allocatedCoins, x=> { allocatedCoins = x;
			tmCoins.text = Mathf.RoundToInt(allocatedCoins).ToString();
		}, GameController.instance.coins, timeReqDone).OnComplete(()=> {
			// Coins are credited on completion, as with experience.
			PlayerProfile.instance.EarnCoins(Mathf.RoundToInt(GameController.instance.coins));
			tmCoinsTotal.text = PlayerProfile.instance.coins.ToString() + "+";
		});
		
		// The tripling offer appears only when the rounded run coins are above 0.
		if(Mathf.RoundToInt(GameController.instance.coins) > 0) {
			btnTrippleCoins.SetActive(true);
		}
		
		
		DOTween.To(()=> transform.localPosition , x=> transform.localPosition = x, new Vector3(0, 0, 0), 0.5f)
			.OnComplete(()=> GameController.instance.gameObject.SetActive(false));
	}
	
	public void Hide()
	{
		canvas.SetActive(false);
		state = RestartMenuState.none;
	}
	
	public void RestartLevel()
	{
		// On the first press, CompleteAll ends every tween and runs its callbacks, paying the
		// rewards now. blockTime becomes -1 so the next press acts. If the award raised the level,
		// this press only shows the level-up.
		if(blockTime > 0f) {
			int oldLevel = PlayerProfile.instance.level;
			DOTween.CompleteAll();
			blockTime = -1f;

			if(oldLevel != PlayerProfile.instance.level) {
				return;
			}
		}
		
		// The price comes from a saved key, and a missing key reads as 0. Lives are deducted and
		// saved before the menu hides; with too few lives, the lives menu opens instead.
		int levelPrice = PlayerPrefs.GetInt("lastLivesPrice");
		if(PlayerProfile.instance.lives >= levelPrice) {
			PlayerProfile.instance.lives -= levelPrice;
			PlayerProfile.instance.Save();
			
			Hide();
			GameController.instance.RestartCurrentLevel();
			AudioSource.PlayClipAtPoint(Menu.instance.sndClose, transform.position);
		} else {
			LivesMenu.instance.Show();
		}

		googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Restart Menu")
			.SetEventAction("Restart Level"));
	}
	
	public void trippleCoins()
	{
		StartCoroutine(AppodealManager.instance.ShowRewardedAdsNow(delegate {
			btnTrippleCoins.SetActive(false);
			// Adds twice the run coins, because the coin tween has already credited them once, so
			// the total is triple. The label shows coins × 3.
			int coinWinTripple = (int)Mathf.RoundToInt(GameController.instance.coins) * 2;
			PlayerProfile.instance.EarnCoins(coinWinTripple);
			LoadingMenu.instance.Hide();
			DOTween.To(()=> allocatedCoins, x=> {
				tmCoins.text = ((int)Mathf.RoundToInt(GameController.instance.coins) * 3).ToString();
			}, GameController.instance.coins, 0.5f).OnComplete(()=> {
				tmCoinsTotal.text = PlayerProfile.instance.coins.ToString() + "+";
			});
		}));
	}
	
	public void GoToMenu()
	{
		if(blockTime > 0f) {
			int oldLevel = PlayerProfile.instance.level;
			DOTween.CompleteAll();
			blockTime = -1f;

			if(oldLevel != PlayerProfile.instance.level) {
				return;
			}
		}

		gameObject.SetActive(false);
		Menu.instance.Show();
		AudioSource.PlayClipAtPoint(Menu.instance.sndClose, transform.position);

		googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Restart Menu")
			.SetEventAction("Go to Menu"));
	}
	
	public void NextLevel()
	{
		if(blockTime > 0f) {
			int oldLevel = PlayerProfile.instance.level;
			DOTween.CompleteAll();
			blockTime = -1f;

			if(oldLevel != PlayerProfile.instance.level) {
				return;
			}
		}
		
		// Uses the index computed in Show; Next is only visible when that index is above 0.
		Menu.instance.songRows[nextSongIndex].StartClick();
		AudioSource.PlayClipAtPoint(Menu.instance.sndClose, transform.position);

		googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Restart Menu")
			.SetEventAction("Next Level"));
	}
	
	public void TableRecords()
	{
		// Only fast-forwards the tweens; nothing else follows.
		if(blockTime > 0f) {
			int oldLevel = PlayerProfile.instance.level;
			DOTween.CompleteAll();
			blockTime = -1f;

			if(oldLevel != PlayerProfile.instance.level) {
				return;
			}
		}
	}
}
