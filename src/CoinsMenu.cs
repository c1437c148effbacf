using UnityEngine;

/// <summary>
/// Coins shop window; it starts hidden and opens in front of the lives shop.
/// </summary>
public class CoinsMenu : MonoBehaviour
{
	public static CoinsMenu instance;

	void Awake()
	{
		instance = this;
		Hide(true);
	}

	public void Show()
	{
		transform.localPosition = new Vector3(0f, 0f, -0.3f);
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
}
