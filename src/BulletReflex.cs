/*
 * A pooled grenade that flies along its up direction at velocity units per second and bounces off
 * walls and enemies by rotating itself. It despawns into the "BOMB" pool after three seconds, on
 * the fourth wall bounce, on an enemy hit once four bounces are counted, or on touching anything
 * else.
 */
using UnityEngine;

public class BulletReflex : MonoBehaviour
{
    private void OnEnable()
    {
        base.CancelInvoke("Deactive");
        base.Invoke("Deactive", 3f);
        this.count = 0;
    }

    private void Update()
    {
        this.Moving();
    }

    public virtual void Moving()
    {
        base.transform.position += base.transform.up * Time.deltaTime * this.velocity;
    }

    public virtual void Deactive()
    {
        this.count = 0;
        if (base.gameObject.activeInHierarchy)
        {
            if (this.effect != string.Empty)
            {
                MyPool.SpawnObj("BOMB", this.effect, base.transform.position, Quaternion.identity);
            }
            if (this.sound != string.Empty)
            {
                SoundManager.PlaySound(this.sound);
            }
            MyPool.DespawnObj("BOMB", base.transform);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "enemy")
        {
            this.TakeDamage(col.GetComponent<Enemy>());
            // Enemy hits always deal damage; below four counted bounces the grenade reflects as it
            // would off a floor and spawns a bounce effect.
            if (this.count > 3)
            {
                this.Deactive();
            }
            else
            {
                this.count++;
                base.transform.eulerAngles += Vector3.forward * 180;
                base.transform.eulerAngles += Vector3.up * 180;
                MyPool.SpawnObj("BOMB", "GrenadeFlexEff", base.transform.position, Quaternion.identity);
            }
        }
        else if (col.tag == "down" || col.tag == "up")
        {
            this.count++;
            // Adding 180° about z and about y keeps the horizontal part of the up direction and
            // negates the vertical part, which reflects it off a floor or ceiling.
            base.transform.eulerAngles += Vector3.forward * 180;
            base.transform.eulerAngles += Vector3.up * 180;
            // The fourth wall bounce ends the grenade, as count reaches 4.
            if (this.count > 3)
            {
                this.Deactive();
            }
        }
        else if (col.tag == "left" || col.tag == "right")
        {
            this.count++;
            // A 180° turn about y alone negates the horizontal part, so a heading of (0.6, 0.8)
            // becomes (−0.6, 0.8).
            base.transform.eulerAngles += Vector3.up * 180;
            if (this.count > 3)
            {
                this.Deactive();
            }
        }
        else
        {
            this.Deactive();
        }
    }

    public virtual void TakeDamage(Enemy aEnemy)
    {
		damage = 1 + PlayerController.instance.GunData.ultimateLevel / 2.0f;
        aEnemy.GetDamage(this.damage);
    }

    public string effect;

    public string sound;

    public float damage;

    private int count;

    public float velocity = 15f;
}
