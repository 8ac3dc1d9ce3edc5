/*
 * Shows a dungeon's name and one star per showlv as a timed banner. init enables the animator and
 * destroys the object after three scaled seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIDungeonName : MonoBehaviour
{
    [SerializeField]
    Text dname;

    [SerializeField]
    Text info;

    [SerializeField]
    Text star;

    [SerializeField]
    Animator ani;

    // Start is called before the first frame update
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(DungeonData dungeondata)
    {
        dname.text = dungeondata.getName();
        star.text = string.Empty;

        // With showlv at zero or below, no stars are drawn and the info text is cleared; otherwise
        // info keeps its existing text.
        if (dungeondata.showlv > 0)
        {
            for (int i = 0; i < dungeondata.showlv; i++)
            {
                star.text += "★";
            }
        }
        else
        {
            info.text = string.Empty;
        }

        ani.enabled = true;

        StartCoroutine(startdelete());

    }

    IEnumerator startdelete()
    {
        yield return new WaitForSeconds(gameManager.getWaitTime(3f));

        Destroy(gameObject);
    }



}
