/*
 * Adds each frame's time to _timer and destroys the whole game object once it passes _timerMax
 * seconds.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour {
	[SerializeField]
	private float _timer;
	[SerializeField]
	private float _timerMax = 1;

	void Start () {
	}
	
	void Update () {
		_timer += Time.deltaTime;
		
		if(_timer > _timerMax)
		{
			Destroy(this.gameObject);
		}
	}
}
