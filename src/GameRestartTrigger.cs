/*
 * Reloads the current scene when the player enters; GameModel's static state is not reset by the
 * reload.
 */
using UnityEngine;

public class GameRestartTrigger : MonoBehaviour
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
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
}
