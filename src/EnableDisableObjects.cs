/*
 * Lists each assigned object as an IMGUI button, 20 pixels apart from _screenPos and labelled with
 * its name and own active flag; clicking a button flips that flag.
 */
using UnityEngine;
public class EnableDisableObjects : MonoBehaviour 
{
    [SerializeField]
    GameObject[] _gameObjects= null;

	[SerializeField]
	Vector2 _screenPos;

	void Start() 
	{
	
	}
	
	void Update() 
	{
	
	}
	
  	void OnGUI () 
	{
		for(int i = 0; i < _gameObjects.Length; i++)
		{
			if (GUI.Button (new Rect (_screenPos.x, _screenPos.y + (i * 20), 190, 20), _gameObjects[i].name + " = " + _gameObjects[i].activeSelf)) 
			{
				_gameObjects[i].SetActive(!_gameObjects[i].activeSelf);
			}
		}
	}
}
