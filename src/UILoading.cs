using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour {

	[SerializeField]
	private Image _image;
	[SerializeField]
	private float _delay;
	// Use this for initialization
	void Start () {
		_image.color = new Color(1f, 1f, 1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.timeSinceLevelLoad > _delay)
		{
			_image.color = new Color(1f, 1f, 1f, _image.color.a - Time.deltaTime);
			if(_image.color.a < 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
