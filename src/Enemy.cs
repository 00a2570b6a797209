using UnityEngine;

/// <summary>
/// Base of the stage's enemies: hit points by size, AI each frame while alive, wall hooks and
/// death (a kill counted, the special charged, back to the pool after the death animation).
/// </summary>
public class Enemy : MonoBehaviour
{
    public Animator anim;

    public Transform model;

    public float velocity = 1f;

    public float currentVelocity;

    public Enemy.DIRECTION Direction;

    public float hp;

    protected bool isAlive;

    public virtual void Init(Enemy.SIZE pSize, Enemy.DIRECTION pDirect)
    {
        this.Direction = pDirect;
        // SMALL 1, MEDIUM 5, BIG 20.
        this.hp = pSize == Enemy.SIZE.SMALL ? 1f : (pSize == Enemy.SIZE.MEDIUM ? 5f : 20f);
        this.currentVelocity = 0f;
        this.isAlive = true;
        // A pooled enemy may come back with its model hidden by its last death.
        if (this.model != null)
        {
            this.model.gameObject.SetActive(true);
        }
    }

    public virtual void ActiveMove()
    {
    }

    public virtual void AI()
    {
    }

    // At a wall the enemy turns back.
    public virtual void OnHitLeft()
    {
        this.Direction = Enemy.DIRECTION.RIGHT;
        this.currentVelocity = this.velocity;
    }

    public virtual void OnHitRight()
    {
        this.Direction = Enemy.DIRECTION.LEFT;
        this.currentVelocity = -this.velocity;
    }

    private void Update()
    {
        if (this.isAlive && GameManager.instance.IsStart)
        {
            this.AI();
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "left")
        {
            this.OnHitLeft();
        }
        else if (col.tag == "right")
        {
            this.OnHitRight();
        }
    }

    public void GetDamage(float damage)
    {
        if (!this.isAlive)
        {
            return;
        }
        this.hp -= damage;
        if (this.hp <= 0f)
        {
            this.OnDeath();
        }
    }

    public virtual void OnDeath()
    {
        this.isAlive = false;
        Constant.SetTotalKill(Constant.GetTotalKill() + 1);
        if (BtSpecial.instance != null)
        {
            BtSpecial.instance.AddKill();
        }
        // Back to the pool once the death animation has played.
        base.Invoke("Despawn", 1f);
    }

    private void Despawn()
    {
        MyPool.DespawnObj("Enemy", base.transform);
    }

    public enum TYPE
    {
        SMALL_BLUE
    }

    public enum SIZE
    {
        SMALL,
        MEDIUM,
        BIG
    }

    public enum DIRECTION
    {
        LEFT,
        RIGHT
    }
}
