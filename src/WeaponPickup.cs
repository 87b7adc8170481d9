/*
 * A weapon pickup. When an object tagged Player enters it, it shows an effect, equips its weapon
 * type and tells a parent WeaponSpawner to start its empty cycle.
 */
using UnityEngine;

public class WeaponPickup : MonoBehaviour {

	[SerializeField]
	private WeaponTypes _weaponType;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			// The effect appears 0.5 units above the pickup. CollectWeaponInvoke is called before
			// ActiveWeapon changes.
			var position = transform.position;
			position.y += 0.5f;

			GameFactory.CreatePickupEffect(position);

			GameModel.CollectWeaponInvoke(_weaponType);
			GameModel.ActiveWeapon = _weaponType;
            if(this.transform.parent != null)
            {
                var spawner = this.transform.parent.GetComponent<WeaponSpawner>();
                if (spawner != null)
                {
                    spawner.StartEmpty();
                }
            }

            Destroy(gameObject);
		}
	}
}
