using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Covers the screen with a colour and a text, then calls the callback by name on the given
/// object (none when the name is empty) and removes itself.
/// </summary>
public class curtainManager : MonoBehaviour {
	[SerializeField]
	private Image image;
	[SerializeField]
	private Text text;

	public void init(GameObject callobj, string callback, string text, Color color, float time){
		image.color = color;
		this.text.text = text;
		StartCoroutine (close (callobj, callback, time));
	}

	IEnumerator close(GameObject callobj, string callback, float time){
		yield return new WaitForSeconds (gameManager.getWaitTime (time));
		if (callback != string.Empty) {
			callobj.SendMessage (callback);
		}
		Destroy (gameObject);
	}
}
