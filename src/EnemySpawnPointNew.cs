/*
 * Spawn point that creates the enemy kind set in _enemyType and passes this point's _minDetectDist
 * to each new enemy through EnemyBase.SetMinDetectDist. It spawns on a random timer while the
 * player is within _minSpawnDist. It removes itself from GameModel.EnemiesList and destroys itself
 * after its budget is used or when the player comes closer than _distToDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawnPointNew : MonoBehaviour
{
    private float _timer;


    [SerializeField]
    private EnemyTypes _enemyType;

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

	[SerializeField]
	private float _minDetectDist = 100;

    /// <summary>
    /// _timer starts at 0, so the first Update already calls SpawnEnemy, which compares this
    /// initial 100 against the default _minSpawnDist of 140 and spawns.
    /// </summary>
    private float dist = 100;

    // Use this for initialization
    void Start()
    {
        GameModel.AddEnemy(transform);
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
        // This is the float overload, so any value between the bounds can come out, for example 10
        // to 30 seconds with the defaults.
        _timer = Random.Range(_timerMin, _timerMax);

    }

    void SpawnEnemy()
    {
        NextTimer();
        if (dist < _minSpawnDist)
        {
            if (_enemyCount>0)
            {
                GameObject enemy =null;
                if (_enemyType == EnemyTypes.StickmanMelee)
                {
                    enemy = GameFactory.CreateEnemyMelee(transform.position);
                }
                else if(_enemyType == EnemyTypes.StickmanGun)
                {
                    enemy = GameFactory.CreateEnemy(transform.position);
                }
				else if (_enemyType == EnemyTypes.Spider)
				{
					enemy = GameFactory.CreateEnemySpider(transform.position);
				}
				else if (_enemyType== EnemyTypes.StickmanWaterGun)
				{
					enemy = GameFactory.CreateEnemyWaterGun(transform.position);
				}

				EnemyBase enemyBase = enemy.GetComponent<EnemyBase>();

				enemyBase.SetMinDetectDist(_minDetectDist);

            }
            // The count is lowered even when nothing was spawned, so the point destroys itself on
            // the call after its last enemy; with 6 that is the seventh call.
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
