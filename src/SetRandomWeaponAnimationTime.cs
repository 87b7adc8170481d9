/*
 * Starts "WeaponFloat" at a random normalized time so that copies float out of step.
 */
using UnityEngine;

public class SetRandomWeaponAnimationTime : MonoBehaviour
{
    private Animator _animator;


    void Start()
    {
        _animator = GetComponent<Animator>();
        _animator.Play("WeaponFloat", 0, UnityEngine.Random.value);
    }

    void Update()
    {
    }
}
