/*
 * Waits a random interval, then calls Play on every eye so they blink together, and draws a new
 * interval each time.
 */
using UnityEngine;

namespace BlinksImageSequence
{
   	public class BlinksImageSequenceController : MonoBehaviour 
	{
	    [SerializeField]
	    BlinkImageSequenceEye[] _blinks = null;

		[SerializeField]
		float _maxInterval = 5;
		
		float _currentInterval = 5;
	    float _timer = 0;

	    void Start() 
	    {
     		Reset();
	    }
	    
	    void Update() 
	    {
	     	_timer += Time.deltaTime;

			if(_timer > _currentInterval)
	        {
	            Blink();
	            Reset();
	        }

	    }

	    void Reset()
	    {
	    	_timer = 0;
	     	// The int cast feeds the float overload, so with _maxInterval 5 this picks a float
	     	// between 2 and 5 seconds.
	     	_currentInterval = Random.Range((int)(_maxInterval*0.5f), _maxInterval);
	    }

	    void Blink()
	    {
	     	for(int i = 0; i < _blinks.Length; i++)
	     	{
	      		_blinks[i].Play();
	     	}
	    }
	}
}
