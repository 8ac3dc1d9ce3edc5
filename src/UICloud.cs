/*
 * Uploads and downloads the player's save through a web form keyed by an access code, a game ID
 * and the user's name and password. upload and download only check that both fields are filled,
 * then open a yes/no UIDialog. The dialog calls actionUpload or actionDownload back by name, which
 * show the connecting overlay and run the request coroutine. Each request first stores the entered
 * credentials in system data, and replies are matched on marker strings; a successful download
 * replaces the in-memory PlayData and saves it. textSave and reportbag are standalone helpers.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UICloud : MonoBehaviour
{
    [Header("＜サーバーへのアクセスコード＞")]
    [SerializeField]
    string ACCESSPASS;

    [Header("＜ゲームID＞")]
    [SerializeField]
    string GAMEID;

    [Header("＜ゲームデータが保存されているPlayerPrefsのID＞")]
    [SerializeField]
    string PLAYDATAID;

    [Header("＜UI系操作＞")]
    [SerializeField]
    InputField id;

    [SerializeField]
    InputField pass;

    /// <summary>
    /// Overlay shown while a request runs; it is hidden on every reply path, including network
    /// errors.
    /// </summary>
    [SerializeField]
    GameObject connecting;

    public GameObject button_download;


    // Start is called before the first frame update
    void Start()
    {
        // Prefills the fields from the credentials saved by an earlier upload or download.
        if (gameManager.systemData.userid != null)
        {
            id.text = gameManager.systemData.userid;
        }
        if (gameManager.systemData.userpass != null)
        {
            pass.text = gameManager.systemData.userpass;
        }


        // The download button is visible only when gameManager.downloaddata is true.
        if(gameManager.downloaddata == true)
        {
            button_download.SetActive(true);
        }
        else
        {
            button_download.SetActive(false);
        }



    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void back()
    {
        soundManager.playSE("cancel");
        gameManager.deleteUI(gameObject);
    }



    public void upload()
    {
        if(id.text == string.Empty || pass.text == string.Empty)
        {
            soundManager.playSE("error");
            return;
        }

        // The dialog receives this object and a method name, so its yes button can SendMessage to
        // the private actionUpload.
        GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
        obj.GetComponent<UIDialog>().init("YESNO", string.Empty, "アップロードされたデータは長期保存を保証するものではありません。アップロード後はすみやかにデータ移行をおこなってください。", gameObject, "actionUpload", string.Empty);
    }


    void actionUpload()
    {
        connecting.SetActive(true);
        StartCoroutine(startUpload());
    }


    IEnumerator startUpload()
    {
        // Credentials are saved before the request is sent, so they are kept even if the request
        // fails.
        gameManager.systemData.userid = id.text;
        gameManager.systemData.userpass = pass.text;
        dataManager.SaveSystemdata();


        string url = "https://savedata.example/datamanager/upload.php?";

        WWWForm form = new WWWForm();

        // POSTのヘッダーに加算したい(ADDしたい)値をセットする。
        form.AddField("ACCESSPASS", ACCESSPASS);
        form.AddField("GAMEID", GAMEID);
        form.AddField("NAME", id.text);
        form.AddField("PASS", pass.text);

        string playtext = PlayerPrefs.GetString(PLAYDATAID);
        playtext = playtext.Replace(@"\u", "<u>");
        playtext = playtext + "<UPLOAD>";
        form.AddField("PLAYDATA", playtext);

        using (WWW www = new WWW(url, form))
        {
            yield return www;
            
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("www Error:" + www.error);
                connecting.SetActive(false);
                yield break;
            }
            else
            {
                // Any reply containing ERROR is shown to the player as it is. Only the exact
                // replies NEWRESIST or UPDATED count as success; anything else is shown with an
                // ERROR99 prefix and logged.
                if (www.text.IndexOf("ERROR") > -1)
                {
                    soundManager.playSE("error");
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
                    obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, www.text);
                }
                else if (www.text == "NEWRESIST" || www.text == "UPDATED")
                {
                    soundManager.playSE("equip");
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
                    obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, "プレイデータのアップロードが完了しました");
                }
                else
                {
                    soundManager.playSE("error");
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
                    obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, "ERROR99\n" + www.text);
                    Debug.Log(www.text);
                }
            }
        }

        connecting.SetActive(false);
    }


    public void download()
    {
        if (id.text == string.Empty || pass.text == string.Empty)
        {
            soundManager.playSE("error");
            return;
        }

        GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
        obj.GetComponent<UIDialog>().init("YESNO", string.Empty, "サーバーからプレイデータをダウンロードするとデバイス上のプレイデータは上書きされます。\n本当にダウンロードしてよろしいですか？", gameObject, "actionDownload", string.Empty);
    }

    void actionDownload()
    {
        connecting.SetActive(true);
        StartCoroutine(startDownload());
    }

    IEnumerator startDownload()
    {
        gameManager.systemData.userid = id.text;
        gameManager.systemData.userpass = pass.text;
        dataManager.SaveSystemdata();

        string url = "https://savedata.example/datamanager/download.php?";

        WWWForm form = new WWWForm();

        form.AddField("ACCESSPASS", ACCESSPASS);
        form.AddField("GAMEID", GAMEID);
        form.AddField("NAME", id.text);
        form.AddField("PASS", pass.text);

        using (WWW www = new WWW(url, form))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("www Error:" + www.error);
                connecting.SetActive(false);
                yield break;
            }
            else
            {
                // ERROR is checked before the download marker, so a reply containing both is
                // treated as an error and nothing is saved.
                if (www.text.IndexOf("ERROR") > -1)
                {
                    soundManager.playSE("error");
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
                    obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, www.text);
                }
                else if (www.text.IndexOf("<DOWNLOAD>") > -1)
                {
                    soundManager.playSE("equip");
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
                    obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, "プレイデータのダウンロードが完了しました");

                    string playtext = www.text;
                    playtext = playtext.Replace("<DOWNLOAD>", string.Empty);
                    playtext = playtext.Replace("<UPLOAD>", string.Empty);
                    playtext = playtext.Replace("<u>", @"\u");

                    gameManager.playData = LitJson.JsonMapper.ToObject<PlayData>(playtext);
                    dataManager.SavePlaydata();

                }
                else
                {
                    soundManager.playSE("error");
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
                    obj.GetComponent<UIDialog>().init("OKONLY", string.Empty, "ERROR99\n" + www.text);
                    Debug.Log(www.text);
                }
            }
        }

        connecting.SetActive(false);

    }

    



    // ログをテキストに書き出し
    public void textSave(string txt,string mode)
    {
        if (mode == "UPLOAD")
        {
            StreamWriter sw = new StreamWriter("../UploadLogData.txt", false);
            sw.WriteLine(txt);
            sw.Flush();
            sw.Close();
        }

        if (mode == "DOWNLOAD")
        {
            StreamWriter sw = new StreamWriter("../DownloadLogData.txt", false);
            sw.WriteLine(txt);
            sw.Flush();
            sw.Close();
        }

    }

    public void reportbag()
    {
        // Opens the support page in the system browser.
        Application.OpenURL("http://support.example/support/");
    }
}
