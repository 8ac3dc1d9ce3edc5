/*
 * Sets up the game when the first scene starts and holds the settings and state that other scripts
 * read from static fields. Start runs startUp, which waits a second and then copies each Inspector
 * value into its static twin. startUp also turns on debugmode if any debug switch or test setting
 * differs from its neutral value, loads and saves system data, and picks the language. It then
 * builds the four fallback items, shows a localized notice, and runs showTitle, which loads the
 * Title scene. The static helpers create and remove UI, autosave, update the loading text, and
 * scale timings by isspeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class gameManager : MonoBehaviour {
	/// <summary>
	/// Copied to versioninfo during startup so other scripts can read it without an instance.
	/// </summary>
	[SerializeField]
	private string version;
	static public string versioninfo;

	[SerializeField]
	private GameObject maincamera;

	[SerializeField]
	private static GameObject ObjBGM;
	[SerializeField]
	private static GameObject ObjSE;

	static public string playingBGN;

	[SerializeField]
	private string NendAndroid_ID;
	[SerializeField]
	private string NendAndroid_KEY;
	[SerializeField]
	private string NendiOS_ID;
	[SerializeField]
	private string NendiOS_KEY;
	[SerializeField]
	private Text info;

	[Header("データチェック（デバッグ用）")]
	public bool CHECK_DATA;
	[Header("プレイデータの初期化（デバッグ用）")]
	public bool RESET_DATA;
	/// <summary>
	/// Stays at -1 to keep the language chosen from the system language; any other value replaces
	/// it.
	/// </summary>
	[Header("デフォルト言語")]
	public int DEF_LANGUAGE;

	/// <summary>
	/// Copied to start_str, start_int and start_dex at startup; a value above 10 in any of them
	/// turns on debugmode.
	/// </summary>
	[Header("主人公の初期能力")]
	public int START_STR;
	public int START_INT;
	public int START_DEX;
	static public int start_str;
	static public int start_int;
	static public int start_dex;

	[Header("サーバーダウンロード")]
	static public bool downloaddata;

	/// <summary>
	/// Set to true at startup when a playdata test resource exists or any debug setting below is
	/// active.
	/// </summary>
	static public bool debugmode;
	static public bool throughwall;
	static public bool noupdata;
	[Header("オートセーブしない")]
	static public bool noautosave;
	[Header("敵キャラを出現させない")]
	static public bool noencount;
	static public bool peddlingencount;
	static public bool rareencount;
	static public bool fullmap;
	static public bool goldfree;
	static public bool bigbag;
	static public bool allfriend;
	static public bool allskill;
	static public bool allshop;
	static public bool addmodify;
	static public bool alldungeon;
	static public bool allability;
	static public bool team_noinaction;
	static public bool enemy_noinaction;
	static public bool moviechest;
	/// <summary>
	/// A value of -1 means no forced chest lock; any other value is a debug override.
	/// </summary>
	static public int locklevel;
	/// <summary>
	/// An empty string means no fixed trap type.
	/// </summary>
	static public string trap;
	static public bool normaldrop;
	static public bool raredrop;
	static public bool superdrop;
	static public bool dropoligo;
	static public bool peddler;
	static public bool true_critical;
	static public bool true_technical;
	static public bool true_miss;
	/// <summary>
	/// enemy, rp and ap are assigned only when their Inspector value is non-empty or non-zero, so
	/// otherwise they keep their previous static value.
	/// </summary>
	static public string enemy;
	static public int rp;
	static public int ap;

	/// <summary>
	/// Each of these Inspector switches is copied into the lower-case static of the same meaning
	/// during startup, and a true value turns on debugmode.
	/// </summary>
	[Header("壁通り抜け")]
	public bool THROUG_WALL;
	[Header("サーバーダウンロード")]
	public bool DOWNLOADDATA;
	[Header("アップデート禁止")]
	public bool NO_UPDATA;
	[Header("オートセーブ禁止")]
	public bool NO_AUTOSAVE;
	[Header("敵キャラを出現させない")]
	public bool NO_ENCOUNT;
	[Header("行商の強制出現")]
	public bool PEDDLING_ENCOUNT;
	public bool RARE_ENCOUNT;
	public bool FULL_MAP;
	[Header("ゴールド使い放題")]
	public bool GOLD_FREE;
	[Header("所有数の制限なし")]
	public bool BIG_BAG;
	public bool ALL_FRIEND;
	[Header("全アクティブスキル解放")]
	public bool ALL_SKILL;
	[Header("全アイテム販売")]
	public bool ALL_SHOP;
	[Header("追加改造")]
	public bool ADDMODIFY;
	[Header("全アビリティ解放")]
	public bool ALL_ABILITY;
	[Header("全ダンジョン解放")]
	public bool ALL_DUNGEON;
	[Header("味方キャラ不死身")]
	public bool TEAM_NOINACTION;
	[Header("敵キャラ不死身")]
	public bool ENEMY_NOINACTION;
	[Header("動画宝箱の強制出現")]
	public bool MOVIECHEST;
	[Header("宝箱強制ロック（レベル）　通常は-1")]
	public int LOCKLEVEL;
	[Header("固定トラップタイプ　通常は空白")]
	public string TRAP;
	[Header("強制ノーマルドロップ")]
	public bool NORMALDROP;
	[Header("強制レアドロップ")]
	public bool RAREDROP;
	[Header("強制スーパーレアドロップ")]
	public bool SUPERRAREDROP;
	[Header("強制行商人登場")]
	public bool PEDDLER;
	[Header("クリティカルヒット強制発動")]
	public bool TRUE_CRITICAL;
	[Header("テクニカルスキル強制発動")]
	public bool TRUE_TECHNICAL;
	[Header("攻撃失敗強制発動")]
	public bool TRUE_MISS;
	public string ENEMY;
	public int RP;
	public int AP;

	/// <summary>
	/// hungry, maxfood and moviewait receive these values during startup.
	/// </summary>
	[Header("消費食事量")]
	public int HUNGRY;
	[Header("満腹度")]
	public int MAXFOOD;
	[Header("動画待機時間（分）")]
	public int MOVIEWAIT;

	/// <summary>
	/// Base speeds; the get methods below return them doubled while isspeed is true.
	/// </summary>
	static public float movespeed = 128;
	static public float rotatespeed = 640;
	static public float attackspeed = 128;
	static public float bulletspeed = 300;
	static public float textspeed = 50;

	/// <summary>
	/// Set to "Town1", "Town1" and 0 during startup.
	/// </summary>
	static public string start_dungeon;
	static public string start_map;
	static public int start_direct;
	static public int hungry;
	static public int maxfood;
	static public int moviewait;

	/// <summary>
	/// The sound code reads bgm and se from systemData and multiplies them by 0.01 to get volumes.
	/// </summary>
	static public SystemData systemData;
	static public PlayData playData;
	/// <summary>
	/// Keeps its previous value (0 on a fresh start) when the system language is Japanese, and
	/// becomes 1 otherwise; DEF_LANGUAGE overrides both.
	/// </summary>
	static public int language;
	static public int slotnum;

	/// <summary>
	/// Taken from the main camera's cameraManager during startup.
	/// </summary>
	static public float scaling;
	/// <summary>
	/// Reset to false near the end of startup; while true, waits are halved and speeds doubled.
	/// </summary>
	static public bool isspeed;

	static public float block_size;
	[Header("ブロックサイズ")]
	public int BLOCK_SIZE;
	static public int map_size;
	[Header("マップサイズ")]
	public int MAP_SIZE;
	static public int levelfriend;
	public int LEVEL_FRIEND;
	static public int maxfriend;
	public int MAX_FRIEND;
	static public int maxbag;
	public int MAX_BAG;
	static public int maxdeposit;
	public int MAX_DEPOSIT;

	/// <summary>
	/// Selections are held in static fields so they survive scene loads.
	/// </summary>
	static public int selectpage;
	static public int selectslot;
	static public int selectcombipage1;
	static public int selectcombislot1;
	static public int selectcombipage2;
	static public int selectcombislot2;
	public static GameObject talkerobj;
	public static string GAME_MODE;
	public static GameObject mainManager;
	public static string eventID;
	public static CharData selectchar;
	public static CharData targetchar;
	public static ItemData selectitem;
	public static SkillData selectskill;
	public static CharData combi1char;
	public static CharData combi2char;
	public static int selectmemberno;

	/// <summary>
	/// Each Inspector colour is copied to the static field that follows it.
	/// </summary>
	[Header("攻撃系カラー1")]
	public Color COLOR_ITEM1;
	static public Color color_item1;
	[Header("攻撃系カラー2")]
	public Color COLOR_ITEM2;
	static public Color color_item2;
	[Header("防御系カラー1")]
	public Color COLOR_ITEM3;
	static public Color color_item3;
	[Header("防御系カラー2")]
	public Color COLOR_ITEM4;
	static public Color color_item4;
	[Header("服飾系カラー")]
	public Color COLOR_ITEM5;
	static public Color color_item5;
	[Header("回復系カラー")]
	public Color COLOR_ITEM6;
	static public Color color_item6;
	[Header("その系カラー")]
	public Color COLOR_ITEM7;
	static public Color color_item7;

	[Header("品質ハイクオリティ")]
	public Color COLOR_QUALITYBACK1;
	public Color COLOR_QUALITY1;
	[Header("品質スペシャル")]
	public Color COLOR_QUALITYBACK2;
	public Color COLOR_QUALITY2;
	[Header("品質レア")]
	public Color COLOR_QUALITYBACK3;
	public Color COLOR_QUALITY3;
	[Header("品質ユニーク")]
	public Color COLOR_QUALITYBACK4;
	public Color COLOR_QUALITY4;
	[Header("品質レジェンド")]
	public Color COLOR_QUALITYBACK5;
	public Color COLOR_QUALITY5;
	/// <summary>
	/// Index 0 holds a transparent colour for "no quality", and indexes 1 to 5 hold the five
	/// quality tiers in Inspector order.
	/// </summary>
	static public Color[] color_qualityback;
	static public Color[] color_quality;

	[Header("アクティブスキル")]
	public Color COLOR_ACTIVESKILL;
	static public Color color_activeskill;
	[Header("ユニークスキル")]
	public Color COLOR_UNIQUESKILL;
	static public Color color_uniqueskill;
	[Header("パッシブスキル")]
	public Color COLOR_PASSIVESKILL;
	static public Color color_passiveskill;
	[Header("テクニカルスキル")]
	public Color COLOR_TECHNICALSKILL;
	static public Color color_technicalskill;
	[Header("クリティカルスキル")]
	public Color COLOR_CRITICALSKILL;
	static public Color color_criticalskill;

	/// <summary>
	/// Filled at startup with the KNUCKLE0, KNUCKLE1, NAKED0 and NAKED1 database items, each
	/// initialized with init(1, 1).
	/// </summary>
	static public ItemData[] noequipitem;

	void Start () {
		StartCoroutine (startUp ());
	}

	IEnumerator startUp(){
		// Waits one second, or half a second if isspeed is already true from an earlier run.
		yield return new WaitForSeconds (getWaitTime(1.0f));

		Application.targetFrameRate = 30;

		// maincamera must carry a cameraManager component, or this line throws.
		scaling = maincamera.GetComponent<cameraManager> ().getScaling ();

		// debugmode is cleared first so that each check below can only switch it on and never off
		// again.
		debugmode = false;
		// Checks Data/playdata0 to Data/playdata2; any one of them that exists with non-empty text
		// marks this as a debug run.
		for (int n = 0; n <= 2; n++) {
			TextAsset textAsset = Resources.Load ("Data/playdata" + n) as TextAsset;
			if (textAsset != null && textAsset.text != string.Empty) {
				debugmode = true;
			}
		}

		start_str = START_STR;
		start_int = START_INT;
		start_dex = START_DEX;
		// For example, START_STR = 12 with the other two at 10 passes 12 > 10, so debugmode
		// becomes true.
		if (start_str > 10 || start_int > 10 || start_dex > 10) {
			debugmode = true;
		}

		// Each condition copies the Inspector value into the static field and tests the copied
		// value in the same step.
		if ((downloaddata = DOWNLOADDATA) == true) {
			debugmode = true;
		}

		if ((throughwall = THROUG_WALL) == true) {
			debugmode = true;
		}

		if ((noupdata = NO_UPDATA) == true) {
			debugmode = true;
		}

		if ((noautosave = NO_AUTOSAVE) == true) {
			debugmode = true;
		}

		if ((noencount = NO_ENCOUNT) == true) {
			debugmode = true;
		}

		if ((peddlingencount = PEDDLING_ENCOUNT) == true) {
			debugmode = true;
		}

		if ((rareencount = RARE_ENCOUNT) == true) {
			debugmode = true;
		}

		if ((fullmap = FULL_MAP) == true) {
			debugmode = true;
		}

		if ((goldfree = GOLD_FREE) == true) {
			debugmode = true;
		}

		if ((bigbag = BIG_BAG) == true) {
			debugmode = true;
		}

		if ((allfriend = ALL_FRIEND) == true) {
			debugmode = true;
		}

		if ((allskill = ALL_SKILL) == true) {
			debugmode = true;
		}

		if ((allshop = ALL_SHOP) == true) {
			debugmode = true;
		}

		if ((addmodify = ADDMODIFY) == true) {
			debugmode = true;
		}

		if ((alldungeon = ALL_DUNGEON) == true) {
			debugmode = true;
		}

		if ((allability = ALL_ABILITY) == true) {
			debugmode = true;
		}

		if ((team_noinaction = TEAM_NOINACTION) == true) {
			debugmode = true;
		}

		if ((enemy_noinaction = ENEMY_NOINACTION) == true) {
			debugmode = true;
		}

		if ((moviechest = MOVIECHEST) == true) {
			debugmode = true;
		}

		locklevel = LOCKLEVEL;
		// The default -1 leaves debugmode alone; for example, a value of 3 switches it on.
		if (locklevel != -1) {
			debugmode = true;
		}

		trap = TRAP;
		if (trap != string.Empty) {
			debugmode = true;
		}

		if ((normaldrop = NORMALDROP) == true) {
			debugmode = true;
		}

		if ((raredrop = RAREDROP) == true) {
			debugmode = true;
		}

		if ((superdrop = SUPERRAREDROP) == true) {
			debugmode = true;
		}

		if ((peddler = PEDDLER) == true) {
			debugmode = true;
		}

		if ((true_critical = TRUE_CRITICAL) == true) {
			debugmode = true;
		}

		if ((true_technical = TRUE_TECHNICAL) == true) {
			debugmode = true;
		}

		if ((true_miss = TRUE_MISS) == true) {
			debugmode = true;
		}

		if (ENEMY != string.Empty) {
			debugmode = true;
			enemy = ENEMY;
		}

		if (RP != 0) {
			rp = RP;
			debugmode = true;
		}

		if (AP != 0) {
			ap = AP;
			debugmode = true;
		}

		color_item1 = COLOR_ITEM1;
		color_item2 = COLOR_ITEM2;
		color_item3 = COLOR_ITEM3;
		color_item4 = COLOR_ITEM4;
		color_item5 = COLOR_ITEM5;
		color_item6 = COLOR_ITEM6;
		color_item7 = COLOR_ITEM7;

		// Transparent black fills slot 0 of both quality arrays.
		Color quality0 = new Color (0.0f, 0.0f, 0.0f, 0.0f);

		color_qualityback = new Color[6]{ quality0, COLOR_QUALITYBACK1, COLOR_QUALITYBACK2, COLOR_QUALITYBACK3, COLOR_QUALITYBACK4, COLOR_QUALITYBACK5 };
		color_quality = new Color[6]{ quality0, COLOR_QUALITY1, COLOR_QUALITY2, COLOR_QUALITY3, COLOR_QUALITY4, COLOR_QUALITY5 };

		color_activeskill = COLOR_ACTIVESKILL;
		color_uniqueskill = COLOR_UNIQUESKILL;
		color_passiveskill = COLOR_PASSIVESKILL;
		color_technicalskill = COLOR_TECHNICALSKILL;
		color_criticalskill = COLOR_CRITICALSKILL;

		// The integer Inspector value becomes a float here.
		block_size = BLOCK_SIZE;
		map_size = MAP_SIZE;
		levelfriend = LEVEL_FRIEND;
		maxfriend = MAX_FRIEND;
		maxbag = MAX_BAG;
		maxdeposit = MAX_DEPOSIT;

		start_dungeon = "Town1";
		start_map = "Town1";
		start_direct = 0;
		hungry = HUNGRY;
		maxfood = MAXFOOD;
		moviewait = MOVIEWAIT;

		// The version is published before the system data is loaded and saved again.
		versioninfo = version;		
		dataManager.LoadSystemdata ();
		dataManager.SaveSystemdata ();

		// Any system language other than Japanese selects language 1.
		if (Application.systemLanguage.ToString () != "Japanese") {
			language = 1;
		}

		// This runs after the system-language check, so a set DEF_LANGUAGE always wins; for
		// example, DEF_LANGUAGE = 0 keeps Japanese on an English device.
		if (DEF_LANGUAGE != -1) {
			language = DEF_LANGUAGE;
		}

		slotnum = 3;

		noequipitem = new ItemData[4];
		noequipitem [0] = dataManager.findItemDB ("KNUCKLE0");
		noequipitem [0].init (1, 1);
		noequipitem [1] = dataManager.findItemDB ("KNUCKLE1");
		noequipitem [1].init (1, 1);
		noequipitem [2] = dataManager.findItemDB ("NAKED0");
		noequipitem [2].init (1, 1);
		noequipitem [3] = dataManager.findItemDB ("NAKED1");
		noequipitem [3].init (1, 1);

		// Speed mode is switched off after the startup wait.
		isspeed = false;

		// Requires info to be assigned in the Inspector; it shows the local text stored under
		// "fiction".
		info.text = dataManager.findLocalText ("fiction");

		// The title scene is scheduled only after all the statics above are set.
		StartCoroutine (showTitle ());
	}

	IEnumerator showTitle(){
		// Waits four seconds, or two seconds in speed mode, before loading the "Title" scene.
		yield return new WaitForSeconds (getWaitTime(4.0f));
		SceneManager.LoadScene ("Title");
	}

	void Update () {
	}

	/// <summary>
	/// Instantiates a copy of instanceObj; a null name keeps Unity's default clone name.
	/// </summary>
	static public GameObject setUI(GameObject instanceObj,string name=null){
		GameObject addObj;
		addObj = Instantiate (instanceObj);
		if (name != null) {
			addObj.name = name;
		}

		return addObj;
	}

	static public void deleteUI(GameObject UIDelObj){
		Destroy (UIDelObj);
	}


	/// <summary>
	/// Does nothing while noautosave is set; otherwise it stores mode in playData, which must
	/// already exist, and saves the play data.
	/// </summary>
	static public void saveAuto(string mode){
		if (noautosave == true) {
			return;
		}
		playData.mode = mode;
		dataManager.SavePlaydata ();
	}

	/// <summary>
	/// Looks up the object named "LoadingText"; "NEW" replaces its text, "ADD" appends to it, and
	/// any other mode or a missing object leaves everything unchanged.
	/// </summary>
	static public void updateLoading(string mode,string text){
		GameObject loadtextObj = GameObject.Find ("LoadingText");
		if (loadtextObj != null) {
			if (mode == "NEW") {
				loadtextObj.GetComponent<Text> ().text = text;
			}
			if (mode == "ADD") {
				loadtextObj.GetComponent<Text> ().text += text;
			}
		}
	}
	/// <summary>
	/// Halves the requested wait in speed mode; for example, 2.0 becomes 1.0.
	/// </summary>
	static public float getWaitTime(float time){
		float result;
		result = time;
		if (isspeed == true) {
			result = time / 2.0f;
		}

		return result;
	}

	/// <summary>
	/// Doubles the base speed in speed mode; for example, 128 becomes 256. The rotate, attack,
	/// bullet and text getters below follow the same rule.
	/// </summary>
	static public float getMovespeed(){
		float result;
		result = movespeed;
		if (isspeed == true) {
			result = result * 2.0f;
		}

		return result;
	}

	static public float getRotatespeed(){
		float result;
		result = rotatespeed;
		if (isspeed == true) {
			result = result * 2.0f;
		}

		return result;
	}

	static public float getAttackspeed(){
		float result;
		result = attackspeed;
		if (isspeed == true) {
			result = result * 2.0f;
		}

		return result;
	}

	static public float getBulletspeed(){
		float result;
		result = bulletspeed;
		if (isspeed == true) {
			result = result * 2.0f;
		}

		return result;
	}

	static public float getTextspeed(){
		float result;
		result = textspeed;
		if (isspeed == true) {
			result = result * 2.0f;
		}

		return result;
	}

	/// <summary>
	/// Maps a direction code from 0 to 7, clockwise from +y in eighths: 0 gives (0,1), 1 gives
	/// (1,1), 2 gives (1,0), and so on up to 7, which gives (-1,1). Diagonals are not normalized,
	/// so their length is about 1.41, and any other code returns (0,0).
	/// </summary>
	static public Vector2 getDirectway(int direct){
		Vector2 vector;
		vector = new Vector2 (0.0f, 0.0f);
		if (direct == 0) {
			vector.y = 1.0f;
		}
		if (direct == 1) {
			vector.x = 1.0f;
			vector.y = 1.0f;
		}
		if (direct == 2) {
			vector.x = 1.0f;
		}
		if (direct == 3) {
			vector.x = 1.0f;
			vector.y = -1.0f;
		}
		if (direct == 4) {
			vector.y = -1.0f;
		}
		if (direct == 5) {
			vector.x = -1.0f;
			vector.y = -1.0f;
		}
		if (direct == 6) {
			vector.x = -1.0f;
		}
		if (direct == 7) {
			vector.x = -1.0f;
			vector.y = 1.0f;
		}

		return vector;
	}
}
