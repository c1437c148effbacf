using UnityEngine;

/// <summary>
/// Experience window; it starts hidden.
/// </summary>
public class ExpaMenu : MonoBehaviour
{
	public static ExpaMenu instance;

	void Awake()
	{
		instance = this;
		Hide(true);
	}

	public void Hide(bool silent)
	{
		gameObject.SetActive(false);
		if (!silent)
			AudioSource.PlayClipAtPoint(Menu.instance.sndClose, transform.position);
	}
}
