/*
 * Shows the hero's equipment screen. Start switches the sub camera on and reads attack values,
 * rates, weight, level and base stats from the hero's CharData. It then fills the four equipment
 * slots and refreshes the 3D model through showEquip. The buttons open other screens through
 * gameManager.setUI. back, ability, skill and setting leave through delete, which switches the sub
 * camera off again, while equip removes the UI directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEquipment : MonoBehaviour
{
    CharData chardata;

    [SerializeField]
    Text meleeat;

    [SerializeField]
    Text indirectat;

    [SerializeField]
    Text ch1;

    [SerializeField]
    Text atch1;

    [SerializeField]
    Text ch2;

    [SerializeField]
    Text atch2;


    [SerializeField]
    Text gu;

    [SerializeField]
    Text mt;

    [SerializeField]
    Text av;

    [SerializeField]
    Text en;

    [SerializeField]
    Text cn;


    [SerializeField]
    Text weight;
    /// <summary>
    /// Four slots, indexed the same way as chardata.equipment.
    /// </summary>
    [SerializeField]
    GameObject[] equipslot;

    [SerializeField]
    Text lv;
    [SerializeField]
    Text str;
    [SerializeField]
    Text itl;
    [SerializeField]
    Text dex;


    // Start is called before the first frame update
    void Start()
    {
        chardata = gameManager.playData.getHeroData();

        gameManager.mainManager.GetComponent<dungeonManager>().subcamera.SetActive(true);


        meleeat.text = string.Empty + chardata.getAtk1();
        indirectat.text = string.Empty + chardata.getAtk2();

        // The rate is divided by 10 for display, so 125 is shown as 12.5%.
        ch1.text = string.Empty + (float)chardata.getChRate1() / 10f + "%";
        // The stored value is shown plus one, so 0 displays as 1.
        atch1.text = string.Empty + (chardata.getAch1() + 1);

        ch2.text = string.Empty + (float)chardata.getChRate2() / 10f + "%";
        atch2.text = string.Empty + (chardata.getAch2() + 1);


        gu.text = string.Empty + chardata.getDfRate() + "%";
        mt.text = string.Empty + chardata.getMt() + "%";
        av.text = string.Empty + chardata.getAvRate() + "%";
        en.text = string.Empty + chardata.getEn() + "%";
        cn.text = string.Empty + chardata.getCn() + "%";

        weight.text = string.Empty + chardata.getWeight() + " / " + chardata.getMaxWeight();


        // Weight text is red while isWeightover is true and white otherwise.
        if (chardata.isWeightover())
        {
            weight.color = Color.red;
        }
        else
        {
            weight.color = Color.white;
        }


        lv.text = string.Empty + chardata.getLevel();

        str.text = string.Empty + chardata.getStr();
        itl.text = string.Empty + chardata.getInt();
        dex.text = string.Empty + chardata.getDex();

        // An empty equipment ID shows a placeholder image and the localized noequip0 to noequip3
        // text for that slot. Otherwise the item is looked up in the bag by the stored ID.
        for (int i = 0; i < 4; i++)
        {
            if (chardata.equipment[i] == string.Empty)
            {
                equipslot[i].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/backclear");
                equipslot[i].transform.Find("Text").GetComponent<Text>().text = dataManager.findLocalText("noequip" + i);
            }
            else
            {
                ItemData equipitem = gameManager.playData.findBagItemData(chardata.equipment[i]);
                equipslot[i].transform.Find("Image").GetComponent<Image>().sprite = equipitem.getIcon();
                equipslot[i].transform.Find("Text").GetComponent<Text>().text = equipitem.getName();
            }
        }

        //装備見た目セッテイング
        chardata.getLink3DObj().GetComponent<ObjControler>().showEquip();

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void equip(int no)
    {
        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem);

        // The item list opens in mode EQUIP0 to EQUIP3 for the chosen slot. On true, this screen
        // is removed directly, leaving the sub camera active; on false, it stays and an error
        // dialog is shown.
        bool result = obj.GetComponent<UIItem>().init("EQUIP" + no);
        if (result == true)
        {

            soundManager.playSE("click");

            gameManager.deleteUI(gameObject);
        }
        else
        {
            soundManager.playSE("error");
            GameObject dialog = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
            dialog.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("noitem"));
        }


    }



    public void back()
    {
        soundManager.playSE("cancel");

        gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer);

        delete();
    }

    /// <summary>
    /// Switches the sub camera off before removing the UI.
    /// </summary>
    void delete()
    {
        gameManager.mainManager.GetComponent<dungeonManager>().subcamera.SetActive(false);

        gameManager.deleteUI(gameObject);
    }

    public void ability()
    {
        soundManager.playSE("click");
        gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIGetAbility);

        delete();
    }

    public void skill()
    {

        // The skill screen opens only when the hero has at least one skill, and selectmemberno is
        // set to 0 first.
        if (gameManager.playData.getHeroData().getSkill().Count < 1)
        {
            soundManager.playSE("error");
            GameObject dialog = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
            dialog.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("noskill"));
            return;
        }

        soundManager.playSE("click");
        gameManager.selectmemberno = 0;
        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UISkill);
        obj.GetComponent<UISkill>().init("SELECT");

        delete();
    }
    public void setting()
    {
        soundManager.playSE("click");
        gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UISetting);

        delete();
    }

}
