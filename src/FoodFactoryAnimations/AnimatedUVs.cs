/*
 * Scrolls a texture on the assigned material (or, with none assigned, on the material at
 * materialIndex of this object's renderer) each frame by adding uvAnimationRate times frame time
 * to a running offset, so a rate of (1, 0) moves it one full width per second.
 */
using UnityEngine;

namespace FoodFactoryAnimations
{
    public class AnimatedUVs : MonoBehaviour {
    	public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    	public string textureName = "_MainTex";
     
    	Vector2 uvOffset = Vector2.zero;
    	public int materialIndex = 0;
    	[SerializeField]
    	Material _material;
    	[SerializeField]
    	Renderer _renderer;
     
         void LateUpdate () 
    	{	
    		uvOffset += ( uvAnimationRate * Time.deltaTime);
    		Material material = _material;
    		if (material == null)
    		{
    			// No material assigned: the one at materialIndex of this object's renderer, if it has one.
    			Material[] materials = (_renderer != null ? _renderer : GetComponent<Renderer>()).materials;
    			material = materialIndex < materials.Length ? materials[materialIndex] : null;
    		}
    		if (material != null)
    		{
    			material.SetTextureOffset(textureName, uvOffset);
    		}
    	}
    }

}
