/*
 * Switches a set of objects on or off together and reports the last requested state.
 */
using UnityEngine;

public class ObjectGroup : MonoBehaviour 
{
    [SerializeField]
    GameObject[] _objects= null;

   	[SerializeField]
   	bool _onByDefault = false;
   	
   	bool _isActive = false;
   
   public void SetObjectGroupEnabled(bool isEnabled)
   {
    	_isActive = isEnabled;
    	for(int i = 0; i < _objects.Length; i++)
		{
			_objects[i].SetActive(isEnabled);
		}
   }

   public bool IsGroupEnabled
   {
    get{return _isActive;}
   }
   	
	void Start() 
	{
	 	// Start reapplies _onByDefault, so a SetObjectGroupEnabled call made before this Start
	 	// runs gets overwritten.
	 	SetObjectGroupEnabled(_onByDefault);
	}
	
	void Update() 
	{
	
	}
}
