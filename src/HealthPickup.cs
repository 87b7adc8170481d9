/*
 * Heart pickup that heals the player and hands control back to its parent HealthSpawner.
 */
using System;
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    [SerializeField]
    private Animator _heart;

    void OnEnable()
    {
    }
	
	void Start()
	{

	}

    void Update()
    {

    }
	
	void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Vector3 pos = transform.position;
            pos.y += 0.5f;
            
            GameFactory.CreatePickupEffect(pos);
            
            // Adds 0.3 to 0.8; the setter caps the result at 1, so 0.6 plus 0.5 stores 1.
            GameModel.Health += UnityEngine.Random.value * 0.5f + 0.3f;
            if (transform.parent != null)
            {
                HealthSpawner script = transform.parent.GetComponent<HealthSpawner>();
                if (script != null)
                {
                    script.StartEmpty();
                }
            }
            gameObject.SetActive(false);
        }
    }
}
