/*
 * Applies cosmetic choices to the player model. Start stores the instance in a static field and
 * loads the PlayerMaterials and PlayerHats resources. Both SetHat and SetPlayerMaterialVisuals
 * index into that data, so they need Start to have run first.
 */
using UnityEngine;

public class StickmanCustomizationVisuals : MonoBehaviour {

	public static StickmanCustomizationVisuals PlayerInstance;

	[SerializeField]
	private Renderer [] _renderers;

	private PlayerMaterials _playerMaterials;
	private PlayerHats _playerHats;

	[SerializeField]
	private Transform _hatContainer;

	void Start () {
		PlayerInstance = this;
		var resource = Resources.Load("PlayerMaterials") as GameObject;
		_playerMaterials = resource.GetComponent<PlayerMaterials>();

		var resource2 = Resources.Load("PlayerHats") as GameObject;
		_playerHats = resource2.GetComponent<PlayerHats>();
	}
	
	void Update () {
	}

	/// <summary>
	/// Removes every object under the hat container, then puts hat number index there with its
	/// local position, rotation and scale reset to match the container.
	/// </summary>
	public void SetHat(int index)
	{
		foreach (Transform child in _hatContainer)
		{
			Destroy(child.gameObject);
		}

		var newHat = Instantiate(_playerHats.Hats[index], transform.position, Quaternion.identity) as GameObject;
		newHat.transform.parent = _hatContainer;
		newHat.transform.localPosition = Vector3.zero;
		newHat.transform.localEulerAngles = Vector3.zero;
		newHat.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// First removes all AnimatedUVs components from the previous choice. Each renderer is then cut
	/// down to a single material slot and given the chosen material. If the choice does not use the
	/// head material, renderer 0 gets Materials[0] instead. For index 6, every renderer gets two
	/// scrollers moving in opposite directions, one on slot 0 and one on slot 1, plus a
	/// two-material array built from Materials and Materials2.
	/// </summary>
	public void SetPlayerMaterialVisuals(int index)
	{
		Debug.Log(" GameModel.PlayerMaterialIndex  = " + StoreRegistry.PlayerMaterialIndex);
		var materialIndex = index;
		var sindex = 0;

		for (int i = 0; i < _renderers.Length; i++)
		{
			var cmp = _renderers[i].GetComponentsInChildren<FoodFactoryAnimations.AnimatedUVs>();
			for (int j = 0; j < cmp.Length; j++)
			{
				Destroy(cmp[j]);
			}
		}

		if (_playerMaterials.UseHeadMaterial[index] == false)
		{
			sindex = 1;
			_renderers[0].sharedMaterials = new Material[] { _renderers[0].sharedMaterial };
			_renderers[0].sharedMaterial = _playerMaterials.Materials[0];
		}

		for (int i = sindex; i < _renderers.Length; i++)
		{
			_renderers[i].sharedMaterials = new Material[] { _renderers[i].sharedMaterial };
			_renderers[i].sharedMaterial = _playerMaterials.Materials[materialIndex];
		}

		if (index == 6)
		{
			for (int i = 0; i < _renderers.Length; i++)
			{
				var scroller = _renderers[i].gameObject.AddComponent<FoodFactoryAnimations.AnimatedUVs>();
				scroller.uvAnimationRate = new Vector2(0.1f, 0.1f);

				var scroller2 = _renderers[i].gameObject.AddComponent<FoodFactoryAnimations.AnimatedUVs>();
				scroller2.uvAnimationRate = new Vector2(-0.1f, -0.1f);
				scroller2.materialIndex = 1;

				_renderers[i].materials = new Material [] { _playerMaterials.Materials[materialIndex],  _playerMaterials.Materials2[materialIndex] };
			}
		}
	}
}
