using System.Collections;
using UnityEngine;

/// <summary>
/// The retire effect: it plays for two seconds (one in fast mode), then sends "actionReset" back to
/// the UITalk that started it and removes itself.
/// </summary>
public class effectretire : MonoBehaviour {

	public void init(GameObject callobj){
		soundManager.playSE("warp");
		StartCoroutine(retire(callobj));
	}

	IEnumerator retire(GameObject callobj){
		yield return new WaitForSeconds(gameManager.getWaitTime(2.0f));
		callobj.SendMessage("actionReset");
		Destroy(this.gameObject);
	}
}
