/*
 * Switches a health pickup between shown and waiting, with _action holding the current state's
 * per-frame step; Start begins in the shown state. When the pickup is taken, it calls StartEmpty,
 * which starts a random countdown of _timerMin to _timerMax seconds before the pickup reappears.
 */
using System;
using UnityEngine;

public class HealthSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject _health;

    [SerializeField]
    private bool _useMinDistance;

    [SerializeField]
    private float _minDistance = 30f;

    [SerializeField]
    private float _timerMin = 10f;

    [SerializeField]
    private float _timerMax = 50f;

    private System.Action _action;

    private float _timer;
	
    private void Start()
    {
        StartHealth();
    }

    private void Update()
    {
        // _action is set in Start, which Unity runs before the first Update.
        _action();
    }
	
	public void StartEmpty()
    {
        NextTimer();

        _action = ActionEmpty;

        NextTimer();
    }
	
	private void StartHealth()
    {
        _action = ActionHealth;
        _health.SetActive(true);
    }

    private void ActionEmpty()
    {
        _timer -= Time.deltaTime;

        if (_timer < 0)
        {
            if (_useMinDistance)
            {
                // Once the timer expires, this check repeats every frame until the player is
                // farther than _minDistance; with no Player, the pickup never returns.
                if (GameModel.Player != null && Vector3.Distance(transform.position, GameModel.Player.transform.position) > _minDistance)
                {
                    StartHealth();
                }
            }
            else
            {
                StartHealth();
            }
        }
    }

    private void ActionHealth()
    {
    }
	
	private void NextTimer()
    {
        _timer = UnityEngine.Random.Range(_timerMin, _timerMax);
    }
}
