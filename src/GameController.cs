/*
 * Runs one level of a falling-tile rhythm game. LoadLevel stores the level settings in PlayerPrefs
 * and starts Init, which resets every counter, returns enabled tiles to the TileManager pool,
 * parses and sorts the level's JSON notes, places the start-info tile and builds five rows ahead.
 * Each frame Update advances slidePosition and adds another row through UpdateNotes or
 * UpdateBonusNotes whenever less than 1920/scaleY of built height lies ahead. Every tile gets a
 * closure into TileClicked, which checks row order, plays the row's notes through TonePool and
 * advances the play counters. The state field moves from init to play, to play_bonus once all
 * notes are built and played, to play_endless after eleven seconds, and to finish after a miss has
 * blinked for a second.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using System;
using TMPro;

public class GameController : MonoBehaviour
{
	public GameControllerFlags mode;

	/// <summary>
	/// Top edge of all built rows, in the same units as slidePosition; UpdateNotes places each row
	/// at lastTileHeight - slidePosition and then adds the row's height.
	/// </summary>
	public float lastTileHeight;
	public float slidePosition;
	/// <summary>
	/// Height left over after a two-black row; when above 50 the next row takes it as its height
	/// and gets no black tile.
	/// </summary>
	private float lostHeight;
	public TilePoolEntity  tileWhitePrefab;
	public TilePoolEntity  tileWhiteStartPrefab;
	public TilePoolEntity  tileBlackPrefab;
	public TilePoolEntity  tileGoldPrefab;
	public TilePoolEntity  tileGreenPrefab;

	public TilePoolEntity  tileWhiteLongPrefab;
	public TilePoolEntity  tileBlackLongPrefab;
	public TilePoolEntity  tileButtonBluePrefab;
	public TilePoolEntity  tileButtonBlueLongPrefab;
	public TilePoolEntity  tileStartInfo;
	public TilePoolEntity  tileRed;
	public TilePoolEntity  tileRedStart;
	public TilePoolEntity  tileRedLong;
	public TilePoolEntity  tileBlackFat;
	public TilePoolEntity  tileBlueFat;
	public TilePoolEntity  tileRedFat;
	public GameObject starSpray;

	/// <summary>
	/// Count of every tile created; the first rows use it, since idTile 0 forces height 480 and
	/// idTile below 4 picks the green prefab.
	/// </summary>
	private int idTile;
	private int idNote = 0;
	/// <summary>
	/// Next note to sound; it is taken modulo notes.Length when played, so endless replay starts
	/// again from the first note.
	/// </summary>
	private int idPlayNote;
	/// <summary>
	/// Total notes sounded, never reset by the bonus switch; it drives the speed-up threshold in
	/// TileClicked.
	/// </summary>
	private int idTotalNote;
	/// <summary>
	/// Row the player must tap next; it starts at -1 to match the first black row, which is built
	/// while idRow is still -1.
	/// </summary>
	private int idPlayRow;
	/// <summary>
	/// 0 or 1: which black tile of a two-black row is expected next.
	/// </summary>
	private int idPlayRowCol;
	private int idRow;

	public static GameController instance;

	public GameControllerState state = GameControllerState.init;

	public Vector3 zeroPos;

	private Note[] notes;
	public AudioClip[] sounds;
	public AudioClip coinPick, sndFinishLevel;
	/// <summary>
	/// Shared timer: seconds spent in the bonus and endless phases, and the blink time after a
	/// miss.
	/// </summary>
	private float dethTime=0;
	private Tile returnTile;
	/// <summary>
	/// Columns of the black tiles in the last row that had any; the next row keeps its blacks out
	/// of them and puts start tiles under them.
	/// </summary>
	private List<int> blacks = new List<int>();
	private List<int> newBlacks = new List<int>();
	private List<int> validWhites = new List<int>();
	private List<int> newBonus = new List<int>();
	
	/// <summary>
	/// Subtracted from each JSON tone so the tone can index sounds.
	/// </summary>
	private int toneOffset=24;
	private int lastScore=-1;
	public float slideSpeed;
	public float startSlideSpeed;
	public int score;
	public int bonusScore=0;
	public string levelName;
	public string songName;
	public string authorName;
	public string rowNum;
	public float tempo;
	public float stickHeight;
	public int coins;
	public GameObject canvasObj;

	private int firstTrack;



	private bool wasFat;
	private bool skipWhiteStart;
	private float lastClickTime;

	/// <summary>
	/// Converts note time units to height; Init sets it to 3.75/tempo, so at tempo 1.5 it is 2.5
	/// and a gap of 192 units gives a 480-high row.
	/// </summary>
	private float timeSongScale=3.75f;
	// Запускаем первый раз.Инициализациуруем
	void Awake()
	{
		// если есть дочерний объект.Удаляем
		for(int i=transform.childCount-1;i>=0;i--){
			Transform chObj = transform.GetChild(i);
			Destroy(chObj.gameObject);
		}

		// Single instance reached through GameController.instance.
		instance=this;
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// Saves every argument under a "last" key and the mode flags as ints, then builds the level
	/// from scratch.
	/// </summary>
	public void LoadLevel(string inRowNum,string inLevelName, string inSongName, string inAuthorName, int inSpeed, float inTempo, float inStickHeight, int livesPrice, GameControllerFlags inMode)
	{
		mode = inMode;
		rowNum = inRowNum;
		levelName = inLevelName;
		songName=inSongName;
		authorName = inAuthorName;
		startSlideSpeed = inSpeed;
		tempo = inTempo;
		stickHeight = inStickHeight;

		PlayerPrefs.SetString("lastRowNum", rowNum);
		PlayerPrefs.SetString("lastLevelName", levelName);
		PlayerPrefs.SetString("lastSongName", songName);
		PlayerPrefs.SetString("lastAuthorName", authorName);
		PlayerPrefs.SetInt("lastSpeed", inSpeed);
		PlayerPrefs.SetFloat("lastTempo", inTempo);
		PlayerPrefs.SetFloat("lastStickHeight", inStickHeight);
		PlayerPrefs.SetInt("lastLivesPrice", livesPrice);
		PlayerPrefs.SetInt("lastMode", (int)mode.mode);
		PlayerPrefs.SetInt("lastIsToneCheck", mode.isToneCheck ? 1 : 0);
		PlayerPrefs.SetInt("lastIsTrackCheck", mode.isTrackCheck ? 1 : 0);
		PlayerPrefs.Save();
		RestartCurrentLevel();
	}

	public void RestartCurrentLevel()
	{
		Init();
	}

	void Start()
	{
		// The controller stays inactive until Init turns it on.
		gameObject.SetActive(false);
	}
	
	void LoadSound(int tone)
	{
		// Wraps an out-of-range tone by one array length, then loads "mp3/" plus the index from
		// Resources only if that slot is still empty.
		if(tone<0)
			tone+=sounds.Length;
		if(tone>sounds.Length-1)
			tone-=sounds.Length;
		if(sounds[tone]==null){
			sounds[tone] = Resources.Load("mp3/"+tone) as AudioClip;
		}
	}
	
	public void Init()
	{
		gameObject.SetActive(true);

		// Takes eight blue button tiles from the pool, after which every enabled Tile in the scene
		// is handed back to it.
		for(int i=0;i<8;i++)
		{
			TileManager.instance.GetTile(tileButtonBluePrefab);
		}

		Tile[] tiles = FindObjectsOfType<Tile>();
		foreach(Tile tile in tiles)
		{
			if(tile.enabled)
				TileManager.instance.PutTile(tile);
		}

		Shader.WarmupAllShaders();
		GC.Collect();

		timeSongScale = 3.75f / tempo;

		idTile = 0;
		idNote=0;
		idPlayNote=0;
		idTotalNote=0;
		// idRow starts at -1, so the first black row claims no notes; tapping it only starts play.
		idRow=-1;
		idPlayRow=-1;
		idPlayRowCol=0;
		SetSlidePosition(0);
		lastTileHeight=0;
		lostHeight=0;
		slideSpeed=startSlideSpeed;
		coins=0;
		wasFat=false;
		score=0;
		bonusScore=0;
		LevelInfoText.instance.ShowText(""+score,false);
		blacks.Clear();

		state=GameControllerState.init;

		zeroPos = transform.position;

		// Preloads the two tones played together on a miss.
		LoadSound(40);
		LoadSound(51);

		// The level is a Resources text asset named levelName whose "notes" array holds objects
		// with integer time, tone and track.
		TextAsset textAsset = Resources.Load(levelName) as TextAsset;
		JsonData jsonData= JsonMapper.ToObject(textAsset.text);
		JsonData jsonnotes = jsonData["notes"];
		int len = jsonnotes.Count;

		// Ends as the lowest track number in the level, which ValidateNote treats as the main
		// track.
		firstTrack = 1000;

		notes = new Note[len];
		for(int i=0;i<len;i++){
			JsonData jsonNote = jsonnotes[i];
			Note n = new Note();
			n.time = (int)jsonNote["time"];
			n.tone = (int)jsonNote["tone"]-toneOffset;
			n.track = (int)jsonNote["track"];

			if(n.track < firstTrack)
				firstTrack = n.track;

			notes[i] = n;

			LoadSound(notes[i].tone);
		}
		// Rows are built by walking notes in index order, so they are sorted first.
		System.Array.Sort(notes, new sortNote());
		{
			GameObject tile =TileManager.instance.GetTile(tileStartInfo);
			Transform trTile = tile.transform;
			trTile.localPosition = new Vector3 (0, 0, 0);
			tile.SetActive (true);
			
			LocalizationManager.TranslateAllObjects ();

			{
				TextMeshPro text = tile.transform.FindChild ("Music:").GetComponent<TextMeshPro>();
				// Appends the song name in highlighted rich text after the "Music:" label.
				text.text += " <#ffd463>" + Menu.instance.GetSongName (rowNum, LocalizationManager.GetText (songName)) + "</color>";
			}
			if (mode.mode == GameControllerMode.arcade) {
				TextMeshPro text = tile.transform.FindChild ("Best Score:").GetComponent<TextMeshPro>();
				text.text += " <#ffd463>" + PlayerPrefs.GetInt (levelName + "_best") + "</color>";
			}
			else if (mode.mode == GameControllerMode.challange) {
				TextMeshPro text = tile.transform.FindChild ("Best Score:").GetComponent<TextMeshPro>();
				// The challenge best is stored as a speed; dividing by one 480-high row gives
				// tiles per second, e.g. 1200 shows 2.500.
				text.text += " <#ffd463>" + (PlayerPrefs.GetInt (levelName + "_best") / 480.0f).ToString ("F3") + LocalizationManager.GetText (" tiles/sec") + "</color>";
			}
			// The start tile's height less 9 becomes the offset at which the first row is placed.
			lastTileHeight += tile.GetComponent<Renderer>().bounds.size.y -9f;
			tile.GetComponent<Tile>().tileHeight = tile.GetComponent<Renderer>().bounds.size.y;


			// Five rows are built ahead before the first tap.
			UpdateNotes(false);
			UpdateNotes(false);
			UpdateNotes(false);
			UpdateNotes(false);
			UpdateNotes(false);
		}

		GC.Collect();
	}

	void SetSlidePosition(float newSlide)
	{
		slidePosition = newSlide;
	}

	void Update(){
		if (state == GameControllerState.init && Input.GetKeyDown(KeyCode.Escape))
		{
			RestartMenu.instance.canvas.gameObject.SetActive(true);
			RestartMenu.instance.gameObject.SetActive(false);
			Menu.instance.Show();
			gameObject.SetActive(false);
		}
		if(state==GameControllerState.play){
			SetSlidePosition(slidePosition+Time.deltaTime*slideSpeed);

			if (mode.mode == GameControllerMode.arcade) {
				if (score != lastScore) {
					LevelInfoText.instance.ShowText ("" + score, false);
				}
			} else if (mode.mode == GameControllerMode.challange) {
				LevelInfoText.instance.ShowText ((slideSpeed / 480).ToString ("F3"), false);
				// At 60 fps deltaTime*100 is about 1.67, which rounds to 2, so challenge speed
				// grows by about 120 units per second.
				slideSpeed += Mathf.RoundToInt (Time.deltaTime * 100.0f);
			}

			lastScore = score;
			// A new row is built once less than one screen height, 1920 scaled by scaleY, remains
			// above the slide position.
			if(lastTileHeight-slidePosition<1920/CameraControl.instance.scaleY){
				UpdateNotes(false);
			}
		}
		else if(state==GameControllerState.play_bonus){
			SetSlidePosition(slidePosition+Time.deltaTime*slideSpeed);
			if(lastTileHeight-slidePosition<1920/CameraControl.instance.scaleY){
				UpdateBonusNotes();
			}
			dethTime+=Time.deltaTime;
			// After 11 seconds of bonus rows the game switches to endless replay of the level's
			// notes.
			if(dethTime>11f){
				state=GameControllerState.play_endless;
				dethTime=0;
				LevelInfoText.instance.ShowText(LocalizationManager.GetText("Infinity"),true);
			}
		}
		else if(state==GameControllerState.play_endless){
			SetSlidePosition(slidePosition+Time.deltaTime*slideSpeed);
			if(lastTileHeight-slidePosition<1920/CameraControl.instance.scaleY){
				UpdateNotes(true);
			}
			dethTime+=Time.deltaTime;
			// Score display resumes only after 2 seconds, leaving the "Infinity" text shown until
			// then.
			if(dethTime>2f){
				if (mode.mode == GameControllerMode.arcade) {
					if (score != lastScore) {
						LevelInfoText.instance.ShowText ("" + score, false);
					}
				} else if (mode.mode == GameControllerMode.challange) {
					LevelInfoText.instance.ShowText ((slideSpeed / 480).ToString ("F3"), false);
				}
			}
		}
		else if(state==GameControllerState.return_to_tile){
			Vector3 pos = returnTile.transform.localPosition;
			// While the missed tile is below y 0 the view scrolls back at 1500 units per second,
			// stopping at the tile's generatedHeight; after that it blinks for one second and the
			// restart menu opens.
			if(pos.y<0f){
				slidePosition-=Time.deltaTime*1500;
				if(slidePosition<returnTile.generatedHeight)
					slidePosition = returnTile.generatedHeight;
				SetSlidePosition(slidePosition);
				dethTime=0;

				UnityEngine.UI.Image img = returnTile.GetComponent<UnityEngine.UI.Image>();
				if(img!=null)
					img.color=new Color(0,0,0,0);
			}else{
				dethTime+=Time.deltaTime;
				// cos(36t)*2-1 runs from -3 to 1 and Color.Lerp clamps it to 0..1, so the tile
				// flips between opaque white and fully transparent.
				Color col = Color.Lerp(Color.white,new Color(1,1,1,0),(Mathf.Cos(dethTime*12f*3f)*2f-1f));
				
				tk2dSprite sprite = returnTile.GetComponent<tk2dSprite>();
				if(sprite!=null)
					sprite.color=col;

				foreach (Transform child in returnTile.transform)
				{
					tk2dSprite childsprite = child.GetComponent<tk2dSprite>();
					if(childsprite == null)
						continue;
					childsprite.color=col;
				}

				if(dethTime>1f){
					state=GameControllerState.finish;
					RestartMenu.instance.Show();
				}
			}
		}
		else if(state==GameControllerState.blink_tile){
			dethTime+=Time.deltaTime;
			if(dethTime>1f){
				state=GameControllerState.finish;
				RestartMenu.instance.Show();
			}

			tk2dSprite sprite = returnTile.GetComponent<tk2dSprite>();
			Color col2 = Color.Lerp (Color.white, new Color (1, 1, 1, 0), (Mathf.Cos (dethTime * 12f * 3f) * 2f - 1f));
			if (sprite != null)
				sprite.color = col2;
			foreach (Transform child in returnTile.transform) {
				tk2dSprite childsprite = child.GetComponent<tk2dSprite> ();
				if (childsprite == null)
					continue;
				childsprite.color = col2;
			}
		}
	}


	/// <summary>
	/// Builds one row of four 480-high white tiles; only between 3 and 8 seconds into the bonus
	/// phase do 1 to 3 random columns also get a gold tile. Taps on plain white tiles here do
	/// nothing, because WhiteTileMissed only acts in play and play_endless.
	/// </summary>
	public void UpdateBonusNotes()
	{
		int whiteCount = 4;
		float height = 480f;
		int blackCount = dethTime>3f && dethTime<8f?UnityEngine.Random.Range(1,4):0;
		List<int> newBlacks = new List<int>();
		List<int> validWhites = new List<int>();
		for (int i = 0; i < whiteCount; i++){
			validWhites.Add(i);
		}
		for (int i = 0; i < blackCount; i++)
		{
			if (validWhites.Count == 0)
				break;
			int valid = UnityEngine.Random.Range(0, validWhites.Count);
			int pos = validWhites[valid];
			newBlacks.Add(pos);
			validWhites.Remove(pos);
		}
		for (int i = 0; i < whiteCount; i++){
			bool isBonus = false;
			for (int j = 0; j < blackCount; j++)
			{
				if(newBlacks[j]==i)
					isBonus = true;
				
			}
			GameObject tile = TileManager.instance.GetTile(tileWhitePrefab);
			Transform trTile = tile.transform;
			trTile.localScale = new Vector3 (1, 1, 1);
			// Columns sit at x -540, -270, 0 and 270.
			trTile.localPosition = new Vector3 (270 * (i - 2), lastTileHeight, 0);
			Tile tileScript =	tile.GetComponent<Tile>();
			tileScript.tileHeight =height;
			tileScript.Init();
			tile.SetActive (true);
			int cTileNumber = idTile;
			tileScript.clickAction = ()=>{
				TileClicked (tile,cTileNumber,1,-1);
			};
			idTile++;
			
			if(isBonus){
				MakeBonusNote(i, height);
			}
		}
		
		lastTileHeight+=height;
	}

	void MakeBonusNote(int i, float h)
	{
		GameObject tileGold = TileManager.instance.GetTile(tileGoldPrefab);
		Transform trTile = tileGold.transform;
		trTile.localScale = new Vector3 (1, 1, 1);
		trTile.localPosition = new Vector3 (270*(i-2), lastTileHeight, 0);
		Tile tileScript = tileGold.GetComponent<Tile>();
		tileScript.tileHeight =h;
		tileScript.Init();
		tileGold.GetComponent<Tile>().isBonus = true;
		tileGold.SetActive (true);
		int cTileNumber = idTile;
		tileScript.clickAction = ()=>{
			TileClicked (tileGold,cTileNumber,1,-1);
			AudioSource.PlayClipAtPoint(coinPick, transform.position);
		};
		idTile++;
	}

	/// <summary>
	/// True marks a note that joins the current chord whatever its time and is played quieter: in
	/// tone-check mode, a note more than 12 below the chord's first note while that note is below
	/// 75; in track-check mode, any note off the lowest track. Without either flag it is always
	/// false.
	/// </summary>
	public bool ValidateNote(int noteId, int firstNoteId)
	{
		if (mode.isToneCheck) {
			return (notes [noteId].tone < notes [firstNoteId].tone - 12 && notes[firstNoteId].tone < 75);
		} else {
			if (mode.isTrackCheck) {
				return notes [noteId].track != firstTrack;
			}
		}

		return false;
	}

	// Обновление нот. а так же формри
	public void UpdateNotes(bool isEndless)
	{
		// Builds one row: gathers the next chord, picks its height, chooses black columns clear of
		// the last row's, creates four tiles and advances idNote and idRow.
		int whiteCount = 4;
		float height = 480f;
		int chordCount =1;
		int blackCount = 1;
		
		// With every note built, rows get no blacks; once every note has also been played, the
		// bonus phase starts.
		if(idNote>=notes.Length){
			if(idPlayNote>=idNote){
				state = GameControllerState.play_bonus;
				AudioSource.PlayClipAtPoint(sndFinishLevel, transform.position);
				LevelInfoText.instance.ShowText(LocalizationManager.GetText("Bonuses"),true);
				dethTime=0;
				idPlayNote=0;
				blacks.Clear();
			}
			blackCount = 0;
		}

		bool isFat = false;
		{
			int validChord = 1;
			int lastValidNote = 0;

			// A note joins the chord while the chord has fewer than 24 notes and the note passes
			// ValidateNote or starts within stickHeight/timeSongScale of the first; with
			// stickHeight 120 and scale 2.5, that is within 48 time units.
			for(; idNote+chordCount<notes.Length && (chordCount < 24 && (ValidateNote(idNote+chordCount, idNote) || notes[idNote+chordCount].time<= notes[idNote].time + stickHeight/timeSongScale)); chordCount++){
				if (!ValidateNote (idNote+chordCount, idNote)) {
					validChord++;
					lastValidNote = chordCount;
				}
			}
			if (idNote + chordCount < notes.Length) {
				// Row height is the gap to the next chord scaled, e.g. 240 units at scale 2.5
				// gives 600, which selects the long black tile.
				height = (notes[idNote + chordCount].time - notes[idNote].time) * timeSongScale;
			}
			// A fat row needs more than six played notes, and it never comes twice in a row.
			if (validChord>6 && idNote>0 && !wasFat){
				isFat = true;
				height = 669;
				if(blackCount!=0)
					blackCount=1;
			}
			else if(height<470 && blacks.Count!=2 && idTile!=0){
				if(blackCount!=0)
					blackCount=2;
			}
			else{
				if(blackCount!=0)
					blackCount=1;
			}
			wasFat = isFat;
			if(height<480 || idTile==0){
				height = 480;
			}
			// This runs after the 480 minimum, so a carried height such as 270 is used as it is.
			if(lostHeight>50){
				height = lostHeight;
				lostHeight=0;
				blackCount=0;
			}
			// In endless mode, running past the last note builds a 1000-high empty row and rewinds
			// idNote to 0.
			if(isEndless && idNote>=notes.Length){
				blackCount=0;
				height=1000;
				idNote=0;
			}
			validWhites.Clear();
			newBlacks.Clear();
			newBonus.Clear();
			if(isFat){
				// A fat tile spans two columns, so only columns 0 to 2 can start one.
				for (int i = 0; i < whiteCount-1; i++){
					validWhites.Add(i);
				}
			}else{
				for (int i = 0; i < whiteCount; i++){
					bool valid = true;
					if(blacks!=null){
						for (int j = 0; j < blacks.Count; j++)
						{
							if(i == blacks[j])
								valid = false;
							// With two blacks wanted, the column two away from each previous black
							// is also excluded.
							if(blackCount>1 && i == (blacks[j]+2)%whiteCount)
								valid = false;
						}
					}
					if(valid)
						validWhites.Add(i);
				}
			}
			for (int i = 0; i < blackCount; i++)
			{
				if (validWhites.Count == 0)
					break;
				int valid = UnityEngine.Random.Range(0, validWhites.Count);
				int pos = validWhites[valid];
				newBlacks.Add(pos);
				// A chosen black removes itself and both neighbours, wrapping mod 4, so blacks in
				// one row never touch; choosing 0 removes 3, 1 and 0, leaving only 2.
				validWhites.Remove((pos+whiteCount-1)%whiteCount);
				validWhites.Remove((pos+1)%whiteCount);
				validWhites.Remove(pos);
			}
			// Endless rows that are 480 high with at most one black get a gold tile in a free
			// column.
			if(isEndless && blackCount<2 && height ==480){
				if (validWhites.Count > 0) {
					int valid = UnityEngine.Random.Range (0, validWhites.Count);
					int pos = validWhites [valid];
					newBonus.Add (pos);
					validWhites.Remove (pos);
				}
			}
		}

		int chordCount1 = -1;
		int chordCount2 = -1;
		for (int i = 0; i < whiteCount; i++){
			bool valid = false;
			bool isWhiteSrart = false;
			for (int j = 0; j < blackCount; j++)
			{
				if(newBlacks[j]==i)
					valid = true;

			}
			for (int j = 0; j < blacks.Count; j++)
			{
				// A white tile under last row's black is drawn as a start tile unless the previous
				// row had no blacks.
				if(blacks[j]==i && !skipWhiteStart)
					isWhiteSrart = true;
				
			}

			bool isBonus=false;
			for (int j = 0; j < newBonus.Count; j++)
			{
				if(newBonus[j]==i)
					isBonus = true;
				
			}

			GameObject tile =TileManager.instance.GetTile(valid?(isFat?tileBlackFat:(idTile<4?tileGreenPrefab:(height>480?tileBlackLongPrefab:tileBlackPrefab))):(isWhiteSrart?(height==480?tileWhiteStartPrefab:tileWhiteLongPrefab):tileWhitePrefab));
			Transform trTile = tile.transform;
			// Unlike the bonus rows, these are placed relative to the current slide position.
			trTile.localPosition = new Vector3 (270 * (i - 2), lastTileHeight-slidePosition, 0);
			Tile tileScript =	tile.GetComponent<Tile>();
			tileScript.tileHeight =height;
			tileScript.Init();
			tileScript.isBlack = valid;
			// Each black tile recomputes the chord from the current idNote; the first black's
			// chord becomes chordCount1, the second's chordCount2, and idNote moves past each.
			if(valid && idRow>=0){
				tileScript.idNote = idNote;
				tileScript.idRow = idRow;

				int validChord = 1;
				chordCount = 1;
				int lastValidNote = 0;
				for(; idNote+chordCount<notes.Length && (chordCount < 24 && (ValidateNote(idNote+chordCount, idNote) || notes[idNote+chordCount].time<= notes[idNote].time + stickHeight/timeSongScale)); chordCount++){
					if (!ValidateNote (idNote + chordCount, idNote)) {
						lastValidNote = chordCount;
						validChord++;
					}
				}
				if (tileScript is TileFat) {
					TileFat f = tileScript as TileFat;
					f.notesCount = validChord;
					f.chordsCount = chordCount;
				}
					
				if (chordCount1 < 0) {
					chordCount1 = chordCount;
				} else if (chordCount2 < 0) {
					chordCount2 = chordCount;
					if (idNote + chordCount2 < notes.Length) {
						// idNote already points past the first chord, so this is the scaled span
						// of both chords minus the 480 this row used; a span of 300 at scale 2.5
						// leaves 270.
						lostHeight = (notes [idNote + chordCount2].time - notes [idNote - chordCount1].time) * timeSongScale - 480f;
					}
				}
				idNote+=chordCount;
			}else{
				trTile.SetSiblingIndex(0);
			}
			tile.SetActive (true);
			int cTileNumber = idTile;
			// The lambda captures the variables, not their values, so every tile of this row sees
			// both chord counts as they stand after the loop.
			tileScript.clickAction = ()=>{
				TileClicked (tile,cTileNumber, chordCount1, chordCount2);
			};
			idTile++;
			
			if(isBonus){
				MakeBonusNote(i, height);
			}

			// A fat tile covers the next column as well, so that column is skipped.
			if(valid && isFat)
				i++;
		}
		
		lastTileHeight+=height;
		
		// Only rows with blacks become a playable row; an empty row stops the next row from adding
		// start tiles.
		if(blackCount>0){
			blacks.Clear();
			blacks.AddRange(newBlacks);
			idRow++;
			skipWhiteStart = false;
		}else{
			skipWhiteStart=true;
		}
	}

	public void TileClicked(GameObject tile, int idTile, int chordCount1, int chordCount2)
	{
		Tile tileScript = tile.GetComponent<Tile> ();
		if (tileScript.isPointerDown)
			return;
		// The first tap while in init, on a row up to 0, starts play.
		if ((state == GameControllerState.init) && (idPlayRow <= 0)) {
			state = GameControllerState.play;
		}
		
		if (state != GameControllerState.play && state!=GameControllerState.play_bonus && state!=GameControllerState.play_endless)
			return;
		if(tileScript.isBlack){
			// Black tiles only count in row order; taps on other rows are ignored.
			if(tileScript.idRow!=idPlayRow){
				return;
			}
			score++;
			tileScript.Press();
			
			int chordCountCurrent = idPlayRowCol == 0 ? chordCount1 : chordCount2;
			
			// Wraps the play index so endless replay starts again at the first note.
			idPlayNote=idPlayNote%notes.Length;

			// Start time of the row's first chord; for the second black it is reached by stepping
			// back chordCount1 notes.
			int time1= idPlayRowCol == 0 ? notes[idPlayNote].time : notes[idPlayNote - chordCount1].time;
			int idPlayNote1 = idPlayNote;
			if (tileScript is TileFat) {
				TileFat f = tileScript as TileFat;
				bool color = true;
				do {
					// Plays each note at its offset from the row start, the first at full volume
					// and the rest at 0.6, until chordsCount reaches zero or, while notesCount is
					// non-zero, a note fails ValidateNote.
					TonePool.instance.PlaySound(notes[idPlayNote].tone,color?1F:0.6F,(notes[idPlayNote].time-time1)*timeSongScale/f.initalSlideSpeed, tileScript.wave);
					idPlayNote++;
					idTotalNote++;
					color = false;
					f.chordsCount--;
					if (f.notesCount != 0 && !ValidateNote (idPlayNote, idPlayNote1)) {
						break;
					}
				} while(f.chordsCount>0);
				// While notesCount is still non-zero, the method returns without advancing the row
				// or lastClickTime.
				if (f.notesCount != 0)
					return;
			
			}
			else {
				bool color = true;
				while (chordCountCurrent > 0) {
					// The second black's notes start earlier by the time since the first tap, so a
					// chord at offset 0.5s tapped 0.3s later sounds after 0.2s.
					float gyroTime = idPlayRowCol == 0 ? 0f : -(Time.time - lastClickTime);
					TonePool.instance.PlaySound (notes [idPlayNote].tone, ValidateNote (idPlayNote,idPlayNote1) ? 0.6f : 1f, (notes [idPlayNote].time - time1) * timeSongScale / slideSpeed + gyroTime, tileScript.wave);
					idPlayNote++;
					idTotalNote++;
					chordCountCurrent--;
					color = false;
				}
			}
			
			// Speed rises 5% each time the row count passes the next multiple of 80 or played
			// notes reach the next third of the level, e.g. every 100 notes in a 300-note level.
			if(idPlayRow>(bonusScore+1)*80 || idTotalNote>=((bonusScore+1)*notes.Length/3)) {
				bonusScore++;
				LevelInfoText.instance.ShowBonus(bonusScore);
				slideSpeed*=1.05f;
			}
			idPlayRowCol++;
			// A one-black row ends after one tap; a two-black row ends after both.
			if(chordCount2<0 || idPlayRowCol == 2){
				idPlayRowCol=0;
				idPlayRow++;
			}
		}
		else{
			if(tileScript.isBonus){
				tileScript.Press();
			}
			else{
				// Any other white tap counts as a miss.
				WhiteTileMissed(tileScript);
			}
		}

		lastClickTime = Time.time;
	}

	/// <summary>
	/// Swaps the missed tile for a red copy and plays the two miss tones 0.1s apart; Update then
	/// scrolls back to it and blinks it.
	/// </summary>
	public void TileMissed(Tile tile)
	{
		state = GameControllerState.return_to_tile;
		returnTile = tile;
		dethTime=0;
		GameObject newTile = ChangeTile (tile);
		returnTile = newTile.GetComponent<Tile> ();
		TonePool.instance.PlaySound(40,1F,0F, null);
		TonePool.instance.PlaySound(51,1F,0.1F, null);
	}

	public void WhiteTileMissed(Tile tile)
	{
		// Misses before play or during bonus rows are ignored.
		if (state == GameControllerState.play || state==GameControllerState.play_endless)
		{
			state = GameControllerState.blink_tile;
			returnTile = tile;
			dethTime=0;
			
			GameObject newTile = TileManager.instance.GetTile(tile.isLong?tileRedLong:(tile.isStart?tileRedStart:tileRed));
			newTile.transform.position = tile.transform.position;
			newTile.transform.localScale = Vector3.one;
			newTile.SetActive(true);
			Tile newTS = newTile.GetComponent<Tile>();
			newTS.tileHeight = tile.tileHeight;
			newTS.Init();
			newTS.generatedHeight = tile.generatedHeight;
			returnTile = newTS;
			TonePool.instance.PlaySound(40,1F,0F, null);
			TonePool.instance.PlaySound(51,1F,0.1F, null);

		}
	}

	/// <summary>
	/// Makes a red replacement, long, fat or start shaped, at the same position and generated
	/// height as the given tile.
	/// </summary>
	private GameObject ChangeTile(Tile tile)
	{
		GameObject newTile = TileManager.instance.GetTile(tile.isLong?tileRedLong:(tile is TileFat?tileRedFat:tileRedStart));
		newTile.transform.position = tile.transform.position;
		Tile newTS = newTile.GetComponent<Tile> ();
		newTS.tileHeight = tile.tileHeight;
		newTS.Init ();
		newTS.generatedHeight = tile.generatedHeight;
		newTile.SetActive(true);
		return newTile;
	}

}
