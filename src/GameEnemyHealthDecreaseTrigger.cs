/*
 * Damages enemy colliders that touch this trigger. It applies _amount scaled by the frame time on
 * entry and on every physics step they stay, so _amount works as damage per second of contact.
 * Colliders are filtered by the "Enemy" tag, and each such object is expected to carry an
 * EnemyBase.
 */
using UnityEngine;

// Used for lava / water
public class GameEnemyHealthDecreaseTrigger : MonoBehaviour 
{
	[SerializeField]private float _amount = 1f;
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Enemy")
		{
			EnemyBase e = other.GetComponent<EnemyBase>();
			e.GetDamage(_amount * Time.deltaTime);
		}
	}
	void OnTriggerStay(Collider other)
	{
		if(other.tag == "Enemy")
		{
			EnemyBase e = other.GetComponent<EnemyBase>();
			e.GetDamage(_amount * Time.deltaTime);
		}
	}
}
