/*
 * Pooled pickup that applies a power-up when the player touches it, shows effects and text, then
 * returns itself to the Effect pool. It also despawns itself ten seconds after each activation.
 * The static helpers spawn the pickup prefab for a type and toss it with a random force.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {
	public enum ITEM_TYPE
	{
		BULLET,
		ENERGY,
		SHIELD,
		HEALTH,
		SPEED,
		/// <summary>
		/// Count value, not an item; no prefab or effect maps to it.
		/// </summary>
		MAX
	}

	public ITEM_TYPE itemType;

	public void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Player")
		{
			OnGetItem();
		}
	}
	public void OnCollisionEnter2D(Collision2D col)
	{
		// Any solid collision stops the pickup's motion after its spawn toss.
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}
	void OnGetItem()
	{
		switch (itemType) {
		case ITEM_TYPE.BULLET:
			PlayerController.instance.BulletEffect = true;
			MyPool.SpawnObj("Effect", "PickupExplodeYellow", transform.position, Quaternion.identity);
			PoolText.instance.SpawnTextNoti (transform.position, CustomLocalization.Get ("mega_fire"), new Color32 (255, 227, 0, 255));
			GameManager.instance.SlowDown ();
			break;
		case ITEM_TYPE.ENERGY:
			PlayerController.instance.EnergyEffect = true;
			MyPool.SpawnObj("Effect", "PickupExplodeBlue", transform.position, Quaternion.identity);
			PoolText.instance.SpawnTextNoti (transform.position,CustomLocalization.Get ("enery_mode"), new Color32 (0, 223, 255, 255));
			GameManager.instance.SlowDown ();
			break;
		case ITEM_TYPE.HEALTH:
			PlayerController.instance.AddHeart();
			MyPool.SpawnObj("Effect", "PickupExplodeGreen", transform.position, Quaternion.identity);
			MyPool.SpawnObj ("Effect", "healthEff", transform.position, Quaternion.identity);
			PoolText.instance.SpawnTextNoti (transform.position, CustomLocalization.Get ("life_up"), new Color32 (0, 255, 218, 255));
			break;
		case ITEM_TYPE.SHIELD:
			PlayerController.instance.IsShield = true;
			MyPool.SpawnObj ("Effect", "PickupExplodePurple", transform.position, Quaternion.identity);
			break;
		case ITEM_TYPE.SPEED:
			// Speed applies nothing; it only gets the shared bubble and the despawn below.
			break;
		}
		MyPool.SpawnObj("Effect", "Bubble" , transform.position, Quaternion.identity);
		Deactive();
	}

	void OnEnable()
	{
		// Pooled objects are enabled again on reuse, so a timer left over from an earlier use is
		// cancelled before the new ten-second one starts.
		CancelInvoke();
		Invoke ("Deactive", 10);
	}
	

	void Deactive()
	{
		// Prevents a second despawn when both the pickup and the timeout reach this method.
		if(gameObject.activeSelf)
			MyPool.DespawnObj("Effect", transform);
	}

	public static Transform SpawnItem(ITEM_TYPE aType, Vector3 position)
	{
		string aName = string.Empty;
		switch (aType) {
		case ITEM_TYPE.BULLET:
			aName = "PowerupBullet";
			break;
		case ITEM_TYPE.ENERGY:
			aName = "PowerupEnergy";
			break;
		case ITEM_TYPE.HEALTH:
			aName = "PowerupHealth";
			break;
		case ITEM_TYPE.SHIELD:
			aName = "PowerupShield";
			break;
		case ITEM_TYPE.SPEED:
			aName = "PowerupSpeed";
			break;
		}
		// Health pickups are not spawned in the Endless scene; callers then get null and must
		// check for it.
		if (Application.loadedLevelName == "Endless" && aType == ITEM_TYPE.HEALTH)
			return null;
		Transform aTrans = MyPool.SpawnObj ("Effect", aName, position, Quaternion.identity);
		// Integer Random.Range excludes its maximum, so the x force runs from -150 to 149 and the
		// y force from 0 to 299, never downward.
		aTrans.GetComponent<Rigidbody2D> ().AddForce (new Vector2(Random.Range(-150,150) , Random.Range (0, 300)));
		return aTrans;
	}

	public static Transform SpawnItemRandom(Vector3 position)
	{
		// Range(0, 4) yields BULLET, ENERGY, SHIELD or HEALTH; SPEED is never picked here.
		ITEM_TYPE aType = (ITEM_TYPE)Random.Range (0, 4);
		return SpawnItem (aType, position);
	}
}
