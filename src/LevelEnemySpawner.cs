/*
 * Spawns an enemy here on the first frame, because _timer starts at 0, and again after each
 * countdown.
 */
using UnityEngine;

public class LevelEnemySpawner : MonoBehaviour
{
    private float _timer;

    [SerializeField]
    private Camera _camera;

    private int _spawnTries;


    private void Start()
    {
    }

    private void Update()
    {
        _timer -= Time.deltaTime;

        if (_timer < 0)
        {
            SpawnEnemy();
        }
    }

    private void NextTimer()
    {
        // The roll is 10 to 19 minus Kills, and any result below 10 becomes 11, so a roll of 12
        // with 3 kills gives 11.
        _timer = UnityEngine.Random.Range(10, 20) - GameModel.Kills;

        if (_timer < 10)
        {
            _timer = 11;
        }
    }
	
    private void SpawnEnemy()
    {
        NextTimer();

        _spawnTries = 0;

        GameFactory.CreateEnemy(transform.position);
    }
}
