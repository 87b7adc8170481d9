/*
 * When the player enters, keeps the main camera under this trigger's root, disables the scene's
 * ETCJoystick, which must exist, and raises OnGameOver.
 */
using UnityEngine;

public class GameRestartTriggerSurvival : MonoBehaviour
{
	
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
			Camera.main.transform.parent = transform.root;
			
			ETCJoystick etc = (ETCJoystick)FindObjectOfType(typeof(ETCJoystick));
			etc.enabled = false;
			
			GameModel.OnGameOverInvoke();
        }
    }
	
	private void FreezeTime()
	{
		Time.timeScale = 0;
	}
}
