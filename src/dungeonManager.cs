using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// On mainManager in the Dungeon scene. Builds the area of playData.dungeonID from its map
/// (Data/Map/ID.json: floor rows, talkers, enemies, boss, events, objects, chests, drops) and runs
/// the turns: the hero's action, then every other character's, then time passes and the dead fall.
/// </summary>
public class dungeonManager : MonoBehaviour {
	public GameObject UIPlayer, UIMap, UITalk, UIItem, UIStatus, UIAbility, UIGetAbility, UIDungeon, UIDeposit, UIHelp, UISkill, UISetting, UIModify;
	public GameObject UIGameover, UIClear, UIDungeonName, UIEvent, UITutorial;
	public GameObject DungeonObjBox;
	public GameObject subcamera;
	public GameObject darkness;
	public GameObject herostatus;
	public GameObject playerobj;
	public DungeonData dungeondata;
	public CharData[,] matrixCharObj;
	public List<ItemData> evacuationbag;
	public EffectData trapeffect;
	public bool isturn;
	public int isevent;
	public int killedcharnum;

	JsonData map;
	List<EventData> mapevent;
	List<string> onceevent;
	bool isdamagefloor;
	bool iscleared;

	void Awake(){
		gameManager.mainManager = gameObject;
	}

	void Start(){
		UIMap = Instantiate(UIMap);
		isevent = -1;
		moveDungeon(true);
	}

	void Update(){
		showHeroStatus();
	}

	//マップを組み立てて主人公を置く
	public void moveDungeon(bool flag){
		PlayData pd = gameManager.playData;
		isturn = true;
		foreach(Transform child in DungeonObjBox.transform){
			Destroy(child.gameObject);
		}
		dungeondata = dataManager.findDungeonDB(pd.dungeonID);
		// An area the gate lists (showlv > 0) is recorded once it is reached.
		if(dungeondata.showlv > 0 && !pd.dungeon.Contains(dungeondata.id)){
			pd.dungeon.Add(dungeondata.id);
			pd.maxdungeonlevel = System.Math.Max(pd.maxdungeonlevel,dungeondata.lv);
		}
		map = JsonMapper.ToObject(Resources.Load<TextAsset>("Data/Map/"+pd.dungeonID).text);
		matrixCharObj = new CharData[gameManager.map_size,gameManager.map_size];
		// A new area (or a new game) gets fresh enemies, chests and drops; a saved one keeps its own.
		if(pd.mapID != pd.dungeonID || pd.chestdata == null){
			newMap(pd);
		}
		foreach(CharData c in pd.activechardata){
			instanceCharObj(c);
		}
		JsonData list = get("talkers");
		for(int i=0;i<list.Count;i++){
			CharData c = dataManager.findCharDB((string)list[i]["id"]);
			c.init((int)list[i]["x"],(int)list[i]["y"],(int)list[i]["direct"],1);
			c.setType("TALKER");
			instanceCharObj(c);
			c.getLink3DObj().name = (string)list[i]["name"];
		}
		mapevent = new List<EventData>();
		onceevent = new List<string>();
		list = get("events");
		for(int i=0;i<list.Count;i++){
			EventData e = dataManager.findEventDB((string)list[i]["id"]);
			e.x = (int)list[i]["x"];
			e.y = (int)list[i]["y"];
			if(list[i].ContainsKey("once")){
				onceevent.Add(e.eventid);
			}
			if(list[i].ContainsKey("items") && pd.peddleritemdata.Count == 0){
				pd.peddleritemdata = items(list[i]["items"]);
			}
			if(!isDone(e.eventid)){
				mapevent.Add(e);
				if(e.obj != string.Empty){
					putObj(e.obj,e.obj+"("+e.eventid+")",e.x,e.y);
				}
			}
		}
		// A dungeon's peddler stays until the visit ends: UITalk clears peddlerevent and the goods,
		// and a peddler with no goods (town's too) has gone (getMapEvent).
		EventData peddler = pd.peddlerevent;
		if(peddler != null){
			mapevent.Add(peddler);
			CharData c = dataManager.findCharDB("Talker0");
			c.init(peddler.x,peddler.y,4,1);
			c.setType("TALKER");
			instanceCharObj(c);
			c.getLink3DObj().name = peddler.cameraobj;
		}
		// Other named objects (fake walls, pits, gates); "once" leaves one out after its event.
		list = get("objects");
		for(int i=0;i<list.Count;i++){
			if(!list[i].ContainsKey("once") || pd.getEventFlag(null,(string)list[i]["once"]) == 0){
				putObj((string)list[i]["obj"],(string)list[i]["name"],(int)list[i]["x"],(int)list[i]["y"]);
			}
		}
		for(int i=0;i<pd.chestevent.Length;i++){
			EventData e = pd.chestevent[i];
			if(e != null && pd.chestdata[i] != null){
				putObj(e.obj,e.obj+"("+e.eventid+(e.category == "CHESTBOSS" ? string.Empty : e.chestno.ToString())+")",pd.chestdata[i].x,pd.chestdata[i].y);
			}
		}
		for(int x=0;x<gameManager.map_size;x++){
			for(int y=0;y<gameManager.map_size;y++){
				if(pd.matrixItemObj[x][y] != null){
					putObj("Drop","DROPITEM("+x+y+")",x,y);
				}
			}
		}
		instanceCharObj(pd.getHeroData());
		playerobj = pd.getHeroData().getLink3DObj();
		setDamageFloor();
		setDarkness();
		soundManager.playBGM(dungeondata.bgm);
		isturn = false;
		startDungeon(flag);
	}

