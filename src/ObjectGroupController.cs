/*
 * Turns on object groups whose GameObject name matches a given string, first turning every group
 * off when only one may be active.
 */
using UnityEngine;

public class ObjectGroupController : MonoBehaviour 
{
    [SerializeField]
    ObjectGroup[] _objects= null;

	[SerializeField]
	Vector2 _screenPos = Vector2.zero;

	[SerializeField]
	bool _debug = false;

	[SerializeField]
	bool _enableOnlyOne = true;

	void Start() 
	{}
	
	void Update() 
	{}

   public void SetObjectActive(string name)
   {
		if(_debug)
			Debug.Log("SetObjectActive " + name);

    	if(_enableOnlyOne)
    	{
	    	for(int i = 0; i < _objects.Length; i++)
			{
				_objects[i].SetObjectGroupEnabled(false);
			}
    	}

    	for(int i = 0; i < _objects.Length; i++)
		{
			// Exact, case-sensitive name match; every match is enabled, and with _enableOnlyOne
			// set, no match leaves all groups off.
			if(_objects[i].gameObject.name == name.ToString())
			{
           		if(_debug)
					Debug.Log("found with name =  " + name);

				_objects[i].SetObjectGroupEnabled(true);
			}
		}
   }

}
