/*
 * Applies a costume chosen from IMGUI buttons. Every listed renderer gets the costume's material,
 * all special renderers are hidden, and then that costume's own special renderers are shown. Start
 * selects the first costume, so at least one must be assigned.
 */
using UnityEngine;

namespace taltetec
{
    public class FairyCostumes : MonoBehaviour 
	{
	    [SerializeField]
	    private FairyCostumeSettings[] _costumes = null;
	
	    [SerializeField]
	    private Renderer[] _specialRenderers = null;

	    [SerializeField]
	    private Renderer[] _renderers = null;
	    [SerializeField]
	    private Vector2 _screenPos = Vector2.zero;

	    void Start() 
	    {
	    	SelectCostume(0);
	    }

	    private void SelectCostume(int index)
	    {
	        for(int i = 0; i < _renderers.Length; i++)
	        {
	            _renderers[i].material = _costumes[index].CostumeMaterial;
	        }

	        // Hiding every special renderer before enabling the chosen ones clears pieces left
	        // from the previous costume and keeps a renderer shared by several costumes visible.
	        for(int i = 0; i < _specialRenderers.Length; i++)
	        {
				_specialRenderers[i].enabled = false;
 	        }

		    for(int i = 0; i < _costumes[index].SpecialRenderers.Length; i++)
		    {
			    _costumes[index].SpecialRenderers[i].enabled = true;
		    }
	    }

	    void OnGUI () 
		{
			for(int i = 0; i < _costumes.Length; i++)
			{
				if (GUI.Button (new Rect (_screenPos.x, _screenPos.y + (i * 30), 250, 30),  _costumes[i].gameObject.name)) 
				{
					SelectCostume(i);
				}
			}
		}
	 
	}
}
