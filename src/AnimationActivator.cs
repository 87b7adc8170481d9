/*
 * Caches this object's Animator on Awake and fires its ClickTrigger trigger whenever
 * PlayToggleAnimation is called.
 */
using UnityEngine;

public class AnimationActivator : MonoBehaviour 
{
	private Animator animator;
	void Awake() 
	{
		animator = GetComponent<Animator>();
	}

	public void PlayToggleAnimation()
	{
		animator.SetTrigger("ClickTrigger");
	}
}
