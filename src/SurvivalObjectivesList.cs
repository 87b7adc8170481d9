/*
 * After a 0.11 s delay, finds the scene's SurvivalObjectives, writes its goals into the text,
 * hides that object and hands it to GameModel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SurvivalObjectivesList : MonoBehaviour
{
	[SerializeField] private Text _objectivesText;

	// Use this for initialization
	void Start ()
	{
		Invoke("Init", 0.11f);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	private void Init()
	{
		SurvivalObjectives objectives = FindObjectOfType<SurvivalObjectives>();
		if (objectives == null)
		{
			return;
		}

		_objectivesText.text = "Unlock Next Location:" + Environment.NewLine +
			"- Survive " + objectives.SurviveSeconds +" Seconds" + Environment.NewLine +
				" - Kill " + objectives.KillEnemies + " Stickmen";

		objectives.gameObject.SetActive(false);
		
		GameModel.SurvivalObjectives = objectives;
	}
}
