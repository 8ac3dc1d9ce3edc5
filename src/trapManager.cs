/*
 * Coroutine that resolves opening a treasure chest: it plays the lock animation, rolls whether the
 * hero unlocks the chest, and then either hands out the items or sets off the chest's trap on
 * every character around it. Trap results are written into the characters' data and, for several
 * traps, into dungeonManager.trapeffect for display, with an effect prefab and a sound at the
 * chest. Afterwards the chest's entries in playData are cleared and dungeonManager.startTrap is
 * started to resume the dungeon sequence. The guaranteed-item path stops early instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class trapManager : MonoBehaviour
{
	public GameObject effectobj=null;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// A non-empty eventid gives a fixed event item instead of the chest contents, and isad shows
	/// an interstitial before opening. A trap of "NOMOVIE" skips the lock animation and never
	/// reaches the opening branch.
	/// </summary>
	public IEnumerator startTrap(ChestData chestdata,GameObject chestobj,bool isbosschest,string eventid="",bool isad=false)
	{
		//ロック判定
		if(chestdata.locklevel>0 && chestdata.trap!="NOMOVIE")
		{
			//チェストの箱が震える
			chestobj.GetComponent<Animator>().Play("Chestunlock");
			soundManager.playSE("unlock");
			
			// The four waits add up to 2.5 seconds before scaling (0.2+1.3+0.2+0.8), each passed
			// through getWaitTime.
			yield return new WaitForSeconds(gameManager.getWaitTime(0.2f));
			
			soundManager.playSE("unlock");
			
			yield return new WaitForSeconds(gameManager.getWaitTime(1.3f));
			
			chestobj.GetComponent<Animator>().Play("Chestunlock1");
			soundManager.playSE("unlock");
			
			yield return new WaitForSeconds(gameManager.getWaitTime(0.2f));
			
			soundManager.playSE("unlock");
			
			yield return new WaitForSeconds(gameManager.getWaitTime(0.8f));
		}
		
		//トラップ感知能力がトラップのレベル以上ならトラップ回避
		bool isunlock=false;
		// Either the hero's unlock ability or the dexterity roll opens the chest; both are
		// checked, and either one sets isunlock.
		if(gameManager.playData.getHeroData().getAbilityUnlock())
		{
			isunlock=true;
		}
		// The int form of Random.Range excludes the upper bound. For example, locklevel 10 and dex
		// 4 draw from 0-9, and draws 0-3 unlock, a 40% chance. With locklevel 0 the draw is always
		// 0, so any dex above 0 unlocks.
		if(Random.Range(0,chestdata.locklevel) < gameManager.playData.getHeroData().getDex(-1,null))
		{
			isunlock=true;
		}
		
		//解除できたらアイテム入手
		if(isunlock && chestdata.trap!="NOMOVIE")
		{
			//インタースティシャル広告
			if(isad)
			{
				gameManager.mainManager.GetComponent<admobInterstitialManager>().interstitialShow("CHEST",gameObject);
				// This wait is unscaled, unlike the others, which go through getWaitTime.
				yield return new WaitForSeconds(0.5f);
			}
			
			soundManager.playSE("open");
			chestobj.GetComponent<Animator>().Play("Chestopen");
			List<ItemData> itemdata=chestdata.itemdata;
			yield return new WaitForSeconds(gameManager.getWaitTime(1.0f));
			
			//必ずもらえるアイテム
			if(eventid!=string.Empty)
			{
				EventData eventdata=dataManager.findEventDB(eventid);
				ItemData item=dataManager.findItemDB(eventdata.drop);
				// The item from the item DB is set up with init(1,1) before it is put in the bag.
				item.init(1,1);
				gameManager.playData.addBagItemData(item);
	
				soundManager.stopBGM();
				soundManager.playSE("getrare");
				
				//ダイアログ表示
				GameObject dialog=Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				dialog.GetComponent<UIDialog>().init("ITEM",string.Empty,string.Empty,gameObject,string.Empty,string.Empty,item,true);
				
				gameManager.playData.progressEvent(eventid);
				// This path ends with yield break, so chestevent and chestdata are not cleared
				// here and startTrap is not restarted; isturn is set to false instead.
				gameManager.mainManager.GetComponent<dungeonManager>().isturn=false;
				
				if(chestobj!=null)
				{
					Destroy(chestobj);
				}
				yield break;
			}
			
			//宝箱UI表示
			GameObject uiitem=gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem,null);
			uiitem.GetComponent<UIItem>().init("CHEST",string.Empty,itemdata);
			
			Destroy(GameObject.Find("UIPlayer(Clone)"));
			
			//宝箱をロックしている鍵を消去
			if(chestobj!=null)
			{
				Destroy(chestobj);
			}
		}
		else
		{
			//トラップ起動
			CharData[,] matrixCharObj=GetComponent<dungeonManager>().matrixCharObj;
			bool ishithero=false;
			List<CharData> targetdata=new List<CharData>();
			// Targets are the 3x3 cells around the chest, including its own cell, clamped to the
			// map; for example a chest at (0,4) covers x 0-1 and y 3-5, six cells. ishithero is
			// set when any of these cells holds the hero.
			int range=1;
			int startx=chestdata.x-range;
			if(startx<0){startx=0;}
			int endx=chestdata.x+range;
			if(endx>=gameManager.map_size){endx=gameManager.map_size-1;}
			int starty=chestdata.y-range;
			if(starty<0){starty=0;}
			int endy=chestdata.y+range;
			if(endy>=gameManager.map_size){endy=gameManager.map_size-1;}
			for(int i=startx;i<=endx;i++)
			{
				for(int j=starty;j<=endy;j++)
				{
					if(matrixCharObj[i,j]!=null)
					{
						if(matrixCharObj[i,j].getID()=="Hero")
						{
							ishithero=true;
						}
						targetdata.Add(matrixCharObj[i,j]);
					}
				}
			}
			
			string effectstring=string.Empty;
			string se=string.Empty;
			
			//トラップ解除のアクセサリを装着している場合は解除
			if(Random.Range(0,100) < gameManager.playData.getHeroData().getAbilityRemovetrap())
			{
				chestdata.trap="NOTRAP";
			}
			
			if(chestdata.trap=="NOTRAP" || chestdata.trap=="NOMOVIE")
			{
				effectstring="delete";
				se="delete";
			}
			else if(chestdata.trap=="STATUSATTACK")
			{
				effectstring="trap";
				se="poison";
				
				// Random.Range(0,7) returns 0 to 6, so one of seven statuses is chosen with equal
				// chance, and all targets get the same status.
				int num=Random.Range(0,7);
				string attack=string.Empty;
				if(num==0)
				{
					attack="SLEEP";
				}
				else if(num==1)
				{
					attack="CONFUSION";
				}
				else if(num==2)
				{
					attack="SMOKE";
				}
				else if(num==3)
				{
					attack="WEAKENING";
				}
				else if(num==4)
				{
					attack="SOFTENING";
				}
				else if(num==5)
				{
					attack="BLUNTING";
				}
				else if(num==6)
				{
					attack="PARALYSIS";
				}
				else
				{
					attack="POISON";
				}

				//showdataにセットしていく
				gameManager.mainManager.GetComponent<dungeonManager>().trapeffect=new EffectData();
				NumData numdata=new NumData();
				for(int i=0;i<targetdata.Count;i++)
				{
					ShowData showdata=new ShowData();
					showdata.chardata=targetdata[i];
					showdata.damage=0;										//泡が出るタイミングで一緒にダメージアニメーションが出てしまうので
					showdata.hitimage1="statusdown";
					showdata.hitimage2=string.Empty;
					showdata.criticalimage=string.Empty;
					showdata.hitsound="statusdown";
					showdata.criticalandmiss=2;
					numdata.addShowdata(showdata);
					
					targetdata[i].attackStatus(attack,200,5*1,1,null);
				}
				
				gameManager.mainManager.GetComponent<dungeonManager>().trapeffect.addChar(numdata);
			}
			else if(chestdata.trap=="POISON1")
			{
				effectstring="poison";
				se="poison";
				
				for(int i=0;i<targetdata.Count;i++)
				{
					// The three POISON traps differ only in the last argument to attackStatus: 1,
					// 3 and 6.
					targetdata[i].attackStatus("POISON",200,5*1,1,null);
				}
			}
			else if(chestdata.trap=="POISON2")
			{
				effectstring="poison";
				se="poison";
				
				for(int i=0;i<targetdata.Count;i++)
				{
					targetdata[i].attackStatus("POISON",200,5*1,3,null);
				}
			}
			else if(chestdata.trap=="POISON3")
			{
				effectstring="poison";
				se="poison";
				
				for(int i=0;i<targetdata.Count;i++)
				{
					targetdata[i].attackStatus("POISON",200,5*1,6,null);
				}
			}			
			else if(chestdata.trap=="BOM1")
			{
				effectstring="burst";
				se="blast1";
				
				//showdataにセットしていく
				gameManager.mainManager.GetComponent<dungeonManager>().trapeffect=new EffectData();
				NumData numdata=new NumData();
				for(int i=0;i<targetdata.Count;i++)
				{
					targetdata[i].setIsAttacked(true);
					
					// Integer halving: for example HP 25 gives damage 12 and leaves 13, and HP 1
					// gives damage 0.
					int damage=targetdata[i].getHp()/2;
					targetdata[i].setBeforeDamage(damage);
					targetdata[i].setHp(targetdata[i].getHp()-damage);
					
					ShowData showdata=new ShowData();
					showdata.chardata=targetdata[i];
					showdata.damage=damage;
					showdata.hitimage1=string.Empty;
					showdata.hitimage2=string.Empty;
					showdata.criticalimage=string.Empty;
					showdata.hitsound=string.Empty;
					showdata.criticalandmiss=0;
					
					numdata.addShowdata(showdata);
				}
				
				gameManager.mainManager.GetComponent<dungeonManager>().trapeffect.addChar(numdata);
			}
			else if(chestdata.trap=="BOM2")
			{
				effectstring="burst1";
				se="blast2";
				
				//showdataにセットしていく
				gameManager.mainManager.GetComponent<dungeonManager>().trapeffect=new EffectData();
				NumData numdata=new NumData();
				for(int i=0;i<targetdata.Count;i++)
				{
					targetdata[i].setIsAttacked(true);

					// Leaves every target at 1 HP if it had at least 1; for example HP 30 takes
					// 29, and HP 1 takes 0.
					int damage=targetdata[i].getHp()-1;
					targetdata[i].setBeforeDamage(damage);
					targetdata[i].setHp(targetdata[i].getHp()-damage);
					
					ShowData showdata=new ShowData();
					showdata.chardata=targetdata[i];
					showdata.damage=damage;
					showdata.hitimage1=string.Empty;
					showdata.hitimage2=string.Empty;
					showdata.criticalimage=string.Empty;
					showdata.hitsound=string.Empty;
					showdata.criticalandmiss=0;
					
					numdata.addShowdata(showdata);
				}
				
				gameManager.mainManager.GetComponent<dungeonManager>().trapeffect.addChar(numdata);
			}
			else if(chestdata.trap=="SPATTACK1")
			{
				effectstring="spattack";
				se="poison";
				
				for(int i=0;i<targetdata.Count;i++)
				{
					// For example SP 7 loses 3 and keeps 4, because the halved amount is rounded
					// down.
					int sp=targetdata[i].getSp()/2;
					targetdata[i].setSp(targetdata[i].getSp()-sp);
				}
			}
			else if(chestdata.trap=="SPATTACK2")
			{
				effectstring="spattack1";
				se="poison";
				
				for(int i=0;i<targetdata.Count;i++)
				{
					targetdata[i].setSp(0);
				}
			}
			else if(chestdata.trap=="TELEPORTER")
			{
				// The teleporter and the mimic only play the delete effect here; their real work
				// runs after the effect is placed.
				effectstring="delete";
				se="trap";
			}
			else if(chestdata.trap=="MIMIC")
			{
				effectstring="delete";
				se="statusdown";
			}
			else
			{
				// An unknown trap name is logged and then handled like NOTRAP, and the sequence
				// continues normally.
				Debug.LogError("未定義のトラップ:"+chestdata.trap);
				effectstring="delete";
				se="delete";
			}
			
			//effect表示
			GameObject obj=Instantiate(Resources.Load<GameObject>("Prefab/Effect/"+effectstring));
			// The effect is placed 8 units above the chest, and this position is read before the
			// chest object is destroyed.
			Vector3 effectpos=chestobj.transform.position;
			effectpos.y+=8;
			obj.transform.position=effectpos;
			
			//SE
			soundManager.playSE(se);
			
			//宝箱をロックしている鍵を消去
			if(chestobj!=null)
			{
				Destroy(chestobj);
			}
			
			//effect消去をコルーチンで
			if(obj!=null)
			{
				// deleteEffect removes the effect after a scaled 2 seconds.
				StartCoroutine(deleteEffect(obj));
			}
			
			//テレポーターなら主人公を飛ばす
			if(chestdata.trap=="TELEPORTER" && ishithero)
			{
				dungeonManager dm=gameManager.mainManager.GetComponent<dungeonManager>();
				CharData herodata=gameManager.playData.getHeroData();
				
				//プレイヤーをジャンプさせ、主人公を消去している間に入れ替える
				dm.playerobj.GetComponent<ObjControler>().jump();
				soundManager.playSE("jump");
				
				yield return new WaitForSeconds(gameManager.getWaitTime(1.0f));
		
				//オブジェクトを削除
				for(int i=0;i<herodata.block;i++)
				{
					for(int j=0;j<herodata.block;j++)
					{
						matrixCharObj[herodata.getLocationX()+i,herodata.getLocationY()-j]=null;
					}
				}
				
				//同じ部屋の中に入る
				Vector2 pos=dm.setCharPosition(herodata,true);
				herodata.setLocationX((int)pos.x);
				herodata.setLocationY((int)pos.y);
				
				//主人公の座標位置書き換え
				dm.playerobj.GetComponent<ObjControler>().init(herodata,matrixCharObj);
				
				yield return new WaitForSeconds(gameManager.getWaitTime(1.0f));
				
				dm.playerobj.GetComponent<ObjControler>().landing();
				
				yield return new WaitForSeconds(gameManager.getWaitTime(1.0f));
				soundManager.playSE("landing"); 
				// Float mode is restored from the hero's own isFloat after landing.
				dm.playerobj.GetComponent<ObjControler>().setFloatmode(herodata.isFloat());
			}
			
			//ミミック召喚
			if(chestdata.trap=="MIMIC")
			{
				int x=chestdata.x;
				int y=chestdata.y;
				
				//ダンジョンのレベルに合わせて
				int lv=GetComponent<dungeonManager>().dungeondata.lv;
				
				// The mimic is placed on the chest's cell at the dungeon's level and spawned as an
				// active enemy.
				CharData mimic=dataManager.findCharDB("Mimic0");
				// Random.Range(0,3)*2 gives a direction of 0, 2 or 4. The same call is
				// repeated for setDirect, so the two draws can differ.
				mimic.init(x,y,Random.Range(0,3)*2,lv);
				
				mimic.setType("ENEMY");
				mimic.setLocationX(x);
				mimic.setLocationY(y);
				mimic.setDirect(Random.Range(0,3)*2);
				mimic.isboot=true;
				
				gameManager.playData.activechardata.Add(mimic);

				GetComponent<dungeonManager>().instanceCharObj(mimic);
				
				soundManager.playSE("mimic");
			}
		}
		
		
		//データ更新
		if(isbosschest)
		{
			// A boss chest clears only chestevent at bosschestno; an ordinary chest clears both
			// chestevent and chestdata at its own no.
			gameManager.playData.chestevent[gameManager.playData.bosschestno]=null;
		}
		else
		{
			gameManager.playData.chestevent[chestdata.no]=null;
			gameManager.playData.chestdata[chestdata.no]=null;
		}
		
		//ダンジョンシーケンスに戻す
		StartCoroutine(gameManager.mainManager.GetComponent<dungeonManager>().startTrap());
	}
	
	IEnumerator deleteEffect(GameObject effectobj)
	{
		yield return new WaitForSeconds(gameManager.getWaitTime(2.0f));
			
		Destroy(effectobj);
	}
}
