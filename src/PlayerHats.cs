/*
 * Array of hat objects for the player, filled in the Inspector.
 */
using UnityEngine;

public class PlayerHats : MonoBehaviour
{
    public GameObject[] Hats;
}
