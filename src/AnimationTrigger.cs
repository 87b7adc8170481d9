/*
 * Keeps the animator disabled until a collider enters this trigger, then enables it and removes
 * this component.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {
	[SerializeField]
	private Animator _animator; 

	void Start () {
		_animator.enabled = false;
	}
	
	void Update () {

	}

	void OnTriggerEnter(Collider col)
	{
		_animator.enabled = true;
		Destroy(this);
	}
}
