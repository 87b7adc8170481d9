/*
 * When no GameController object exists, stores the serialized _levelIndex in GameModel and loads
 * Survival or GameLevels, chosen by whether the current scene name contains Survival.
 */
using UnityEngine;

public class LoadGameController : MonoBehaviour {
	// Use this for initialization
    [SerializeField]
    private int _levelIndex = 1;
	void Start () {
        if (GameObject.Find("GameController") == null)
        {
                if (Application.loadedLevelName.Contains("Survival"))
                {
                    GameModel.LevelIndexSurvival = _levelIndex;
                    Application.LoadLevel("Survival");
                }
                else
                {
                    GameModel.LevelIndex = _levelIndex;
                    Application.LoadLevel("GameLevels");
                }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
