/*
 * Runs the title screen's Continue, New Game and Cloud buttons. Continue and New Game start
 * coroutines that wait a scaled half second, set gameManager.GAME_MODE and gameManager.playData,
 * then spawn a curtain prefab given this object and the name of the method to call next:
 * updataGame, startDungeon or startSelect. Those methods load a scene or upgrade the loaded save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UITitle : MonoBehaviour
{
    [SerializeField] private GameObject debug;
    [SerializeField] private GameObject buttonobj;
    [SerializeField] private GameObject UICloud;

    private bool isse;
    // Use this for initialization
    void Start()
    {
        // The debug object is shown only when gameManager.debugmode is set.
        if (gameManager.debugmode)
        {
            debug.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void buttonContinue()
    {
        // A missing save only plays the error sound; the save is read here to test that it exists
        // and read again inside loadPlaydata.
        if (dataManager.LoadPlaydata() == null)
        {
            soundManager.playSE("error");
        }
        else
        {
            soundManager.playSE("start");
            StartCoroutine(loadPlaydata());
        }

    }

    public void buttonNewgame()
    {
        soundManager.playSE("start");
        StartCoroutine(newPlaydata());
    }

    IEnumerator loadPlaydata()
    {
        yield return new WaitForSeconds(gameManager.getWaitTime(0.5f));
        gameManager.GAME_MODE = "LOADGAME";
        gameManager.playData = dataManager.LoadPlaydata();

        Debug.Log("VERSION:" + gameManager.versioninfo + " DATA:" + gameManager.playData.updataversion);
        // A save whose updataversion differs from versioninfo goes through updataGame first unless
        // gameManager.noupdata is set; otherwise the curtain leads straight to the Dungeon scene.
        if (!gameManager.noupdata && gameManager.playData.updataversion != gameManager.versioninfo)
        {
            //カーテン
            GameObject curtain = (GameObject)Instantiate(Resources.Load("Prefab/System/Curtain"));
            curtain.GetComponent<curtainManager>().init(gameObject, "updataGame", "Updata ...", Color.black, 3.0f);
        }
        else
        {
            //カーテン
            GameObject curtain = (GameObject)Instantiate(Resources.Load("Prefab/System/Curtain"));
            curtain.GetComponent<curtainManager>().init(gameObject, "startDungeon", "Loading ...", Color.black, 3.0f);
        }
    }

    IEnumerator newPlaydata()
    {
        yield return new WaitForSeconds(gameManager.getWaitTime(0.5f));
        // With an existing save, a YESNO dialog must confirm overwriting it by calling
        // actionNewgame; with none, actionNewgame runs at once.
        if (dataManager.LoadPlaydata() != null)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            obj.GetComponent<UIDialog>().init("YESNO", string.Empty, dataManager.findLocalText("checknewgame"), gameObject, "actionNewgame", string.Empty, null, true);
            isse = true;
        }
        else
        {
            isse = false;
            actionNewgame();
        }

    }

    /// <summary>
    /// Replaces playData with a fresh, initialized PlayData, then a one-second curtain calls
    /// startSelect, which loads the Story scene.
    /// </summary>
    private void actionNewgame()
    {
        gameManager.GAME_MODE = "NEWGAME";
        gameManager.playData = new PlayData();
        gameManager.playData.init();

        //カーテン
        GameObject curtain = (GameObject)Instantiate(Resources.Load("Prefab/System/Curtain"));
        curtain.GetComponent<curtainManager>().init(gameObject, "startSelect", "Loading ...", Color.black, 1.0f);
    }

    private void startSelect()
    {
        SceneManager.LoadScene("Story");
    }

    private void startDungeon()
    {
        SceneManager.LoadScene("Dungeon");
    }

    /// <summary>
    /// Passes this object to playData.updataData, run as a coroutine.
    /// </summary>
    private void updataGame()
    {
        //プレイデータのバージョンを最新にしておく
        StartCoroutine(gameManager.playData.updataData(gameObject));

    }

    public void buttoncloud()
    {
        soundManager.playSE("start");
        // Cloud needs a network connection: when it is unreachable an OKONLY network error dialog
        // is shown instead of the UICloud prefab. The start sound plays in both cases, followed by
        // the error or click sound.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            soundManager.playSE("error");
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/System/UIDialog"));
            obj.GetComponent<UIDialog>().init("OKONLY", "ネットワークエラー", "プレイデータのアップロードもしくはダンロードには、ネットワークへの接続が必要です", null, string.Empty, string.Empty, null, true);
        }
        else
        {
            soundManager.playSE("click");
            Instantiate(UICloud);
        }
    }
}
