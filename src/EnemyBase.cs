/*
 * Base for enemies: Unity's Start and Update forward to the virtual OnStart and OnUpdate, and
 * GetDamage lowers health, calls OnGetDamage, then calls OnDie once health is below zero. While
 * the component is enabled, a game win also calls OnDie.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour
{
    [SerializeField]
    public Transform BloodPoint;

    [SerializeField]
    protected bool _runsAway;

    protected float _runAwayTimerMax;
    protected float _runAwayTimer;

    [SerializeField]
    public bool UseBlood = true;

    protected float _health = 1;

    [SerializeField]
    protected float _runAwayTimerFactor = 5;

	[SerializeField]
	public float _minDetectDist = 100;

	public void SetMinDetectDist(float amount)
	{
		_minDetectDist = amount;
	}

    void OnEnable()
	{
		GameModel.OnGameWin += OnDie;
	}
	void OnDisable()
	{
		GameModel.OnGameWin -= OnDie;
	}

    public void GetDamage(float amount)
    {
        _health -= amount;
        OnGetDamage();
        // The check is strictly below zero, so with the default health of 1 a single hit of 1
        // leaves 0 and does not kill.
        if (_health < 0)
        {
            OnDie();
        }
    }

    public virtual void OnGetDamage()
    {

    }


    public virtual void OnDie()
    {

    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }


    public virtual void OnStart()
    {

    }

    public virtual void OnUpdate()
    {

    }

	public virtual void CreateRagdoll()
	{

	}

	public virtual void SetRunsAway(bool runsAWay)
	{
		_runsAway = runsAWay;
	}
}
