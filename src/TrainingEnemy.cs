/*
 * A target for training with 0.2 health. It wakes up through OnActivate and overrides OnDie to
 * play the death animation and turn off its colliders.
 */
using UnityEngine;

public class TrainingEnemy : EnemyBase {

	[SerializeField]
	private Animator _animator;
	[SerializeField]
	private BoxCollider _colliderHit;
	[SerializeField]
	private BoxCollider _collider;
	// Use this for initialization
	void Start () {
		_health = 0.2f;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnActivate()
	{
		_animator.Play("Start");
		_colliderHit.enabled = true;
	}

	/// <summary>
	/// Destroy(this) removes only this component; the animated object stays in the scene.
	/// </summary>
	public override void OnDie()
	{
		_animator.Play("Death");
		_colliderHit.enabled = false;
		_collider.gameObject.SetActive(false);
		Destroy(this);
	}
}
