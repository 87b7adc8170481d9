/*
 * Inspector-set survival goals: seconds to survive and stickmen to kill.
 */
using UnityEngine;

public class SurvivalObjectives : MonoBehaviour
{
	public int SurviveSeconds;
	public int KillEnemies;
}
