/*
 * Draws three fixed IMGUI labels listing the run and jump keys.
 */
using UnityEngine;

public class AnimatorController_UI : MonoBehaviour {

	void OnGUI()
	{
		GUILayout.Label("Press WASD to Run");
		GUILayout.Label("Press Ctrl to Jump");
		GUILayout.Label("Press Alt to Jump2");
	}
}
