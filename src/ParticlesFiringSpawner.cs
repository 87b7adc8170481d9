/*
 * Spawns a copy of _prefab here each time more than _rate seconds pass, turned to this object's
 * yaw.
 */
using UnityEngine;

public class ParticlesFiringSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefab;

    [SerializeField]
    private float _rate;

    private float _timer;


    void Start()
    {


    }

    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer > _rate)
        {
            GameObject clone = Instantiate(_prefab, transform.position, Quaternion.identity) as GameObject;
            clone.transform.eulerAngles = new Vector3(clone.transform.eulerAngles.x, transform.eulerAngles.y, clone.transform.eulerAngles.z);

            // Resetting to 0 drops the overshoot, so with _rate 0.2 at 60 fps a copy appears every
            // 13 frames.
            _timer = 0;
        }


    }
}
