/*
 * Turns this object every frame so its forward axis points at the main camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour 
{

	void Start() 
	{
	
	}
	
	void Update() 
	{
		transform.LookAt(Camera.main.transform);
	}
}
