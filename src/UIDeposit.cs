/*
 * Moves gold between the hero's carried gold and a bank balance, both held in
 * gameManager.playData. Gold moves either in steps of a selectable unit or all at once, and the
 * labels and hero status are refreshed after each change. back returns to the bank talk screen and
 * destroys this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDeposit : MonoBehaviour
{
    [SerializeField]
    Text DepositGold;

    [SerializeField]
    Text UnitIn;

    [SerializeField]
    Text UnitOut;

    /// <summary>
    /// Step size for deposit and draw. changeunit cycles it through 1000, 10000, 100000 and back to
    /// 1000.
    /// </summary>
    int unitnum = 1000;


    // Start is called before the first frame update
    void Start()
    {
        showDepositgold();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void showDepositgold()
    {
        DepositGold.text = string.Empty + gameManager.playData.depositgold;
        UnitIn.text = unitnum + "G\nin";
        UnitOut.text = unitnum + "G\nout";

        gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
    }

    public void back()
    {
        soundManager.playSE("cancel");
        GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UITalk);
        obj.GetComponent<UITalk>().init("BANK", string.Empty, string.Empty, null, null, string.Empty);

        Destroy(gameObject);
    }

    public void deposit()
    {
        // The sound plays even when there is nothing to move.
        soundManager.playSE("gold");

        if (gameManager.playData.gold == 0)
        {
            return;
        }
        else if(gameManager.playData.gold < unitnum)
        {
            gameManager.playData.depositgold += gameManager.playData.gold;
            gameManager.playData.gold = 0;
        }
        else
        {
            gameManager.playData.depositgold += unitnum;
            gameManager.playData.gold -= unitnum;
        }

        showDepositgold();
    }

    public void depositall()
    {
        soundManager.playSE("gold");

        if (gameManager.playData.gold == 0)
        {
            return;
        }
        else
        {
            gameManager.playData.depositgold += gameManager.playData.gold;
            gameManager.playData.gold = 0;
        }

        showDepositgold();
    }

    public void draw()
    {
        soundManager.playSE("gold");

        if (gameManager.playData.depositgold == 0)
        {
            return;
        }
        else if (gameManager.playData.depositgold < unitnum)
        {
            gameManager.playData.gold += gameManager.playData.depositgold;
            gameManager.playData.depositgold = 0;
        }
        else
        {
            gameManager.playData.gold += unitnum;
            gameManager.playData.depositgold -= unitnum;
        }

        showDepositgold();
    }
    public void drawall()
    {
        soundManager.playSE("gold");

        if (gameManager.playData.depositgold == 0)
        {
            return;
        }
        else
        {
            gameManager.playData.gold += gameManager.playData.depositgold;
            gameManager.playData.depositgold = 0;
        }

        showDepositgold();
    }

    public void changeunit()
    {
        soundManager.playSE("click");

        // From 100000 the product is 1000000, which exceeds the cap and resets the unit to 1000.
        unitnum *= 10;

        if(unitnum > 100000)
        {
            unitnum = 1000;
        }

        showDepositgold();
    }


}
