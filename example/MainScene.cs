// The host's part: builds the boot scene and the Main scene that the scripts expect, with every
// field wired before its object is activated, as Unity loads a scene.
using TMPro;
using UnityEngine;

/// <summary>
/// Program calls Register before Host.LoadScene("Boot"), so both builders must be registered before
/// any scene is loaded by name.
/// </summary>
public static class MainScene
{
	/// <summary>
	/// Each entry becomes one child of PanelLang, in this order, and each child holds an inactive
	/// "Selected" text.
	/// </summary>
	public static readonly string[] Languages = { "Russian", "English", "French", "German", "Chinese Simplified", "Japanese", "Korean", "Italian", "Portuguese (Portugal)", "Spanish" };

	public static void Register()
	{
		Host.RegisterScene("Boot", BuildBoot);
		Host.RegisterScene("Main", Build);
	}

	static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false the new object keeps an identity local transform, so it
		// sits at its parent's origin until a script moves it.
		go.transform.SetParent(parent, false);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		// Every component gets its own new child object, so components added this way never share
		// an object.
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// A text that shows a phrase is named by its key; one that shows a value by its field, "tm...".
	/// </summary>
	static TextMeshPro Text(string name, Transform parent)
	{
		TextMeshPro text = Add<TextMeshPro>(name, parent);
		// For example, Button("Play") shows "Play: Play" in Commands.Show, while Text("tmScore")
		// shows "tmScore: " until its script writes a value.
		text.text = name.StartsWith("tm") ? "" : name;
		return text;
	}

	static GameObject Button(string name, Transform parent)
	{
		// A button is only an object with a text child of the same name. No click component is
		// added, so Commands.Press drives the owning script with SendMessage instead.
		GameObject button = Obj(name, parent);
		Text(name, button.transform);
		return button;
	}

	static void BuildBoot()
	{
		GameObject root = new GameObject("Loading");
		// The flag is set while the root is inactive, so LoadingMenu's Awake, which waits for
		// SetActive(true), already sees isStart true.
		root.SetActive(false);
		root.AddComponent<LoadingMenu>().isStart = true;
		root.SetActive(true);
	}

	public static void Build()
	{
		GameObject root = new GameObject("Main");
		root.SetActive(false);
		Transform r = root.transform;
		Transform assets = Obj("Assets", r).transform;
		// Prefabs and row templates live under this inactive object, so their own Awake and Update
		// never run. TileManager.GetTile instantiates copies and reparents them under
		// GameController.
		assets.gameObject.SetActive(false);

		Add<Camera>("Main Camera", r);
		Add<PlayerProfile>("PlayerProfile", r);
		Add<AppodealManager>("AppodealManager", r);
		// One analytics component is kept and handed to both Menu and RestartMenu.
		GoogleAnalyticsV4 analytics = Add<GoogleAnalyticsV4>("GoogleAnalytics", r);
		Add<TileManager>("TileManager", r);
		Add<TonePool>("TonePool", r);

		GameController game = Add<GameController>("GameController", r);
		// CameraControl's Awake scales this object by scaleY, so the tiles under it lay out in
		// 1080-unit lane space. For example, aspect 0.5625 gives 1920 × 0.5625 / 1080 = 1, and
		// Commands.Show's top is 1920 / 1 = 1920.
		game.gameObject.AddComponent<CameraControl>();
		game.tileWhitePrefab = TilePrefab(assets, TilePoolId.tileWhite);
		game.tileWhiteStartPrefab = TilePrefab(assets, TilePoolId.tileWhiteStart);
		game.tileBlackPrefab = TilePrefab(assets, TilePoolId.tileBlack);
		game.tileGoldPrefab = TilePrefab(assets, TilePoolId.tileGold);
		game.tileGreenPrefab = TilePrefab(assets, TilePoolId.tileGreen);
		game.tileWhiteLongPrefab = TilePrefab(assets, TilePoolId.tileWhiteLong);
		game.tileBlackLongPrefab = TilePrefab(assets, TilePoolId.tileBlackLong);
		game.tileButtonBluePrefab = TilePrefab(assets, TilePoolId.tileBlue);
		game.tileButtonBlueLongPrefab = TilePrefab(assets, TilePoolId.tileBlueLong);
		game.tileStartInfo = TilePrefab(assets, TilePoolId.tileStartInfo);
		game.tileRed = TilePrefab(assets, TilePoolId.tileRed);
		game.tileRedStart = TilePrefab(assets, TilePoolId.tileRedStart);
		game.tileRedLong = TilePrefab(assets, TilePoolId.tileRedLong);
		game.tileBlackFat = TilePrefab(assets, TilePoolId.tileBlackFat);
		game.tileBlueFat = TilePrefab(assets, TilePoolId.tileBlueFat);
		game.tileRedFat = TilePrefab(assets, TilePoolId.tileRedFat);
		Transform info = game.tileStartInfo.transform;
		// 1080 is all four 270-wide lanes, which matches Commands.Covers treating this tile as
		// covering every lane.
		info.gameObject.AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(1080f, 489f, 0f));
		Text("Music:", info);
		Text("Best Score:", info);
		// These are 88 null slots. TonePool wraps a tone by this length, so -3 plays slot 85 and
		// 90 plays slot 2.
		game.sounds = new AudioClip[88];
		game.coinPick = new AudioClip("coinPick");
		game.sndFinishLevel = new AudioClip("sndFinishLevel");

