using UnityEngine;

/// <summary>
/// Sits on the main camera; gives the scale of the 360x640 design to the screen.
/// </summary>
public class cameraManager : MonoBehaviour {
	public float getScaling(){
		float result;
		result = Screen.width / 360.0f;
		if (Screen.height / 640.0f < result) {
			result = Screen.height / 640.0f;
		}

		return result;
	}
}
