/*
 * Shows a dungeon-clear panel. init fills in the dungeon name, a localized clear message, and
 * either the reward item or a fallback line. It then starts a timed reveal that enables the
 * animator, plays two sounds, shows the reward text, fades the background out and finally shows
 * the button. Pressing the button plays the delete animation, lowers the dungeon manager's
 * killedcharnum and destroys the panel. Every wait is passed through gameManager.getWaitTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIClear : MonoBehaviour
{
    [SerializeField]
    Animator ani;

    [SerializeField]
    Image backimage;

    [SerializeField]
    GameObject buttonobj;

    [SerializeField]
    GameObject textobj0;

    [SerializeField]
    GameObject textobj1;

    [SerializeField]
    GameObject textobj2;

    [SerializeField]
    Text text0;

    [SerializeField]
    Text text1;

    [SerializeField]
    Text text2;

    [SerializeField]
    Image icon;
    
    // Start is called before the first frame update
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void init(DungeonData dungeondata, ItemData itemdata)
    {
        text0.text = dungeondata.getName();
        // The clear line is two localized entries joined with no separator between them.
        text1.text = dataManager.findLocalText("cleartext0") + dataManager.findLocalText("cleartext1");

        // With no reward item, the icon sprite is left as it was in the prefab.
        if (itemdata == null)
        {
            text2.text = dataManager.findLocalText("cleartext2");
        }
        else
        {
            text2.text = itemdata.getName();
            icon.sprite = itemdata.getIcon();
        }

        StartCoroutine(startclear());
    }


    public void button()
    {
        StartCoroutine(startDelete());
    }

    IEnumerator startDelete()
    {
        ani.Play("UIClear_delete");

        yield return new WaitForSeconds(gameManager.getWaitTime(1f));
        // The counter is lowered one scaled second into the delete animation, and the panel is
        // destroyed two scaled seconds after that.
        gameManager.mainManager.GetComponent<dungeonManager>().killedcharnum--;
        yield return new WaitForSeconds(gameManager.getWaitTime(2f));

        Destroy(gameObject);
    }



    IEnumerator startclear()
    {
        yield return new WaitForSeconds(gameManager.getWaitTime(2f));

        ani.enabled = true;

        yield return new WaitForSeconds(gameManager.getWaitTime(1f));
        soundManager.playSE("equip");
        yield return new WaitForSeconds(gameManager.getWaitTime(2f));
        soundManager.playSE("equip");

        textobj2.SetActive(true);

        yield return new WaitForSeconds(gameManager.getWaitTime(0.5f));

        // Alpha drops by 0.1 every 0.1 scaled seconds, so from a fully opaque start the fade takes
        // about ten steps. The check runs after each step.
        while (true)
        {
            yield return new WaitForSeconds(gameManager.getWaitTime(0.1f));
            Color clr = backimage.color;
            clr.a -= 0.1f;
            backimage.color = clr;

            if (backimage.color.a <= 0f)
                break;
        }

        

        buttonobj.SetActive(true);


    }
}
