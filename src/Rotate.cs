/*
 * Spins this object each frame by _vector degrees per second around world axes.
 */
using UnityEngine;

public class Rotate : MonoBehaviour 
{
	[SerializeField]
	Vector3 _vector;
	void Start() 
	{
	
	}
	
	void Update() 
	{
		transform.Rotate(_vector * (Time.deltaTime), Space.World);
	}
}
