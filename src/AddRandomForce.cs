/*
 * Pushes the assigned rigidbody once at start with a random force along its own local axes.
 */
using UnityEngine;

public class AddRandomForce : MonoBehaviour {
	[SerializeField]
	private Rigidbody _rigidbody; 

	[SerializeField]
	private int _force;

	void Start () {
		_rigidbody.AddRelativeForce(Random.Range(-_force, _force), Random.Range(-_force, _force), Random.Range( -_force, -_force*2 ));
	}

	void Update () {
	
	}
}
