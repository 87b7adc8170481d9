/*
 * Explodes once more than one second has passed or on touching an "Enemy"-tagged collider, then
 * spawns the explosion at its position and destroys itself.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
	private float _timer;
	private float _timerMax = 1;
	
    void Start() 
    { 
       
    }
	
	void Update()
	{
		_timer += Time.deltaTime;
		if(_timer > _timerMax)
		{
			Explode();
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Enemy")
		{
			Explode();
		}
		
	}
	
	private void Explode()
	{
		GameFactory.CreateGrenadeExplosion(transform.position);
		Destroy(gameObject);
	}
}
