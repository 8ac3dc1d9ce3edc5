using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// An item of item.json, of the bag, the deposit, a shop or a chest. category 0-4 equipment slots
/// (0 melee weapon, 1 shooting weapon, 2 armour, 3 shield, 4 accessory), 5 recovery, 6 other
/// (gold, gems, drops), 99 event items.
/// </summary>
public class ItemData {
	public string itemid = "";
	public string[] name = new string[]{ "", "" };
	public string[] info = new string[]{ "", "" };
	public string icon = "";
	public int category;
	public int quality;
	public int price;
	public int weight;
	public int shop;	//1 = sold in the shop
	public int ct;		//武器のクールタイム
	public int atk;		//武器の攻撃力
	public int stratk;	//STR/INT/DEX ごとの攻撃力の上乗せ(%)
	public int intatk;
	public int dexatk;
	public int gu;		//防御の各値(%)
	public int mt;
	public int av;
	public int en;
	public int cn;
	public string ability = "";	//装備で得られるアビリティとそのレベル
	public int abilitylv;
	public int useequip;	//1 = 装備中しか使えない
	public string useskill = "";
	public int maxuse = -1;	//使用回数(-1 無制限)
	public int usenum = -1;
	public string[] compose = new string[0];	//合成素材
	public string composeditem = "";
	public string bagid = "";
	public List<Modifing> modify = new List<Modifing> ();

	// Both arguments are 1 at every caller: a new item with a new bag id (the callers put some
	// straight into the bag or the deposit; "0" before a game is loaded), no modification, full uses.
	public void init (int a, int b) {
		bagid = gameManager.playData == null ? "0" : gameManager.playData.getNewBagID ();
		modify = new List<Modifing> ();
		usenum = maxuse;
	}

	public ItemData clone () {
		return JsonMapper.ToObject<ItemData> (JsonMapper.ToJson (this));
	}

	public string getItemID () { return itemid; }
	public string getBagID () { return bagid; }
	public string getName () { return name [gameManager.language]; }
	public string getInfo () { return info [gameManager.language]; }
	public int getCatgory1 () { return category; }
	public int getSortNo () { return category; }
	public int getPrice () { return price; }
	// Sells for half the price.
	public int getSell (CharData c) { return price / 2; }
	public int getWeight () { return weight; }
	public int getUseNum () { return usenum; }
	public void setUseNum (int n) { usenum = n; }
	public string getUseSkill () { return useskill; }
	public List<Modifing> getModifyAll () { return modify; }

	public Sprite getIcon () {
		return Resources.Load<Sprite> ("Image/Item/" + icon);
	}

	// Categories 0-5 take COLOR_ITEM1-6 (melee, shooting, armour, shield, accessory, recovery); the rest COLOR_ITEM7.
	public Color getNameColor () {
		Color[] colors = { gameManager.color_item1, gameManager.color_item2, gameManager.color_item3, gameManager.color_item4, gameManager.color_item5, gameManager.color_item6 };
		return category < colors.Length ? colors [category] : gameManager.color_item7;
	}

	// The levels of one kind of modification: Sharpness (MODIFY-SHARP) adds to a weapon's attack,
	// Hardness (MODIFY-HARD) to the guard of what is worn.
	int getModifyLevel (string id) {
		int result = 0;
		for (int i = 0; i < modify.Count; i++) {
			if (modify [i].id == id) {
				result += modify [i].level;
			}
		}
		return result;
	}

	// Attack with this weapon: atk plus each stat times its percent, plus the modifications.
	public int getAtkEquip (CharData c) {
		return atk + (c.getStr () * stratk + c.getInt () * intatk + c.getDex () * dexatk) / 100 + getModifyLevel ("MODIFY-SHARP");
	}
	// The percents are the item's own; the wearer does not change them.
	public int getStrAtk (CharData c) { return stratk; }
	public int getIntAtk (CharData c) { return intatk; }
	public int getDexAtk (CharData c) { return dexatk; }
	public int getGu (CharData c) { return gu + getModifyLevel ("MODIFY-HARD"); }
	public int getMt (CharData c) { return mt; }
	public int getAv (CharData c) { return av; }
	public int getEn (CharData c) { return en; }
	public int getCn (CharData c) { return cn; }
}
