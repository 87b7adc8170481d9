/*
 * Sets this renderer's sorting order once at start from the serialized value.
 */
using UnityEngine;
public class SetSortingOrder : MonoBehaviour 
{
    [SerializeField]
    int _setSortingOrderLayer = 0;

	void Start() 
	{
		GetComponent<Renderer>().sortingOrder = _setSortingOrderLayer;
	}
	
	void Update() 
	{}
}
