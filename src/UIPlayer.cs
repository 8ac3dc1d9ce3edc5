/*
 * Turns touch-button presses into dungeon turns for the hero and draws the dungeon HUD: the button
 * layout, weapon slot icons with cooldown bars, the skill shortcut panel and name and HP labels
 * over other characters. Each button's down and up handlers only set or clear a held flag. Update
 * polls those flags on every frame in which dungeonmanager.isturn is false and
 * dungeonmanager.isevent is 0, and turns the first held flag into one action: melee, ranged, wait,
 * auto, or a turn or step in one of eight directions. Starting an action sets isturn to true,
 * which blocks input until startTurn's processing, one of the dontMove coroutines or
 * setRotateFinish clears it. A flag stays set while its button is held, so holding a button
 * repeats the action each time isturn clears; releaseButton ends that repeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start wires the HUD to the dungeon and hero data once. The public down/up, skill, menu and
/// block-info methods are entry points for UI events, and Update runs the turn input loop.
/// </summary>
public class UIPlayer : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start the same way as dm below. Both names are used for the same dungeonManager
    /// throughout the class.
    /// </summary>
    dungeonManager dungeonmanager;
    [SerializeField]
    GameObject playerObj;
    /// <summary>
    /// The hero's CharData, read once in Start. Update takes the facing from getDirect() (0 to 7)
    /// and the grid position from it, and writes the new position back after a step.
    /// </summary>
    CharData chardata;
    [SerializeField]
    GameObject buttonmove;
    [SerializeField]
    GameObject buttonattack;
    [SerializeField]
    GameObject buttonaction;
    [SerializeField]
    GameObject shortcutbutton;
    /// <summary>
    /// One entry per skill slot. showShortcutbutton reads chardata.skill with the same index, so
    /// the hero's skill array must have at least this many entries.
    /// </summary>
    [SerializeField] GameObject[] buttonsetskill;
    /// <summary>
    /// True while the skill shortcut panel is open. action() clears it, and showShortcutbutton uses
    /// it to toggle the panel.
    /// </summary>
    bool isshortcut;

    [SerializeField]
    Image slot1;
    [SerializeField]
    Image slot2;
    [SerializeField]
    Image slot3;
    [SerializeField]
    Text slottext1;
    [SerializeField]
    Text slottext2;
    [SerializeField]
    Text slottext3;

    [SerializeField]
    Image ct1;
    [SerializeField]
    Image ct2;
    [SerializeField]
    Image ct3;

    /// <summary>
    /// Held-button flags. The down handlers set them, the up handlers and releaseButton clear them,
    /// and Update reads them in a fixed priority order.
    /// </summary>
    bool isButtonWait;
    bool isButtonUp, isButtonRightUp, isButtonRight, isButtonRightDown, isButtonDown, isButtonLeftDown, isButtonLeft, isButtonLeftUp;
    bool isButtonAuto;
    bool isButtonAction1, isButtonAction2;
    public bool isbutton;
    [SerializeField]
    GameObject[] movebutton;

    /// <summary>
    /// Name and HP labels created by showBlockinfo and destroyed by hideBlockinfo.
    /// </summary>
    List<GameObject> showstatus;    //表示したステータス
    [SerializeField]
    GameObject scroll;
    [SerializeField]
    Text dungeonname;
    /// <summary>
    /// Copied from system data once in Start. Mode 1 maps each screen arrow to the next direction
    /// clockwise, modes 0 and 2 map it directly, and any other value makes arrow presses set no
    /// flag.
    /// </summary>
    int cameramode;
    dungeonManager dm;
    // Start is called before the first frame update
    void Start()
    {
        dm = gameManager.mainManager.GetComponent<dungeonManager>();

        //ボタン位置調整
        if (gameManager.systemData.buttontype == 0){
            //標準
            buttonmove.GetComponent<RectTransform>().anchoredPosition = new Vector2(-72, -162);
            buttonattack.GetComponent<RectTransform>().anchoredPosition = new Vector2(72, -162);
            buttonaction.GetComponent<RectTransform>().anchoredPosition = new Vector2(144, -162);
        }
        // Each buttontype from 0 to 3 places the move, attack and action buttons in a different
        // order on the same row at y -162. A value outside 0 to 3 keeps the prefab positions.
        if (gameManager.systemData.buttontype == 1){
            //左右入替
            buttonmove.GetComponent<RectTransform>().anchoredPosition = new Vector2(72, -162);
            buttonattack.GetComponent<RectTransform>().anchoredPosition = new Vector2(-72, -162);
            buttonaction.GetComponent<RectTransform>().anchoredPosition = new Vector2(-144, -162);
        }
        if (gameManager.systemData.buttontype == 2){
            //移動中央
            buttonmove.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -162);
            buttonattack.GetComponent<RectTransform>().anchoredPosition = new Vector2(-144, -162);
            buttonaction.GetComponent<RectTransform>().anchoredPosition = new Vector2(144, -162);
        }
        if (gameManager.systemData.buttontype == 3){
            //移動中央反転
            buttonmove.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -162);
            buttonattack.GetComponent<RectTransform>().anchoredPosition = new Vector2(144, -162);
            buttonaction.GetComponent<RectTransform>().anchoredPosition = new Vector2(-144, -162);
        }

        dungeonmanager = gameManager.mainManager.GetComponent<dungeonManager>();
        // The player's 3D object comes from the dungeon manager. ObjControler on it handles
        // turning, movement state and the square marker.
        playerObj = dungeonmanager.playerobj;

        chardata = gameManager.playData.getHeroData();
        isshortcut = false;
        // Starts with no held flags and gameManager.isspeed off, so a press carried over from an
        // earlier scene cannot trigger a turn.
        releaseButton();

        //スロット展開
        if (chardata.equipment[0] != string.Empty){
            // Slot 1 shows the equipped melee item's icon, looked up in the bag. When equipment[0]
            // is empty, the else branch shows the KNUCKLE0 item database entry instead.
            ItemData idata =gameManager.playData.findBagItemData(chardata.equipment[0]);
            slot1.sprite = idata.getIcon();
        }else{
            ItemData idata = dataManager.findItemDB("KNUCKLE0");
            slot1.sprite = idata.getIcon();
        }
        // Slot 2 and its SHOOT label are only set when a ranged item is equipped. Otherwise the
        // prefab sprite and text stay.
        if (chardata.equipment[1] != string.Empty){
            ItemData idata =gameManager.playData.findBagItemData(chardata.equipment[1]);
            slot2.sprite = idata.getIcon();
            slottext2.text = "SHOOT";
        }
        showButtonCT();

        // Read only here, so a camera mode change takes effect only when a new UIPlayer starts.
        cameramode = gameManager.systemData.cameramode;
        if (chardata.isWeightover()){
            dungeonmanager.setcomment("WEIGHTOVER");
        }
        gameManager.saveAuto("DUNGEON");
    }
    void Update(){
        // This is the input gate. Every branch below that starts an action first sets isturn to
        // true, so only one action is taken until isturn is cleared again.
        if (!dungeonmanager.isturn && dungeonmanager.isevent == 0){
            // isMove means step forward. turnL and turnR hold the target direction of a turn, and
            // -1 means no turn.
            bool isMove = false;
            int turnL = -1;
            int turnR = -1;
            // This if/else chain decides priority when several flags are held: Action1, then
            // Action2, Wait, Auto, then the eight directions in clockwise order. Only one is
            // handled per frame.
            if (isButtonAction1){
                dungeonmanager.isturn = true;
                // isturn is already true here, so inside showShortcutbutton only its action() call
                // has an effect, and that call hides the shortcut panel.
                showShortcutbutton(true);
                if (gameManager.playData.getHeroData().isWeightover()){
                    soundManager.playSE("error");
                    dungeonmanager.setcomment("WEIGHTOVER");
                    // Releasing every flag stops a held button from retrying. dontMove2 then
                    // reopens input after the short wait.
                    releaseButton();
                    StartCoroutine(dontMove2());
                }else if (gameManager.playData.getHeroData().getMeleeCt() != 0){
                    // On a melee cooldown the flags are not released. A held button therefore
                    // retries after every dontEquip wait until the cooldown reaches 0.
                    dungeonmanager.setcomment("CANTSKILL-SHORTCT");
                    StartCoroutine(dontEquip());
                }else{
                    // The cooldown is set and the bar redrawn before startTurn, so ct1 already
                    // shows the full bar while the turn runs.
                    gameManager.playData.getHeroData().setMeleeCT();    //直接攻撃のクールタイム発動
                    chardata.setMeleeAction(1);
                    showButtonCT();
                    dungeonmanager.startTurn();
                }
            }else if (isButtonAction2){
                // The ranged action needs equipment[1]. With nothing equipped in that slot it only
                // plays the noequip feedback, and with a cooldown running it behaves like melee.
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (gameManager.playData.getHeroData().isWeightover()){
                    soundManager.playSE("error");
                    dungeonmanager.setcomment("WEIGHTOVER");
                    releaseButton();
                    StartCoroutine(dontMove2());
                }else if (chardata.equipment[1] != string.Empty){
                    if (gameManager.playData.getHeroData().getIndirectCT() != 0){
                        dungeonmanager.setcomment("CANTSKILL-SHORTCT");
                        StartCoroutine(dontEquip());
                    }else{
                        gameManager.playData.getHeroData().setIndirectCT();
                        showButtonCT();
                        chardata.setIndirectAction(1);
                        dungeonmanager.startTurn();
                    }
                }else{
                    StartCoroutine(dontEquip());
                }
            }else if (isButtonWait){
                // Wait is the one action with no precondition. It sets gameManager.isspeed, which
                // the check further down leaves on only for Wait and Auto.
                showShortcutbutton(true);
                gameManager.isspeed = true;
                dungeonmanager.isturn = true;
                dungeonmanager.startTurn();
            }else if (isButtonAuto){
                // Auto refuses while overweight or while the bag holds more items than
                // getBagItemMaxNum(), unless gameManager.bigbag is set. Otherwise it hands the
                // hero to thinkingManager.startThinking with argument 2 before starting the turn.
                if (gameManager.playData.getHeroData().isWeightover()){
                    soundManager.playSE("error");
                    dungeonmanager.setcomment("WEIGHTOVER");
                    releaseButton();
                    StartCoroutine(dontMove2());
                    return;
                }
                if (gameManager.playData.bagitemdata.Count > gameManager.playData.getBagItemMaxNum() && !gameManager.bigbag){
                    soundManager.playSE("error");
                    dungeonmanager.setcomment("BAGOVER");
                    releaseButton();
                    StartCoroutine(dontMove2());
                    return;
                }
                showShortcutbutton(true);
                gameManager.isspeed = true;
                dungeonmanager.isturn = true;
                gameManager.mainManager.GetComponent<thinkingManager>().startThinking(gameManager.playData.getHeroData(),2);
                dungeonmanager.startTurn();
            }else if (isButtonUp){
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (chardata.getDirect() == 0){
                    isMove = true;
                } else if (chardata.getDirect() == 1 || chardata.getDirect() == 2 || chardata.getDirect() == 3){
                    turnL = 0;
                }else{
                    turnR = 0;
                }
            } else if (isButtonRightUp){
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (chardata.getDirect() == 1){
                    isMove = true;
                }
                else if (chardata.getDirect() == 2 || chardata.getDirect() == 3 || chardata.getDirect() == 4) { turnL = 1; }
                else { turnR = 1; }
            } else if (isButtonRight){
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (chardata.getDirect() == 2){
                    isMove = true;
                }
                else if (chardata.getDirect() == 3 || chardata.getDirect() == 4 || chardata.getDirect() == 5) { turnL = 2; }
                else { turnR = 2; }
            } else if (isButtonRightDown){
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (chardata.getDirect() == 3){
                    isMove = true;
                }
                else if (chardata.getDirect() == 4 || chardata.getDirect() == 5 || chardata.getDirect() == 6) { turnL = 3; }
                else { turnR = 3; }
            } else if (isButtonDown){
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (chardata.getDirect() == 4){
                    isMove = true;
                }
                else if (chardata.getDirect() == 5 || chardata.getDirect() == 6 || chardata.getDirect() == 7) { turnL = 4; }
                else { turnR = 4; }
            } else if (isButtonLeftDown){
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (chardata.getDirect() == 5){
                    isMove = true;
                }
                else if (chardata.getDirect() == 6 || chardata.getDirect() == 7 || chardata.getDirect() == 0) { turnL = 5; }
                else { turnR = 5; }
            } else if (isButtonLeft){
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (chardata.getDirect() == 6){
                    isMove = true;
                }
                else if (chardata.getDirect() == 7 || chardata.getDirect() == 0 || chardata.getDirect() == 1) { turnL = 6; }
                else { turnR = 6; }
            } else if (isButtonLeftUp){
                dungeonmanager.isturn = true;
                showShortcutbutton(true);
                if (chardata.getDirect() == 7){
                    isMove = true;
                }
                else if (chardata.getDirect() == 0 || chardata.getDirect() == 1 || chardata.getDirect() == 2) { turnL = 7; }
                else { turnR = 7; }
            }
            if (!isButtonWait && !isButtonAuto){ //一個ボタンを中止したときの連続行動は速度カット
                gameManager.isspeed = false;
            }
            // A step first asks preEvent for a map event in the facing direction. When one exists,
            // the event runs instead of the move.
            if (isMove){
                EventData edata = preEvent(chardata.getDirect());
                if (edata == null){
                    // A REBAR or TOPPLE status level above 0 blocks walking. The flags are kept
                    // here, so a held button keeps retrying after each wait.
                    if (gameManager.playData.getHeroData().getStatusLevel("REBAR") > 0 || gameManager.playData.getHeroData().getStatusLevel("TOPPLE") > 0){
                        soundManager.playSE("error");
                        StartCoroutine(dontMove2());
                        return;
                    }
                    if (gameManager.playData.getHeroData().isWeightover()){
                        soundManager.playSE("error");
                        dungeonmanager.setcomment("WEIGHTOVER");
                        releaseButton();
                        StartCoroutine(dontMove2());
                        return;
                    }
                    if (gameManager.playData.bagitemdata.Count > gameManager.playData.getBagItemMaxNum() && !gameManager.bigbag){
                        soundManager.playSE("error");
                        dungeonmanager.setcomment("BAGOVER");
                        releaseButton();
                        StartCoroutine(dontMove2());
                        return;
                    }
                    int tx = chardata.getLocationX();
                    int ty = chardata.getLocationY();
                    // 1 lets any character step, 2 lets only a character whose isFloat() is true
                    // step, -2 leads to the map-exit handling, and any other result plays the hit
                    // bump.
                    int isOK = dm.getIsOneStepOkNg(chardata, chardata.getDirect(),true,true);
                    if (isOK == 1 || (chardata.isFloat() && isOK == 2)){
                        //移動できる
                        //前に実体が重なってると進めない
                        if (dm.getMatrixChardate(chardata, chardata.getDirect(),1).Count == 0){
                            // The old cell is cleared before the new one is written, so the hero
                            // is held in exactly one matrixCharObj cell.
                            dm.matrixCharObj[chardata.getLocationX(), chardata.getLocationY()] = null;   //自分の位置削除
                            //座標化
                            if (chardata.getDirect() == 0) { ty += 1; }
                            else if (chardata.getDirect() == 1) { tx += 1; ty += 1; }
                            else if (chardata.getDirect() == 2) { tx += 1; }
                            else if (chardata.getDirect() == 3) { tx += 1; ty -= 1; }
                            else if (chardata.getDirect() == 4) { ty -= 1; }
                            else if (chardata.getDirect() == 5) { tx -= 1; ty -= 1; }
                            else if (chardata.getDirect() == 6) { tx -= 1; }
                            else if (chardata.getDirect() == 7) { tx -= 1; ty += 1; }
                            //チャーデータで持っておく
                            chardata.setLocationX(tx);
                            // Example of the offsets above: at (5,5) facing 3 the hero moves to
                            // (6,4), and facing 7 it moves to (4,6).
                            chardata.setLocationY(ty);
                            gameManager.mainManager.GetComponent<dungeonManager>().matrixCharObj[tx, ty] = chardata;  //ダンジョンマネージャーのデータにキャラDGの位置
                            chardata.setAdvance(1);                                         //移動した状態(3Dはアニメーションで表示)
                            dungeonmanager.startTurn();                                     //ダンジョンに処理を渡す
                        }else{
                            StartCoroutine(dontMove());
                        }
                    }else if (isOK == -2){
                        //ダンジョンから出る
                        bool isOut = false;
                        // The exit target is filled in on the TONEXT-FLOOR event entry. Only
                        // directions 0, 2, 4 and 6 can leave the map, so a diagonal exit gets the
                        // hit bump.
                        EventData eventdataOut = dataManager.findEventDB("TONEXT-FLOOR");
                        // nextto[0..3] name the neighbours to the north, east, south and west. The
                        // hero enters the neighbour on its opposite side (y 8 from north, x 8 from
                        // east, y 22 from south, x 22 from west) and keeps the other coordinate.
                        // fromdirect records the exit direction.
                        if (chardata.getDirect() == 0 && gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.nextto[0] != string.Empty){
                            //北
                            eventdataOut.t_dungeon = gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.nextto[0];
                            eventdataOut.t_x = chardata.getLocationX();
                            eventdataOut.t_y = 8;
                            gameManager.playData.fromdirect = 0;
                            isOut = true;
                        } else if (chardata.getDirect() == 2 && gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.nextto[1] != string.Empty){
                            //東
                            eventdataOut.t_dungeon = gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.nextto[1];
                            eventdataOut.t_x = 8;
                            eventdataOut.t_y = chardata.getLocationY();
                            gameManager.playData.fromdirect = 2;
                            isOut = true;
                        } else if (chardata.getDirect() == 4 && gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.nextto[2] != string.Empty){
                            //南
                            eventdataOut.t_dungeon = gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.nextto[2];
                            eventdataOut.t_x = chardata.getLocationX();
                            eventdataOut.t_y = 22;
                            gameManager.playData.fromdirect = 4;
                            isOut = true;
                        } else if (chardata.getDirect() == 6 && gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.nextto[3] != string.Empty){
                            //西
                            eventdataOut.t_dungeon = gameManager.mainManager.GetComponent<dungeonManager>().dungeondata.nextto[3];
                            eventdataOut.t_x = 22;
                            eventdataOut.t_y = chardata.getLocationY();
                            gameManager.playData.fromdirect = 6;
                            isOut = true;
                        }
                        if (isOut){
                            // In Dungeon4-1, without an EVENT-COMPASS in the bag, every exit
                            // except west leads back into Dungeon4-1.
                            if (gameManager.playData.dungeonID == "Dungeon4-1" && gameManager.playData.getBagItemuNum("EVENT-COMPASS") == 0 && chardata.getDirect() != 6){
                                eventdataOut.t_dungeon = "Dungeon4-1";
                            }
                            gameManager.mainManager.GetComponent<eventManager>().driveEvent(eventdataOut);
                        }
                        else {
                            StartCoroutine(dontMove());
                        }
                    }else{
                        StartCoroutine(dontMove());
                    }
                }else{
                    // releaseButton also clears isButtonUp, so every held flag is dropped before
                    // the event runs and the event is not triggered again by the still-held
                    // button.
                    isButtonUp = false; //ボタンの予約を解除
                    releaseButton();
                    gameManager.mainManager.GetComponent<eventManager>().driveEvent(edata);
                }
            }else if (turnL > -1){
                // The turn is delegated to ObjControler with this HUD object and the target
                // direction. isturn stays true until something clears it, and setRotateFinish
                // below is the public method that does.
                playerObj.GetComponent<ObjControler>().moveLeft(this.gameObject, turnL);
            }else if (turnR > -1){
                playerObj.GetComponent<ObjControler>().moveRight(this.gameObject, turnR);
            }
        }
    }

    /// <summary>
    /// Runs the dontMove bump feedback through a plain method call.
    /// </summary>
    void dontMoveforEvent(){
        StartCoroutine(dontMove());
    }
    //動かない(3D用)
    IEnumerator dontMove(){

        // The hit sound marks a blocked step. input reopens only after getWaitTime(0.2f) seconds,
        // which spaces out repeats from a held button.
        soundManager.playSE("hit");
        yield return new WaitForSeconds(gameManager.getWaitTime(0.2f));
        dungeonmanager.isturn = false;
    }

    /// <summary>
    /// Same wait as dontMove, but with the noequip sound. Used when an action is refused for a
    /// missing item or a running cooldown.
    /// </summary>
    IEnumerator dontEquip()
    {
        //ターンをすすめない
        soundManager.playSE("noequip");
        yield return new WaitForSeconds(gameManager.getWaitTime(0.2f));
        dungeonmanager.isturn = false;
    }

    /// <summary>
    /// Silent version of the wait. Its callers play the error sound and set the comment themselves.
    /// </summary>
    IEnumerator dontMove2()
    {
        yield return new WaitForSeconds(gameManager.getWaitTime(0.2f));
        dungeonmanager.isturn = false;
    }

    //ボタンが押された処理
    public void downButtonAction1(){
        // action() runs before the flag is set, so pressing any button closes the shortcut panel
        // and removes the dungeon name banner. The flag then stays true until the matching up
        // handler runs.
        action();
        isButtonAction1 = true;
    }
    public void upButtonAction1(){
        isButtonAction1 = false;
    }
    public void downButtonAction2()
    {
        action();
        isButtonAction2 = true;
    }
    public void upButtonAction2()
    {
        isButtonAction2 = false;
    }
    public void downButtonWait(){
        action();
        isButtonWait = true;
    }
    public void upButtonWait(){
        isButtonWait = false;
    }
    /// <summary>
    /// In camera mode 1 each arrow is shifted one step clockwise. Up sets RightUp, and so on around
    /// to LeftUp, which sets Up.
    /// </summary>
    public void downButtonUp(){
        action();
        if (cameramode == 0 || cameramode == 2){
            isButtonUp = true;

        }else if (cameramode == 1){
            isButtonRightUp = true;
        }
    }
    /// <summary>
    /// Each up handler repeats the down handler's camera mapping, so it clears the same flag its
    /// press set. cameramode is fixed after Start, so the two always agree.
    /// </summary>
    public void upButtonUp(){
        if (cameramode == 0 || cameramode == 2){
            isButtonUp = false;
        }else if (cameramode == 1){
            isButtonRightUp = false;
        }
    }
    public void downButtonRightUp(){
        action();
        if (cameramode == 0 || cameramode == 2){
            isButtonRightUp = true;
        }else if (cameramode == 1){
            isButtonRight = true;
        }
    }
    public void upButtonRightUp(){
        if (cameramode == 0 || cameramode == 2){
            isButtonRightUp = false;
        }else if (cameramode == 1){
            isButtonRight = false;
        }
    }
    public void downButtonRight(){
        action();
        if (cameramode == 0 || cameramode == 2){
            isButtonRight = true;
        }else if (cameramode == 1){
            isButtonRightDown = true;
        }
    }
    public void upButtonRight(){
        if (cameramode == 0 || cameramode == 2){
            isButtonRight = false;
        }else if (cameramode == 1){
            isButtonRightDown = false;
        }
    }
    public void downButtonRightDown(){
        action();
        if (cameramode == 0 || cameramode == 2){
            isButtonRightDown = true;
        }else if (cameramode == 1){
            isButtonDown = true;
        }
    }
    public void upButtonRightDown(){
        if (cameramode == 0 || cameramode == 2){
            isButtonRightDown = false;
        }else if (cameramode == 1){
            isButtonDown = false;
        }
    }
    public void downButtonDown(){
        action();
        if (cameramode == 0 || cameramode == 2){
            isButtonDown = true;
        }else if (cameramode == 1){
            isButtonLeftDown = true;
        }
    }
    public void upButtonDown(){
        if (cameramode == 0 || cameramode == 2){
            isButtonDown = false;
        }else if (cameramode == 1){
            isButtonLeftDown = false;
        }
    }
    public void downButtonLeftDown(){
        action();
        if (cameramode == 0 || cameramode == 2){
            isButtonLeftDown = true;
        }else if (cameramode == 1){
            isButtonLeft = true;
        }
    }
    public void upButtonLeftDown(){
        if (cameramode == 0 || cameramode == 2){
            isButtonLeftDown = false;
        }else if (cameramode == 1){
            isButtonLeft = false;
        }
    }
    public void downButtonLeft(){
        action();
        if (cameramode == 0 || cameramode == 2){
            isButtonLeft = true;
        }else if (cameramode == 1){
            isButtonLeftUp = true;
        }
    }
    public void upButtonLeft(){
        if (cameramode == 0 || cameramode == 2){
            isButtonLeft = false;
        }else if (cameramode == 1){
            isButtonLeftUp = false;
        }
    }
    public void downButtonLeftUp(){
        action();
        if (cameramode == 0 || cameramode == 2){
            isButtonLeftUp = true;
        }else if (cameramode == 1){
            isButtonUp = true;
        }
    }
    public void upButtonLeftUp(){
        if (cameramode == 0 || cameramode == 2){
            isButtonLeftUp = false;
        }else if (cameramode == 1){
            isButtonUp = false;
        }
    }
    public void downButtonAuto(){
        action();
        isButtonAuto = true;
    }
    public void upButtonAuto(){
        isButtonAuto = false;
    }
    //イベント発動
    EventData preEvent(int direct){
 
        // The lookup is skipped while the player object is still moving, and then null is
        // returned. An event whose driven value is -1 is also treated as no event.
        EventData edata = null;
        if (!playerObj.GetComponent<ObjControler>().isMoving){
            edata = gameManager.mainManager.GetComponent<dungeonManager>().getMapEvent(chardata.getLocationX(),chardata.getLocationY(),direct);
        }
        if (edata==null){
            return null;
        }else if (edata.driven == -1){
            return null;
        }
        return edata;
    }
    //足元イベント(Frontがないと起きない)
    EventData frontEvent(){
        // Uses the five-argument getMapEvent with the hero's current position and facing plus 1
        // and -1. Like preEvent, it returns null while the player object is moving.
        EventData edata = null;
        if (!playerObj.GetComponent<ObjControler>().isMoving){
            edata = gameManager.mainManager.GetComponent<dungeonManager>().getMapEvent(gameManager.playData.getHeroData().getLocationX(),
                                                                                            gameManager.playData.getHeroData().getLocationY(),
                                                                                            gameManager.playData.getHeroData().getDirect(),1,-1);
        }
        return edata;
    }
    //カメラのフラグ
    public void setRotateFinish(){
        // Clearing isturn is what reopens Update's input gate after a turn that did not go through
        // startTurn.
        dungeonmanager.isturn = false;
    }

    //ショートカットボタンを押したとき
    public void showShortcutbutton(bool ishide = false){
        // action() hides the panel and clears isshortcut first, so whether it was shown is kept
        // before it.
        bool isshown = isshortcut;
        // action() always hides the panel. The branch below decides whether it is shown again.
        action();
        // The panel only opens when no turn or event is running. Called from Update with isturn
        // already true, this method only hides the panel.
        if (!dungeonmanager.isturn && dungeonmanager.isevent == 0){
            if (isshown || ishide){     //表示されているなら非表示に
                isshortcut = false;
                shortcutbutton.SetActive(false);
            }else{
                soundManager.playSE("click");
                isshortcut = true;
                //スキルを展開する
                for (int i = 0; i<buttonsetskill.Length;i++){
                    // Filled slots get the skill icon and a cooldown overlay scaled vertically to
                    // remaining ct / sdata.ct, so 3 of 6 gives 0.5. Empty slots get the backclear
                    // sprite.
                    if (chardata.skill[i] != string.Empty){
                        SkillData sdata = dataManager.findSkillDB(chardata.skill[i]);
                        buttonsetskill[i].transform.Find("Image").GetComponent<Image>().sprite = sdata.getIcon();
                        int ct = chardata.getSkillCT(chardata.skill[i]);
                        if (ct > 0){
                            buttonsetskill[i].transform.Find("ctimage").GetComponent<RectTransform>().localScale = new Vector3(1,((float)ct / (float)sdata.ct),1);
                        }else{
                            buttonsetskill[i].transform.Find("ctimage").GetComponent<RectTransform>().localScale = new Vector3(1,0,1);

                        }
                    }else{
                        buttonsetskill[i].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/backclear");
                    }
                }
                shortcutbutton.SetActive(true);
            }
        }
    }
    //スキルを使う
    public void useskill(int no){
        // no is a skill slot index into the hero's skill array. Presses are ignored while a turn
        // or event is running.
        if (!dungeonmanager.isturn && dungeonmanager.isevent == 0){
            CharData wdata = gameManager.playData.getHeroData();
            if (wdata.skill[no] == string.Empty){
                //スキルがない
                StartCoroutine(dontEquip());
                return;
            }
            SkillData sdata = dataManager.findSkillDB(wdata.skill[no]);
            // isUsableSkill returns an empty string when the skill can be used, and otherwise a
            // comment key that is passed to setcomment.
            string msg = wdata.isUsableSkill(sdata);
            if (msg == string.Empty){
                //発動できるとき
                dungeonmanager.isturn = true;
                //SP減少処理
                if (!gameManager.allskill){
                    // With gameManager.allskill set, the skill neither costs SP nor starts a
                    // cooldown.
                    bool isFree = false;
                    // Random.Range(0,100) returns an integer from 0 to 99, so a saving ability of
                    // 25 makes the SP cost free for rolls 0 to 24, a 25% chance. Values of 100 or
                    // more always make it free, and 0 or less never do.
                    if (Random.Range(0,100) < wdata.getAbilitySaving()){
                        isFree = true;
                    }
                    if(!isFree){
                        wdata.decreseSp(sdata.getSp());
                    }
                }
                //クールタイム設定
                if (!gameManager.allskill){
                    gameManager.playData.getHeroData().setSkillCT(sdata);
                }
                //タイプによって分岐
                wdata.setUseSkill(sdata);
                showShortcutbutton(true);
                dungeonmanager.startTurn();                                     //ダンジョンに処理を渡す
            }else{
                //発動できない
                soundManager.playSE("error");
                dungeonmanager.setcomment(msg);
                releaseButton();
                StartCoroutine(dontMove2());
                return;
            }
        }
    }

    //リストを開く
    public void item(){
        // The item list opens only when no turn is running.
        action();
        if (!dungeonmanager.isturn){

            //地味にUIの親子関係を初期化しておく必要があったりする
            GameObject UIclone = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem,null);

            // init returns whether the USEMENU list has usable entries. If it does, the sub camera
            // is turned off and this HUD removes itself. Otherwise an OK-only dialog shows the
            // noitem text and the HUD stays.
            bool isSetEquipment = UIclone.GetComponent<UIItem>().init("USEMENU");
            if (isSetEquipment){
                //装備可能なアイテムがあるとき
                soundManager.playSE("click");
                gameManager.mainManager.GetComponent<dungeonManager>().subcamera.SetActive(false);
                gameManager.deleteUI(this.gameObject);    //自分を削除
            }else{
                //アイテムがないときはダイアログ
                soundManager.playSE("error");
                GameObject dialogclone = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
                dialogclone.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("noitem"));
            }
            
        }
    }
    //キャラ情報
    public void status(){
        // Opens the status UI and removes this HUD. No check for a running event is made here.
        action();
        if (!dungeonmanager.isturn){
            soundManager.playSE("click");
            gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIStatus,null);
            gameManager.deleteUI(this.gameObject);    //自分を削除
        }
    }

    /// <summary>
    /// Draws the dungeon name and floor, marks the player square and creates one label per active
    /// character other than Hero. Labels from an earlier call are destroyed first, and the map UI
    /// is shown last.
    /// </summary>
    public void showBlockinfo(){
        action();
        dungeonManager dm = gameManager.mainManager.GetComponent<dungeonManager>();
        dungeonname.text = dm.dungeondata.getName() + dm.dungeondata.getFloor();
        gameManager.mainManager.GetComponent<dungeonManager>().playerobj.GetComponent<ObjControler>().setSquare(true);
        
        GameObject nameview = gameManager.mainManager.GetComponent<dungeonManager>().playerobj.GetComponent<ObjControler>().nameview;
        GameObject parent = gameManager.mainManager.GetComponent<dungeonManager>().playerobj.GetComponent<ObjControler>().statusbox;
        showstatus = new List<GameObject>();
        //以前表示したものを削除
        foreach (Transform child in parent.transform) {
             GameObject.Destroy(child.gameObject);
        }

        for (int i = 0; i < gameManager.playData.activechardata.Count;i++){
            CharData cdata = gameManager.playData.activechardata[i];
            if (cdata.getID() != "Hero"){
                GameObject obj = Instantiate(nameview);
                obj.transform.SetParent(parent.transform);
                showstatus.Add(obj);

                // Labels are scaled by the smaller of width/360 and height/640. On 1080x1920 both
                // give 3, and on 1080x2400 the smaller value 3 is used.
                float size = 1;
                float sizeX = Screen.width / 360f;
                float sizeY = Screen.height / 640f;
                if (sizeX < sizeY){
                    size = sizeX;
                }else{
                    size = sizeY;
                }

                //名前サイズ変更
                Vector2 wVec = obj.transform.Find("Name").GetComponent<RectTransform>().sizeDelta;
                wVec.x *= size;
                wVec.y *= size;
                obj.transform.Find("Name").GetComponent<RectTransform>().sizeDelta = wVec;
                Vector2 wVec2 = obj.transform.Find("Name").GetComponent<RectTransform>().anchoredPosition;
                wVec2.y *= size;
                 obj.transform.Find("Name").GetComponent<RectTransform>().anchoredPosition = wVec2;
                int wSize = obj.transform.Find("Name").GetComponent<Text>().fontSize;
                wSize = (int)(wSize * size);
                obj.transform.Find("Name").GetComponent<Text>().fontSize = wSize;

                //バーサイズ変更
                Vector3 wVec3 = obj.transform.Find("HPBar").GetComponent<RectTransform>().localScale;
                wVec3.x *= size;
                wVec3.y *= size;
                obj.transform.Find("HPBar").GetComponent<RectTransform>().localScale = wVec3;

                // The label is placed 16 pixels above the screen point of the character's 3D
                // object, as seen by the main camera.
                Vector2 position = RectTransformUtility.WorldToScreenPoint(Camera.main, cdata.getLink3DObj().transform.position);
                position.y += 16;
                obj.GetComponent<RectTransform>().anchoredPosition = position;
                obj.transform.Find("Name").GetComponent<Text>().text = cdata.getName();
                //名前の色
                if (cdata.getTeamNo() == 1){
                    // Teams 1, 0 and -1 get their own colour. A label for any other team keeps the
                    // prefab's colour.
                    obj.transform.Find("Name").GetComponent<Text>().color = gameManager.color_item3;
                }else if (cdata.getTeamNo() == 0){
                    obj.transform.Find("Name").GetComponent<Text>().color = gameManager.color_item6;
                }else if (cdata.getTeamNo() == -1){
                    obj.transform.Find("Name").GetComponent<Text>().color = gameManager.color_item1;
                }
                // HP above max is capped at a full bar. For example, 30 of 40 HP gives an x scale
                // of 0.75.
                float ratio = ((float)cdata.getHp() / (float)cdata.getMaxHp());
                if (ratio > 1){
                    ratio = 1;
                }
                obj.transform.Find("HPBar/BarValue").GetComponent<RectTransform>().localScale = new Vector3(ratio,1,1);
                obj.SetActive(true);
            }
        }

        gameManager.mainManager.GetComponent<dungeonManager>().UIMap.SetActive(true);
    }
    /// <summary>
    /// Destroys the labels that showBlockinfo created, clears the player square and hides the map
    /// UI.
    /// </summary>
    public void hideBlockinfo(){

        for (int i = 0; i < showstatus.Count;i++){
            Destroy(showstatus[i]);
        }
        showstatus = new List<GameObject>();
        gameManager.mainManager.GetComponent<dungeonManager>().playerobj.GetComponent<ObjControler>().setSquare(false);
        gameManager.mainManager.GetComponent<dungeonManager>().UIMap.SetActive(false);
    }

    /// <summary>
    /// Each bar's y scale is remaining cooldown divided by the equipped item's ct, capped at 1, and
    /// 0 when no cooldown is running. For example, 2 of 4 gives 0.5. ct1 shows melee (item 0) and
    /// ct2 shows ranged (item 1).
    /// </summary>
    public void showButtonCT(){
        float ratio = 0;
        Vector3 s = new Vector3(1,1,1);
        if (gameManager.playData.getHeroData().getMeleeCt() > 0){
            ratio = (float)gameManager.playData.getHeroData().getMeleeCt()/ (float)gameManager.playData.getHeroData().getEquipItem(0).ct;
            if (ratio > 1){ratio = 1;}
        }
        s = ct1.GetComponent<RectTransform>().localScale;
        s.y = ratio;
        ct1.GetComponent<RectTransform>().localScale = s;

        ratio = 0;
        if (gameManager.playData.getHeroData().getIndirectCT() > 0){
            ratio = (float)gameManager.playData.getHeroData().getIndirectCT()/ (float)gameManager.playData.getHeroData().getEquipItem(1).ct;
            if (ratio > 1){ratio = 1;}
        }
        s = ct2.GetComponent<RectTransform>().localScale;
        s.y = ratio;
        ct2.GetComponent<RectTransform>().localScale = s;
    }

    //ボタンを放した
    public void releaseButton(){
        // Clears every held flag and gameManager.isspeed. It is called wherever an action is
        // refused, so a held button does not retry.
        isButtonWait = false;
        isButtonUp = false;
         isButtonRightUp = false;
         isButtonRight = false;
         isButtonRightDown = false;
         isButtonDown = false;
         isButtonLeftDown = false;
         isButtonLeft = false;
         isButtonLeftUp = false;
         isButtonAuto = false;
         isButtonAction1 = false;
         isButtonAction2 = false;
         gameManager.isspeed = false;
    }
    //ボタンを押したら必ず呼ぶ処理
    void action(){
        // Every down handler and menu button calls this first. It removes the dungeon name banner
        // if it exists and closes the shortcut panel.
        GameObject tObj = GameObject.Find("UIDungeonName(Clone)");
        if (tObj != null){
            GameObject.Destroy(tObj);
        }
        isshortcut = false;
        shortcutbutton.SetActive(false);
    }
}
