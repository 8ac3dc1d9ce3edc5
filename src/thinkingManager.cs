using UnityEngine;

/// <summary>
/// Chooses a character's action for the turn (mode 1: an enemy or friend; mode 2: the hero's
/// auto play). Next to an opponent it faces it and hits; otherwise it steps toward the nearest
/// one. A step is written into the map at once, as UIPlayer does for the hero.
/// </summary>
public class thinkingManager : MonoBehaviour {

	public void startThinking(CharData c, int mode){
		dungeonManager dm = GetComponent<dungeonManager>();
		CharData target = null;
		int dist = 99;
		// The nearest character of the other side (neutral talkers are left alone).
		for(int x=0;x<gameManager.map_size;x++){
			for(int y=0;y<gameManager.map_size;y++){
				CharData t = dm.matrixCharObj[x,y];
				int d = System.Math.Max(System.Math.Abs(x-c.getLocationX()),System.Math.Abs(y-c.getLocationY()));
				if(t != null && t.getTeamNo() != 0 && t.getTeamNo() != c.getTeamNo() && d < dist){
					target = t;
					dist = d;
				}
			}
		}
		// An enemy wakes when the hero comes within 5 cells, then follows it.
		if(target == null || (mode == 1 && !c.isboot && dist > 5)){
			return;
		}
		c.isboot = true;
		int direct = getDirectTo(c,target);
		if(dist == 1){
			c.setDirect(direct);
			if(c.getMeleeCt() == 0){
				c.setMeleeCT();
				c.setMeleeAction(1);
			}
			return;
		}
		//正面、右、左の順に歩けるか
		int[] turn = {0,1,7};
		for(int i=0;i<3;i++){
			int d = (direct+turn[i])%8;
			if(dm.getIsOneStepOkNg(c,d,true,true) == 1 && dm.getMatrixChardate(c,d,1).Count == 0){
				Vector2 way = gameManager.getDirectway(d);
				dm.matrixCharObj[c.getLocationX(),c.getLocationY()] = null;
				c.setLocationX(c.getLocationX()+(int)way.x);
				c.setLocationY(c.getLocationY()+(int)way.y);
				dm.matrixCharObj[c.getLocationX(),c.getLocationY()] = c;
				c.setDirect(d);
				c.setAdvance(1);
				return;
			}
		}
	}

	//8方向で一番近い向き
	int getDirectTo(CharData c, CharData t){
		int dx = System.Math.Sign(t.getLocationX()-c.getLocationX());
		int dy = System.Math.Sign(t.getLocationY()-c.getLocationY());
		for(int d=0;d<8;d++){
			Vector2 way = gameManager.getDirectway(d);
			if((int)way.x == dx && (int)way.y == dy){
				return d;
			}
		}
		return c.getDirect();
	}
}
