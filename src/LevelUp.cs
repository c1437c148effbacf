/*
 * Level-up popup that starts hidden without sound. Show grants 200 coins and saves the profile,
 * then plays a sound and punch-scale effects, localizes its texts, shows the player's level and
 * restarts every confetti particle system. Hide deactivates it and plays the menu close sound
 * unless silent.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class LevelUp : MonoBehaviour
{

	public static LevelUp instance;
	public AudioClip sndShow;
	public Transform ImageFon, ImageLevel, ButtonNext;
	public TextMeshPro tmLevel;
	public Transform Konfeti;

	void Awake()
	{
		instance = this;
		Hide(true);
		Application.targetFrameRate = 60;
	}

	public void Show()
	{
		AudioSource.PlayClipAtPoint(sndShow, transform.position);
		PlayerProfile.instance.coins += 200;
		PlayerProfile.instance.Save();
	
		transform.localPosition = new Vector3(0f, 0f, -0.5f);
		ImageFon.DOPunchScale(new Vector3(0.8f, 0.8f, 0.8f), 0.2f, 3, 1);
		ButtonNext.DOPunchScale(-new Vector3(0.8f, 0.8f, 0.8f), 0.3f, 4, 1);

		gameObject.SetActive(true);
		LocalizationManager.TranslateAllObjects(transform);
	
		tmLevel.text = PlayerProfile.instance.level.ToString();

		// Each child of Konfeti must carry a ParticleSystem; time is reset to 0 so the confetti
		// replays from the start on every show.
		foreach (Transform t in Konfeti)
		{
			t.GetComponent<ParticleSystem>().time = 0f;
			t.GetComponent<ParticleSystem>().Play();
		}
	}

	public void Hide(bool silent)
	{
		gameObject.SetActive(false);
		if (!silent)
			AudioSource.PlayClipAtPoint(Menu.instance.sndClose, transform.position);
	}

	
}
