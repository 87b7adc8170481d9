/*
 * Stores the survival level index in GameModel, then loads the Survival scene.
 */
using UnityEngine;
using Prime31;

public class SceneLoader
{
	public static void LoadSurvival(int index)
	{
		GameModel.LevelIndexSurvival = index;
		UnityEngine.Application.LoadLevel("Survival");
	}
}
