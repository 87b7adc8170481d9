/*
 * Plays the player's sounds. Hurt sounds come from a serialized AudioSource. Gunshot sounds are
 * objects spawned by GameFactory at the player's position.
 */
using System;
using UnityEngine;

public class StickmanSounds : MonoBehaviour {

	private const string SOUNDS_PATH = "Sounds/";

	[SerializeField]
	private AudioSource _getDamageAudioSource;
	[SerializeField]
	private AudioClip[] _getDamageClips;

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Skips the call while a hurt sound is still playing, so hurt sounds never overlap. The
	/// integer Range excludes its upper bound, so any clip index can be picked.
	/// </summary>
	public void PlayGetDamage()
	{
		if (!_getDamageAudioSource.isPlaying)
		{
			var index = UnityEngine.Random.Range(0, _getDamageClips.Length);
			_getDamageAudioSource.PlayOneShot(_getDamageClips[index]);
		}
	}

	/// <summary>
	/// Only the pistols and the shotgun spawn a sound object here; other weapon types play nothing
	/// from this method.
	/// </summary>
	public void PlaySound(WeaponTypes weapon)
	{
		if(weapon == WeaponTypes.Pistol1 || weapon == WeaponTypes.Pistol2)
		{
			GameFactory.CreateGameObject(SOUNDS_PATH + "Pistol", transform.position);
		}
		else if(weapon == WeaponTypes.Shotgun)
		{
			GameFactory.CreateGameObject(SOUNDS_PATH + "Shotgun", transform.position);
		}
	}
}
