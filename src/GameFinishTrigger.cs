/*
 * Raises GameModel's game-win event when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class GameFinishTrigger : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			Debug.Log("OnTriggerEnter");
			GameModel.OnGameWinInvoke();
		}
	}
}
