/*
 * Removes its own object as soon as its audio source stops playing.
 */
using UnityEngine;

public class seManager : MonoBehaviour {
	AudioSource audiosource;

	void Start () {
		audiosource = GetComponent<AudioSource>();
	}
	
	void Update () {
		if (audiosource.isPlaying == false) {
			Destroy (this.gameObject);
		}
	}
}
