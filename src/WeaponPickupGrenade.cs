/*
 * A grenade pickup. When an object tagged Player enters it, it shows an effect, adds grenades,
 * notifies listeners and puts a parent WeaponSpawner into its empty cycle.
 */
using UnityEngine;

public class WeaponPickupGrenade : MonoBehaviour {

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
			var position = transform.position;
			position.y += 0.5f;

			GameFactory.CreatePickupEffect(position);

			// The integer Range excludes its upper bound, so each pickup adds either 3 or 4
			// grenades.
			GameModel.GrenadeCount += Random.Range(3, 5);
			GameModel.OnGrenadeCountChangedInvoke();
            if (this.transform.parent != null)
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
