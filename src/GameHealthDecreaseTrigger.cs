/*
 * Damages whatever touches this trigger. Player damage comes straight off GameModel.Health, but
 * only after _delayPlayerDamage seconds have passed since the trigger started counting. Colliders
 * tagged Enemy take damage through EnemyBase without any delay. Both amounts are scaled by the
 * frame time, so they act as damage per second.
 */
using UnityEngine;

// Used for lava / water
public class GameHealthDecreaseTrigger : MonoBehaviour 
{
	[SerializeField] private float _damageAmountToPlayer = 1f;
	[SerializeField] private float _damageAmountToEnemy = 1f;
	[SerializeField] private bool _attributeToPlayer = true;
	
	[SerializeField] private float _delayPlayerDamage;
	/// <summary>
	/// Seconds since this component began updating, compared against _delayPlayerDamage to hold
	/// back player damage.
	/// </summary>
	private float _timer;
	[SerializeField] private GameObject _largeFx;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		_timer += Time.deltaTime;
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" && _timer > _delayPlayerDamage)
		{
			GameModel.Health -= _damageAmountToPlayer * Time.deltaTime;
		} 
		if(other.tag == "Enemy")
		{
			EnemyBase e = other.GetComponent<EnemyBase>();
			e.GetDamage(_damageAmountToEnemy * Time.deltaTime);
		}
	}
	void OnTriggerStay(Collider other)
	{
		if(_timer > _delayPlayerDamage && other.tag == "Player")
		{
			GameModel.Health -= _damageAmountToPlayer * Time.deltaTime;
		}
		if(other.tag == "Enemy")
		{
			EnemyBase e = other.GetComponent<EnemyBase>();
			e.GetDamage(_damageAmountToEnemy * Time.deltaTime);
		}
	}
}