	void newMap(PlayData pd){
		pd.mapID = pd.dungeonID;
		pd.activechardata = new List<CharData>();
		JsonData list = get("enemies");
		for(int i=0;i<list.Count && !gameManager.noencount;i++){
			// The enemy switch puts that enemy in every enemy's place.
			CharData c = dataManager.findCharDB(string.IsNullOrEmpty(gameManager.enemy) ? (string)list[i]["id"] : gameManager.enemy);
			c.init((int)list[i]["x"],(int)list[i]["y"],(int)list[i]["direct"],dungeondata.lv);
			c.setType("ENEMY");
			pd.activechardata.Add(c);
		}
		// A peddler turns up now and then (always with the peddlingencount or peddler switch).
		pd.peddlerevent = null;
		if(map.ContainsKey("peddler") && (gameManager.peddlingencount || gameManager.peddler || Random.Range(0,10) == 0)){
			pd.peddlerevent = dataManager.findEventDB("PEDDLER0");
			pd.peddlerevent.x = (int)map["peddler"]["x"];
			pd.peddlerevent.y = (int)map["peddler"]["y"];
			pd.peddleritemdata = items(map["peddler"]["items"]);
		}
		// The last chest slot is kept for the boss chest.
		list = get("chests");
		pd.chestdata = new ChestData[list.Count+1];
		pd.chestevent = new EventData[list.Count+1];
		pd.bosschestno = list.Count;
		for(int i=0;i<list.Count;i++){
			ChestData chest = new ChestData();
			chest.no = i;
			chest.x = (int)list[i]["x"];
			chest.y = (int)list[i]["y"];
			chest.locklevel = gameManager.locklevel != -1 ? gameManager.locklevel : (int)list[i]["lock"];
			chest.trap = string.IsNullOrEmpty(gameManager.trap) ? (string)list[i]["trap"] : gameManager.trap;
			chest.itemdata = items(list[i]["items"]);
			pd.chestdata[i] = chest;
			pd.chestevent[i] = dataManager.findEventDB(list[i].ContainsKey("movie") || gameManager.moviechest ? "CHESTMOVIE" : "CHESTRANDOM");
			pd.chestevent[i].chestno = i;
		}
		pd.matrixItemObj = new ItemData[gameManager.map_size][];
		for(int x=0;x<gameManager.map_size;x++){
			pd.matrixItemObj[x] = new ItemData[gameManager.map_size];
		}
		list = get("drops");
		for(int i=0;i<list.Count;i++){
			ItemData item = dataManager.findItemDB((string)list[i]["item"]);
			item.init(1,1);
			pd.matrixItemObj[(int)list[i]["x"]][(int)list[i]["y"]] = item;
		}
	}

