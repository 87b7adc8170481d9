/*
 * Opens a gate by playing "Open" when its scene button is pressed.
 */
using UnityEngine;

public class GateActivator : SceneButtonActivator
{
    [SerializeField]
    private Animator _animator;

    public override void OnPress()
    {
        _animator.Play("Open");
    }
}
