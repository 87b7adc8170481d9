/*
 * Draws one IMGUI button per clip of an Animation component, skipping hidden names. A click
 * restarts playback with that clip and spawns any matching particle prefab, and Update can fall
 * back to the idle clip once playback ends.
 */
using UnityEngine;

public class AnimationButtons : MonoBehaviour 
{
	public string idleAnimName = "Idle0";
	public Animation characterAnimation;
	public string[] hiddenAnimsList;
	public string[] animsWithParticles;
	public bool revertToIdleAfterAnim = false;
	public bool useHiddenAnimsList = false;
	public int horizontalButtonOffset;

	void Start() 
	{
	
	}
	
	void Update() 
	{
		// Checked every frame, so the idle clip starts again as soon as a one-shot clip finishes.
		if(!characterAnimation.isPlaying && revertToIdleAfterAnim)
		{
		 	characterAnimation.Play(idleAnimName);
		}

	   
	}
	
	// CREATE BUTTONS
	private int maxButtonsColumn = 24;
	void OnGUI () 
	{

		int count = 0;
 		int count2 = 0;
 		int offset = 0;
	    foreach (AnimationState state in characterAnimation) 
	    {
			if(!IsHidden(state.name)) 
			{
				count ++;

				// count2 gives the row at a 20-pixel step, so the fourth visible button sits at y
				// 60; offset moves each later column one horizontalButtonOffset further right.
				if (GUI.Button (new Rect (horizontalButtonOffset + offset, (count2)* 20, 190, 20), state.name)) 
				{
					// Stop, then assigning the clip, then Play() makes the chosen state the
					// default clip and starts it from the beginning.
					characterAnimation.Stop();
					characterAnimation.clip = state.clip;
					characterAnimation.Play();
					StartParticles(state.name);
				}
			
   				count2++;
   				
   				// count2 > 24 lets 25 buttons fill a column before the row count restarts at the
   				// top.
   				if(count2 > maxButtonsColumn)
   				{
   					offset += horizontalButtonOffset;
   					count2 = 0;
   				}

			 }
		}
	}

	bool IsHidden(string animName)
	{
		bool returnValue = false;

		// Exact, case-sensitive match; hiddenAnimsList must be assigned because its Length is read
		// without a null check.
		for(int i = 0; i < hiddenAnimsList.Length; i++)
		{
			if(animName == hiddenAnimsList[i])
			{
			 	returnValue = true;
			 }
		}

		return returnValue;
	}

	void StartParticles(string animName)
	{
		if(animsWithParticles != null)
		{
			for (int i = 0; i < animsWithParticles.Length; i++)
			{
				if(animsWithParticles[i] == animName)
				{
					// The Resources path is the Animation object's name, a slash, then the clip
					// name; duplicate list entries spawn one copy each.
					GameObject cloneObject = Resources.Load(characterAnimation.name + "/" + animName) as GameObject;
					GameObject.Instantiate(cloneObject);
				}
			}
		}
	}
}