	List<ItemData> items(JsonData ids){
		List<ItemData> list = new List<ItemData>();
		for(int i=0;i<ids.Count;i++){
			list.Add(dataManager.findItemDB((string)ids[i]));
			list[i].init(1,1);
		}
		return list;
	}

	JsonData get(string key){
		return map.ContainsKey(key) ? map[key] : JsonMapper.ToObject("[]");
	}

	bool isDone(string eventid){
		return onceevent.Contains(eventid) && gameManager.playData.getEventFlag(null,eventid) > 0;
	}

	//Prefab/Event/の物をマップに置く
	GameObject putObj(string obj, string name, int x, int y){
		GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/Event/"+obj));
		inst.name = name;
		inst.transform.SetParent(DungeonObjBox.transform);
		inst.transform.position = new Vector3(x*gameManager.block_size,0,y*gameManager.block_size);
		return inst;
	}

	public void instanceCharObj(CharData c){
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/Char/"+c.getID()));
		obj.name = c.getID();
		obj.transform.SetParent(DungeonObjBox.transform);
		obj.GetComponent<ObjControler>().init(c,matrixCharObj);
	}

	//操作パネルと名前の表示(初回はチュートリアル付き)
	public void startDungeon(bool flag){
		Destroy(GameObject.Find("UIPlayer(Clone)"));
		GameObject ui = gameManager.setUI(UIPlayer);
		gameManager.setUI(UIDungeonName).GetComponent<UIDungeonName>().init(dungeondata);
		isevent = 0;
		if(flag && gameManager.playData.getEventFlag(null,"TUTORIAL") == 0){
			gameManager.playData.progressEvent("TUTORIAL");
			gameManager.setUI(UITutorial).GetComponent<UITutorial>().init(dataManager.findLocalText("tutorial0"),ui);
		}
	}

	// The status line stays on screen under every window; the control panel's cooldowns when it is there.
	public void showHeroStatus(){
		CharData hero = gameManager.playData.getHeroData();
		herostatus.transform.Find("Level").GetComponent<Text>().text = "Lv " + hero.getLevel();
		herostatus.transform.Find("HP").GetComponent<Text>().text = "HP " + hero.getHp() + "/" + hero.getMaxHp();
		herostatus.transform.Find("SP").GetComponent<Text>().text = "SP " + hero.getSp() + "/" + hero.getMaxSp();
		herostatus.transform.Find("Food").GetComponent<Text>().text = "Food " + gameManager.playData.food;
		herostatus.transform.Find("Gold").GetComponent<Text>().text = gameManager.playData.gold + " G";
		GameObject ui = GameObject.Find("UIPlayer(Clone)");
		if(ui != null){
			ui.GetComponent<UIPlayer>().showButtonCT();
		}
	}

	public void setcomment(string key){
		comment(dataManager.findLocalText(key),true);
	}

	void comment(string text, bool isnew = false){
		Text obj = herostatus.transform.Find("Comment").GetComponent<Text>();
		obj.text = isnew || obj.text == string.Empty ? text : obj.text + " / " + text;
	}

	// Play area 8..22: '#' wall, '.' floor, '*' damage floor, '~' only when floating; ' ' off the edge.
	char cell(int x, int y){
		if(x < 8 || x > 22 || y < 8 || y > 22){
			return ' ';
		}
		return ((string)map["floor"][22-y])[x-8];
	}

	public int getIsOneStepOkNg(CharData c, int direct, bool a, bool b){
		Vector2 way = gameManager.getDirectway(direct);
		int x = c.getLocationX()+(int)way.x;
		int y = c.getLocationY()+(int)way.y;
		char ch = cell(x,y);
		if(ch == ' '){
			return -2;
		}
		if(gameManager.throughwall && c.getID() == "Hero"){
			return 1;
		}
		// A door, chest or other event met face on stands in the way.
		if(ch == '#' || getMapEvent(x,y,0,0,1) != null){
			return 0;
		}
		return ch == '~' ? 2 : 1;
	}

