/*
 * Periodically spawns an enemy from a set of candidate transforms around the player. Update waits
 * for the timer and for the first second of the level. SpawnEnemyStart resets the timer, stores a
 * chosen point and type in fields, and shows an appear effect. SpawnEnemy runs 0.3 seconds later,
 * reads those fields, and creates and configures the enemy. As kills grow, the interval shrinks
 * down to _timerFianlMin.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField]
    private Transform[] _positions;

    [SerializeField]
    private Camera _camera;

    private Transform _pointToSpawn;

    private float _timer = 1;

    [SerializeField]
    private int _speedMin = 6;

    [SerializeField]
    private int _speedMax = 10;

    [SerializeField]
    private int _timerRangeMin = 10;

    [SerializeField]
    private int _timerRangeMax = 20;

    [SerializeField]
    private int _timerFianlMin = 10;

    private int _spawnTries;

    [SerializeField]
    private bool _decreaseTimerWithKills = true;

    [SerializeField]
    private float _minSpawnDist = 30;

    [SerializeField]
    private EnemyTypes[] _enemyTypes;

    [SerializeField]
    private bool EnemiesRunAway;


    [SerializeField]
    private bool IncreaseShootRadiusWithKills = true;

    /// <summary>
    /// Chosen in SpawnEnemyStart and read by the delayed SpawnEnemy; _pointToSpawn is handed over
    /// the same way.
    /// </summary>
    private EnemyTypes enemyType;

    public void SetCamera(Camera camera)
    {
        _camera = camera;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer < 0 && Time.timeSinceLevelLoad>1)
        {
            SpawnEnemyStart();
        }

    }

    void NextTimer()
    {
        // This is the integer overload, so the upper bound is excluded: 10 to 19 with the
        // defaults. Kills are subtracted next, so rolling 15 with 8 kills gives 7, which the floor
        // raises to 10.
        _timer = Random.Range(_timerRangeMin, _timerRangeMax);
        if (_decreaseTimerWithKills)
        {
            _timer -= GameModel.Kills;
        }
        if (_timer < _timerFianlMin)
        {
            _timer = _timerFianlMin;
        }


    }

    void SpawnEnemyStart()
    {
        NextTimer();
        // GeneratePoint counts its own attempts, so the counter must be reset before each new
        // point.
        _spawnTries = 0;
        GeneratePoint();


        enemyType = EnemyTypes.StickmanGun;
        if (_enemyTypes != null && _enemyTypes.Length>0)
        {
            int rand = Random.Range(0, _enemyTypes.Length);
            enemyType = _enemyTypes[rand];
        }

        GameFactory.CreateStickmanAppearFx(_pointToSpawn.position);
        Invoke("SpawnEnemy", 0.3f);
    }

    void SpawnEnemy()
    {

        if (enemyType==EnemyTypes.StickmanGun)
        {
            GameObject enemy = GameFactory.CreateEnemy(_pointToSpawn.position);
            EnemyStickman enemyStickman = enemy.GetComponent<EnemyStickman>();
            // The integer Random.Range gives 6 to 9 with the defaults.
            enemyStickman.SetSpeed(Random.Range(_speedMin, _speedMax));
            enemyStickman.SetRunsAway(EnemiesRunAway);
            enemyStickman.SetIncreaseShootRadius(IncreaseShootRadiusWithKills);
        }
       
        else if(enemyType == EnemyTypes.StickmanWaterGun)
        {
            GameObject enemy = GameFactory.CreateEnemyWaterGun(_pointToSpawn.position);
            EnemyStickman enemyStickman = enemy.GetComponent<EnemyStickman>();
            enemyStickman.SetSpeed(Random.Range(_speedMin, _speedMax));
        }
       
        else if (enemyType == EnemyTypes.StickmanMelee)
        {

            GameObject enemy = GameFactory.CreateEnemyMelee(_pointToSpawn.position);
            EnemyStickmanMelee enemyMelee = enemy.GetComponent<EnemyStickmanMelee>();
            enemyMelee.SetSpeed(Random.Range(_speedMin, _speedMax));
            enemyMelee.SetRunsAway(EnemiesRunAway);
            enemyMelee.SetMelleeAttackDist(4);
        }
        
    }

    void GeneratePoint()
    {
        _spawnTries++;
        // A random candidate is accepted if it is farther than _minSpawnDist from the player.
        // Otherwise the method recurses, and on the eighth attempt it takes whatever was rolled,
        // so _pointToSpawn is set before the effect is placed.
        int rand = Random.Range(0, _positions.Length);

        Vector3 direction = GameModel.Player.transform.position - _positions[rand].position;
        float angle = Vector3.Angle(GameModel.Player.transform.forward, direction);
        float dist = Vector3.Distance(_positions[rand].position, GameModel.Player.transform.position);

        if (dist > _minSpawnDist)
        {
            _pointToSpawn = _positions[rand];
        }
        else
        {
            if (_spawnTries < 8)
            {
                GeneratePoint();
            }
            else
            {
                _pointToSpawn = _positions[rand];
            }
        }
    }

}
