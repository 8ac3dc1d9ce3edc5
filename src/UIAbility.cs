/*
 * Shows the hero's abilities as a list of slots and lets the player raise the selected ability's
 * level for gold. init must run first: it loads the hero and the ability list, clones one slot per
 * ability, fills every slot through updataSlot and marks the selection with showSelect. touchSlot
 * moves the selection, up spends gold and raises the chosen ability by one level before refreshing
 * the slots, and back opens the screen that matches mode and then removes this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//アビリティ、スペシャルアビリティを強化する

public class UIAbility : MonoBehaviour
{
	/// <summary>
	/// Hero whose ability levels and counts are read and raised; it is fetched again on each init.
	/// </summary>
	private CharData chardata;
	private List<AbilityData> abilitydata;
	
	[SerializeField]private GameObject baseslot;
	
	/// <summary>
	/// abilityslot[i] and abilityequip[i] line up with abilitydata[i]; abilityequip holds each
	/// slot's "iconequip" child so it can be shown or hidden without searching again.
	/// </summary>
	private GameObject[] abilityslot;
	private GameObject[] abilityequip;

	[Header("獲得ボタン（確認画面では表示しない）")]
	[SerializeField]private GameObject buttonup;

	/// <summary>
	/// Only "CHECK" and "TRAINING" are acted on; any other value hides the buy button and makes
	/// back only delete this screen.
	/// </summary>
	private string mode;//CHECK or TRAINING

	/// <summary>
	/// Index into abilityslot and abilitydata; init resets it to 0, so the ability list must not be
	/// empty when up runs.
	/// </summary>
	private int selectno;//今選んでいるアビリティのスロット番号
	
	[Header("獲得アビリティの表示")]
	[SerializeField]private Text abilitynum1;
	[SerializeField]private Text abilitynum2;
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Call once per instance: showItem clones a new slot for each ability on every call.
	/// </summary>
	public void init(string mode)
	{
		this.mode=mode;
		
		chardata=gameManager.playData.getHeroData();
		abilitydata=dataManager.getAbilityDB(gameManager.playData.abilitylevel,-99);

		// Only TRAINING can buy levels; in CHECK the button is hidden, so up cannot be reached.
		if(mode=="TRAINING")
		{
			buttonup.SetActive(true);
		}
		else
		{
			buttonup.SetActive(false);
		}
		
		selectno=0;
		
		showItem();
		showSelect();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void back()
	{
		soundManager.playSE("cancel");
		
		if(mode=="CHECK")
		{
			gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIStatus,null);
		}
		
		if(mode=="TRAINING")
		{
			GameObject uitalk=gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UITalk,null);
			uitalk.GetComponent<UITalk>().init("GUILD",string.Empty,string.Empty,null,null,string.Empty);
		}

		// This screen is deleted only after the next screen has been set up, in both modes.
		gameManager.deleteUI(gameObject);
	}
	
	public void touchSlot(GameObject obj)
	{
		// Slots are named "Slot"+index in showItem, so "Slot3" gives 3; a name without a number
		// after "Slot" makes int.Parse throw.
		int no=int.Parse(obj.name.Replace("Slot",string.Empty));
		
		// Tapping the slot that is already selected does nothing, not even a sound.
		if(selectno!=no)
		{
			soundManager.playSE("click");
			
			selectno=no;
			
			showSelect();
		}
	}	
	
	private void showItem()
	{
		abilityslot=new GameObject[abilitydata.Count];
		abilityequip=new GameObject[abilitydata.Count];
		
		for(int i=0;i<abilitydata.Count;i++)
		{
			if(i==0)
			{
				// Slot 0 reuses the scene's template, so only Count-1 clones are made; for example
				// 4 abilities give the template plus Slot1, Slot2 and Slot3.
				abilityslot[i]=baseslot;
			}
			else
			{
				abilityslot[i]=Instantiate(baseslot);
				abilityslot[i].name="Slot"+i;
				abilityslot[i].transform.SetParent(baseslot.transform.parent);
				// SetParent keeps the world transform by default, which can change the local
				// scale, so the scale is reset to 1.
				abilityslot[i].GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
			}
			
			
			abilityequip[i]=abilityslot[i].transform.Find("iconequip").gameObject;
		}
		
		updataSlot();
	}
	
	//表示されているアビリティの情報を更新する
	private void updataSlot()
	{
		// Shows the held count and the free room; for example max 10 and held 3 show "3" and "7".
		abilitynum1.text=string.Empty+chardata.getAbilityNum();
		abilitynum2.text=string.Empty+(chardata.getAbilityMaxnum()-chardata.getAbilityNum());
		
		for(int i=0;i<abilitydata.Count;i++)
		{
			int currentlevel=chardata.getAbilityLevel(abilitydata[i].getID());
			int equiplevel=chardata.getAbilitiedLevel(abilitydata[i].getID());
			// Each slot has five stars, Star0 to Star4. For example, currentlevel 2 and equiplevel
			// 4 colour stars 0-1 yellow, 2-3 blue and star 4 dim white.
			for(int star=0;star<5;star++)
			{
				//すでに習得済みの額
				if(star < currentlevel)
				{
					abilityslot[i].transform.Find("Star"+star).GetComponent<Text>().color=new Color(1,1,0,1);
				}
				//装備中の鍖の数（カウントしてない）
				else if(star < equiplevel)
				{
					abilityslot[i].transform.Find("Star"+star).GetComponent<Text>().color=new Color(0.5f,0.5f,1,1);
				}
				//次に習うの額
				else
				{
					abilityslot[i].transform.Find("Star"+star).GetComponent<Text>().color=new Color(1,1,1,0.5f);
				}
			}
			
			abilityslot[i].transform.Find("Name").GetComponent<Text>().text=abilitydata[i].getName();
			abilityslot[i].transform.Find("icon").GetComponent<Image>().sprite=abilitydata[i].getIcon();				
			
			abilityslot[i].transform.Find("Nameskill").GetComponent<Text>().text=abilitydata[i].getNameskill(currentlevel,true);
			abilityslot[i].transform.Find("Nameskill").GetComponent<Text>().color=abilitydata[i].getNameColor(currentlevel);
	
			abilityslot[i].transform.Find("Text").GetComponent<Text>().text=abilitydata[i].getInfo(currentlevel);
			
			// A cost of -1 is shown as "---"; up treats the same -1 as the level cap.
			string need=string.Empty+abilitydata[i].getNeedGold(chardata);
			if(need=="-1")
			{
				need="---";
			}
			
			abilityslot[i].transform.Find("Gold").GetComponent<Text>().text=need;
	
			// The equipment icon appears only when getNeedequip returns a sprite for the current
			// level.
			Sprite newequip=abilitydata[i].getNeedequip(currentlevel);
			if(newequip==null)
			{
				abilityequip[i].SetActive(false);
			}
			else
			{
				abilityequip[i].SetActive(true);
				abilityequip[i].transform.Find("icon").GetComponent<Image>().sprite=newequip;
			}
		}
	}
	
	//選択中の表示
	private void showSelect()
	{
		for(int i=0;i<abilityslot.Length;i++)
		{
			//選択中のカーソル
			if(i==selectno)
			{
				// The selected slot gets a half-transparent white back and all others a fully
				// transparent one, so only one slot looks marked.
				abilityslot[i].transform.Find("back").GetComponent<Image>().color=new Color(1,1,1,0.5f);
			}
			else
			{
				abilityslot[i].transform.Find("back").GetComponent<Image>().color=new Color(0,0,0,0);
			}
		}
	}
	
	public void up()
	{
		//金が足りない
		if(gameManager.playData.gold < abilitydata[selectno].getNeedGold(chardata) && !gameManager.goldfree)
		{
			soundManager.playSE("error");
			
			GameObject dialog=Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			dialog.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("shortgold"),null,string.Empty,string.Empty,null,true);
			
			return;
		}
		
		//アビリティ取得の最大値
		if(abilitydata[selectno].getNeedGold(chardata)==-1)
		{
			soundManager.playSE("error");
			
			GameObject dialog=Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			dialog.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("maxab"),null,string.Empty,string.Empty,null,true);
			
			return;
		}
		
		//アビリティ所持数オーバー
		if(chardata.getAbilityNum() >= chardata.getAbilityMaxnum() && !gameManager.allability)
		{
			soundManager.playSE("error");
			
			GameObject dialog=Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			dialog.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("maxsumab"),null,string.Empty,string.Empty,null,true);
			
			return;
		}

		if(!gameManager.goldfree)
		{
			gameManager.playData.gold-=abilitydata[selectno].getNeedGold(chardata);
		}

		// setAbilityLevel returns the new level, which picks the firework child; for example level
		// 3 turns on fireflower2.
		int currentlevel=chardata.setAbilityLevel(abilitydata[selectno].getID());	//レベルを上げる

		soundManager.playSE("levelup");
		
		abilityslot[selectno].transform.Find("fireflower"+(currentlevel-1)).gameObject.SetActive(true);
		
		//魔法レベルを5にしたらすぐ飛べる
		if(abilitydata[selectno].getID()=="ABILITY-MAGIC" && currentlevel==5)
		{
			gameManager.mainManager.GetComponent<dungeonManager>().playerobj.GetComponent<ObjControler>().setFloatmode(true);
		}

		// The hero status is refreshed first, then the slots, so stars, cost and counts show the
		// new level.
		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
			
		updataSlot();
	}
	
	IEnumerator delfireflower(GameObject obj)
	{
		yield return new WaitForSeconds(gameManager.getWaitTime(2.0f));
		Destroy(obj);
	}
}