	public List<CharData> getMatrixChardate(CharData c, int direct, int distance){
		Vector2 way = gameManager.getDirectway(direct);
		List<CharData> list = new List<CharData>();
		CharData t = getMapChar(c.getLocationX()+(int)way.x*distance,c.getLocationY()+(int)way.y*distance);
		if(t != null){
			list.Add(t);
		}
		return list;
	}

	public CharData getMapChar(int x, int y){
		if(x < 0 || y < 0 || x >= gameManager.map_size || y >= gameManager.map_size){
			return null;
		}
		return matrixCharObj[x,y];
	}

	// The event distance cells ahead (0 = the cell itself) that fires the way driven says.
	public EventData getMapEvent(int x, int y, int direct, int distance = 1, int driven = 1){
		PlayData pd = gameManager.playData;
		Vector2 way = gameManager.getDirectway(direct);
		x += (int)way.x*distance;
		y += (int)way.y*distance;
		if(cell(x,y) == ' '){
			return null;
		}
		List<EventData> list = mapevent.FindAll(e => e.x == x && e.y == y && !isDone(e.eventid) && (e.category != "PEDDLER0" || pd.peddleritemdata.Count > 0));
		for(int i=0;i<pd.chestevent.Length;i++){
			if(pd.chestevent[i] != null && pd.chestdata[i] != null && pd.chestdata[i].x == x && pd.chestdata[i].y == y){
				list.Add(pd.chestevent[i]);
			}
		}
		if(pd.matrixItemObj[x][y] != null){
			EventData e = dataManager.findEventDB("ITEM");
			e.x = x;
			e.y = y;
			list.Add(e);
		}
		return list.Find(e => e.driven == driven);
	}

	public Vector2 setCharPosition(CharData c, bool flag){
		while(true){
			int x = Random.Range(8,23);
			int y = Random.Range(8,23);
			if(cell(x,y) == '.' && matrixCharObj[x,y] == null && getMapEvent(x,y,0,0,1) == null && getMapEvent(x,y,0,0,0) == null){
				return new Vector2(x,y);
			}
		}
	}

	// Floor '*' hurts unless the bag holds the map's "damagefloor" item (a trade can give it).
	public void setDamageFloor(){
		isdamagefloor = !map.ContainsKey("damagefloor") || gameManager.playData.getBagItemuNum((string)map["damagefloor"]) == 0;
	}

	// Without lamp light a dungeon (not a town, lv 0) is dark.
	public void setDarkness(){
		darkness.SetActive(dungeondata.lv > 0 && gameManager.playData.lamp <= 0);
	}

	public void startTurn(){
		comment(string.Empty,true);
		StartCoroutine(turn());
	}

	IEnumerator turn(){
		PlayData pd = gameManager.playData;
		CharData hero = pd.getHeroData();
		bool isstep = hero.getAdvance() > 0;
		act(hero);
		yield return new WaitForSeconds(gameManager.getWaitTime(0.2f));
		foreach(CharData c in new List<CharData>(pd.activechardata)){
			if(c.getHp() > 0 && hero.getHp() > 0){
				GetComponent<thinkingManager>().startThinking(c,1);
				act(c);
			}
		}
		//時間経過: poison takes its level in HP
		foreach(CharData c in new List<CharData>(pd.activechardata){hero}){
			damage(c,c.getStatusLevel("POISON"));
			c.countdown();
		}
		pd.food -= gameManager.hungry;
		if(pd.food < 0){
			pd.food = 0;
			damage(hero,1);
		}
		if(pd.lamp > 0){
			pd.lamp--;
			if(pd.lamp == 0){
				setDarkness();
			}
		}
		if(isdamagefloor && cell(hero.getLocationX(),hero.getLocationY()) == '*' && !hero.isFloat()){
			damage(hero,hero.getMaxHp()/10);
		}
		foreach(CharData c in new List<CharData>(pd.activechardata)){
			if(c.getHp() <= 0){
				kill(c);
			}
		}
		if(hero.getHp() <= 0){
			gameover();
			yield break;
		}
		// Waits while UIClear is shown; the last dungeon's clear is the ending.
		while(killedcharnum > 0){
			yield return null;
		}
		List<DungeonData> all = dataManager.getDungeonDB();
		if(iscleared && all[all.Count-1].id == dungeondata.id){
			List<string> text = new List<string>{dataManager.findLocalText("ending0"),dataManager.findLocalText("ending1")};
			gameManager.setUI(UIEvent).GetComponent<UIEvent>().init("ENDING",text);
			yield break;
		}
		iscleared = false;
		if(isstep){
			GetComponent<eventManager>().setMoveFinish();
		}
		isturn = false;
	}