		LevelInfoText infoText = Add<LevelInfoText>("LevelInfoText", r);
		Transform it = infoText.transform;
		infoText.textObj = Text("tmInfoText", it).gameObject;
		Text("TextAnimated", it).gameObject.SetActive(false);
		infoText.starsObj = Obj("Stars", it);
		// The array holds pairs of an icon followed by its Blink sprite. i 0–2 give Star1–Star3
		// and i 3–5 give Korona1–Korona3 (i − 2). For example, i = 4 puts Korona2 in icons[8] and
		// its blink in icons[9].
		GameObject[] icons = new GameObject[12];
		for (int i = 0; i < 6; i++)
		{
			icons[2 * i] = Obj(i < 3 ? "Star" + (i + 1) : "Korona" + (i - 2), infoText.starsObj.transform);
			icons[2 * i + 1] = Add<tk2dSprite>("Blink", icons[2 * i].transform).gameObject;
			// Only the icon is deactivated; its blink stays activeSelf but is hidden under the
			// inactive icon.
			icons[2 * i].SetActive(false);
		}
		infoText.star1 = icons[0]; infoText.star1blink = icons[1];
		infoText.star2 = icons[2]; infoText.star2blink = icons[3];
		infoText.star3 = icons[4]; infoText.star3blink = icons[5];
		infoText.korona1 = icons[6]; infoText.korona1blink = icons[7];
		infoText.korona2 = icons[8]; infoText.korona2blink = icons[9];
		infoText.korona3 = icons[10]; infoText.korona3blink = icons[11];

		BuildMenu(r, assets, analytics);

