/*
 * Transforms marking player spawn positions, filled in the Inspector.
 */
using UnityEngine;

public class PlayerSpawnPositions : MonoBehaviour
{
    public Transform[] Positions;
}
