using UnityEngine;

/// <summary>
/// Keeps one shared music player and creates a new object for each sound effect.
/// </summary>
public class soundManager : MonoBehaviour {
	public static GameObject ObjBGM;
	public static GameObject ObjSE;
	public static string playingBGM;

	void Start () {
	}
	
	void Update () {
	}

	public static void playBGM(string bgmname){
		// Asking for the music already playing does nothing, so the track does not restart; once its
		// object has gone with the old scene, the music starts again.
		if (playingBGM == bgmname && ObjBGM != null) {
			return;
		}

		// The music object is created on first use in a scene and then reused.
		if (ObjBGM == null) {
			ObjBGM = Instantiate (Resources.Load<GameObject> ("Prefab/System/BGM"));
		}
		AudioClip sound = Resources.Load<AudioClip> ("Sound/bgm/" + bgmname);

		// An empty name loads no clip and logs no warning; playback then continues with no clip,
		// which stops the music.
		if (bgmname != string.Empty) {
			if (sound == null) {
				Debug.LogWarning (bgmname + " のクリップがない");
			}
		}

		if (gameManager.systemData != null) {
			// Stored volume is a percentage, so 80 becomes 0.8.
			float volume = gameManager.systemData.bgm * 0.01f;
			ObjBGM.GetComponent<AudioSource> ().volume = volume;
		}

		playingBGM = bgmname;
		ObjBGM.GetComponent<AudioSource> ().clip = sound;
		ObjBGM.GetComponent<AudioSource> ().Play ();
	}

	public static void stopBGM(){
		ObjBGM.GetComponent<AudioSource> ().Stop ();
	}

	public static void replayBGM(){
		ObjBGM.GetComponent<AudioSource> ().Play ();
	}

	public static void volumeBGM(float volume){
		if (ObjBGM != null) {
			ObjBGM.GetComponent<AudioSource>().volume = volume;
		}
	}

	public static GameObject playSE(string sename){
		// Sets volume on the loaded prefab before copying it, so each copy starts at the current
		// effect volume.
		float volume = gameManager.systemData.se * 0.01f;
		ObjSE = Resources.Load<GameObject> ("Prefab/System/SE");
		ObjSE.GetComponent<AudioSource> ().volume = volume;
		GameObject playObj = Instantiate (ObjSE);

		AudioClip sound = Resources.Load<AudioClip> ("Sound/se/" + sename);
		playObj.GetComponent<AudioSource> ().clip = sound;
		playObj.GetComponent<AudioSource> ().Play ();

		return playObj;
	}
}
