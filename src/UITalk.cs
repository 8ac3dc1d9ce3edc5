/*
 * Drives a talk window for dungeon characters and messages: init picks a mode string, fills the
 * speaker and message Text, turns on that mode's button group and enables the speaker's SubCamera.
 * Button handlers then either open another UI through gameManager.setUI and remove this one with
 * deleteUI, or show a UIDialog that calls back into this object by method name, such as startmovie
 * or actionRetire. Game state lives in gameManager.playData, which the exchange, ad reward, inn
 * and retire paths change directly. Leaving normally restores UIPlayer and clears
 * dungeonManager.isturn; retire and inn rests go through curtain prefabs and coroutines instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Serialized fields are scene references to per-mode button groups and effect prefabs; init turns
/// on only the group that matches the mode.
/// </summary>
public class UITalk : MonoBehaviour
{

    [SerializeField] private Text talker;
    [SerializeField] private Text info;
    [SerializeField] private GameObject buttongatekeeper;
    [SerializeField] private GameObject effectretire;
    [SerializeField] private GameObject buttonguild;
    [SerializeField] private GameObject buttonshop;
    [SerializeField] private GameObject buttonpeddler;
    [SerializeField] private GameObject buttonpeddleryesno;
    [SerializeField] private GameObject buttonmodify;
    [SerializeField] private GameObject buttonmovie;
    [SerializeField] private GameObject effectinn;
    [SerializeField] private GameObject buttoninn;
    /// <summary>
    /// curtainobj and effectobj are created by stay and deletecurtain, and both are destroyed at
    /// the end of deletecurtain.
    /// </summary>
    private GameObject curtainobj;
    private GameObject effectobj;
    [SerializeField] private GameObject buttonbank;
    [SerializeField] private GameObject yesno;
    /// <summary>
    /// Set in init from the speaker's child named SubCamera, and turned off again when the window
    /// closes through back or yes.
    /// </summary>
    private GameObject subcamera;

    /// <summary>
    /// Mode string passed to init; back, yes, buy, sell and help branch on it, so init has to run
    /// before any button handler.
    /// </summary>
    private string mode;

    /// <summary>
    /// returnobj and action are read only by yes, which sends the message named by action to
    /// returnobj whenever action is not empty.
    /// </summary>
    private GameObject returnobj;
    private string action;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// title and text are only used in TALK and TALKEXCHANGE; the other modes take their lines from
    /// dataManager.findLocalText. An unknown mode logs an error and leaves every button group off.
    /// </summary>
    public void init(string mode, string title, string text, string talkobj, GameObject returnobj = null, string action = "")
    {
        this.mode = mode;
        this.returnobj = returnobj;
        this.action = action;
        // When talkobj is null or empty, gameManager.talkerobj keeps whatever value it already
        // had, so the SubCamera step below acts on that object.
        if (talkobj != null & talkobj != string.Empty)
        {
            gameManager.talkerobj = GameObject.Find(talkobj);
        }

        if (mode == "TALK")
        {
            talker.text = title;
            info.text = text;
        }
        else if (mode == "TALKEXCHANGE")
        {
            talker.text = title;
            info.text = text;
            // TALKEXCHANGE is TALK plus the yesno group; yes then runs action on returnobj before
            // the window closes.
            yesno.SetActive(true);
        }
        else if (mode == "GATEKEERPER")
        {
            talker.text = dataManager.findLocalText("talker_gatekeerper");
            info.text = dataManager.findLocalText("gatekeeper0");
            buttongatekeeper.SetActive(true);
        }
        else if (mode == "SHOP")
        {
            talker.text = dataManager.findLocalText("talker_shop");
            info.text = dataManager.findLocalText("shop0");
            buttonshop.SetActive(true);
        }
        else if (mode == "PEDDLER0")
        {
            talker.text = dataManager.findLocalText("talker_peddler0");
            info.text = dataManager.findLocalText("peddler0");
            buttonpeddler.SetActive(true);
            // Run as a coroutine so the Peddler BGM begins one frame later; jumpPeddler puts the
            // dungeon BGM back.
            StartCoroutine(playBGM());
        }
        else if (mode == "BLACKSMITH")
        {
            talker.text = dataManager.findLocalText("talker_blacksmith");
            info.text = dataManager.findLocalText("blacksmith0");
            buttonmodify.SetActive(true);

            //広告時間
            TimeSpan moviewait = DateTime.Now - gameManager.playData.lastmodify;
            // Total whole minutes since the last ad-backed modify, e.g. 1 day 2 h 5 min gives (24
            // + 2) * 60 + 5 = 1565; seconds are dropped.
            int wait = (moviewait.Days * 24 + moviewait.Hours) * 60 + moviewait.Minutes;
            // The movie button shows only once that count reaches gameManager.moviewait;
            // startmovie stamps lastmodify again to restart the count.
            if (wait >= gameManager.moviewait)
            {
                buttonmovie.SetActive(true);
            }
            else
            {
                buttonmovie.SetActive(false);
            }
        }
        else if (mode == "INN")
        {
            talker.text = dataManager.findLocalText("talker_inn");
            info.text = dataManager.findLocalText("inn0");
            buttoninn.SetActive(true);
        }
        else if (mode == "GUILD")
        {
            talker.text = dataManager.findLocalText("talker_guild");
            // A flag value of 1 shows the gild1 line once and moves the flag to 2, so later visits
            // fall back to gild0.
            if (gameManager.playData.getEventFlag(null, "BIGEVILBEASTAPPERED") == 1)
            {
                info.text = dataManager.findLocalText("gild1");
                gameManager.playData.setEventFlag("BIGEVILBEASTAPPERED", 2);
            }
            else
            {
                info.text = dataManager.findLocalText("gild0");
            }
            buttonguild.SetActive(true);
        }
        else if (mode == "BANK")
        {
            talker.text = dataManager.findLocalText("talker_bank");
            info.text = dataManager.findLocalText("bank0");
            buttonbank.SetActive(true);
        }
        else
        {
            Debug.LogError("指定のUITalkモードがありません:" + mode);
        }

        // Runs for every mode, including the unknown-mode branch.
        if (gameManager.talkerobj != null)
        {
            subcamera = gameManager.talkerobj.transform.Find("SubCamera").gameObject;
            if (subcamera != null)
            {
                subcamera.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Cancel button. In PEDDLER0 it does not close but swaps to a confirm state with the peddler1
    /// text and the peddler yes/no buttons, and no() swaps back. Every other mode hands control
    /// back to UIPlayer, clears isturn and removes this window.
    /// </summary>
    public void back()
    {
        soundManager.playSE("cancel");

        if (mode == "PEDDLER0")
        {
            info.text = dataManager.findLocalText("peddler1");
            buttonpeddler.SetActive(false);
            buttonpeddleryesno.SetActive(true);
        }
        else
        {
            if (subcamera != null)
            {
                subcamera.SetActive(false);
            }

            gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer);
            gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
            gameManager.deleteUI(gameObject);
        }
    }

    /// <summary>
    /// Waits one frame, then switches the BGM to Peddler.
    /// </summary>
    IEnumerator playBGM()
    {
        yield return null;
        soundManager.playBGM("Peddler");
    }

    /// <summary>
    /// Confirm button. The action message is sent first, before any closing step. In PEDDLER0 the
    /// window closes through jumpPeddler after its one-second delay instead of right away.
    /// </summary>
    public void yes()
    {

        if (action != string.Empty)
        {
            returnobj.SendMessage(action);
        }

        if (subcamera != null)
        {
            subcamera.SetActive(false);
        }
        if (mode == "PEDDLER0")
        {
            StartCoroutine(jumpPeddler());
        }
        else
        {
            gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer);
            gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
            gameManager.deleteUI(gameObject);
        }
    }

    /// <summary>
    /// Ends the peddler event by clearing the event, its item list and the exchange count, makes
    /// the speaker jump, then after one second restores the dungeon BGM, clears isturn and removes
    /// this window. UIPlayer is set before the wait, so the player UI is back while the jump plays.
    /// </summary>
    IEnumerator jumpPeddler()
    {
        //イベント終了
        gameManager.playData.peddlerevent = null;
        gameManager.playData.peddleritemdata = new List<ItemData>();
        gameManager.playData.maxexchange = 0;

        gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer);
        soundManager.playSE("jump");
        gameManager.talkerobj.GetComponent<ObjControler>().jump();

        yield return new WaitForSeconds(1.0f);
        //BGM戻しといてね～
        soundManager.playBGM(gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.bgm);
        gameManager.mainManager.GetComponent<dungeonManager>().isturn = false;
        gameManager.deleteUI(gameObject);
    }

    public void no()
    {
        soundManager.playSE("cancel");
        info.text = dataManager.findLocalText("peddler0");
        buttonpeddler.SetActive(true);
        buttonpeddleryesno.SetActive(false);
    }

    public void exchange()
    {
        // Exchanges per peddler event are capped at the dungeon's chestlv, e.g. chestlv 3 allows
        // three; jumpPeddler resets the count to 0.
        if (gameManager.playData.maxexchange >= gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.chestlv)
        {
            soundManager.playSE("error");
            info.text = dataManager.findLocalText("peddler2");
            return;
        }

        // Each exchange costs 10000 gold and gives 10000 gems; with gameManager.goldfree both the
        // gold check and the deduction are skipped.
        if (gameManager.playData.gold < 10000 && !gameManager.goldfree)
        {
            soundManager.playSE("error");
            //prefabロード
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("shortgold"), null, string.Empty, string.Empty, null, true);
            return;
        }

        soundManager.playSE("cash");
        if (!gameManager.goldfree)
        {
            gameManager.playData.gold -= 10000;
        }
        gameManager.playData.gem += 10000;
        gameManager.playData.maxexchange += 1;

        // Refreshes the shown hero status so the new gold and gem values appear.
        gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
    }

    /// <summary>
    /// Opens UIItem in BUY mode for SHOP or PEDDLER0 mode for the peddler, then removes this
    /// window.
    /// </summary>
    public void buy()
    {
        soundManager.playSE("click");
        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem);
        if (mode == "SHOP")
        {
            obj.GetComponent<UIItem>().init("BUY", string.Empty, null);
        }
        if (mode == "PEDDLER0")
        {
            obj.GetComponent<UIItem>().init("PEDDLER0", string.Empty, null);
        }
        gameManager.deleteUI(gameObject);
    }

    /// <summary>
    /// UIItem.init returns whether there is anything to list. With items this window is removed;
    /// without, it stays and a noitem dialog appears on top. The item UI is created through setUI
    /// before the check in both cases.
    /// </summary>
    public void sell()
    {
        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem);
        bool hasitem = false;
        if (mode == "PEDDLER0")
        {
            hasitem = obj.GetComponent<UIItem>().init("SELLPEDDLER0", string.Empty, null);
        }
        else
        {
            hasitem = obj.GetComponent<UIItem>().init("SELL", string.Empty, null);
        }

        if (hasitem)
        {
            soundManager.playSE("click");
            gameManager.deleteUI(gameObject);
        }
        else
        {
            soundManager.playSE("error");
            //prefabロード
            GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            dialog.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("noitem"), null, string.Empty, string.Empty, null, true);
        }
    }

    public void modify()
    {
        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem);
        bool hasitem = obj.GetComponent<UIItem>().init("MODIFY", string.Empty, null);
        // Page and slot selection start again from the first entry each time the modify list
        // opens.
        gameManager.selectpage = 0;
        gameManager.selectslot = 0;

        if (hasitem)
        {
            soundManager.playSE("click");
            gameManager.deleteUI(gameObject);
        }
        else
        {
            soundManager.playSE("error");
            //prefabロード
            GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            dialog.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("nobleedableitem"), null, string.Empty, string.Empty, null, true);
        }
    }

    /// <summary>
    /// Asks with a YESNO dialog first; its yes calls startmovie on this object by name.
    /// </summary>
    public void setmovie()
    {
        //prefabロード
        soundManager.playSE("click");

        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
        obj.GetComponent<UIDialog>().init("YESNO", string.Empty, dataManager.findLocalText("moviecomment0"), gameObject, "startmovie", string.Empty, null, true);
    }

    /// <summary>
    /// Shows an interstitial and a rewarded ad in turn, each given this object for its callbacks.
    /// lastmodify is stamped right away, before any ad result, so the cooldown checked in init
    /// restarts even if the ad is skipped or fails.
    /// </summary>
    private void startmovie()
    {
        gameManager.mainManager.GetComponent<admobInterstitialManager>().interstitialShow("MODIFY", gameObject);

        // The gems come from adsuccess_modify when the rewarded video is watched to its end.
        gameManager.mainManager.GetComponent<unityAdsManager>().ShowRewardedAd_Modify(gameObject);
        gameManager.playData.lastmodify = DateTime.Now;
        buttonmovie.SetActive(false);
    }

    /// <summary>
    /// Reward is maxdungeonlevel squared times 200, e.g. level 5 gives 25 * 200 = 5000 gems; the
    /// GEM item's price field carries that amount into the ITEM dialog.
    /// </summary>
    public void adsuccess_modify()
    {
        int reward = (gameManager.playData.maxdungeonlevel * gameManager.playData.maxdungeonlevel) * 200;
        ItemData rewarddata = dataManager.findItemDB("GEM");
        rewarddata.price = reward;

        //prefabロード
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
        obj.GetComponent<UIDialog>().init("ITEM", string.Empty, dataManager.findLocalText("moviecomment1"), null, string.Empty, string.Empty, rewarddata, false);

        gameManager.playData.gem += reward;
        gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
    }

    /// <summary>
    /// adskip_modify and adfail_modify only show an error dialog with different texts; no gems are
    /// given and lastmodify stays stamped.
    /// </summary>
    public void adskip_modify()
    {
        soundManager.playSE("error");
        //prefabロード
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
        obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("errormovie0"), null, string.Empty, string.Empty, null, true);
    }

    public void adfail_modify()
    {
        soundManager.playSE("error");
        //prefabロード
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
        obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("errormovie1"), null, string.Empty, string.Empty, null, true);
    }

    public void training()
    {
        soundManager.playSE("click");

        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIAbility);
        // Opens UIAbility in TRAINING mode and removes this window.
        obj.GetComponent<UIAbility>().init("TRAINING");
        gameManager.deleteUI(gameObject);
    }

    /// <summary>
    /// Retiring needs hero level 15 or more, otherwise a cantretire dialog is shown; the YESNO
    /// dialog calls actionRetire on this object by name.
    /// </summary>
    public void retire()
    {
        if (gameManager.playData.getHeroData().getLevel() < 15)
        {
            soundManager.playSE("error");
            //prefabロード
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("cantretire"), null, string.Empty, string.Empty, null, true);
        }
        else
        {
            soundManager.playSE("click");
            //prefabロード
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            obj.GetComponent<UIDialog>().init("YESNO", string.Empty, dataManager.findLocalText("checkretire"), gameObject, "actionRetire", string.Empty, null, true);
        }

    }

    /// <summary>
    /// Spawns the retire effect and hands it this object.
    /// </summary>
    private void actionRetire()
    {
        GameObject effect = Instantiate(effectretire);
        effect.GetComponent<effectretire>().init(gameObject);
    }

    /// <summary>
    /// Sets the hero's location to the dungeon's start cell (posx, posy) and retires it there
    /// facing gameManager.start_direct, then a one-second white curtain is given this object and
    /// the method name actionmove.
    /// </summary>
    public void actionReset()
    {
        CharData chardata = gameManager.playData.getHeroData();
        dungeonManager dunmanager = gameManager.mainManager.GetComponent<dungeonManager>(); ;
        chardata.setLocationX(dunmanager.dungeondata.posx);
        chardata.setLocationY(dunmanager.dungeondata.posy);
        chardata.retire(dunmanager.dungeondata.posx, dunmanager.dungeondata.posy,gameManager.start_direct);

        //カーテン
        GameObject curtain = (GameObject)Instantiate(Resources.Load("Prefab/System/Curtain"));
        curtain.GetComponent<curtainManager>().init(gameObject, "actionmove", "Retire ...", Color.white, 1.0f);
    }

    /// <summary>
    /// Reloads the dungeon with moveDungeon(true) and stands the hero model up. The window is
    /// destroyed directly, without deleteUI, and isturn is not touched here.
    /// </summary>
    private void actionmove()
    {
        gameManager.mainManager.GetComponent<dungeonManager>().moveDungeon(true);
        gameManager.playData.getHeroData().getLink3DObj().GetComponent<ObjControler>().standupCharObj();
        Destroy(gameObject);
    }

    /// <summary>
    /// Inn rest. Stops the BGM, covers the screen with a 3-second curtain that has no callback,
    /// gives the hero and each team member full HP and SP with cleared skill cooldowns, refills
    /// food to gameManager.maxfood, and leaves curtain removal to deletecurtain. This window itself
    /// is not removed.
    /// </summary>
    public void stay()
    {
        soundManager.stopBGM();
        soundManager.playSE("stay");

        curtainobj = (GameObject)Instantiate(Resources.Load("Prefab/System/Curtain"));
        curtainobj.GetComponent<curtainManager>().init(gameObject, "", "", Color.white, 3);
        
        //ステータスを戻す（さもなくば全て足し算になる。）
        CharData chardata = gameManager.playData.getHeroData();
        chardata.resetStatus("RESET");
        chardata.setHp(chardata.getMaxHp());
        chardata.setSp(chardata.getMaxSp());
        chardata.skillCT = new Dictionary<string, int>();
        for (int i = 0; i < gameManager.playData.teamchardata.Count; i++) {
            gameManager.playData.teamchardata[i].resetStatus("RESET");
            gameManager.playData.teamchardata[i].setHp(gameManager.playData.teamchardata[i].getMaxHp());
            gameManager.playData.teamchardata[i].setSp(gameManager.playData.teamchardata[i].getMaxSp());
            gameManager.playData.teamchardata[i].skillCT = new Dictionary<string, int>();
        }
        
        gameManager.playData.food = gameManager.maxfood;
        gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();

        StartCoroutine(deletecurtain());
    }

    /// <summary>
    /// Same restore as stay for the hero only, with no curtain or BGM stop; it still calls
    /// deletecurtain, which destroys curtainobj if one is set.
    /// </summary>
    private void actionStay()
    {
        //ステータスを戻す（さもなくば全て足し算になる。）
        CharData chardata = gameManager.playData.getHeroData();
        chardata.resetStatus("RESET");
        chardata.setHp(chardata.getMaxHp());
        chardata.setSp(chardata.getMaxSp());
        gameManager.playData.food = gameManager.maxfood;
        chardata.skillCT = new Dictionary<string, int>();
        gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();

        StartCoroutine(deletecurtain());
    }

    /// <summary>
    /// Two getWaitTime(3) waits: the inn effect appears after the first, and after the second an
    /// INN interstitial is requested, the BGM resumes and both the effect and the curtain are
    /// destroyed.
    /// </summary>
    IEnumerator deletecurtain()
    {
        //エフェクト
        yield return new WaitForSeconds(gameManager.getWaitTime(3));
        effectobj = Instantiate(effectinn);

        yield return new WaitForSeconds(gameManager.getWaitTime(3));
        gameManager.mainManager.GetComponent<admobInterstitialManager>().interstitialShow("INN", gameObject);

        soundManager.replayBGM();
        Destroy(effectobj);
        Destroy(curtainobj);
    }

    public void bank()
    {
        soundManager.playSE("click");
        // Opens the deposit UI and removes this window.
        gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIDeposit);
        gameManager.deleteUI(gameObject);
    }

    /// <summary>
    /// Deposit (INITEM) and withdraw (OUTITEM) follow the sell pattern: the window closes when the
    /// list has entries, otherwise a dialog opens over it.
    /// </summary>
    public void initem()
    {//預ける

        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem);
        bool hasitem = obj.GetComponent<UIItem>().init("INITEM", string.Empty, null);
        if (hasitem)
        {
            soundManager.playSE("click");
            gameManager.deleteUI(gameObject);
        }
        else
        {
            soundManager.playSE("error");
            //prefabロード
            GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            dialog.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("noitem"), null, string.Empty, string.Empty, null, true);
        }
    }

    public void outitem()
    {

        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem);
        bool hasitem = obj.GetComponent<UIItem>().init("OUTITEM", string.Empty, null);
        if (hasitem)
        {
            soundManager.playSE("click");
            gameManager.deleteUI(gameObject);
        }
        else
        {
            soundManager.playSE("error");
            //prefabロード
            GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            dialog.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("nodeposititem"), null, string.Empty, string.Empty, null, true);
        }

    }

    /// <summary>
    /// Opens UIHelp with the current mode and the message Text component; this window stays open
    /// underneath.
    /// </summary>
    public void help()
    {
        soundManager.playSE("click");

        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIHelp);
        obj.GetComponent<UIHelp>().init(mode,info);
    }
}
