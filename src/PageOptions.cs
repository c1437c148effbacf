/*
 * Runs an options page with a mute switch and a language picker. Start loads the saved mute flag,
 * and SwitchMute flips and saves it; both then call UpdateTextStates, which relabels the switch,
 * sets the global listener volume and sizes the scroll area. LangClick swaps the main panel for
 * the language panel and marks the current language. Each Select method loads its language,
 * retranslates the scene and returns to the main panel. A Select method does this only if the
 * scroll content has not moved far since PlayButtonDown stored its position.
 */
using UnityEngine;
using TMPro;

public class PageOptions : MonoBehaviour
{
	public TextMeshPro tmMute;
	public GameObject panelMain;
	public GameObject panelLang;
	
	public tk2dUIScrollableArea scrollArea;
	private Vector3 playPos;

	/// <summary>
	/// Static, so other code can read the flag without a reference to this page. Start overwrites
	/// it from PlayerPrefs, where a missing key reads as 0 and so means not muted.
	/// </summary>
	public static bool isMute = false;

	public void Start()
	{
		isMute = PlayerPrefs.GetInt("isMute") != 0;
		UpdateTextStates();
	}

	public void SwitchMute()
	{
		isMute = !isMute;
		PlayerPrefs.SetInt("isMute", isMute ? 1 : 0);
        PlayerPrefs.Save();
		UpdateTextStates();
	}

	public void UpdateTextStates()
	{
		// When muted the label reads the localized "Off", otherwise "On". AudioListener.volume
		// applies to all audio, so 0 silences everything.
		tmMute.text = isMute ? LocalizationManager.GetText("Off") : LocalizationManager.GetText("On");
		AudioListener.volume = isMute ? 0 : 1;
		// Length is always taken from panelMain, even after a language change, because that is the
		// panel shown afterwards; for example, 6 children give 6 × 190 = 1140.
		scrollArea.ContentLength = panelMain.transform.childCount * 190;
	}

	public void PlayButtonDown()
	{
		// Stores the content position at press time; every Select method measures the drag against
		// this value.
		playPos = scrollArea.transform.FindChild("Content").localPosition;
	}

	public void LangClick()
    {
		panelMain.SetActive(false);
		panelLang.SetActive(true);

		// Every marker is hidden first so that only the current language is shown selected. Each
		// child needs a child named "Selected", or FindChild returns null and .gameObject throws.
		foreach(Transform chList in panelLang.transform)  
        {
			chList.FindChild("Selected").gameObject.SetActive(false);
		}

		// Children must be named exactly as the string passed to LoadLang, such as "Russian". If
		// no child matches, no marker is shown.
		Transform chCurLang = panelLang.transform.FindChild(LocalizationManager.currentLanguage);
		if(chCurLang != null)
        {
			GameObject goCurLang = chCurLang.FindChild("Selected").gameObject;
			goCurLang.GetComponent<TextMeshPro>().text = LocalizationManager.GetText("Selected");
			goCurLang.SetActive(true);
		}

		// The language panel's child count sets the length here, so its rows can be scrolled
		// instead of the main panel's.
		scrollArea.ContentLength = panelLang.transform.childCount * 190;
	}

    public void SelectRussianLang()
    {
		// Treats the press as a scroll, not a tap, when the content moved more than 100 units. For
		// example, a move of (0, 150, 0) has magnitude 150, so the method returns. If
		// PlayButtonDown never ran, playPos is the zero vector.
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("Russian");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		// Translation runs before UpdateTextStates so that the mute label is fetched in the new
		// language and the scroll length is reset for panelMain.
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}

	public void SelectEnglishLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("English");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}

	public void SelectFrenchLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("French");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}

	public void SelectGermanLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("German");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}

	public void SelectChinaLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		// This string, like every other passed to LoadLang, is also the child name that LangClick
		// looks up under panelLang.
		LocalizationManager.LoadLang("Chinese Simplified");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}
	
	public void SelectJapanLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("Japanese");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}

	public void SelectKoreanLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("Korean");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}

	public void SelectItalianLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("Italian");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}

	public void SelectPortugalLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("Portuguese (Portugal)");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}

    public void SelectSpanishLang()
    {
		if((scrollArea.transform.FindChild("Content").localPosition - playPos).magnitude > 100) {
			return;
		}
		LocalizationManager.LoadLang("Spanish");
		panelMain.SetActive(true);
		panelLang.SetActive(false);
		LocalizationManager.TranslateAllObjects();
		UpdateTextStates();
	}
	

	public void tableRecords() {
		if(AppodealManager.instance.gamecenterLogin)
		{
			// rowNum "A" selects the bronze board and "B" the silver one; any other value falls
			// through to the gold board. The UI opens only when the login flag is set.
			string tableId = GameController.instance.rowNum == "A" ? "PianoTiles2Bronze" : (GameController.instance.rowNum == "B" ? "PianoTiles2Silver" : "PianoTiles2Gold");
			UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowLeaderboardUI(tableId, UnityEngine.SocialPlatforms.TimeScope.Today);
		}
	}
	
	public void Review() {
		// Review and Rate open the same store page.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.dravolio.PianoTiles2free");
	}
	
	public void Rate() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.dravolio.PianoTiles2free");
	}
	
	public void TryOtherGames() {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Dravolio");
	}
}
