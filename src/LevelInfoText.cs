/*
 * Drives an info label that can show plain text, a short zoom-in animation of new text, or a bonus
 * display of blinking stars or korona objects. A state field decides whether incoming text is
 * written at once. ShowText only writes while in the text state. Otherwise the stored infoText is
 * applied later, when AnimatedTextFinish or ShowBonusFinished returns the state to text and calls
 * SetText. A bonus hides the label and plays DOTween sequences built by Blink, and the last
 * sequence ends by calling ShowBonusFinished.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;
using TMPro;

public class LevelInfoText : MonoBehaviour
{
	public static LevelInfoText instance;

	public GameObject textObj, starsObj, star1, star1blink, star2, star2blink, star3, star3blink;
	public GameObject korona1, korona1blink, korona2, korona2blink, korona3, korona3blink;
	private float bonusTime;
	private bool animatedText;
	private LevelInfoState state;
	private string infoText;
	/// <summary>
	/// Set once an animated text equal to the localized "Infinity" finishes; the next SetText
	/// switches the label back to the normal font and clears this flag.
	/// </summary>
	private bool needReset;

	/// <summary>
	/// Working sequence that Blink appends to; ShowBonus creates it before each Blink call and sets
	/// it back to null at the end.
	/// </summary>
	private Sequence mySequence;

	void Awake()
	{
		Application.targetFrameRate = 60;
		instance = this;
	}

	void Start()
	{
		state = LevelInfoState.text;
		bonusTime = 0f;
		infoText = string.Empty;
	}

	/// <summary>
	/// The text and animation flag are stored even when they can't be shown yet, so the latest call
	/// wins when the running display ends.
	/// </summary>
	public void ShowText(string text, bool animated)
	{
		animatedText = animated;
		infoText = text;
		if (state == LevelInfoState.text)
			SetText();
	}

	private void ShowAnimatedText(string text)
	{
		infoText = text;
		Transform tAnimText = transform.FindChild("TextAnimated");
		TextMeshPro tmPro = tAnimText.GetComponent<TextMeshPro>();
		tmPro.text = infoText;
		tmPro.font = LocalizationManager.GetCurrentFont();
		textObj.GetComponent<TextMeshPro>().font = LocalizationManager.GetCurrentFont();
		// The copy starts invisible at y -311 and scale 8; over 0.1 s the three tweens bring it to
		// y -8, scale 1 and full alpha.
		tmPro.color = new Color(tmPro.color.r, tmPro.color.g, tmPro.color.b, 0);
		state = LevelInfoState.animated_text;
		tAnimText.localPosition = new Vector3(0, -311, 0);
		tAnimText.localScale = Vector3.one * 8f;
		tAnimText.gameObject.SetActive(true);
		textObj.SetActive(false);
		DOTween.To(() => tAnimText.localPosition, x => tAnimText.localPosition = x, new Vector3(0, -8, 0), 0.1f);
		DOTween.To(() => tAnimText.localScale, x => tAnimText.localScale = x, Vector3.one, 0.1f);
		// AnimatedTextFinish clears the animation flag first, so its SetText writes the plain
		// label instead of starting another animation. needReset is set only after that call, so
		// the font reset waits for the following SetText.
		DOTween.To(() => tmPro.color, x => tmPro.color = x, new Color(tmPro.color.r, tmPro.color.g, tmPro.color.b, 1f), 0.1f).SetEase(Ease.OutQuad).OnComplete(() =>
			{
				tAnimText.gameObject.SetActive(false);
				textObj.SetActive(true);
				AnimatedTextFinish();
				if (tmPro.text == LocalizationManager.GetText("Infinity"))
					needReset = true;
			}
		);
	}

	public void AnimatedTextFinish()
	{
		state = LevelInfoState.text;
		animatedText = false;
		SetText();
	}

	private void SetText()
	{
		if (animatedText)
		{
			ShowAnimatedText(infoText);
			return;
		}
		textObj.GetComponent<TextMeshPro>().text = infoText;
		if (needReset)
		{
			ResetFont();
			needReset = false;
		}
	}

	public void ResetFont()
	{
		textObj.GetComponent<TextMeshPro>().font = LocalizationManager.GetNormalFont();
	}

	/// <summary>
	/// Appends to mySequence, which must already exist. Timeline: show the object, wait 0.1 s, then
	/// two flashes of the blink sprite (0.02 s fade in, 0.05 s hold, 0.02 s fade out, 0.1 s wait),
	/// wait 0.5 s, then hide: 0.1 + 2 × 0.19 + 0.5 = 0.98 s.
	/// </summary>
	public void Blink(GameObject inStar, GameObject inBlink)
	{
		tk2dSprite sprite = inBlink.GetComponent<tk2dSprite>();
	
		mySequence.AppendCallback(() => inStar.SetActive(true));
		mySequence.AppendInterval(0.1f);
		for (int i = 0; i < 2; i++)
		{
			mySequence.Append(DOTween.To(() => sprite.color, x => sprite.color = x, new Color(1, 1, 1, 1), 0.02f));
			mySequence.AppendInterval(0.05f);
			mySequence.Append(DOTween.To(() => sprite.color, x => sprite.color = x, new Color(1, 1, 1, 0), 0.02f));
			mySequence.AppendInterval(0.1f);
		}
		mySequence.AppendInterval(0.5f);
		mySequence.AppendCallback(() => inStar.SetActive(false));
	}

	/// <summary>
	/// Ids 1 to 3 show that many stars, and ids 4 to 6 show one to three korona objects. Ids above
	/// 6 return before the label is touched.
	/// </summary>
	public void ShowBonus(int idBonus)
	{
		if (idBonus > 6)
			return;
		textObj.SetActive(false);
		bonusTime = 0;
		state = LevelInfoState.bonus;

		if (idBonus == 1)
		{
			mySequence = DOTween.Sequence();
			star1.transform.localPosition = new Vector3(0, star1.transform.localPosition.y, 0);
			Blink(star1, star1blink);
		}
		else
		if (idBonus == 2)
		{
			// Only x is changed and y is kept. Two stars sit at -90 and 90, three at 0, 180 and
			// -180; korona objects use ±110 and 0, ±220.
			star1.transform.localPosition = new Vector3(-90, star1.transform.localPosition.y, 0);
			star2.transform.localPosition = new Vector3(90, star2.transform.localPosition.y, 0);
			// Each object gets its own sequence, so the objects blink side by side rather than one
			// after another.
			mySequence = DOTween.Sequence();
			Blink(star1, star1blink);
			mySequence = DOTween.Sequence();
			Blink(star2, star2blink);
		}
		else
		if (idBonus == 3)
		{
			star1.transform.localPosition = new Vector3(0, star1.transform.localPosition.y, 0);
			star2.transform.localPosition = new Vector3(180, star2.transform.localPosition.y, 0);
			star3.transform.localPosition = new Vector3(-180, star3.transform.localPosition.y, 0);
			mySequence = DOTween.Sequence();
			Blink(star1, star1blink);
			mySequence = DOTween.Sequence();
			Blink(star2, star2blink);
			mySequence = DOTween.Sequence();
			Blink(star3, star3blink);
		}
		else
		if (idBonus == 4)
		{
			mySequence = DOTween.Sequence();
			korona1.transform.localPosition = new Vector3(0, korona1.transform.localPosition.y, 0);
			Blink(korona1, korona1blink);
		}
		else
		if (idBonus == 5)
		{
			korona1.transform.localPosition = new Vector3(-110, korona1.transform.localPosition.y, 0);
			korona2.transform.localPosition = new Vector3(110, korona2.transform.localPosition.y, 0);
			mySequence = DOTween.Sequence();
			Blink(korona1, korona1blink);
			mySequence = DOTween.Sequence();
			Blink(korona2, korona2blink);
		}
		else
		if (idBonus == 6)
		{
			korona1.transform.localPosition = new Vector3(0, korona1.transform.localPosition.y, 0);
			korona2.transform.localPosition = new Vector3(220, korona2.transform.localPosition.y, 0);
			korona3.transform.localPosition = new Vector3(-220, korona3.transform.localPosition.y, 0);
			mySequence = DOTween.Sequence();
			Blink(korona1, korona1blink);
			mySequence = DOTween.Sequence();
			Blink(korona2, korona2blink);
			mySequence = DOTween.Sequence();
			Blink(korona3, korona3blink);
		}
		// Only the sequence created last gets the finish callback. All sequences have the same
		// 0.98 s length, so it fires as they all end.
		mySequence.AppendCallback(() => ShowBonusFinished());
		// The field is cleared, while DOTween keeps playing the sequences already built.
		mySequence = null;
	}

	public void ShowBonusFinished()
	{
		textObj.SetActive(true);
		state = LevelInfoState.text;
		SetText();
	}
	
}
