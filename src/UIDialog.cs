/*
 * Generic popup with three modes. OKONLY and YESNO show the text dialog with the matching buttons.
 * ITEM shows an item-get panel that closes on a mouse click once one scaled second has passed. For
 * button replies, the caller passes a target object and method names. yes and no either just close
 * the popup when the name is empty, or SendMessage the name to the target and then close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIDialog : MonoBehaviour
{
    [SerializeField]
    Text title;

    [SerializeField]
    Text info;

    [SerializeField]
    GameObject Dialog;

    [SerializeField]
    GameObject Getitem;

    [SerializeField]
    GameObject buttonOk;

    [SerializeField]
    GameObject buttonYes;

    [SerializeField]
    GameObject buttonNo;

    /// <summary>
    /// Target object and method names for the buttons. The empty-string defaults make yes and no
    /// simply close the popup.
    /// </summary>
    GameObject obj;
    string send_yes;
    string send_no;

    [SerializeField]
    Text itemname;

    [SerializeField]
    Image image;

    [SerializeField]
    GameObject DialogObj;

    string mode;

    bool istouch;

    /// <summary>
    /// Whether closing an ITEM popup calls soundManager.replayBGM; defaults to true.
    /// </summary>
    bool isreplay;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void init(string mode,string title, string info, GameObject obj = null ,string send_yes = "",string send_no ="",ItemData itemdata = null, bool isreplay = true)
    {
        this.mode = mode;
        istouch = false;
        this.isreplay = isreplay;

        // Each mode activates only its own panel. An unknown mode only logs, and the target and
        // names are still stored.
        if (mode == "OKONLY")
        {
            Dialog.SetActive(true);

            buttonYes.SetActive(false);
            buttonNo.SetActive(false);


            this.title.text = title;
            this.info.text = info;
        }
        else if (mode == "YESNO")
        {
            Dialog.SetActive(true);

            buttonOk.SetActive(false);

            this.title.text = title;
            this.info.text = info;
        }
        else if (mode == "ITEM")
        {
            Getitem.SetActive(true);

            buttonYes.SetActive(false);
            buttonNo.SetActive(false);
            buttonOk.SetActive(false);

            if (itemdata != null)
            {
                itemname.text = "「" + itemdata.getName() + "」";
                image.sprite = itemdata.getIcon();
            }

            // Clicks are ignored until touchwait sets istouch, so the item popup stays up for at
            // least one scaled second.
            StartCoroutine(touchwait());
        }
        else
        {
            Debug.Log("ダイアログエラー: " + mode);
        }

        this.obj = obj;
        this.send_yes = send_yes;
        this.send_no = send_no;

    }

    /// <summary>
    /// Resizes DialogObj by setting its RectTransform sizeDelta.
    /// </summary>
    public void setSize(Vector2 size)
    {
        DialogObj.GetComponent<RectTransform>().sizeDelta = size;
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && mode == "ITEM" && istouch == true)
        {
            if(isreplay == true)
            {
                soundManager.replayBGM();
            }
            Destroy(gameObject);
        }
    }

    IEnumerator touchwait()
    {
        yield return new WaitForSeconds(gameManager.getWaitTime(1f));
        istouch = true;
    }

    public void action_yes()
    {
        // SendMessage calls the named method on obj, private ones included, and the popup is
        // destroyed right after.
        obj.SendMessage(send_yes);
        Destroy(gameObject);
    }

    public void action_no()
    {
        obj.SendMessage(send_no);
        Destroy(gameObject);
    }

    public void yes()
    {
        if(send_yes == string.Empty)
        {
            soundManager.playSE("click");
            Destroy(gameObject);
        }
        else
        {
            action_yes();
        }
    }

    public void no()
    {
        if (send_no == string.Empty)
        {
            soundManager.playSE("cancel");
            Destroy(gameObject);
        }
        else
        {
            action_no();
        }
    }



}
