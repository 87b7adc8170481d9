/*
 * Shows a column of IMGUI buttons that load scenes by name from a fixed list, with an optional
 * scrollbar shifting them vertically.
 */
using UnityEngine;

public class ScenesMenu : MonoBehaviour 
{
	private static string[] sceneNames = 
	{
          "MainCharacter",
          "BadGuy",
		};

	bool useScroll = false;
	private static float verticalScroll = 0;
	float buttonSpacing =  30.1f;
	int buttonOffset = 5;

	void Start() 
	{
		
	}
	
	void Update() 
	{
	
	}

	void OnGUI()
	{
		if(useScroll)
		{
			float displaySize = sceneNames.Length * 29;
			verticalScroll=GUI.VerticalScrollbar(  new Rect(930, 10, 300, 570), verticalScroll, 1, 0, displaySize);
		}

		for(int i 	= 0; i < sceneNames.Length; i++)
		{
			// Names containing '{' are drawn green and load nothing when clicked.
			if(sceneNames[i].Contains("{"))
				GUI.color = Color.green;
			else
				GUI.color = Color.white;

			if(sceneNames[i] != string.Empty)
				if (GUI.Button (new Rect (750 + buttonOffset,  -verticalScroll + buttonOffset +((buttonSpacing + buttonOffset) *i), 150, buttonSpacing), sceneNames[i]))
				{
					if(!sceneNames[i].Contains("{"))
						Application.LoadLevel(sceneNames[i]);
				}
		}
	}
}