	//選んだ行動をする(歩く、殴る、撃つ、スキル、待つ)
	void act(CharData c){
		c.getLink3DObj().GetComponent<ObjControler>().init(c,matrixCharObj);
		if(c.getMeleeAction() > 0){
			hit(c,getMatrixChardate(c,c.getDirect(),1),c.getAtk1());
		}else if(c.getIndirectAction() > 0){
			// The shot flies on until it meets someone or a wall.
			Vector2 way = gameManager.getDirectway(c.getDirect());
			for(int d=1;d<15;d++){
				char ch = cell(c.getLocationX()+(int)way.x*d,c.getLocationY()+(int)way.y*d);
				if(ch == ' ' || ch == '#'){
					break;
				}
				if(getMatrixChardate(c,c.getDirect(),d).Count > 0){
					hit(c,getMatrixChardate(c,c.getDirect(),d),c.getAtk2(),true);
					break;
				}
			}
		}else if(c.getUseSkill() != null){
			SkillData skill = c.getUseSkill();
			if(skill.getSkillType(0) == "RETURN"){
				EventData home = dataManager.findEventDB("TONEXT-FLOOR");
				DungeonData town = dataManager.findDungeonDB(gameManager.start_dungeon);
				home.t_dungeon = town.id;
				home.t_x = town.posx;
				home.t_y = town.posy;
				isevent = 1;
				GetComponent<eventManager>().driveEvent(home);
			}else if(skill.getSkillType(0) == "HEAL"){
				c.setHp(c.getHp()+skill.power1[0]);
				soundManager.playSE("stay");
			}else{
				hit(c,getMatrixChardate(c,c.getDirect(),1),c.getAtk1()*skill.power1[0]/100);
			}
		}
		c.resetAction();
	}

	// The figures the status screen shows: the target evades on its evasion %, the attack's critical
	// rate (per mille; a shot's is the second, skills and items hit as melee) doubles the blow,
	// guard takes its % off (at least 1), and the blow repeats getAch + 1 times while the target
	// stands. The true_critical switch makes every blow critical, true_miss makes every blow miss.
	void hit(CharData a, List<CharData> list, int atk, bool shot = false){
		if(list.Count == 0 || list[0].getTeamNo() == a.getTeamNo() || list[0].getTeamNo() == 0){
			return;
		}
		CharData t = list[0];
		int blows = shot ? a.getAch2() : a.getAch1();
		int chrate = shot ? a.getChRate2() : a.getChRate1();
		for(int i=0;i<=blows && t.getHp() > 0;i++){
			int dmg = System.Math.Max(atk*(100-t.getDfRate())/100,1);
			string image = "hit";
			if(gameManager.true_miss || Random.Range(0,100) < t.getAvRate()){
				dmg = 0;
				image = "miss";
			}else if(gameManager.true_critical || Random.Range(0,1000) < chrate){
				dmg *= 2;
				image = "critical";
			}
			t.isboot = true;
			damage(t,dmg);
			soundManager.playSE("hit");
			showDamage(t,dmg,image == "miss" ? 2 : 0,image);
		}
	}

	void damage(CharData c, int dmg){
		int hp = c.getHp()-dmg;
		// team_noinaction and enemy_noinaction keep their side alive.
		if(hp < 1 && ((c.getTeamNo() == 1 && gameManager.team_noinaction) || (c.getTeamNo() == -1 && gameManager.enemy_noinaction))){
			hp = 1;
		}
		c.setHp(hp);
	}

