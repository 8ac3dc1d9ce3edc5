using UnityEngine;

/// <summary>
/// On each character's object. Nothing is drawn: the object's position (cell * block_size) and
/// rotation (direct * 45) follow its CharData, and jumps and falls move it up and down.
/// </summary>
public class ObjControler : MonoBehaviour {
	public bool isMoving;
	// Name label template and the box its clones go in (UIPlayer.showBlockinfo).
	public GameObject nameview;
	public GameObject statusbox;
	public GameObject square;
	CharData chardata;

	//キャラの位置と向きを合わせ、マップに登録
	public void init(CharData c, CharData[,] matrix){
		chardata = c;
		c.setLink3DObj(gameObject);
		matrix[c.getLocationX(),c.getLocationY()] = c;
		transform.position = new Vector3(c.getLocationX()*gameManager.block_size,transform.position.y,c.getLocationY()*gameManager.block_size);
		transform.eulerAngles = new Vector3(0,c.getDirect()*45,0);
	}

	//向きを変えてから呼び出し元に知らせる
	public void moveLeft(GameObject callobj, int direct){
		turn(callobj,direct);
	}
	public void moveRight(GameObject callobj, int direct){
		turn(callobj,direct);
	}
	void turn(GameObject callobj, int direct){
		chardata.setDirect(direct);
		transform.eulerAngles = new Vector3(0,direct*45,0);
		callobj.SendMessage("setRotateFinish");
	}

	public void jump(){
		setHeight(gameManager.block_size);
	}
	public void fall(){
		setHeight(-gameManager.block_size);
	}
	public void landing(){
		setHeight(0);
	}
	//倒れた姿勢から起き上がる
	public void standupCharObj(){
		setHeight(0);
		transform.eulerAngles = new Vector3(0,chardata.getDirect()*45,0);
	}
	public void setFloatmode(bool flag){
		setHeight(flag ? gameManager.block_size/4 : 0);
	}
	void setHeight(float y){
		Vector3 pos = transform.position;
		pos.y = y;
		transform.position = pos;
	}

	//足元の四角(ブロック表示)
	public void setSquare(bool flag){
		if(square != null){
			square.SetActive(flag);
		}
	}

	// The equipment is part of the model, which is not drawn here.
	public void showEquip(){
	}
}
