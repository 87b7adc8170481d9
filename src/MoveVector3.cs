/*
 * Moves this object by _vector units per second along its local axes.
 */
using UnityEngine;

public class MoveVector3 : MonoBehaviour
{
    [SerializeField]
    private Vector3 _vector;

    private void Start()
    {

    }

    private void Update()
    {
        transform.Translate(_vector * Time.deltaTime);
    }
}