	//ダメージの数字(コメント欄)とヒットマーク(Prefab/Effect/)
	void showDamage(CharData c, int dmg, int criticalandmiss, string image){
		comment(c.getName()+" "+(criticalandmiss == 2 ? image : "-"+dmg));
		if(image != string.Empty && c.getLink3DObj() != null){
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/Effect/"+image));
			obj.transform.position = c.getLink3DObj().transform.position;
			StartCoroutine(deleteObj(obj));
		}
	}

	IEnumerator deleteObj(GameObject obj){
		yield return new WaitForSeconds(gameManager.getWaitTime(1.0f));
		Destroy(obj);
	}

	//倒れた敵: 経験値、ゴールド、落とし物。ボスは宝箱を残しクリア
	void kill(CharData c){
		PlayData pd = gameManager.playData;
		pd.activechardata.Remove(c);
		matrixCharObj[c.getLocationX(),c.getLocationY()] = null;
		Destroy(c.getLink3DObj());
		soundManager.playSE("delchar");
		pd.getHeroData().addExp(c.exp);
		pd.gold += c.gold;
		if(map.ContainsKey("boss") && (string)map["boss"] == c.getID()){
			ChestData chest = new ChestData();
			chest.no = pd.bosschestno;
			chest.x = c.getLocationX();
			chest.y = c.getLocationY();
			ItemData item = c.drop == string.Empty ? null : dataManager.findItemDB(c.drop);
			if(item != null){
				item.init(1,1);
				chest.itemdata.Add(item);
			}
			pd.bosschest = chest;
			pd.chestdata[chest.no] = chest;
			pd.chestevent[chest.no] = dataManager.findEventDB("CHESTBOSS");
			putObj(pd.chestevent[chest.no].obj,pd.chestevent[chest.no].obj+"("+pd.chestevent[chest.no].eventid+")",chest.x,chest.y);
			killedcharnum++;
			iscleared = true;
			gameManager.setUI(UIClear).GetComponent<UIClear>().init(dungeondata,item);
		}else if(c.drop != string.Empty && pd.matrixItemObj[c.getLocationX()][c.getLocationY()] == null){
			ItemData item = dataManager.findItemDB(c.drop);
			item.init(1,1);
			pd.matrixItemObj[c.getLocationX()][c.getLocationY()] = item;
			putObj("Drop","DROPITEM("+c.getLocationX()+c.getLocationY()+")",c.getLocationX(),c.getLocationY());
		}
	}

	// The hero falls: the bag is kept aside in evacuationbag (UIGameover gives it back after an
	// ad; going home without one keeps only what is equipped) and the hero wakes in the town, saved so.
	void gameover(){
		PlayData pd = gameManager.playData;
		CharData hero = pd.getHeroData();
		evacuationbag = pd.bagitemdata;
		pd.bagitemdata = evacuationbag.FindAll(item => pd.getIsEquiping(item.getBagID()));
		DungeonData town = dataManager.findDungeonDB(gameManager.start_dungeon);
		pd.dungeonID = town.id;
		hero.setLocationX(town.posx);
		hero.setLocationY(town.posy);
		hero.setDirect(gameManager.start_direct);
		hero.resetStatus("RESET");
		hero.setHp(hero.getMaxHp());
		playerobj.transform.eulerAngles = new Vector3(90,0,0);
		gameManager.saveAuto("DUNGEON");
		Destroy(GameObject.Find("UIPlayer(Clone)"));
		gameManager.setUI(UIGameover);
	}

	// After trapManager: shows the trap's hits, then hands the turn back.
	public IEnumerator startTrap(){
		if(trapeffect != null){
			foreach(NumData numdata in trapeffect.numdata){
				foreach(ShowData show in numdata.showdata){
					if(show.hitsound != string.Empty){
						soundManager.playSE(show.hitsound);
					}
					showDamage(show.chardata,show.damage,show.criticalandmiss,show.hitimage1);
				}
				yield return new WaitForSeconds(gameManager.getWaitTime(0.5f));
			}
			trapeffect = null;
		}
		isturn = false;
	}
}
