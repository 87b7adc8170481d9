/*
 * Turns this object to face the player around the vertical axis only.
 */
using UnityEngine;

public class LookAtStickman : MonoBehaviour
{
	[SerializeField]
    private Transform _target;

	void Start() 
    {
		if (GameModel.Player == null)
        {
            // Removes only this component, not the object, when no player exists.
            Destroy(this);
            return;
        }

	    _target = GameModel.Player.transform;
	}

	void Update()
    {
		this.transform.LookAt(_target);
		this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, 0);
	}
}
