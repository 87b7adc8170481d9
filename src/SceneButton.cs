/*
 * One-shot floor button: any collider that enters plays the press animation and sound, calls the
 * linked activator if one is set, and switches the red light to green.
 */
using UnityEngine;

public class SceneButton : MonoBehaviour
{
    [SerializeField]
    private Animator _button;
    [SerializeField]
    private SceneButtonActivator _activator;
    [SerializeField]
    private AudioSource _audio;
    [SerializeField]
    private Renderer _rendererRed;
    [SerializeField]
    private Renderer _rendererGreen;

    private void Start()
    {
        _rendererRed.enabled = true;
        _rendererGreen.enabled = false;
    }
	
	private void Update()
    {
    }
	
	private void OnTriggerEnter(Collider col) 
    {
        _button.Play("Press");
        
        if (_activator != null)
        {
            _activator.OnPress();
        }
        _audio.Play();
        _rendererRed.enabled = false;
        _rendererGreen.enabled = true;
        
        // Removing this component stops later triggers, while the object keeps its green state.
        Destroy(this);
    }
}