		// This is an empty object named Canvas; no Canvas component is added.
		GameObject canvas = Obj("Canvas", r);
		RestartMenu restart = Add<RestartMenu>("RestartMenu", canvas.transform);
		Transform rm = restart.transform;
		restart.googleAnalytics = analytics;
		restart.sndEarnStar = new AudioClip("sndEarnStar");
		restart.sndScore = new AudioClip("sndScore");
		restart.sndGood = new AudioClip("sndGood");
		restart.sndBad = new AudioClip("sndBad");
		restart.btnNext = Button("Next", rm);
		restart.btnTable = Button("Leaderboard", rm);
		restart.btnTrippleCoins = Button("Triple Coins", rm);
		// Restart and Menu are built only as named texts; no RestartMenu field refers to them.
		Button("Restart", rm);
		Button("Menu", rm);
		restart.Stars = Obj("Stars", rm);
		restart.Korons = Obj("Korons", rm);
		restart.StarBlinks = new GameObject[3];
		restart.KoronaBlinks = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Blinks are children of Stars and Korons, so hiding either parent hides its three
			// blinks.
			restart.StarBlinks[i] = Obj("StarBlink" + (i + 1), restart.Stars.transform);
			restart.KoronaBlinks[i] = Obj("KoronaBlink" + (i + 1), restart.Korons.transform);
		}
		restart.tmScore = Text("tmScore", rm);
		restart.tmScoreComment = Text("tmScoreComment", rm);
		restart.tmBest = Text("tmBest", rm);
		restart.tmCoins = Text("tmCoins", rm);
		restart.tmExp = Text("tmExp", rm);
		restart.tmExpProgress = Text("tmExpProgress", rm);
		restart.tmExpLevel = Text("tmExpLevel", rm);
		restart.tmLives = Text("tmLives", rm);
		restart.tmCoinsTotal = Text("tmCoinsTotal", rm);
		restart.tmDiamods = Text("tmDiamods", rm);
		restart.tmSongName = Text("tmSongName", rm);
		restart.tmAuthor = Text("tmAuthor", rm);

		// This second LoadingMenu keeps isStart at its default of false, unlike the one built for
		// Boot.
		LoadingMenu loading = Add<LoadingMenu>("LoadingMenu", r);
		loading.tmInfo = Text("tmInfo", loading.transform);
		loading.btn = Button("OK", loading.transform);
		loading.pnlExit = Obj("PanelExit", loading.transform);
		// Quit sits inside PanelExit, so it shows only while that panel is active.
		Button("Quit", loading.pnlExit.transform);

		LivesMenu lives = Add<LivesMenu>("LivesMenu", r);
		Text("Lives", lives.transform);
		lives.tmLives = Text("tmLives", lives.transform);
		lives.tmLivesTime = Text("tmLivesTime", lives.transform);

		LevelUp levelUp = Add<LevelUp>("LevelUp", r);
		Transform lu = levelUp.transform;
		levelUp.sndShow = new AudioClip("sndShow");
		levelUp.ImageFon = Obj("ImageFon", lu).transform;
		levelUp.ImageLevel = Obj("ImageLevel", lu).transform;
		levelUp.ButtonNext = Button("Next", lu).transform;
		Text("Level Up!", lu);
		levelUp.tmLevel = Text("tmLevel", lu);
		levelUp.Konfeti = Obj("Konfeti", lu).transform;
		// Konfeti0 to Konfeti2 are bare ParticleSystem children of the Konfeti transform.
		for (int i = 0; i < 3; i++)
			Add<ParticleSystem>("Konfeti" + i, levelUp.Konfeti);

		// Each window gets only its title text. The Awake of ExpaMenu, CoinsMenu and DiamondsMenu
		// calls Hide(true), so each starts inactive without playing Menu's close sound.
		Text("Experience", Add<ExpaMenu>("ExpaMenu", r).transform);
		Text("Coins", Add<CoinsMenu>("CoinsMenu", r).transform);
		Text("Diamonds", Add<DiamondsMenu>("DiamondsMenu", r).transform);

		// Awake and OnEnable now run through the tree, while the objects set inactive above
		// (Assets, the star and crown icons, TextAnimated) stay inactive.
		root.SetActive(true);
	}

	static TilePoolEntity TilePrefab(Transform assets, TilePoolId id)
	{
		// The object is named after the enum member.
		GameObject go = Obj(id.ToString(), assets);
		TilePoolEntity entity = go.AddComponent<TilePoolEntity>();
		entity.id = id;
		bool fat = id == TilePoolId.tileBlackFat || id == TilePoolId.tileBlueFat || id == TilePoolId.tileRedFat;
		// Fat ids get TileFat, which Commands.Covers counts as two lanes.
		Tile tile = fat ? go.AddComponent<TileFat>() : go.AddComponent<Tile>();
		// Tile.Init clears isBlack, isBonus and isPointerDown but not isLong or isStart, so these
		// prefab values carry into every pooled copy.
		tile.isLong = id == TilePoolId.tileWhiteLong || id == TilePoolId.tileBlackLong || id == TilePoolId.tileBlueLong || id == TilePoolId.tileRedLong;
		tile.isStart = id == TilePoolId.tileWhiteStart || id == TilePoolId.tileRedStart;
		go.AddComponent<tk2dSprite>();
		// The layout's max is 540 wide for two lanes or 270 for one, and 480 tall.
		go.AddComponent<tk2dUILayout>().max = new Vector3(fat ? 540f : 270f, 480f, 0f);
		// Tile.Init calls Start on each scale2Dtk again every time a copy is reused.
		go.AddComponent<scale2Dtk>();
		return entity;
	}

	static void BuildMenu(Transform r, Transform assets, GoogleAnalyticsV4 analytics)
	{
		Menu menu = Add<Menu>("Menu", r);
		Transform m = menu.transform;
		menu.googleAnalytics = analytics;
		menu.sndClose = new AudioClip("sndClose");
		menu.sndClick = new AudioClip("sndClick");
		menu.sndOpenWindow = new AudioClip("sndOpenWindow");
		menu.sndBuyValid = new AudioClip("sndBuyValid");
		menu.sndBuyInValid = new AudioClip("sndBuyInValid");
		menu.tmExpProgress = Text("tmExpProgress", m);
		menu.tmExpLevel = Text("tmExpLevel", m);
		menu.tmLives = Text("tmLives", m);
		menu.tmLivesTime = Text("tmLivesTime", m);
		menu.tmCoinsTotal = Text("tmCoinsTotal", m);
		menu.tmDiamods = Text("tmDiamods", m);

		string[] pageNames = { "Home", "Songs", "Awards", "Options" };
		menu.pages = new GameObject[4];
		menu.pageButtons = new Transform[4];
		// Indexes line up with pageNames: pages[0] is Home, [1] Songs, [2] Awards and [3] Options,
		// as the code below relies on.
		for (int i = 0; i < 4; i++)
		{
			menu.pages[i] = Obj("Page" + pageNames[i], m);
			menu.pageButtons[i] = Button(pageNames[i], m).transform;
		}

		Transform home = menu.pages[0].transform;
		Transform recordParent = Obj("RecordParent", home).transform;
		menu.plastinka = Obj("Record", recordParent).transform;
		menu.sndPlastinka = menu.plastinka.gameObject.AddComponent<AudioSource>();
		menu.sndPlastinka.clip = new AudioClip("sndPlastinka");
		menu.tmPlastinkaSongName = Text("tmPlastinkaSongName", menu.plastinka);
		menu.ButtonStart = Button("Play", home).transform;
		// The Home page's Play button is one Transform stored in both fields.
		menu.plastinkaStartButton = menu.ButtonStart;
		menu.WoodPanel = Obj("WoodPanel", home).transform;
		menu.tmWoodSongName = Text("tmWoodSongName", menu.WoodPanel);
		menu.PanelHomeSlide = Obj("PanelHomeSlide", home);
		Text("Premium", menu.PanelHomeSlide.transform);
		menu.PanelSlide = Obj("PanelSlide", menu.pages[1].transform);

		// The row templates sit under inactive Assets, so they serve only as sources for copies.
		menu.RowSong = Add<SongRow>("SongRow", assets);
		Transform row = menu.RowSong.transform;
		menu.RowSong.tmName = Text("tmName", row);
		menu.RowSong.tmAuthor = Text("tmAuthor", row);
		menu.RowSong.LevelStrict = Text("tmLevelStrict", row);
		menu.RowSong.ButtonStart = Button("Play", row);
		// tmBest is a child of the Play button, so it disappears with it when
		// SongRow.UpdateLockedState deactivates the button for a locked song.
		menu.RowSong.tmBest = Text("tmBest", menu.RowSong.ButtonStart.transform);
		menu.RowSongPay = Add<RowPaySong>("RowPaySong", assets);
		row = menu.RowSongPay.transform;
		menu.RowSongPay.tmName = Text("tmName", row);
		menu.RowSongPay.tmAuthor = Text("tmAuthor", row);
		menu.RowSongPay.tmPrice = Text("tmPrice", row);

		// Challenge i gets Difficulty i and levelStrictInt levels[i], so Challenge2, labelled Gold
		// Challenge, gets 10.
		int[] levels = { 2, 5, 10 };
		for (int i = 0; i < 3; i++)
		{
			RowChallangeSong challenge = Add<RowChallangeSong>("Challenge" + i, menu.pages[2].transform);
			Transform c = challenge.transform;
			challenge.Difficulty = i;
			challenge.levelStrictInt = levels[i];
			challenge.LevelStrict = Text("tmLevelStrict", c);
			challenge.ButtonStart = Button("Play", c);
			challenge.tmBest = Text("tmBest", c);
			challenge.tmWorldBest = Text("tmWorldBest", c);
			challenge.tmPeople = Text("tmPeople", c);
			challenge.GrayAward = Obj("GrayAward", c);
			challenge.LabelMain = Text(new[] { "Bronze Challenge", "Silver Challenge", "Gold Challenge" }[i], c).gameObject;
		}

		// PageOptions goes on the page object itself, not on a new child as Add does.
		PageOptions options = menu.pages[3].AddComponent<PageOptions>();
		options.scrollArea = Add<tk2dUIScrollableArea>("ScrollArea", menu.pages[3].transform);
		Transform content = Obj("Content", options.scrollArea.transform).transform;
		options.panelMain = Obj("PanelMain", content);
		foreach (string key in new[] { "Sound", "Language", "Review", "Rate", "Other Games", "Leaderboard" })
			Button(key, options.panelMain.transform);
		// FindChild searches only direct children; "Sound" is one, so tmMute becomes a second text
		// beside that button's own "Sound" text.
		options.tmMute = Text("tmMute", options.panelMain.transform.FindChild("Sound"));
		options.panelLang = Obj("PanelLang", content);
		foreach (string language in Languages)
			Text("Selected", Obj(language, options.panelLang.transform).transform).gameObject.SetActive(false);
	}
}
