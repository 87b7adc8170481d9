using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    private float _timer;
    public float TimerMax=5;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        _timer += Time.deltaTime;
        if (_timer > TimerMax)
            Destroy(gameObject);
	}
}
