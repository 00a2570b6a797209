/*
 * A pooled bug projectile pushed by a force. It despawns into the "BUG" pool on any trigger
 * contact or after three seconds, spawning its effect and playing its sound if they are set, and
 * it damages the enemies it touches.
 */
using UnityEngine;

public class BugBullet : MonoBehaviour
{
    private void OnEnable()
    {
        // Cancelling first stops a timer left from an earlier use of the pooled object from ending
        // this one early.
        base.CancelInvoke("Deactive");
        base.Invoke("Deactive", 3f);
    }

    public void Init(Vector2 force)
    {
        Rigidbody2D component = base.GetComponent<Rigidbody2D>();
        // Velocity is zeroed before the push, so speed left from an earlier use does not add to
        // the new force.
        component.velocity = Vector2.zero;
        component.AddForce(force);
    }

    public virtual void Deactive()
    {
        // The active check stops a second call, from the timer and a hit together, from despawning
        // twice.
        if (base.gameObject.activeInHierarchy)
        {
            if (this.effect != string.Empty)
            {
                MyPool.SpawnObj("BUG", this.effect, base.transform.position, Quaternion.identity);
            }
            if (this.sound != string.Empty)
            {
                SoundManager.PlaySound(this.sound);
            }
            MyPool.DespawnObj("BUG", base.transform);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        this.Deactive();
        if (col.tag == "enemy")
        {
            this.TakeDamage(col.GetComponent<Enemy>());
        }
    }

    public virtual void TakeDamage(Enemy aEnemy)
    {
		// Damage is 1 plus half the gun's ultimate level; level 3 gives 2.5.
		damage = 1 + PlayerController.instance.GunData.ultimateLevel / 2.0f;
        aEnemy.GetDamage(this.damage);
    }

    public string effect;

    public string sound;

    public float damage;
}
