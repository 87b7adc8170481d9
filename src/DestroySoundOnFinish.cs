using UnityEngine;

public class DestroySoundOnFinish : MonoBehaviour {
	// Use this for initialization
    [SerializeField]
    private AudioSource _audio;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(!_audio.isPlaying)
            Destroy(gameObject);
	}
}
