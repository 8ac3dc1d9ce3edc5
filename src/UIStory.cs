using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The Story scene of a new game: the opening text, then the Dungeon scene.
/// </summary>
public class UIStory : MonoBehaviour {
	[SerializeField] private Text info;

	void Start(){
		info.text = dataManager.findLocalText("story0");
	}

	public void next(){
		soundManager.playSE("click");
		SceneManager.LoadScene("Dungeon");
	}
}
