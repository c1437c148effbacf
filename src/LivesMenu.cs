/*
 * Lives shop window that shows the lives count and a mm:ss countdown from
 * PlayerProfile.livesTimer. It sells packs of lives through parallel price and amount tables, and
 * a pack with price zero is paid for by a rewarded ad instead of coins.
 */
using UnityEngine;
using TMPro;

public class LivesMenu : MonoBehaviour
{

	public static LivesMenu instance;
	public TextMeshPro tmLives, tmLivesTime;
	private int lastSecs;

	/// <summary>
	/// Parallel to livesEarns by pack index: index 1 costs 220 coins for 5 lives. Index 0 is free
	/// and gives 2 lives only after the ad.
	/// </summary>
	private int[] livesPrices = {0, 220, 430, 850};
	private int[] livesEarns = {2, 5, 10, 20};

	void Awake()
	{
		instance = this;
		lastSecs = -1;
		Hide(true);
		Application.targetFrameRate = 60;
	}

	private void RenewTime()
	{
		// The label is rebuilt only when the whole-second value changes, and lastSecs -1 forces a
		// rebuild. Example: 125.7 floors to 125 and shows "02:05".
		int secs = Mathf.FloorToInt(PlayerProfile.instance.livesTimer);
		if (secs == lastSecs)
			return;
		tmLivesTime.text = LocalizationManager.GetText("Time ") + ((secs / 60).ToString("00") + ":" + (secs % 60).ToString("00"));
		tmLivesTime.font = LocalizationManager.GetCurrentFont();
		lastSecs = secs;
	}

	void Update()
	{
		RenewTime();
	}

	public void Show()
	{
		lastSecs = -1;
		RenewTime();
		tmLives.text = "" + PlayerProfile.instance.lives;
		transform.localPosition = new Vector3(0f, 0f, -0.2f);
		gameObject.SetActive(true);
		LocalizationManager.TranslateAllObjects(transform);
		AudioSource.PlayClipAtPoint(Menu.instance.sndOpenWindow, transform.position);
	}

	public void Hide(bool silent)
	{
		gameObject.SetActive(false);
		if (!silent)
			AudioSource.PlayClipAtPoint(Menu.instance.sndClose, transform.position);
	}

	private void MakeBuy(int index)
	{
		PlayerProfile.instance.coins -= livesPrices[index];
		PlayerProfile.instance.lives += livesEarns[index];
		PlayerProfile.instance.Save();
		tmLives.text = "" + PlayerProfile.instance.lives;
		AudioSource.PlayClipAtPoint(Menu.instance.sndBuyValid, transform.position);
	}

	public void BuyLives(int index)
	{
		// With too few coins the coins shop opens instead. A free pack shows the connecting
		// overlay and grants lives only when the ad coroutine calls back, and that callback also
		// hides the overlay.
		if (PlayerProfile.instance.coins < livesPrices[index])
			CoinsMenu.instance.Show();
		else
		if (livesPrices[index] == 0)
		{
			LoadingMenu.instance.ShowConnection();
			StartCoroutine(AppodealManager.instance.ShowRewardedAdsNow(
				() => {MakeBuy(index); LoadingMenu.instance.Hide();})
			);
			
		}
		else
			MakeBuy(index);


	}

}
