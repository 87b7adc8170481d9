/*
 * Turns a weapon's shell particles, muzzle effect and looping audio on and off. When firing stops,
 * Update runs a per-frame action that fades the audio out.
 */
using UnityEngine;

public class WeaponFiring : MonoBehaviour {
	[SerializeField]
	private ParticleSystem _shells;
	[SerializeField]
	private GameObject _firingEffect;
	public WeaponTypes WeaponType;
	[SerializeField]
	private AudioSource _audio;

	private System.Action _soundAction;
	private float _audioVolume = 0.5f;

	/// <summary>
	/// Turning firing on cancels any fade in progress, starts the audio if needed and resets the
	/// volume to 0.5. Turning it off starts the fade.
	/// </summary>
	public void SetFiringEnabled(bool isEnabled)
	{

		_shells.enableEmission = isEnabled;
		_firingEffect.SetActive(isEnabled);

		if(_audio != null)
		{
			if (isEnabled)
			{
				_soundAction = NoSoundAction;

				if (!_audio.isPlaying)
				{
					_audio.Play();
				}
			
				_audio.volume = _audioVolume;
			}
			else
			{
				_soundAction = DecreaseVolumeAction;
			}
		}

	}

	private void Start()
	{
		_soundAction = NoSoundAction;
		// The AudioSource on this object replaces the serialized one, and firing starts switched
		// off.
		_audio = GetComponent<AudioSource>();
		SetFiringEnabled(false);
	}

	private void Update()
	{
		if(_soundAction != null)
		{
			_soundAction();
		}
	}

	private void NoSoundAction()
	{

	}

	/// <summary>
	/// The volume drops by 2 per second, so a fade from 0.5 reaches zero after about 0.25 s. The
	/// action then switches back to doing nothing.
	/// </summary>
	private void DecreaseVolumeAction()
	{
		_audio.volume -= Time.deltaTime * 2;
		if(_audio.volume < 0)
		{
			_soundAction = NoSoundAction;
		}
	}
}
