/*
 * Lists the dungeons the player can travel to, with the last list entry at the top. The first tap
 * on a slot selects it, and a second tap on the same slot calls move. move checks the dungeon's
 * required item, writes the destination into playData and the hero's position, and plays a
 * curtain. The curtain calls actionmove back by name to load the dungeon and close this UI. back
 * returns to the player UI and resets the dungeon manager's turn and event state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class UIDungeon : MonoBehaviour
{
    [SerializeField]
    GameObject baseslot;

    [SerializeField]
    List<GameObject> dungeonslot;

    List<DungeonData> dungeondata;

    /// <summary>
    /// Index into dungeondata, not into dungeonslot.
    /// </summary>
    int selectno;

    // Start is called before the first frame update
    void Start()
    {
        dungeondata = new List<DungeonData>();

        //alldungeonは他作への流用時に、すべてのダンジョンを開放したまま始められるようにしているので、何かのミスで出さないように
        if (gameManager.alldungeon == true)
        {
            dungeondata.AddRange(dataManager.getDungeonDB());
        }
        else
        {
            for (int i = 0; i < gameManager.playData.dungeon.Count; i++)
            {
                dungeondata.Add(dataManager.findDungeonDB(gameManager.playData.dungeon[i]));
            }
        }


        // Starts on the last dungeon in the list. With an empty list this is -1 and no slot is
        // highlighted.
        selectno = dungeondata.Count -1;

        showItem();
        showSelect();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void back()
    {
        soundManager.playSE("cancel");

        gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer);
        gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
        gameManager.mainManager.GetComponent<dungeonManager>().isevent = 0;

        gameManager.deleteUI(gameObject);
    }

    public void touchSlot(GameObject obj)
    {
        // The slot name, set in showItem, encodes its dungeondata index; for example, Slot2 gives
        // 2.
        int num = int.Parse(obj.name.Replace("Slot", string.Empty)); ;

        if (selectno != num)
        {
            soundManager.playSE("click");
            selectno = num;
            showSelect();
        }
        else
        {
            move();
        }
    }

    void showItem()
    {
        dungeonslot = new List<GameObject>();


        int i = 0;
        // Walks dungeondata backwards. The first entry reuses the baseslot already in the scene;
        // the rest are clones placed under the same parent with their scale reset to 1.
        for(int x=dungeondata.Count - 1; x>-1; x--)
        {
            GameObject obj = null;

            if (i == 0)
            {
                obj = baseslot;
                dungeonslot.Add(obj);
                obj.name = "Slot" + x;
            }
            else
            {
                obj = Instantiate(baseslot);
                dungeonslot.Add(obj);
                obj.name = "Slot" + x;
                obj.transform.SetParent(baseslot.transform.parent);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            }

            obj.transform.Find("Icon").GetComponent<Image>().sprite = dungeondata[x].getIcon();
            obj.transform.Find("Name").GetComponent<Text>().text = dungeondata[x].getName();
            obj.transform.Find("Text").GetComponent<Text>().text = dungeondata[x].getInfo();
            obj.transform.Find("Star").GetComponent<Text>().text = string.Empty;

            // One star per showlv, so a showlv of 3 gives three stars.
            for (int j = 0; j < dungeondata[x].showlv; j++)
            {
                obj.transform.Find("Star").GetComponent<Text>().text += "★";
            }

            i++;
        }
    }

    void showSelect()
    {

        for(int i = 0; i < dungeonslot.Count; i++)
        {
            // Slot i holds dungeondata index Count - 1 - i. With 3 dungeons and selectno 2, slot 0
            // is highlighted.
            if(i == dungeonslot.Count - selectno - 1)
            {
                dungeonslot[i].transform.Find("back").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            else
            {
                dungeonslot[i].transform.Find("back").GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            }
        }
    }

    public void move()
    {
        DungeonData data = dungeondata[selectno];

        // An empty need means no item is required. Otherwise the bag must hold an item with that
        // ID, or an error dialog names the item and the move stops.
        if(data.need != string.Empty)
        {
            bool hasitem = false;
            for(int i=0;i < gameManager.playData.bagitemdata.Count; i++)
            {
                if(gameManager.playData.bagitemdata[i].getItemID() == data.need)
                {
                    hasitem = true;
                    break;
                }
            }

            if(hasitem == false)
            {
                ItemData itemdata = dataManager.findItemDB(data.need);
                soundManager.playSE("error");
                GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
                obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("nodungeonneeditem1") + itemdata.getName() + dataManager.findLocalText("nodungeonneeditem2"));
                return;
            }
        }


        gameManager.playData.dungeonID = data.id;
        // mapID is cleared and the hero is placed at the dungeon's start coordinates before the
        // transition.
        gameManager.playData.mapID = string.Empty;

        CharData herodata = gameManager.playData.getHeroData();
        herodata.setLocationX(data.posx);
        herodata.setLocationY(data.posy);

        soundManager.playSE("move");
        GameObject curtain = Instantiate(Resources.Load<GameObject>("Prefab/System/Curtain"));
        curtain.GetComponent<curtainManager>().init(gameObject, "actionmove", "Loading ...",Color.black, 1f);


    }

    void actionmove()
    {
        // isevent is set to -1 before moveDungeon(true) runs, and this UI is removed afterwards.
        gameManager.mainManager.GetComponent<dungeonManager>().isevent = -1;
        gameManager.mainManager.GetComponent<dungeonManager>().moveDungeon(true);

        gameManager.deleteUI(gameObject);
    }


}
