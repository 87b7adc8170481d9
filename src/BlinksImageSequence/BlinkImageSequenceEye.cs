/*
 * Plays a one-shot flipbook on this object's renderer. Play shows the first texture and enables
 * stepping, and after the last frame Stop hides the renderer and disables the component again.
 */
using UnityEngine;

namespace BlinksImageSequence
{
    public class BlinkImageSequenceEye : MonoBehaviour 
	{
	    [SerializeField]
	    Texture[] _eyeAnimationSequence = null;

		[SerializeField]
		float _timePerFrame = 0.3f;
	    int _index = 0;
	    float _timer = 0;

	    void Start() 
	    {
     		Stop();
	    }
	    
	    void Update() 
	    {
	    	_timer += Time.deltaTime;

			// With three textures, _index goes 1, then 2, then 3, which is past the last index 2
			// and triggers Stop.
			if(_timer > _timePerFrame)
	        {
	            _index++;

	            if(_index > _eyeAnimationSequence.Length - 1)
	            {
	                Stop();
	            }
	            else
	            {
			     	_timer = 0;
			        SetFrame(_index); 
	            }
	       }
	    }

	    public void Play()
	    {
	     	_index = 0;
	     	_timer = 0;

	        enabled = true;
	        
	        GetComponent<Renderer>().enabled = true;
	        SetFrame( 0 );
	    }

	    public void Stop()
	    {
	        enabled = false;
	        GetComponent<Renderer>().enabled = false;
	    	_index = 0;
	    }

	    void SetFrame(int index) 
		{
			GetComponent<Renderer>().material.mainTexture = _eyeAnimationSequence[ index ];
		}
	}
}
