/*
 * Fixed spawn point that creates melee or gun enemies at its own position on a random timer, but
 * only while the player is within _minSpawnDist. It registers itself with GameModel, then removes
 * and destroys itself once its spawn budget is used up or the player comes closer than
 * _distToDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawnPoint : MonoBehaviour
{
    private float _timer;

    [SerializeField]
    private bool _isMelee;

    private Transform _pointToSpawn;

    [SerializeField]
    private float _distToDestroy = 40;

    [SerializeField]
    private int _enemyCount = 6;

    [SerializeField]
    private float _minSpawnDist = 140;

    [SerializeField]
    private float _timerMin = 10;
    [SerializeField]
    private float _timerMax = 30;

    /// <summary>
    /// Last measured distance to the player, refreshed by CheckDistToDestroy; the initial 100 is
    /// below the default _minSpawnDist, so spawning can start before the first check.
    /// </summary>
    private float dist = 100;

    // Use this for initialization
    void Start()
    {
        GameModel.AddEnemy(transform);
        // The distance check repeats every 1 to 2 seconds, with the interval picked once here.
        InvokeRepeating("CheckDistToDestroy", 1, 1+Random.value);
    }

    // Update is called once per frame
    void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer < 0)
        {
            SpawnEnemy();
        }
    }

    void NextTimer()
    {
        _timer = Random.Range(_timerMin, _timerMax);

    }

    void SpawnEnemy()
    {
        NextTimer();
        if (dist < _minSpawnDist)
        {
            if (_enemyCount>0)
            {
                if (_isMelee)
                {
                    GameFactory.CreateEnemyMelee(transform.position);
                }
                else
                {
                    GameFactory.CreateEnemy(transform.position);
                }

            }
            // With _enemyCount 6, spawns happen at counts 6 down to 1; the next call finds 0,
            // spawns nothing and goes to -1, which destroys the point.
            _enemyCount--;
            if (_enemyCount<0)
            {
                GameModel.EnemiesList.Remove(transform);
                Destroy(gameObject);
                return;
            }
        }
        else
        {
            // The player is too far, so it retries in one second instead of waiting a full random
            // interval.
            _timer = 1;
        }
    }

    void OnBecameVisible()
    {

    }

    void CheckDistToDestroy()
    {
        if (GameModel.Player == null)
        {
            return;
        }
        dist = Vector3.Distance(transform.position, GameModel.Player.transform.position);
        if (dist< _distToDestroy)
        {
            GameModel.EnemiesList.Remove(transform);
            Destroy(gameObject);
            return;
        }
    }
}
