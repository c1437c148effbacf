/*
 * Builds and runs the main menu: on Start it fills two scrolling panels with song rows, then shows
 * the Home page. Song choice and launch settings travel through PlayerPrefs "last*" keys:
 * MakeSongRow seeds them on first run, ShowPage reads them to label the Home record, and Update
 * reads them again to load the level. Starting a game takes two steps: StartPlastinkaClick only
 * checks lives and sets startPlastinka, and the next Update on the Home page deducts lives, loads
 * the level and slides the menu off screen. While Home is active, Update also maps the vertical
 * drag of the plastinka's parent onto rotation, scale, panel offsets and the pitch of a looping
 * sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Menu : MonoBehaviour
{
	/// <summary>
	/// Singleton handle assigned in Awake; Show moves the menu through this reference, and other
	/// scripts can reach the menu through it once Awake has run.
	/// </summary>
	public static Menu instance;
	public AudioClip sndClose;
	public AudioClip sndClick;
	public AudioClip sndOpenWindow;
	public AudioClip sndBuyValid;
	public AudioClip sndBuyInValid;
	/// <summary>
	/// Looping sound whose pitch Update drives from drag speed; ShowPage plays it only on the Home
	/// page and stops it on every other page.
	/// </summary>
	public AudioSource sndPlastinka;
	/// <summary>
	/// Prefab cloned once per free song by MakeSongRow.
	/// </summary>
	public SongRow RowSong;
	/// <summary>
	/// Prefab cloned once per paid song by MakeSongRowPay, for both PanelSlide and PanelHomeSlide.
	/// </summary>
	public RowPaySong RowSongPay;
	public GameObject PanelSlide;

	public GameObject PanelHomeSlide;

	public TextMeshPro tmExpProgress;
	public TextMeshPro tmExpLevel;
	public TextMeshPro tmLives;
	public TextMeshPro tmLivesTime;
	public TextMeshPro tmCoinsTotal;
	public TextMeshPro tmDiamods;
	/// <summary>
	/// Page currently shown; ShowPage uses it to decide whether to play the click sound, and Update
	/// acts only while it equals Home.
	/// </summary>
	public MenuPages activePage;
	/// <summary>
	/// Indexed in parallel with pages: ShowPage loops over pageButtons.Length and uses the same
	/// index into pages, so pages needs at least as many entries.
	/// </summary>
	public Transform[] pageButtons;

	public Transform plastinka;
	public Transform plastinkaStartButton;
	/// <summary>
	/// Rest position of the plastinka's parent, the reference point diffY is measured from; Update
	/// overwrites the value set in Start once it initialises.
	/// </summary>
	Vector3 plastinkaStart;
	/// <summary>
	/// Parent position from the previous frame, used to turn per-frame movement into a pitch
	/// trigger.
	/// </summary>
	Vector3 plastinkaPrev;
	/// <summary>
	/// Scaled movement of the last frame; only its comparison against 0.8 matters, since the audio
	/// pitch is driven separately.
	/// </summary>
	float lastPlastinkaPitch = 0f;
	/// <summary>
	/// Seconds left during which the sound's pitch keeps rising; 0.1 is set on each fast move, and
	/// it counts down with Time.deltaTime.
	/// </summary>
	float lastPlastinkaScratch = 0f;
	/// <summary>
	/// False until Update has captured the rest positions; the drag effects are skipped until then.
	/// </summary>
	bool isPlastinkaInit = false;
	bool isPlastinkaDown = false;

	public TextMeshPro tmPlastinkaSongName;
	public TextMeshPro tmWoodSongName;

	public Transform ButtonStart;
	/// <summary>
	/// Rest localPosition of ButtonStart, captured together with plastinkaStart.
	/// </summary>
	Vector3 ButtonStartStart;
	public Transform WoodPanel;
	/// <summary>
	/// Rest localPosition of WoodPanel, captured together with plastinkaStart.
	/// </summary>
	Vector3 WoodPanelStart;

	public GameObject[] pages;
	/// <summary>
	/// Free-song rows built in Start, in row order "1" to "78".
	/// </summary>
	public SongRow[] songRows;

	public GoogleAnalyticsV4 googleAnalytics;

	/// <summary>
	/// Set by StartPlastinkaClick and consumed by the next Update on the Home page, which launches
	/// the level once and clears it.
	/// </summary>
	bool startPlastinka = false;

	/// <summary>
	/// Counts Update calls that got past the Escape check; initialisation of the drag effects waits
	/// until it passes 2.
	/// </summary>
	int updateCount = 0;

	void Awake ()
	{
		// Caps rendering at 60 frames per second; the per-frame drag thresholds in Update are in
		// units per frame, so they depend on the frame rate.
		Application.targetFrameRate = 60;
		instance = this;
	}

	void Start ()
	{
		googleAnalytics.LogScreen ("Main Menu");

		plastinkaStartButton.DOScale(1.4f, 0.6f).SetLoops(-1, LoopType.Yoyo);

		// Called directly here; Unity calls Start only on active objects, and ShowPage deactivates
		// every page except the one shown.
		pages[(int)MenuPages.Options].GetComponent<PageOptions>().Start();

		activePage = MenuPages.Home;

		// Later replaced by the parent's localPosition when Update first initialises.
		plastinkaStart = plastinka.position;

		isPlastinkaInit = false;
		isPlastinkaDown = false;

		// Removes every existing child, iterating from the last index so removals don't disturb
		// the indices still to visit. Destroy is deferred to the end of the frame, so the new rows
		// below are added while the old children still exist this frame.
		for (int i = PanelSlide.transform.childCount - 1; i >= 0; i--) {
			Destroy (PanelSlide.transform.GetChild(i).gameObject);
		}

		// Each call passes row number, MIDI path, title, author, speed, tempo scale, stick height,
		// levelStrict and flags. levelStrict never decreases down the list, from 0 on row "1" to
		// 26 on rows "77" and "78", so rows can be gated by progression. Because row "1" is built
		// first, it is the one that seeds the PlayerPrefs defaults on a first run.
		songRows = new SongRow[]
		{
			MakeSongRow(PanelSlide.transform, "1", "melodies/jingbell.mid", "Jingle Bells", "James Lord Pierpont", 1700, 1.5f, 200f, 0, new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "2", "melodies/mexican_hat_dance.mid", "Mexican Hat Dance", "Jarabe Tapatio", 1800, 1f, 200f, 1, new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "3", "melodies/la_cucaracha.mid", "La Cucaracha", "Spanish Traditional", 1800, 1f, 200f, 1,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "4", "melodies/gardel_porpno.mid", "Por una Cabeza", "Carlos Gardel", 1800, 0.5f, 200f, 1,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "5", "melodies/tico_ticopno.mid", "Tico-Tico no fuba", "Zequinha de Abreu", 1900, 1.9f, 200f, 2,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "6", "melodies/twinkle_twinkle_little_star3.mid", "Twinkle Twinkle, Little Star", "English Traditional", 1900, 3.8f, 240f, 2,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "7", "melodies/can_can.mid", "Can Can", "Jacques Offenbach", 1900, 1.9f, 470f, 2,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "8", "melodies/entertainer.mid", "The Entertainer", "Scott Joplin", 2000, 0.95f, 470f, 3,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "9", "melodies/3_pachelbel_canon_in_d_1.mid", "Canon in D Major", "Johann Pachelbel", 2000, 1.875f, 470f, 3,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "10", "melodies/chopin_nocture_9_2full.mid", "Nocturne Op.9 No.2", "Chopin", 2000, 1f, 470f, 3,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "11", "melodies/Etud25_9.mid", "Etude Op.25 No.9", "Chopin", 2100, 2f, 200f, 4,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "12", "melodies/fantaisie.mid", "Fantaisie - Impromptu", "Chopin", 2100, 1.9f, 450f, 4,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "13", "melodies/waltz - la minor.mid", "Waltz in a minor", "Chopin", 2100, 1.9f, 300f, 4,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "14", "melodies/waltz e minor.mid", "Waltz in e minor", "Chopin", 2200, 1.1f, 470f, 5,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "15", "melodies/schubert_moment_musical_3.mid", "Momento Musicale", "Schubert", 2200, 1f, 470f, 5,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "16", "melodies/SchubertF-D257-Heidenroeslein.mid", "Heidenroeslein", "Schubert", 2200, 1.5f, 270f, 5,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "17", "melodies/schubert-marche-militaire-op51-no1.mid", "Marche Militaire", "Schubert", 2300, 1.1f, 270f, 6,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "18", "melodies/Etud10_04.mid", "Etude Op.10 No.4", "Chopin", 2300, 0.7f, 270f, 6,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "19", "melodies/Nocturn0901.mid", "Nocturne Op.9 No.1", "Chopin", 2300, 0.4f, 300f, 6,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "20", "melodies/schubert-Serenade.mid", "Serenade", "Schubert", 2400, 1.5f, 200f, 7,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "21", "melodies/42_Santa_Lucia_Music_Box.mid", "Santa Lucia", "Italian Traditional", 2400, 1.875f, 200f, 7,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "22", "melodies/44_americanpatrolvln.mid", "American Patrol", "Glenn Miller", 2400, 1f, 200f, 7,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "23", "melodies/48_strauss-radetzky-march.mid", "Radetzky March", "Strauss", 2500, 1.5f, 200f, 8,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "24", "melodies/elise.mid", "To Elise", "Beethoven", 2500, 0.6f, 270f, 8,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "25", "melodies/la_bamba.mid", "La Bamba", "Ritchie Valens", 2500, 1f, 270f, 8,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "26", "melodies/turkish.mid", "Turkish March", "Mozart", 2400, 1.5f, 270f, 9,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "27", "melodies/In_the_Hall_of_the_Mountain_King.mid", "In the Hall of the Mountain King", "Greig", 2400, 1.875f, 470f, 9,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "28", "melodies/Dance of the Sugar-Plum_Fairy_Tchaikovsky.mid", "Dance of the Sugar-Plum Fairy", "Tchaikovsky", 2400, 0.35f, 270f, 9,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "29", "melodies/March_Tchaikovsky.mid", "March", "Tchaikovsky", 2500, 0.4f, 370f, 10,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "30", "melodies/Neapolitan Song_Op.39 No.18Tchaikovsky.mid", "Neapolitan Song Op.39 No.18", "Tchaikovsky", 2500, 0.35f, 270f, 10,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "31", "melodies/Apple2.mid", "Little Apple", "Russian Folk", 2500, 3.75f, 470f, 10,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "32", "melodies/Coach2.mid", "The Blue Wagon", "Shainsky", 2500, 1.875f, 470f, 11,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "33", "melodies/carmen_entracte.mid", "Carmen Entracte", "Georges Bizet", 2500, 1.875f, 470f, 11,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "34", "melodies/paganin_caprice_24.mid", "Caprice 24", "Paganini", 2500, 1f, 470f, 11,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "35", "melodies/kuffler_polka.mid", "Op 80 No 19", "Kuffner", 2500, 0.9375f, 470f, 12,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "36", "melodies/sariemar.mid", "Sarie Marais", "French Folk", 2500, 0.5f, 470f, 12,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "37", "melodies/clarinet_polkavla.mid", "Clarinet Polka", "Poland Folk", 2500, 1.875f, 470f, 12,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "38", "melodies/YankeeDoodle.mid", "Yankee Doodle", "American Folk", 2500, 3.75f, 200f, 13,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "39", "melodies/Kreig_menuett.mid", "Menuett", "Kreig", 2500, 1f, 200f, 13,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "40", "melodies/mendelssohn-wedding-march.mid", "Wedding March", "Mendelssohn", 2500, 1f, 200f, 13,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "41", "melodies/bach_Prelude_C_Major_1.mid", "Prelude C Major", "Bach", 2500, 0.9375f, 470f, 14,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "42", "melodies/Fugue in D Minor (Bach).mid", "Fugue in D Minor", "Bach", 2500, 0.46875f, 470f, 14,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "43", "melodies/Sutka-Bach.mid", "Joke", "Bach", 2500, 0.234375f, 470f, 14,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "44", "melodies/Toccatta in D Minor (Bach).mid", "Toccatta in D Minor", "Bach", 2500, 0.234375f, 470f, 15,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "45", "melodies/spring_longer.mid", "Spring No 1", "Vivaldi", 2500, 1f, 470f, 15,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "46", "melodies/The-Fountain-Op221-Bohm.mid", "The Fountain Op 221", "Bohm", 2500, 1f, 470f, 15,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "47", "melodies/Bluegrass_-_Red_River_Valley.mid", "Red River Valley", "American Bluegrass", 2500, 1.5f, 470f, 16,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "48", "melodies/Bluegrass_-_Yellow_Rose_Of_Texas2.mid", "Yellow Rose Of Texas", "American Bluegrass", 2500, 0.9f, 370f, 16,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "49", "melodies/bolero.mid", "Bolero", "Ravel", 2500, 0.1f, 370f, 16,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "50", "melodies/Swan_Lake_-_Act_II_10._Scene.mid", "Swan Lake", "Tchaikovsky", 2500, 1.875f, 470f, 17,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "51", "melodies/ty_juni.mid", "June Barcarolle", "Tchaikovsky", 2500, 1.875f, 470f, 17,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "52", "melodies/Moli_Hua_Mo_Li_Hua_.mid", "Jasmine Flower", "Traditional Chinese", 2500, 1.875f, 470f, 17,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "53", "melodies/Rose Flower.mid", "Rose Flower", "Traditional French", 2500, 1.875f, 470f, 18,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "54", "melodies/haydn_gypsy_3vlnvlc.mid", "Gypsy Rondo", "Haydn", 2500, 1.875f, 470f, 18,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "55", "melodies/71_Lyric-Waltz-from-Dances-of-the-Dolls.mid", "Dances of the Dolls", "Shostakovich", 2500, 1.875f, 470f, 18,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "56", "melodies/__James_Brown_-_I_Got_You_(I_Feel_Good).mid", "I Feel Good", "James Brown", 1500, 4.05f, 470f, 19,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "57", "melodies/__Stevie_Wonder_-_I_Just_Called_to_Say_I_Love_You.mid", "I Just Called", "Stevie Wonder", 1800, 4.05f, 230f, 19,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "58", "melodies/__Ray_Charles_-_Hit_the_Road_Jack.mid", "Hit the Road", "Ray Charles", 1500, 7.85f, 470f, 19,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "59", "melodies/__Ray_Charles_-_What'd_I_Say.mid", "What'd I Say", "Ray Charles", 1500, 3.95f, 470f, 20,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "60", "melodies/12th_street_rag.mid.mid", "12th Street Rag", "Bowman", 1500, 3.95f, 230f, 20,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "61", "melodies/__Sway.mid", "Sway", "Dean Martin", 1800, 4.05f, 230f, 20,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "62", "melodies/__Europe_-_The_Final_Countdown.mid", "Final Countdown", "Europe", 1500, 3.95f, 470f, 21,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "63", "melodies/__house_of_the_rising_sun.mid", "Rising Sun", "The Animals", 1500, 3.95f, 470f, 21,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "64", "melodies/__The_Police_-_Every_Breath_You_Take.mid", "Every Breath", "The Police", 1500, 3.95f, 470f, 21,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "65", "melodies/__Gigi D'Agostino - The Riddle.mid", "The Riddle", "Gigi D'Agostino", 1500, 3.95f, 470f, 22,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "66", "melodies/__Cat_Stevens_-_Wild_World.mid", "Wild World", "Cat Stevens", 1500, 3.95f, 230f, 22,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "67", "melodies/__Mamas_and_Papas_-_California_Dreamin'.mid", "California Dreamin", "Mamas and Papas", 1500, 3.95f, 230f, 22,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "68", "melodies/Fade_to_back.mid", "Fade To Back", "Metallica", 1500, 3.95f, 470f, 23,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "69", "melodies/__Joe_Dassin_a_toi.mid", "À toi", "Joe Dassin", 1500, 3.95f, 470f, 23,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "70", "melodies/__nothings_gonna_change.mid", "Nothings Gonna Change", "Glenn Medeiros", 1500, 2.025f, 230f, 23,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "71", "melodies/__Mary_Hopkins_-_Those_Were_the_Days.mid", "Those Were the Days", "Mary Hopkins", 1500, 3.95f, 470f, 24,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "72", "melodies/__Beloved_Sweet-Harmony-1.mid", "Sweet Harmony", "Beloved", 1500, 3.95f, 470f, 24,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "73", "melodies/__Boney_M_rasputin.mid", "Rasputin", "Boney M", 1500, 3.95f, 230f, 24,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "74", "melodies/__Movie_Themes_-_Night_At_The_Roxbury_-_What_Is_Love.mid", "What Is Love", "Haddaway", 1500, 3.95f, 470f, 25,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "75", "melodies/__Mortal Combat.mid", "Mortal Kombat", "The Immortals", 1500, 3.95f, 470f, 25,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "76", "melodies/You_my_heart.mid", "You My Heart", "Modern Talking", 1500, 3.95f, 470f, 25,new GameControllerFlags(GameControllerMode.arcade, true, false, -24)),
			MakeSongRow(PanelSlide.transform, "77", "melodies/lettre_a_france.mid", "Lettre à France", "Michel Polnareff", 1700, 3.95f, 450f, 26,new GameControllerFlags(GameControllerMode.arcade, false, true, -24)),
			MakeSongRow(PanelSlide.transform, "78", "melodies/__SmallUtiDance.mid", "Chicken Dance", "Germany Traditional", 2100, 3.95f, 200f, 26,new GameControllerFlags(GameControllerMode.arcade, false, true, -24))
		};

		// Paid rows end with coinPrize and gemPrize; in this list exactly one of the two is
		// non-zero, alternating coins then gems, e.g. "I" gives 50 coins and 0 gems, and "II"
		// gives 0 coins and 2 gems.
		MakeSongRowPay(PanelSlide.transform, "I", "melodies/Korobeiniki2.mid", "Peddlers", "Nekrasov", 2400, 1.875f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 50, 0);
		MakeSongRowPay(PanelSlide.transform, "II", "melodies/rimsky_korsakov_polet_shmelia_var.mid", "Flight of the Bumblebee", "Rimsky Korsakov", 2400, 1.875f, 470f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 2);
		MakeSongRowPay(PanelSlide.transform, "III", "melodies/grieg-peer-gynt-suite-no1-anitras-dance.mid", "Anitra's Dance", "Greig", 2400, 1.875f, 430f, new GameControllerFlags(GameControllerMode.arcade, false, false, -24), 150, 0);
		MakeSongRowPay(PanelSlide.transform, "IV", "melodies/The_Lone_Ranger.mid", "The Lone Ranger", "Rossini", 2400, 1.875f, 430f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 0, 4);
		MakeSongRowPay(PanelSlide.transform, "V", "melodies/91liszt_hung (1).mid", "Hungarian Rhapsody No. 2", "Liszt", 2400, 0.5f, 430f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 400, 0);
		MakeSongRowPay(PanelSlide.transform, "VI", "melodies/94_pagvar18.mid", "Rhapsody on a Theme of Paganini var.18", "Rachmaninov", 2400, 0.25f, 230f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 5);
		MakeSongRowPay(PanelSlide.transform, "VII", "melodies/Purr.mid", "Purr Girl", "Jacob Jadov", 2400, 0.54f, 470f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 700, 0);
		MakeSongRowPay(PanelSlide.transform, "VIII", "melodies/lszt_pe3.mid", "Paganini Etude No 3 La Campanella", "Liszt", 2400, 2.5f, 470f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 7);
		MakeSongRowPay(PanelSlide.transform, "IX", "melodies/wag_wed.mid", "Bridal Chorus", "Wagner", 2400, 2f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 1500, 0);
		MakeSongRowPay(PanelSlide.transform, "X", "melodies/BLUEDANU.mid", "The Blue Danube", "Strauss", 2400, 1f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 8);
		MakeSongRowPay(PanelSlide.transform, "XI", "melodies/Knights.mid", "Dance of the Knights", "Sergey Prokofiev", 2400, 1f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 3000, 0);
		MakeSongRowPay(PanelSlide.transform, "XII", "melodies/verdi-la-traviata-libiamo-ne-lieti-calici.mid", "La Traviata", "Giuseppe Verdi", 2400, 1f, 170f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 0, 9);
		MakeSongRowPay(PanelSlide.transform, "XIII", "melodies/vivaldi-antonio-winter.midi", "Winter", "Vivaldi", 2400, 0.5f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 5000, 0);
		MakeSongRowPay(PanelSlide.transform, "XIV", "melodies/hungdan5.mid", "Hungarian Dance No 5", "Brahms", 2400, 0.25f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 9);
		MakeSongRowPay(PanelSlide.transform, "XV", "melodies/__Joe_Dassin_et_si_tu.mid", "Et Si Tu", "Joe Dassin", 1500, 3.95f, 470f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 5500, 0);
		MakeSongRowPay(PanelSlide.transform, "XVI", "melodies/__Toto - L`italiano.mid", "L`Italiano", "Toto", 2100, 2.17250f, 230f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 0, 10);
		MakeSongRowPay(PanelSlide.transform, "XVII", "melodies/__Edith_Piaf_Non__Je_Ne_Regrette_Rien.mid", "Je Ne Regrette Rien", "Edith Piaf", 1500, 3.95f, 230f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 6000, 0);
		MakeSongRowPay(PanelSlide.transform, "XVIII", "melodies/__ItalianALBANO_E_ROMINA_FELICITA.mid", "Felicità", "Albano e Romina", 2100, 2.64650f, 470f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 0, 10);
		MakeSongRowPay(PanelSlide.transform, "XIX", "melodies/__Aha_-_Take_On_Me.mid", "Take On Me", "A-Ha", 1800, 3.85f, 230f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 7000, 0);
		MakeSongRowPay(PanelSlide.transform, "XX", "melodies/__Roy_Orbison_-_Pretty_Woman.mid", "Pretty Woman", "Roy Orbison", 1500, 3.95f, 230f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 11);
		MakeSongRowPay(PanelSlide.transform, "XXI", "melodies/__One_Way_Ticket_To_The_Blues.mid", "One Way Ticket", "Eruption", 1500, 3.95f, 470f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 7500, 0);
		MakeSongRowPay(PanelSlide.transform, "XXII", "melodies/__The_Doors_-_People_Are_Strange.mid", "People Are Strange", "The Doors", 1500, 3.95f, 230f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 12);
		MakeSongRowPay(PanelSlide.transform, "XXIII", "melodies/__maple_leaf_rag.mid", "Maple Leaf Rag", "Scott Joplin", 1800, 3.95f, 470f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 8000, 0);

		// Stops at index 1, so child 0 of PanelHomeSlide survives and the paid rows are appended
		// after it.
		for (int i = PanelHomeSlide.transform.childCount - 1; i >= 1; i--) {
			Destroy (PanelHomeSlide.transform.GetChild(i).gameObject);
		}
		
		// Same 23 paid rows with the same arguments as above, built a second time for the Home
		// panel; the two lists must be edited together to stay matched.
		MakeSongRowPay(PanelHomeSlide.transform, "I", "melodies/Korobeiniki2.mid", "Peddlers", "Nekrasov", 2400, 1.875f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 50, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "II", "melodies/rimsky_korsakov_polet_shmelia_var.mid", "Flight of the Bumblebee", "Rimsky Korsakov", 2400, 1.875f, 470f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 2);
		MakeSongRowPay(PanelHomeSlide.transform, "III", "melodies/grieg-peer-gynt-suite-no1-anitras-dance.mid", "Anitra's Dance", "Greig", 2400, 1.875f, 430f, new GameControllerFlags(GameControllerMode.arcade, false, false, -24), 150, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "IV", "melodies/The_Lone_Ranger.mid", "The Lone Ranger", "Rossini", 2400, 1.875f, 430f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 0, 4);
		MakeSongRowPay(PanelHomeSlide.transform, "V", "melodies/91liszt_hung (1).mid", "Hungarian Rhapsody No. 2", "Liszt", 2400, 0.5f, 430f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 400, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "VI", "melodies/94_pagvar18.mid", "Rhapsody on a Theme of Paganini var.18", "Rachmaninov", 2400, 0.25f, 230f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 5);
		MakeSongRowPay(PanelHomeSlide.transform, "VII", "melodies/Purr.mid", "Purr Girl", "Jacob Jadov", 2400, 0.54f, 470f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 700, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "VIII", "melodies/lszt_pe3.mid", "Paganini Etude No 3 La Campanella", "Liszt", 2400, 2.5f, 470f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 7);
		MakeSongRowPay(PanelHomeSlide.transform, "IX", "melodies/wag_wed.mid", "Bridal Chorus", "Wagner", 2400, 2f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 1500, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "X", "melodies/BLUEDANU.mid", "The Blue Danube", "Strauss", 2400, 1f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 8);
		MakeSongRowPay(PanelHomeSlide.transform, "XI", "melodies/Knights.mid", "Dance of the Knights", "Sergey Prokofiev", 2400, 1f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 3000, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "XII", "melodies/verdi-la-traviata-libiamo-ne-lieti-calici.mid", "La Traviata", "Giuseppe Verdi", 2400, 1f, 170f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 0, 9);
		MakeSongRowPay(PanelHomeSlide.transform, "XIII", "melodies/vivaldi-antonio-winter.midi", "Winter", "Vivaldi", 2400, 0.5f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 5000, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "XIV", "melodies/hungdan5.mid", "Hungarian Dance No 5", "Brahms", 2400, 0.25f, 270f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 9);
		MakeSongRowPay(PanelHomeSlide.transform, "XV", "melodies/__Joe_Dassin_et_si_tu.mid", "Et Si Tu", "Joe Dassin", 1500, 3.95f, 470f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 5500, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "XVI", "melodies/__Toto - L`italiano.mid", "L`Italiano", "Toto", 2100, 2.17250f, 230f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 0, 10);
		MakeSongRowPay(PanelHomeSlide.transform, "XVII", "melodies/__Edith_Piaf_Non__Je_Ne_Regrette_Rien.mid", "Je Ne Regrette Rien", "Edith Piaf", 1500, 3.95f, 230f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 6000, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "XVIII", "melodies/__ItalianALBANO_E_ROMINA_FELICITA.mid", "Felicità", "Albano e Romina", 2100, 2.64650f, 470f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 0, 10);
		MakeSongRowPay(PanelHomeSlide.transform, "XIX", "melodies/__Aha_-_Take_On_Me.mid", "Take On Me", "A-Ha", 1800, 3.85f, 230f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 7000, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "XX", "melodies/__Roy_Orbison_-_Pretty_Woman.mid", "Pretty Woman", "Roy Orbison", 1500, 3.95f, 230f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 11);
		MakeSongRowPay(PanelHomeSlide.transform, "XXI", "melodies/__One_Way_Ticket_To_The_Blues.mid", "One Way Ticket", "Eruption", 1500, 3.95f, 470f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 7500, 0);
		MakeSongRowPay(PanelHomeSlide.transform, "XXII", "melodies/__The_Doors_-_People_Are_Strange.mid", "People Are Strange", "The Doors", 1500, 3.95f, 230f, new GameControllerFlags(GameControllerMode.arcade, true, false, -24), 0, 12);
		MakeSongRowPay(PanelHomeSlide.transform, "XXIII", "melodies/__maple_leaf_rag.mid", "Maple Leaf Rag", "Scott Joplin", 1800, 3.95f, 470f, new GameControllerFlags(GameControllerMode.arcade, false, true, -24), 8000, 0);

		// Plays the sound, refreshes the counters and shows the Home page, since activePage was
		// set to Home above.
		Show ();
	}

	void Update ()
	{
		// Escape opens the exit prompt and returns, so that frame skips the updateCount increment,
		// the launch and the drag effects.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			LoadingMenu.instance.ShowExit();

			return;
		}

		updateCount++;

		if (activePage == MenuPages.Home)
		{
			// Launch path armed by StartPlastinkaClick, which has already shown the loading screen
			// and checked that lives cover the price.
			if (startPlastinka) {
				// Read without the minimum of 1 that StartPlastinkaClick applies, so whatever is
				// stored (0 if the key was never set) is what gets deducted.
				int price = PlayerPrefs.GetInt("lastLivesPrice");

				PlayerProfile.instance.lives -= price;
				PlayerProfile.instance.Save();

				// All launch arguments come from the "last*" keys, so the level started is
				// whichever song was last stored, not anything held in this object. Mode is cast
				// back from its stored int, and the two checks are stored as 1 or 0.
				GameController.instance.LoadLevel(PlayerPrefs.GetString("lastRowNum"), PlayerPrefs.GetString("lastLevelName"), PlayerPrefs.GetString("lastSongName"), PlayerPrefs.GetString("lastAuthorName"), PlayerPrefs.GetInt("lastSpeed"), PlayerPrefs.GetFloat("lastTempo"), PlayerPrefs.GetFloat("lastStickHeight"), price, new GameControllerFlags((GameControllerMode)(PlayerPrefs.GetInt("lastMode")), PlayerPrefs.GetInt("lastIsToneCheck") != 0, PlayerPrefs.GetInt("lastIsTrackCheck") != 0, -24));
				
				// Activated after LoadLevel has received the settings.
				GameController.instance.gameObject.SetActive(true);
				
				// Slides the menu off screen; Show later moves it back to zero.
				ShowBeginGame();
				
				// Cleared so the launch runs once per click.
				startPlastinka = false;
			}

			// Waits until the third counted Update so the rest positions are captured after the
			// first frames, not at Start.
			if (!isPlastinkaInit && updateCount > 2) {
				plastinkaStart = plastinka.parent.localPosition;
				plastinkaPrev = plastinkaStart;
				lastPlastinkaPitch = 0f;

				ButtonStartStart = ButtonStart.localPosition;
				WoodPanelStart = WoodPanel.localPosition;

				isPlastinkaInit = true;
			}

			if (isPlastinkaInit) {
				// Upward drag of the parent, scaled by 0.15; e.g. 200 units up gives diffY = 30,
				// and 100 down gives -15.
				float diffY = (plastinka.parent.localPosition.y - plastinkaStart.y) * 0.15f;

				// Uses diffY before any clamp, so downward drag also rotates: 30 gives 150
				// degrees, and -15 gives -75 degrees.
				plastinka.rotation = Quaternion.Euler (0f, 0f, diffY * 5f);

				// From here on, downward drag counts as zero, so the button, panel and scale stay
				// at rest when the parent is pulled below its start.
				if (diffY < 0f) {
					diffY = 0f;
				}

				// Applied before the 60 cap, so the button keeps moving with the drag: diffY 30
				// moves it 600 up, and diffY 75 moves it 1500 up.
				ButtonStart.localPosition = new Vector3(ButtonStart.localPosition.x, ButtonStartStart.y + 20f * diffY, ButtonStart.localPosition.z);

				// Caps only the wood panel and scale; e.g. diffY 75 becomes 60.
				if (diffY > 60f) {
					diffY = 60f;
				}

				// Moves the panel down 4 units per diffY, up to 240 at the cap.
				WoodPanel.localPosition = new Vector3(WoodPanel.localPosition.x, WoodPanelStart.y - 4f * diffY, WoodPanel.localPosition.z);

				// Grows uniformly in x and y: 1.39 at diffY 30, and at most 1.78 at the cap.
				plastinka.localScale = new Vector3 (diffY * 0.013f + 1f, diffY * 0.013f + 1f, 1f);
				
				// Movement since the previous frame, scaled by 1.51; a change of about 0.53 units
				// or more in one frame crosses the 0.8 trigger.
				lastPlastinkaPitch = Mathf.Abs((plastinka.parent.localPosition.y - plastinkaPrev.y) * 1.51f);

				// A fast move restarts the 0.1-second scratch window, and repeated fast moves keep
				// extending it.
				if (lastPlastinkaPitch > 0.8f) {
					lastPlastinkaPitch = 1.8f;
					lastPlastinkaScratch = 0.1f;
				}

				// While the window lasts, pitch climbs 5 per second, about 0.083 per frame at 60
				// fps, so one 0.1 s window adds roughly 0.5, capped at 1.8.
				if (lastPlastinkaScratch > 0f) {
					lastPlastinkaScratch -= Time.deltaTime;

					sndPlastinka.pitch += 5f * Time.deltaTime;

					if (sndPlastinka.pitch > 1.8f) {
						sndPlastinka.pitch = 1.8f;
					}
				}

				// Outside the window, pitch falls 5 per second to a floor of 0, so the sound slows
				// to a stop once dragging ends; from 1.8 this takes about 0.36 s.
				if (lastPlastinkaScratch <= 0f) {
					sndPlastinka.pitch -= 5f * Time.deltaTime;
					
					if (sndPlastinka.pitch < 0f) {
						sndPlastinka.pitch = 0f;
					}
				}

				// Stored last, so the next frame measures movement against this frame's position.
				plastinkaPrev = plastinka.parent.localPosition;
			}
		}
	}

	/// <summary>
	/// Clones the free-row prefab, initialises it and parents it with worldPositionStays false, so
	/// it keeps its local layout under the panel. On a first run, the first call also records its
	/// song as the "last" song.
	/// </summary>
	public SongRow MakeSongRow (Transform parent, string rowNum, string songPath, string songName, string authorName, int speed, float tempoScale, float stickHeight, int levelStrict, GameControllerFlags flags)
	{
		// PlayerPrefs.GetString returns an empty string for a missing key, so this block runs only
		// while nothing has been stored, and later rows leave the stored choice alone.
		// lastLivesPrice is not written here, so it reads as 0 until some other code sets it.
		if (PlayerPrefs.GetString("lastRowNum").Length == 0) {
			PlayerPrefs.SetString("lastRowNum", rowNum);
			PlayerPrefs.SetString("lastLevelName", songPath);
			PlayerPrefs.SetString("lastSongName", songName);
			PlayerPrefs.SetString("lastAuthorName", authorName);
			PlayerPrefs.SetInt("lastSpeed", speed);
			PlayerPrefs.SetFloat("lastTempo", tempoScale);
			PlayerPrefs.SetFloat("lastStickHeight", stickHeight);
			PlayerPrefs.SetInt("lastMode", (int)flags.mode);
			PlayerPrefs.SetInt("lastIsToneCheck", flags.isToneCheck ? 1 : 0);
			PlayerPrefs.SetInt("lastIsTrackCheck", flags.isTrackCheck ? 1 : 0);
		}

		SongRow row = Instantiate (RowSong);

		// Init runs before SetParent, so the row is configured while still unparented.
		row.Init (rowNum, songPath, songName, authorName, speed, tempoScale, stickHeight, levelStrict, flags);
		row.transform.SetParent (parent, false);

		return row;
	}

	/// <summary>
	/// Paid-row counterpart of MakeSongRow: it takes prizes instead of levelStrict, does not touch
	/// PlayerPrefs and returns nothing, so these rows are reachable only through the scene, e.g.
	/// via FindObjectsOfType in ShowPage.
	/// </summary>
	public void MakeSongRowPay (Transform parent, string rowNum, string songPath, string songName, string authorName, int speed, float tempoScale, float stickHeight, GameControllerFlags flags, int coinPrize, int gemPrize)
	{
		RowPaySong row = Instantiate(RowSongPay);
		
		row.Init(rowNum, songPath, songName, authorName, speed, tempoScale, stickHeight, flags, coinPrize, gemPrize);
		row.transform.SetParent(parent, false);
	}

	/// <summary>
	/// Brings the menu back after ShowBeginGame slid it away: resets localPosition to zero,
	/// activates it and re-shows the current page, which also refreshes lock states and the record
	/// label.
	/// </summary>
	public void Show ()
	{
		// Started here, but ShowPage then sets pitch 0 on Home or stops it on other pages.
		sndPlastinka.Play ();

		UpdateTextStates ();

		instance.transform.localPosition = Vector3.zero;
		gameObject.SetActive (true);
		ShowPage ((int)activePage);
	}

	public void UpdateTextStates ()
	{
		// Each counter is shown with a trailing "+"; e.g. 5 lives shows as "5+".
		tmLives.text = "" + PlayerProfile.instance.lives + "+";
		tmCoinsTotal.text = PlayerProfile.instance.coins.ToString() + "+";
		tmDiamods.text = PlayerProfile.instance.diamonds.ToString() + "+";
		tmExpLevel.text = PlayerProfile.instance.level.ToString();
		tmExpProgress.text = PlayerProfile.instance.GetLevelPercents ();
	}

	public void ShowBeginGame()
	{
		// Target is one screen width to the left, scaled by aspect; e.g. at aspect 16/9, x = -1920
		// × 1.777… ≈ -3413.
		Vector3 newPos = new Vector3(-1920f * Camera.main.aspect, 0f, 0f);
		
		// Tweens localPosition over 0.5 s via getter and setter lambdas, then hides the
		// RestartMenu canvas once the slide finishes.
		DOTween.To(() => transform.localPosition, x => transform.localPosition = x, newPos, 0.5f).OnComplete(() => 
		{
			RestartMenu.instance.canvas.SetActive(false);
		});
	}

	/// <summary>
	/// Activates one page and deactivates the rest, then runs the page-specific refresh. The page
	/// index must be valid for both pageButtons and pages.
	/// </summary>
	public void ShowPage (int page)
	{
		// The click sound plays only when switching to a different page, so Show re-displaying the
		// current page is silent.
		if (page != (int)activePage) {
			AudioSource.PlayClipAtPoint(sndClick, transform.position, 0.1f);
		}

		pageButtons[page].DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
		pages[page].SetActive(true);
		
		for (int i = 0; i < pageButtons.Length; i++) {
			if (i == page) {
				continue;
			}

			pageButtons[i].DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
			pages[i].SetActive(false);
		}

		// Updated before the page checks below, which compare against the new page.
		activePage = (MenuPages)page;

		if (activePage == MenuPages.Songs) {
			// Every SongRow in the scene re-checks its lock state, so rows reflect progress made
			// since the page was last shown.
			SongRow[] srs = FindObjectsOfType<SongRow>();
			foreach (SongRow sr in srs) {
				sr.UpdateLockedState();
			}
		}

		if (activePage == MenuPages.Home) {
			googleAnalytics.LogScreen ("Home Screen");

			string lastRowNum = PlayerPrefs.GetString("lastRowNum");
			string lastLevelName = PlayerPrefs.GetString("lastLevelName");
			string lastSongName = PlayerPrefs.GetString("lastSongName");
			string lastAuthorName = PlayerPrefs.GetString("lastAuthorName");

			// Label is the row number, ". ", then the localised title; e.g. row "5" with title
			// "Tico-Tico no fuba" gives "5. Tico-Tico no fuba" if the localisation returns the
			// title unchanged.
			tmPlastinkaSongName.text = GetSongName (lastRowNum, LocalizationManager.GetText(lastSongName));
			tmPlastinkaSongName.font = LocalizationManager.GetCurrentFont();
			// The wood label copies the same text and font.
			tmWoodSongName.text = tmPlastinkaSongName.text;
			tmWoodSongName.font = LocalizationManager.GetCurrentFont();

			// Paid rows appear on both panels, and all of them re-check their lock state here.
			RowPaySong[] srp = FindObjectsOfType<RowPaySong>();
			foreach (RowPaySong sr in srp) {
				sr.UpdateLockedState();
			}
			
			// Restarted at pitch 0 so it stays silent until a drag raises the pitch in Update.
			sndPlastinka.pitch = 0f;
			sndPlastinka.Play ();
		}
		else
		{
			sndPlastinka.Stop();
		}

		if (activePage == MenuPages.Awards) {
			googleAnalytics.LogScreen ("Awards Screen");

			RowChallangeSong[] srp = FindObjectsOfType<RowChallangeSong>();
			foreach (RowChallangeSong sr in srp) {
				sr.UpdateLockedState();
			}
		}

		if (activePage == MenuPages.Options) {
			googleAnalytics.LogScreen ("Options Screen");

			// Resets the Options page to its main panel with the language panel hidden, whatever
			// state it was left in.
			PageOptions o = FindObjectOfType<PageOptions>();
			o.panelMain.SetActive(true);
			o.panelLang.SetActive(false);
		}

		// Runs last so all text changed above, including the record labels, goes through
		// translation.
		LocalizationManager.TranslateAllObjects ();
	}

	public void SlideHome (Vector2 pos)
	{
	}

	/// <summary>
	/// Only arms the launch; the lives deduction and level load happen in Update. A stored price of
	/// 0 is raised to 1 for this check, so at least one life is needed. Without enough lives, the
	/// lives menu is shown instead and nothing is armed.
	/// </summary>
	public void StartPlastinkaClick ()
	{
		string lastRowNum = PlayerPrefs.GetString("lastRowNum");
		int price = PlayerPrefs.GetInt("lastLivesPrice");

		if (price == 0) {
			price = 1;
		}

		if (PlayerProfile.instance.lives >= price)
		{
			startPlastinka = true;
			// Shows the loading screen right away, before Update performs the launch on a later
			// frame.
			LoadingMenu.instance.ShowLoading();
		}
		else
		{
			LivesMenu.instance.Show();
		}
	}

	/// <summary>
	/// Joins row and title with ". ", e.g. "12" and "Fantaisie - Impromptu" give "12. Fantaisie -
	/// Impromptu".
	/// </summary>
	public string GetSongName (string row, string songName)
	{
		return row + ". " + songName;
	}

	/// <summary>
	/// Hides each of the five overlay menus through their static instances, passing true to each
	/// Hide call.
	/// </summary>
	public void CloseAllSubMenu()
	{
		LevelUp.instance.Hide (true);

		ExpaMenu.instance.Hide (true);
		LivesMenu.instance.Hide (true);
		CoinsMenu.instance.Hide (true);
		DiamondsMenu.instance.Hide (true);
	}
}
