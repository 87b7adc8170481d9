/*
 * Player material sets and per-entry head-material flags, filled in the Inspector.
 */
using UnityEngine;

public class PlayerMaterials : MonoBehaviour
{
    public Material[] Materials;

	public Material[] Materials2;

    public bool[] UseHeadMaterial;
}
