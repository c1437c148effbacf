/*
 * Full-screen overlay that works in two modes. With isStart set, Update begins loading the "main"
 * scene asynchronously and then does nothing more. Otherwise Update counts timeOut down each
 * frame, and at zero or below it hides the overlay and runs finishAction. The Show methods bring
 * it forward at z -0.6 and set the message, button, exit panel and timeout.
 */
using System;
using UnityEngine;
using TMPro;

public class LoadingMenu : MonoBehaviour
{
    public static LoadingMenu instance;
    public TextMeshPro tmInfo;
    public GameObject btn;
    public GameObject pnlExit;
	public bool isStart;
    private Action finishAction;
    private float timeOut;
    private AsyncOperation loadOp;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        instance = this;
		if (tmInfo != null)
		{
			tmInfo.font = LocalizationManager.GetCurrentFont();
			tmInfo.text = LocalizationManager.GetText("Loading...");
		}
    }

    private void Update()
    {
        // Once loadOp is set every frame returns here, so the scene load starts only once.
        if (loadOp != null) return;

		if (isStart)
		{
			if (loadOp == null)
				loadOp = Application.LoadLevelAsync("main");
		}
		else
		{
			timeOut -= Time.deltaTime;
			if (timeOut <= 0)
			{
				// Deactivating the object stops Update, so finishAction runs at most once per
				// show.
				gameObject.SetActive(false);
				if (finishAction != null)
					finishAction();
			}
		}

    }

    public void ShowLoading()
    {
        transform.localPosition = new Vector3(0f, 0f, -0.6f);
        gameObject.SetActive(true);
        tmInfo.font = LocalizationManager.GetCurrentFont();
		tmInfo.text = LocalizationManager.GetText("Loading...");
        btn.SetActive(false);
		if (pnlExit != null)
			pnlExit.SetActive(false);
        // With timeOut 0 and no action, the next Update hides the overlay again.
        timeOut = 0f;
        finishAction = null;
    }

	public void ShowConnection()
	{
		// Nine-second fallback with an empty action; callers such as the lives shop hide it sooner
		// when their result arrives.
		Show(LocalizationManager.GetText("Connecting..."), false, 9f, () => { return; });
	}

	public void ShowExit()
	{
		pnlExit.SetActive(true);
        btn.SetActive(false);
        transform.localPosition = new Vector3(0f, 0f, -0.6f);
        gameObject.SetActive(true);
		// Localizes every active TextMeshPro in the scene, not just this overlay.
		LocalizationManager.TranslateAllObjects();
        tmInfo.font = LocalizationManager.GetCurrentFont();
		tmInfo.text = LocalizationManager.GetText("Do you want to quit the game?");
        btn.SetActive(false);
        timeOut = 25f;
	}
	
	public void Show(string inMessage, bool isBtn, float inTimeOut, Action inFinishAction)
    {
        transform.localPosition = new Vector3(0f, 0f, -0.6f);
        gameObject.SetActive(true);
        tmInfo.font = LocalizationManager.GetCurrentFont();
        tmInfo.text = inMessage;
        btn.SetActive(isBtn);
		if (pnlExit != null)
			pnlExit.SetActive(false);
        timeOut = inTimeOut;
        finishAction = inFinishAction;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

	public void ExitGame()
	{
		Application.Quit();
	}

}
