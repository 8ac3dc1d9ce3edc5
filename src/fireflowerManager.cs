/*
 * Removes its own object two seconds after it starts, or one second when speed mode is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fireflowerManager : MonoBehaviour {

	void Start () {
		StartCoroutine (delfire ());
	}

	void Update () {
		
	}

	IEnumerator delfire(){
		yield return new WaitForSeconds (gameManager.getWaitTime(2.0f));

		Destroy (this.gameObject);
	}
}
