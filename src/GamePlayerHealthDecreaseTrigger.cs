/*
 * Drains health while a "Player"-tagged collider is inside, taking the step time each physics
 * step, about one full bar per second.
 */
using UnityEngine;

public class GamePlayerHealthDecreaseTrigger : MonoBehaviour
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
            GameModel.Health -= Time.deltaTime;
        }
    }
	
	private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            GameModel.Health -= Time.deltaTime;
        }
    }
}
