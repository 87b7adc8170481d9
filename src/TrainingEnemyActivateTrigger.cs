/*
 * Keeps a training enemy and its hit collider inactive until any collider enters this trigger. It
 * then activates the enemy and removes itself, so this happens only once.
 */
using UnityEngine;

public class TrainingEnemyActivateTrigger : MonoBehaviour {

	[SerializeField]
	private TrainingEnemy enemy;
	[SerializeField]
	private BoxCollider _colliderHit;

	// Use this for initialization
	void Start () {
		_colliderHit.enabled = false;
		enemy.enabled = false;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		enemy.enabled = true;
		enemy.OnActivate();
		Destroy(gameObject);
	}
}
