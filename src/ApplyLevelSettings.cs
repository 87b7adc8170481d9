/*
 * Init looks up a LevelSettings object in the scene, or falls back to defaults when there is none.
 * It then sets the camera's clip distance and the scene fog, and writes the water-level flag and
 * damage factor into GameModel.
 */
using UnityEngine;

public class ApplyLevelSettings : MonoBehaviour {
	[SerializeField]
	private Camera _camera;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Init()
	{
		var settings = FindObjectOfType<LevelSettings>();

		Debug.Log("settings = " + settings);

		// With no LevelSettings, the level gets default lighting, no water and a damage factor of
		// 1.
		if(settings == null)
		{
			SetLighting(LevelLightingStyle.Default);
			GameModel.WaterLevel = false;
			GameModel.DamageToPlayerFactor = 1;
		}
		else
		{
			SetLighting(settings.LightingStyle);
			GameModel.WaterLevel = settings.IsWaterLevel;
			GameModel.DamageToPlayerFactor = settings.DamageToPlayerFactor;
		}
	}
		
	private void SetLighting(LevelLightingStyle lightingStyle)
	{
		Debug.Log("SetLighting = " + lightingStyle);
	
		// A style other than these three leaves the camera and fog settings unchanged.
		if(lightingStyle == LevelLightingStyle.Default)
		{
			//no fog
			_camera.farClipPlane = 1000;
			RenderSettings.fog = false;
		}
		else if(lightingStyle == LevelLightingStyle.FogFar)
		{
			//far fog
			_camera.farClipPlane = 200;
			RenderSettings.fog = true;
			RenderSettings.fogMode = FogMode.Linear;
			// Linear fog starts at 75 and is full at 170, inside the 200-unit clip plane, so
			// distant geometry is fogged before it is cut off.
			RenderSettings.fogStartDistance = 75;
			RenderSettings.fogEndDistance = 170;
		}
		else if(lightingStyle == LevelLightingStyle.FogMedium)
		{
			//medium fog
			_camera.farClipPlane = 200;
			RenderSettings.fog = true;
			RenderSettings.fogMode = FogMode.Linear;
			RenderSettings.fogStartDistance = 45;
			RenderSettings.fogEndDistance = 100;
		}
	}
}
