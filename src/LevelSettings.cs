/*
 * Per-scene settings: lighting style, water flag and a player-damage factor that defaults to 1.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour
{
	public LevelLightingStyle LightingStyle;
	
	public bool IsWaterLevel;

    public float DamageToPlayerFactor = 1f;
}
