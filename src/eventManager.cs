/*
 * Runs dungeon map events for the hero. driveEvent branches on an event's category string to play
 * a sound, show a dialog or talk UI, change bag items and event progress in gameManager.playData,
 * and spawn, swap or destroy scene objects found by name. The event being handled is kept in
 * drivingevent, because many steps finish later. Dialogs, the curtain and the talk UI are handed
 * this GameObject and the name of a method here, such as move, nomove, actionmove, actionsell or
 * actionget. Coroutines and the ad handlers also read drivingevent when they run. setMoveFinish is
 * the entry after a step: it sets dungeonManager.isevent to 1 and calls driveEvent, whose branches
 * then lower or reset isevent, or clear isturn and leave the rest to a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements ;

public class eventManager : MonoBehaviour {
	public Dictionary<string,EventData> eventdata;
	/// <summary>
	/// Event currently being handled. driveEvent sets it first, and every callback, coroutine and
	/// ad handler below reads it, so a later driveEvent call replaces the event they act on.
	/// </summary>
	private EventData drivingevent;

	void Start () {
		
	}

	void Update () {
	}

	/// <summary>
	/// Each category check compares against a different literal, so at most one branch runs per
	/// call. Text fields such as title, comment1 and comment2 are indexed by gameManager.language.
	/// Callback names are passed as strings next to this.gameObject, so each string must stay in
	/// step with the method name it matches below.
	/// </summary>
	public void driveEvent(EventData eventdata){
		// Stored before any branch runs, because the callbacks and coroutines started below read
		// drivingevent rather than the parameter.
		drivingevent = eventdata;
		// Walls only play a bump sound and send dontMoveforEvent to the player UI object; isevent
		// and isturn are not touched here.
		if(eventdata.category=="WALL" || eventdata.category=="WALL2"){
			soundManager.playSE("hit");
			GameObject playerobj = GameObject.Find("UIPlayer(Clone)").gameObject;
			playerobj.SendMessage("dontMoveforEvent");
		}
		// A fake wall named by searchname is shrunk away by deleteFakeobj, which lowers isevent at
		// its end. Progress is recorded whether or not the object was found.
		if(eventdata.category=="FAKE"){
			GameObject destroyobj = GameObject.Find(drivingevent.searchname);
			if(destroyobj != null){
				soundManager.playSE("delchar");
				StartCoroutine(deleteFakeobj(destroyobj));
			}
			gameManager.playData.progressEvent(eventdata.eventid);
		}
		// An empty needitem1 means no key is needed. With the key, comment2 is shown, progress is
		// recorded and the object named obj(eventid) is removed, e.g. Door(E5) for obj Door and
		// eventid E5. Without it, comment1 is shown with the event's own sound.
		if(eventdata.category=="KEY"){
			bool havekey = false;
			//固定キーの確認
			if(eventdata.needitem1 != string.Empty){
				// The loop does not stop at the first match; one matching bag item is enough.
				for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
					if(gameManager.playData.bagitemdata[i].itemid == eventdata.needitem1){
						havekey = true;
					}
				}
			}else{
				havekey = true;
			}

			if(havekey){
				soundManager.playSE("open");
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("OKONLY",eventdata.title[gameManager.language],eventdata.comment2[gameManager.language],null,string.Empty,string.Empty,null);
				
				gameManager.playData.progressEvent(eventdata.eventid);
				GameObject target = GameObject.Find(eventdata.obj+"("+eventdata.eventid+")");
				if(target != null){
					Destroy(target);
				}
			}else{
				soundManager.playSE(eventdata.se);
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("OKONLY",eventdata.title[gameManager.language],eventdata.comment1[gameManager.language],null,string.Empty,string.Empty,null);
			}
			// isturn is cleared for both outcomes, as in the other dialog-based branches.
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}
		// Unlike KEY, there is no empty-needitem1 shortcut. Holding the item opens a YES/NO dialog
		// that names move as its callback; otherwise comment1 is shown with no callback.
		if(eventdata.category=="KEYMOVE"){
			bool havekey = false;
			//固定キーの確認
			for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
				if(gameManager.playData.bagitemdata[i].getItemID() == eventdata.needitem1){
					havekey = true;
				}
			}
			if(havekey){
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("YESNO",string.Empty,eventdata.comment2[gameManager.language],this.gameObject,"move",string.Empty,null);
			}else{
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,eventdata.comment1[gameManager.language],null,string.Empty,string.Empty,null);
			}
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}
		// The talker object is stored in gameManager.talkerobj before the talk UI is built, and
		// the line is wrapped in 「」 brackets. The player UI object is destroyed while the talk UI
		// is up. Progress is recorded immediately, not when the talk ends.
		if(eventdata.category=="TALK"){
			soundManager.playSE("click");
			gameManager.talkerobj = eventdata.getInstObj();
			GameObject obj = Instantiate(gameManager.mainManager.GetComponent<dungeonManager>().UITalk);
			obj.GetComponent<UITalk>().init("TALK",eventdata.title[gameManager.language],"「"+eventdata.comment1[gameManager.language]+"」",eventdata.cameraobj,null,string.Empty);
			
			Destroy(GameObject.Find("UIPlayer(Clone)"));
			
			gameManager.playData.progressEvent(eventdata.eventid);

		}
		// Service NPCs open the shared talk UI in the mode named by the category.
		// gameManager.eventID is set before the UI is created. This branch builds the UI through
		// gameManager.setUI rather than Instantiate.
		if(eventdata.category=="GATEKEERPER" || eventdata.category=="SHOP" || eventdata.category=="PEDDLER0" 
		   || eventdata.category=="BLACKSMITH" || eventdata.category=="INN" || eventdata.category=="BANK" ||eventdata.category=="GUILD"){
			gameManager.eventID = eventdata.eventid;
			soundManager.playSE("click");
			GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UITalk);
			obj.GetComponent<UITalk>().init(eventdata.category,string.Empty,string.Empty,eventdata.cameraobj,null,string.Empty);
			Destroy(GameObject.Find("UIPlayer(Clone)"));
		}
		// An empty needitem1 or needitem2 counts as already held, and the bag is scanned only
		// while one is still missing. Holding both opens the talk with comment2 and actionExchange
		// as its callback; otherwise a plain TALK with comment1 runs. Progress is recorded in both
		// cases.
		if(eventdata.category=="TALKEXCHANGE"){
			soundManager.playSE("click");

                        bool chk1 = false;
			bool chk2 = false;
			if(eventdata.needitem1 == string.Empty){
				chk1 = true;
			}
			if(eventdata.needitem2 == string.Empty){
				chk2 = true;
			}

			//固定キーの確認
			if(!chk1 || !chk2){
				for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
					if(gameManager.playData.bagitemdata[i].getItemID() == eventdata.needitem1){
						chk1 = true;
					}
					if(gameManager.playData.bagitemdata[i].getItemID() == eventdata.needitem2){
						chk2 = true;
					}
				}
			}
			if(chk1 && chk2){

				//全部持っているので交換
				gameManager.talkerobj = eventdata.getInstObj();
				GameObject obj = Instantiate(gameManager.mainManager.GetComponent<dungeonManager>().UITalk);
				obj.GetComponent<UITalk>().init(eventdata.category,eventdata.title[gameManager.language],"「"+eventdata.comment2[gameManager.language]+"」",eventdata.cameraobj,this.gameObject,"actionExchange");
				
				Destroy(GameObject.Find("UIPlayer(Clone)"));
			}else{
				//持っていない
				gameManager.talkerobj = eventdata.getInstObj();
				GameObject obj = Instantiate(gameManager.mainManager.GetComponent<dungeonManager>().UITalk);
				obj.GetComponent<UITalk>().init("TALK",eventdata.title[gameManager.language],"「"+eventdata.comment1[gameManager.language]+"」",eventdata.cameraobj,null,string.Empty);
				
				Destroy(GameObject.Find("UIPlayer(Clone)"));

			}

			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
			gameManager.playData.progressEvent(eventdata.eventid);

		}
		// Records the event id and opens dungeonManager.UIDungeon through setUI, then removes the
		// player UI object.
		if(eventdata.category=="DUNGEON"){
			gameManager.eventID = eventdata.eventid;
			soundManager.playSE("click");
			gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIDungeon);
			Destroy(GameObject.Find("UIPlayer(Clone)"));
		}
		
		// MOVE and RETURN ask before leaving. The dialog names move and nomove as its two
		// callbacks: confirming runs the full transfer in move, and declining resets isevent to 0.
		if(eventdata.category=="MOVE"){
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("YESNO",string.Empty,eventdata.comment1[gameManager.language],this.gameObject,"move","nomove",null);

			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;

		}

		// NEXT transfers at once without asking.
		if(eventdata.category=="NEXT"){
			move();
		}

		if(eventdata.category=="RETURN"){
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("YESNO",string.Empty,eventdata.comment1[gameManager.language],this.gameObject,"move","nomove",null);

			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
			
		}
		
		// WARP goes straight to the curtain and actionmove. It skips move's sound choice, map
		// clearing, item removal and progress step.
		if(eventdata.category=="WARP"){
			warp();
		}
		
		// Shows title and comment1; the dialog's callback is finishobject, which lowers isevent.
		if(eventdata.category=="OBJECT"){

			soundManager.playSE(eventdata.se);
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("OKONLY",eventdata.title[gameManager.language],eventdata.comment1[gameManager.language],this.gameObject,"finishobject",string.Empty,null);
			
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}

		// The message's callback is nomove, which resets isevent to 0 rather than decrementing it.
		if(eventdata.category=="ROAD"){
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,eventdata.comment1[gameManager.language],this.gameObject,"nomove",string.Empty,null);

			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}

		// Refills air to 1000 minus the dungeon's air value, e.g. a dungeon air of 250 gives 1000
		// + (250 * -1) = 750. No dialog is opened, so isevent is lowered here.
		if(eventdata.category=="AIR"){
			soundManager.playSE("get");
			gameManager.playData.air = 1000+(gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.air*-1);
			gameManager.mainManager.GetComponent<dungeonManager>().isevent -= 1;
		}

		// SELL and CHANGE only ask; the sale or swap itself happens in actionsell or actionchange,
		// named as the dialog callbacks.
		if(eventdata.category=="SELL"){
			soundManager.playSE("talk");
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("YESNO",eventdata.title[gameManager.language],eventdata.comment1[gameManager.language],this.gameObject,"actionsell",string.Empty,null);
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}

		if(eventdata.category=="CHANGE"){
			soundManager.playSE("talk");
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("YESNO",eventdata.title[gameManager.language],eventdata.comment1[gameManager.language],this.gameObject,"actionchange",string.Empty,null);
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}

		// With needitem1 in the bag, a YES/NO dialog names actionswitch as its callback; otherwise
		// comment1 is shown with no callback.
		if(eventdata.category=="KEYSWITCH"){
			bool havekey = false;
			//固定キーの確認
			for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
				if(gameManager.playData.bagitemdata[i].getItemID() == eventdata.needitem1){
					havekey = true;
				}
			}
			
			if(havekey){
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("YESNO",eventdata.title[gameManager.language],eventdata.comment2[gameManager.language],this.gameObject,"actionswitch",string.Empty,null);
			}else{
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("OKONLY",eventdata.title[gameManager.language],eventdata.comment1[gameManager.language],null,string.Empty,string.Empty,null);
			}
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}


		// Records progress with no dialog, sound or object change.
		if(eventdata.category=="SWITCH2"){
			gameManager.playData.progressEvent(drivingevent.eventid);
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}
		
		// The item is offered only when needitem1 is empty or held and ngitem is empty or not
		// held. For example, an empty needitem1 with ngitem held shows comment1. Both failing
		// paths show the same comment1 message, and the gain itself happens in actionget.
		if(eventdata.category=="GET"){
			bool havekey = false;
			bool havengitem = false;
			
			for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
				if(gameManager.playData.bagitemdata[i].getItemID() == eventdata.needitem1){
					havekey = true;
				}
				if(gameManager.playData.bagitemdata[i].getItemID() == eventdata.ngitem){
					havengitem = true;
				}
			}
			
			if(eventdata.needitem1 == string.Empty || havekey){
				if(eventdata.ngitem == string.Empty || !havengitem){
					GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
					obj.GetComponent<UIDialog>().init("YESNO",eventdata.title[gameManager.language],eventdata.comment2[gameManager.language],this.gameObject,"actionget",string.Empty,null);
				}else{
					GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
					obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,eventdata.comment1[gameManager.language],null,string.Empty,string.Empty,null);
				}
			}else{
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,eventdata.comment1[gameManager.language],null,string.Empty,string.Empty,null);
			}
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
			
		}
		
		// A new ChestData at position -1,-1 with lock level 0 is opened through trapManager. This
		// event's id is passed, while the random and boss chests pass an empty string.
		if(eventdata.category=="CHEST"){
			ChestData chest = new ChestData();
			chest.x = -1;
			chest.y = -1;
			chest.locklevel = 0;
			GameObject target = GameObject.Find(eventdata.obj+"("+eventdata.eventid+")");
			StartCoroutine(gameManager.mainManager.GetComponent<trapManager>().startTrap(chest,target,false,eventdata.eventid,false));
		}

		// Uses the saved chest at chestno. The scene object name appends chestno after eventid,
		// e.g. obj Chest, eventid E1 and chestno 2 give Chest(E12).
		if(eventdata.category=="CHESTRANDOM"){
			ChestData chest = gameManager.playData.chestdata[eventdata.chestno];
			GameObject target = GameObject.Find(eventdata.obj+"("+eventdata.eventid+eventdata.chestno+")");
			StartCoroutine(gameManager.mainManager.GetComponent<trapManager>().startTrap(chest,target,false,string.Empty,false));
		}
		// Uses playData.bosschest and passes true as the third startTrap argument, unlike the
		// other chest branches.
		if(eventdata.category=="CHESTBOSS"){
			ChestData chest = gameManager.playData.bosschest;
			GameObject target = GameObject.Find(eventdata.obj+"("+eventdata.eventid+")");
			Debug.Log(eventdata.obj+"("+eventdata.eventid+")");
			StartCoroutine(gameManager.mainManager.GetComponent<trapManager>().startTrap(chest,target,true,string.Empty,false));
		
		}
		// Asks first: the dialog names actionopenchest for yes and actionnoopenchest for no.
		if(eventdata.category=="CHESTMOVIE"){

			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("YESNO",string.Empty,dataManager.findLocalText("moviecomment4"),this.gameObject,"actionopenchest","actionnoopenchest",null);
		}
		
		// Takes the item lying at (x, y) in playData.matrixItemObj. The two drop ids heal instead
		// of entering the bag. For max HP 200, Random.Range(18f, 22f) is truncated to an int
		// between 18 and 22.
		if(eventdata.category=="ITEM"){
			soundManager.playSE("get");
			ItemData item = gameManager.playData.matrixItemObj[eventdata.x][eventdata.y];
			if(item.getItemID() == "DROP-LIFE0"){
				CharData chardata = gameManager.playData.getHeroData();
				int maxhp = chardata.getMaxHp();
				int addhp = (int)Random.Range(maxhp*0.09f,maxhp*0.11f);
				chardata.setHp(chardata.getHp()+addhp);

			}else if(item.getItemID() == "DROP-MIND0"){
				CharData chardata = gameManager.playData.getHeroData();
				int maxsp = chardata.getMaxSp();
				int addsp = (int)Random.Range(maxsp*0.09f,maxsp*0.11f);
				chardata.setSp(chardata.getSp()+addsp);
				
			}else{
				gameManager.playData.addBagItemData(item);
			}
			// The grid cell is cleared and the scene object DROPITEM(xy) is removed, e.g.
			// DROPITEM(312) for x 3 and y 12.
			gameManager.playData.matrixItemObj[eventdata.x][eventdata.y] = null;
			GameObject target = GameObject.Find("DROPITEM("+eventdata.x+eventdata.y+")");
			if(target != null){
				Destroy(target);
			}
			gameManager.mainManager.GetComponent<dungeonManager>().isevent -= 1;
		}

		// A floating hero passes over, so only isevent is lowered; otherwise fallInpitfall runs
		// and ends in move.
		if(eventdata.category=="PITFALL"){
			CharData chardata = gameManager.playData.getHeroData();
			if(chardata.isFloat()){
				gameManager.mainManager.GetComponent<dungeonManager>().isevent--;
			}else{
				StartCoroutine(fallInpitfall());
			}

		}

		// With needitem1 held, the dialog names setstonelid as its callback; otherwise comment1 is
		// shown.
		if(eventdata.category=="BIGHALL"){
			bool havekey = false;
			
			for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
				if(gameManager.playData.bagitemdata[i].getItemID() == eventdata.needitem1){
					havekey = true;
				}
			}
			
			if(havekey){
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("YESNO",eventdata.title[gameManager.language],eventdata.comment2[gameManager.language],this.gameObject,"setstonelid",string.Empty,null);
			}else{
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,eventdata.comment1[gameManager.language],null,string.Empty,string.Empty,null);
			}
			gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
		}

	}

	/// <summary>
	/// If the pit object named searchname exists, it is removed and followed by a 0.5 s pause. The
	/// hero's fall animation then plays, and after 1 s progress is recorded. Finally move sends the
	/// hero to t_dungeon at t_x, t_y, with all waits scaled by gameManager.getWaitTime.
	/// </summary>
	IEnumerator fallInpitfall(){
		GameObject destroyobj = GameObject.Find(drivingevent.searchname);
		if(destroyobj != null){
			soundManager.playSE("pitfall");
			Destroy(GameObject.Find(drivingevent.searchname));
			yield return new WaitForSeconds(gameManager.getWaitTime(0.5f));
		}
		soundManager.playSE("jump");
		gameManager.playData.getHeroData().getLink3DObj().GetComponent<ObjControler>().fall();
		yield return new WaitForSeconds(gameManager.getWaitTime(1.0f));
		gameManager.playData.progressEvent(drivingevent.eventid);
		move();
	}

	/// <summary>
	/// Raises isevent for its whole run and lowers it at the end. It walks the 3x3 block x,y 14..16
	/// and skips the centre (15,15), so up to eight lids are placed in row order: (14,14) is
	/// STONELID1 and (16,16) is STONELID8. Each lid records progress BIGHALL1..8, sits under
	/// DungeonObjBox at grid position times block_size, and is followed by a 0.5 s wait.
	/// </summary>
	IEnumerator setstonelid(){
		gameManager.mainManager.GetComponent<dungeonManager>().isevent ++;
		yield return new WaitForSeconds(gameManager.getWaitTime(1.0f));
		dungeonManager dm = gameManager.mainManager.GetComponent<dungeonManager>();
		int cnt = 1;
		for(int y = 14;y<17;y++){
			for(int x = 14;x<17;x++){
				if(x != 15 || y != 15){
					// cnt advances only when a lid is placed, so names and progress ids stay
					// consecutive.
					if(Resources.Load<GameObject>("Prefab/Event/Stonelid") != null){
						soundManager.playSE("stonelid");
						gameManager.playData.progressEvent("BIGHALL"+cnt);
						GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/Event/Stonelid"));
						obj.name = "Event/Stonelid(STONELID"+cnt+")";
						obj.transform.parent = dm.DungeonObjBox.transform;
						Vector3 pos = obj.transform.position;
						pos.x = x * gameManager.block_size;
						pos.z = y * gameManager.block_size;
						obj.transform.position = pos;
						cnt++;
						yield return new WaitForSeconds(gameManager.getWaitTime(0.5f));

					}

				}
			}
		}
		// After the lids, the same map swap and item removal as move are applied, without changing
		// dungeon.
		changeMapobject();
		if(drivingevent.delitem1!= string.Empty || drivingevent.delitem2!= string.Empty){
			ItemData deldata1 = null;
			ItemData deldata2 = null;


			for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
				if(drivingevent.delitem1!= string.Empty && gameManager.playData.bagitemdata[i].getItemID() == drivingevent.delitem1){
					deldata1 = gameManager.playData.bagitemdata[i];
				}
				if(drivingevent.delitem2!= string.Empty && gameManager.playData.bagitemdata[i].getItemID() == drivingevent.delitem2){
					deldata2 = gameManager.playData.bagitemdata[i];
				}
			}

			if(deldata1 != null){
				gameManager.playData.deleteItemData(deldata1);
			}
			if(deldata2!= null){
				gameManager.playData.deleteItemData(deldata2);
			}
		}
		gameManager.mainManager.GetComponent<dungeonManager>().isevent --;

	}
	/// <summary>
	/// Full transfer path. It plays the event's sound or the default move sound, clears mapID and
	/// nextevent, and swaps the map object. It then removes delitem1 and delitem2 from the bag and
	/// records progress. Last, it opens a black Loading curtain whose callback is actionmove.
	/// </summary>
	void move(){

		if(drivingevent.se == string.Empty){
			soundManager.playSE("move");
		}else{
			soundManager.playSE(drivingevent.se);
		}
		gameManager.playData.mapID = string.Empty;
		gameManager.playData.nextevent = new List<EventData>();
		changeMapobject();
		// For each of delitem1 and delitem2, the loop keeps the last matching bag entry, so at
		// most one copy of each is removed; an empty id is skipped.
		if(drivingevent.delitem1!= string.Empty || drivingevent.delitem2!= string.Empty){
			ItemData deldata1 = null;
			ItemData deldata2 = null;
			
			
			for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
				if(drivingevent.delitem1!= string.Empty && gameManager.playData.bagitemdata[i].getItemID() == drivingevent.delitem1){
					deldata1 = gameManager.playData.bagitemdata[i];
				}
				if(drivingevent.delitem2!= string.Empty && gameManager.playData.bagitemdata[i].getItemID() == drivingevent.delitem2){
					deldata2 = gameManager.playData.bagitemdata[i];
				}
			}
			
			if(deldata1 != null){
				gameManager.playData.deleteItemData(deldata1);
			}
			if(deldata2!= null){
				gameManager.playData.deleteItemData(deldata2);
			}
		}
		gameManager.playData.progressEvent(drivingevent.eventid);
		GameObject curtainobj = Instantiate(Resources.Load<GameObject>("Prefab/System/Curtain"));
		curtainobj.GetComponent<curtainManager>().init(this.gameObject,"actionmove","Loading ...",Color.black,1.0f);
	}

	/// <summary>
	/// Runs from the curtain. The clear event of the dungeon being left is flagged before dungeonID
	/// is replaced, since findDungeonDB reads the current id. The hero is then placed at
	/// drivingevent's t_x, t_y, isevent is set to -1, and moveDungeon(true) loads the target.
	/// </summary>
	void actionmove(){
		DungeonData dungeon = dataManager.findDungeonDB(gameManager.playData.dungeonID);
		if(dungeon.clearevent != string.Empty){
			gameManager.playData.setEventFlag(dungeon.clearevent,dungeon.flag);
		}
		gameManager.playData.dungeonID = drivingevent.t_dungeon;
		CharData chardata = gameManager.playData.getHeroData();
		chardata.setLocationX(drivingevent.t_x);
		chardata.setLocationY(drivingevent.t_y);
		gameManager.mainManager.GetComponent<dungeonManager>().isevent = -1;
		gameManager.mainManager.GetComponent<dungeonManager>().moveDungeon(true);

	}

	/// <summary>
	/// Decline path of MOVE and RETURN and the close path of ROAD: resets isevent to 0 outright.
	/// </summary>
	void nomove(){
		gameManager.mainManager.GetComponent<dungeonManager>().isevent = 0;
	}
	void warp(){
		soundManager.playSE("warp");
		GameObject curtainobj = Instantiate(Resources.Load<GameObject>("Prefab/System/Curtain"));
		curtainobj.GetComponent<curtainManager>().init(this.gameObject,"actionmove","Loading ...",Color.black,1.0f);

	}

	/// <summary>
	/// Callback of the TALKEXCHANGE talk. It adds one drop item from findItemDB, stops the BGM,
	/// shows an ITEM dialog and removes delitem1 and delitem2. It finishes with setDamageFloor and
	/// sets the event flag to 1 instead of calling progressEvent.
	/// </summary>
	void actionExchange(){
		ItemData data0 = dataManager.findItemDB(drivingevent.drop);
		data0.init(1,1);
		gameManager.playData.addBagItemData(data0);
		soundManager.stopBGM();
		soundManager.playSE("getrare");		
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
		obj.GetComponent<UIDialog>().init("ITEM",string.Empty,string.Empty,this.gameObject,string.Empty,string.Empty,data0);

		if(drivingevent.delitem1!= string.Empty || drivingevent.delitem2!= string.Empty){

			ItemData deldata1 = null;
			ItemData deldata2 = null;

			for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
				if(drivingevent.delitem1!= string.Empty && gameManager.playData.bagitemdata[i].getItemID() == drivingevent.delitem1){
					deldata1 = gameManager.playData.bagitemdata[i];
				}
				if(drivingevent.delitem2!= string.Empty && gameManager.playData.bagitemdata[i].getItemID() == drivingevent.delitem2){
					deldata2 = gameManager.playData.bagitemdata[i];
				}
			}

			if(deldata1 != null){
				gameManager.playData.deleteItemData(deldata1);
			}
			if(deldata2!= null){
				gameManager.playData.deleteItemData(deldata2);
			}
		}

		gameManager.mainManager.GetComponent<dungeonManager>().setDamageFloor();
		gameManager.playData.setEventFlag(drivingevent.eventid,1);
	}

	// SELL: sells the event's needitem1 from the bag for the item's price.
	void actionsell(){
		ItemData item = gameManager.playData.bagitemdata.Find(data => data.getItemID() == drivingevent.needitem1);
		if(item != null){
			soundManager.playSE("cash");
			gameManager.playData.gold += item.getPrice();
			gameManager.playData.deleteItemData(item);
		}else{
			soundManager.playSE("error");
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("noeventitem1")+dataManager.findItemDB(drivingevent.needitem1).getName()+dataManager.findLocalText("noeventitem2"),null,string.Empty,string.Empty,null);
		}
	}

	/// <summary>
	/// bagindex ends at the last matching slot. The drop is appended before the removal, and Add
	/// only writes past the end, so bagindex still points at the needed item.
	/// </summary>
	void actionchange(){
		int bagindex = -1;
		bool havekey = false;
		for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
			if(gameManager.playData.bagitemdata[i].getItemID() == drivingevent.needitem1){
				havekey = true;
				bagindex = i;
			}
		}

		if(havekey){
			soundManager.playSE("open");
			ItemData getdata = dataManager.findItemDB(drivingevent.drop);
			getdata.init(1,1);
			gameManager.playData.bagitemdata.Add(getdata);
			gameManager.playData.bagitemdata.Remove(gameManager.playData.bagitemdata[bagindex]);
			gameManager.playData.progressEvent(drivingevent.eventid);
		}else{
			soundManager.playSE("error");
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("noeventitem1")+dataManager.findItemDB(drivingevent.needitem1).getName()+dataManager.findLocalText("noeventitem2"),null,string.Empty,string.Empty,null);
		}

	}

	/// <summary>
	/// Confirm callback of KEYSWITCH. It plays the event sound, swaps the map object, removes
	/// delitem1 and delitem2 and records progress, with no dungeon change.
	/// </summary>
	void actionswitch(){
		soundManager.playSE(drivingevent.se);
		changeMapobject();
		if(drivingevent.delitem1!= string.Empty || drivingevent.delitem2!= string.Empty){
			ItemData deldata1 = null;
			ItemData deldata2 = null;
			
			for(int i=0;i<gameManager.playData.bagitemdata.Count;i++){
				if(drivingevent.delitem1!= string.Empty && gameManager.playData.bagitemdata[i].getItemID() == drivingevent.delitem1){
					deldata1 = gameManager.playData.bagitemdata[i];
				}
				if(drivingevent.delitem2!= string.Empty && gameManager.playData.bagitemdata[i].getItemID() == drivingevent.delitem2){
					deldata2 = gameManager.playData.bagitemdata[i];
				}
			}
			if(deldata1 != null){
				gameManager.playData.deleteItemData(deldata1);
			}
			if(deldata2!= null){
				gameManager.playData.deleteItemData(deldata2);
			}
		}
		gameManager.playData.progressEvent(drivingevent.eventid);
	}

	/// <summary>
	/// Confirm callback of GET. If obj2 and searchname are set, the prefab Prefab/obj2 takes the
	/// target's parent, position and rotation, is renamed to searchname2 when given, and replaces
	/// the target. Then one drop item is added, an ITEM dialog is shown and progress is recorded.
	/// </summary>
	void actionget(){
		soundManager.playSE(drivingevent.se);
		if(drivingevent.obj2 != string.Empty && drivingevent.searchname != string.Empty){
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/"+drivingevent.obj2));
			GameObject target = GameObject.Find(drivingevent.searchname).gameObject;
			obj.transform.SetParent(target.transform.parent);
			obj.transform.position = target.transform.position;
			obj.transform.eulerAngles = target.transform.eulerAngles;
			if(drivingevent.searchname2!= string.Empty){
				obj.name = drivingevent.searchname2;
			}		
			Destroy(target);
			
			
		}
		ItemData data0 = dataManager.findItemDB(drivingevent.drop);
		data0.init(1,1);
		gameManager.playData.addBagItemData(data0);
		soundManager.stopBGM();
		soundManager.playSE("getrare");		
		GameObject dialog = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
		dialog.GetComponent<UIDialog>().init("ITEM",string.Empty,string.Empty,this.gameObject,string.Empty,string.Empty,data0);
		gameManager.playData.progressEvent(drivingevent.eventid);

	}
	/// <summary>
	/// Waits getWaitTime(0) before showing a localized message keyed by alert; an empty alert shows
	/// nothing.
	/// </summary>
	IEnumerator finishTalk(string alert =""){
		yield return new WaitForSeconds(gameManager.getWaitTime(0f));
		if(alert != string.Empty){
			GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText(alert),null,string.Empty,string.Empty,null);
			
		}
	}
	/// <summary>
	/// Called after the hero finishes a step. When afterEvent finds an event, isevent is set to 1
	/// before driveEvent runs; the branches later lower or reset that count.
	/// </summary>
	public void setMoveFinish (){
		EventData nextevent = afterEvent();
		int playerx = gameManager.playData.getHeroData().getLocationX();
		int playery = gameManager.playData.getHeroData().getLocationY();
		
		if(gameManager.playData.getHeroData().getDirect() == 0){
			playery++;
		}else if(gameManager.playData.getHeroData().getDirect() == 1){
			playerx++;
		}else if(gameManager.playData.getHeroData().getDirect() == 2){
			playery--;
		}else if(gameManager.playData.getHeroData().getDirect() == 3){
			playerx--;
		}
		
		if(nextevent != null){

			if(GameObject.Find("UIPlayer(Clone)") != null){
			}
			
			gameManager.mainManager.GetComponent<dungeonManager>().isevent = 1;
			gameManager.mainManager.GetComponent<eventManager>().driveEvent(nextevent);
		}
	}

	/// <summary>
	/// Returns the event at the hero's tile and facing from dungeonManager.getMapEvent; an event
	/// with driven == -1 is treated as none.
	/// </summary>
	private EventData afterEvent(){
		EventData nextevent0 = null;
		nextevent0 = gameManager.mainManager.GetComponent<dungeonManager>().getMapEvent(gameManager.playData.getHeroData().getLocationX(),gameManager.playData.getHeroData().getLocationY(),gameManager.playData.getHeroData().getDirect(),0,0);
		
		if(nextevent0 == null || nextevent0.driven == -1){
			return null;
		}
		return nextevent0;
	}
	/// <summary>
	/// Acts only when obj2 and searchname are set. obj2 names a prefab under Prefab/ that replaces
	/// the object named searchname at its parent, position and rotation. The value DESTROY means no
	/// replacement is spawned, and the found object is then destroyed.
	/// </summary>
	void changeMapobject(){
		if(drivingevent.obj2 != string.Empty && drivingevent.searchname != string.Empty){
			GameObject target = GameObject.Find(drivingevent.searchname).gameObject;
			if(drivingevent.obj2 != string.Empty && drivingevent.obj2 != "DESTROY"){
				GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/"+drivingevent.obj2));
				obj.transform.SetParent(target.transform.parent);
				obj.transform.position = target.transform.position;
				obj.transform.eulerAngles = target.transform.eulerAngles;
			}
			if(drivingevent.obj2 != string.Empty || drivingevent.obj2 != "DESTROY"){
				Destroy(target);
			}
			
		}
	}

	/// <summary>
	/// Each frame shrinks x and z by 64 * deltaTime and grows y by twice that, clamping x and z at
	/// 0. At 60 fps the step is about 1.07, so a unit-scale object flattens in one frame. Once x
	/// reaches 0 the object is destroyed and isevent is lowered.
	/// </summary>
	IEnumerator deleteFakeobj(GameObject delobj){
		while(delobj.transform.localScale.x>0){
			Vector3 scale = delobj.transform.localScale;
			float val = 64*Time.deltaTime;
			scale.x -= val;
			scale.y += val*2;
			scale.z -= val;
			if(scale.x < 0){
				scale.x = 0;
			}
			if(scale.z < 0){
				scale.z = 0;
			}
			
			delobj.transform.localScale = scale;
			yield return null;
		}

		Destroy(delobj);
		gameManager.mainManager.GetComponent<dungeonManager>().isevent --;
	}

	/// <summary>
	/// Yes-callback of CHESTMOVIE: hands this object to unityAdsManager. adsuccess_chest,
	/// adskip_chest and adfail_chest below handle the outcome.
	/// </summary>
	void actionopenchest(){
		gameManager.mainManager.GetComponent<unityAdsManager>().ShowRewardedAd_Chestbox(gameObject);
        }

	/// <summary>
	/// Opens the chest at chestno and passes true as the last startTrap argument, the only call
	/// here that does so.
	/// </summary>
	public void adsuccess_chest(){
		ChestData chest = gameManager.playData.chestdata[drivingevent.chestno];
		GameObject target = GameObject.Find(drivingevent.obj+"("+drivingevent.eventid+drivingevent.chestno+")");
		StartCoroutine(gameManager.mainManager.GetComponent<trapManager>().startTrap(chest,target,false,string.Empty,true));
	}

	/// <summary>
	/// Skipped and failed ads show a localized message, then open the chest through
	/// actionnoopenchest.
	/// </summary>
	public void adskip_chest(){
		soundManager.playSE("error");
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
		obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("errormovie0"),null,string.Empty,string.Empty,null);
		actionnoopenchest();
	}
	
	public void adfail_chest(){
		soundManager.playSE("error");
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
		obj.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("errormovie1"),null,string.Empty,string.Empty,null);
		actionnoopenchest();
	}

	/// <summary>
	/// Lowers isevent only while it is above 0, so repeated calls cannot push it below 0.
	/// </summary>
	void finishobject(){
		if(gameManager.mainManager.GetComponent<dungeonManager>().isevent > 0){
			gameManager.mainManager.GetComponent<dungeonManager>().isevent --;
		}
	}

	/// <summary>
	/// Sets the chest's trap to NOMOVIE, then opens it through trapManager with the last argument
	/// false. The object name is built the same way as in CHESTRANDOM.
	/// </summary>
	void actionnoopenchest(){
		ChestData chest = gameManager.playData.chestdata[drivingevent.chestno];
		chest.trap = "NOMOVIE";
		GameObject target = GameObject.Find(drivingevent.obj+"("+drivingevent.eventid+drivingevent.chestno+")");
		StartCoroutine(gameManager.mainManager.GetComponent<trapManager>().startTrap(chest,target,false,string.Empty,false));
	}

}
