/*
 * Data for one costume: the material to apply and the renderers it turns on.
 */
using UnityEngine;

public class FairyCostumeSettings : MonoBehaviour 
{
	public Material CostumeMaterial;
	public Renderer[] SpecialRenderers;
}
