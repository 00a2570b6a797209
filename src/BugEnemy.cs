/*
 * A bug enemy that walks left or right after a one-second opening, periodically releases two small
 * blue enemies in opposite directions, and releases two more when it dies. Init resets state and
 * schedules ActiveMove. AI drives the walk and the attack timer on each call, and Attack runs from
 * an Invoke during the attack animation.
 */
using System;
using UnityEngine;

public class BugEnemy : Enemy
{
    public override void Init(Enemy.SIZE pSize, Enemy.DIRECTION pDirect)
    {
        // Sorting order 0 draws the model behind during the opening animation; ActiveMove raises
        // it to 3.
        this.anim.GetComponent<MeshRenderer>().sortingOrder = 0;
        base.Init(pSize, pDirect);
        this.velocity = 0.8f;
        this.state = BugEnemy.STATE.NONE;
        if (this.anim != null)
        {
            this.anim.Play("bo");
        }
        // The first attack comes 4 to 7 seconds after walking starts, because the timer only
        // counts down in IDLE.
        this.attackTime = UnityEngine.Random.Range(4f, 7f);
        base.GetComponent<Animator>().Play("openning");
        base.Invoke("ActiveMove", 1f);
    }

    public override void ActiveMove()
    {
        switch (this.Direction)
        {
            case Enemy.DIRECTION.LEFT:
                // Speed is signed by direction: 0.8 to the right, −0.8 to the left.
                this.currentVelocity = -this.velocity;
                break;
            case Enemy.DIRECTION.RIGHT:
                this.currentVelocity = this.velocity;
                break;
        }
        this.anim.GetComponent<MeshRenderer>().sortingOrder = 3;
        this.state = BugEnemy.STATE.IDLE;
    }

    public override void OnHitLeft()
    {
        this.Direction = Enemy.DIRECTION.RIGHT;
        this.currentVelocity = this.velocity;
    }

    public override void OnHitRight()
    {
        this.Direction = Enemy.DIRECTION.LEFT;
        this.currentVelocity = -this.velocity;
    }

    public override void AI()
    {
        base.AI();
        if (this.state == BugEnemy.STATE.IDLE)
        {
            this.attackTime -= Time.deltaTime;
            // When the timer runs out it is redrawn between MINTIME and MAXTIME, the prepare
            // animation plays, and Attack runs 0.4 seconds later; the bug still moves on that
            // frame but not again until it is back in IDLE.
            if (this.attackTime <= 0f)
            {
                this.attackTime = UnityEngine.Random.Range(MINTIME, MAXTIME);
                this.anim.Play("prepare_attack");
                this.state = BugEnemy.STATE.ATTACK;
                base.Invoke("Attack", 0.4f);
            }
            base.transform.position += new Vector3(this.currentVelocity, 0f) * Time.deltaTime;
        }
        else if (this.state == BugEnemy.STATE.ATTACK)
        {
            // The attack ends when the animation is back in its "bo" state.
            if (this.anim.GetCurrentAnimatorStateInfo(0).IsName("bo"))
            {
                this.state = BugEnemy.STATE.IDLE;
            }
        }
    }

    public virtual void Attack()
    {
        // No enemies are spawned while the game manager is not started.
        if (!GameManager.instance.IsStart)
        {
            return;
        }
        Transform spawned = MyPool.SpawnObj("Enemy", Enemy.TYPE.SMALL_BLUE.ToString(), this.attackPoint.position, Quaternion.identity);
        spawned.GetComponent<NormalEnemy>().Init(Enemy.SIZE.SMALL, Enemy.DIRECTION.LEFT);
        // The two spawns get opposite unit speeds along x, so they split left and right.
        spawned.GetComponent<Rigidbody2D>().velocity = -Vector2.right;
        spawned = MyPool.SpawnObj("Enemy", Enemy.TYPE.SMALL_BLUE.ToString(), this.attackPoint.position, Quaternion.identity);
        spawned.GetComponent<Enemy>().Init(Enemy.SIZE.SMALL, Enemy.DIRECTION.RIGHT);
        spawned.GetComponent<Rigidbody2D>().velocity = Vector2.right;
    }

    public override void OnDeath()
    {
        // The model is hidden before the base death handling, and the death animation and spawns
        // follow it.
        this.model.gameObject.SetActive(false);
        base.OnDeath();
        this.anim.Play("diebug");
        this.SpawnDeath();
    }

    protected virtual void SpawnDeath()
    {
        MyPool.SpawnObj("Effect", "BugEff", this.model.transform.position, Quaternion.identity);
        Transform spawned = MyPool.SpawnObj("Effect", "RocksNormal", base.transform.TransformPoint(Vector3.up * 0.8f), Quaternion.identity);
        spawned.GetComponent<ParticleColor>().InitColor(new Color32(8, 123, 123, 255), new Color32(61, 55, 135, 255));
        spawned = MyPool.SpawnObj("Enemy", Enemy.TYPE.SMALL_BLUE.ToString(), this.attackPoint.position, Quaternion.identity);
        spawned.GetComponent<NormalEnemy>().Init(Enemy.SIZE.SMALL, Enemy.DIRECTION.LEFT);
        // These spawns call ActiveMove right after Init.
        spawned.GetComponent<NormalEnemy>().ActiveMove();
        spawned = MyPool.SpawnObj("Enemy", Enemy.TYPE.SMALL_BLUE.ToString(), this.attackPoint.position, Quaternion.identity);
        spawned.GetComponent<Enemy>().Init(Enemy.SIZE.SMALL, Enemy.DIRECTION.RIGHT);
        spawned.GetComponent<NormalEnemy>().ActiveMove();
    }

    public Transform attackPoint;

    private BugEnemy.STATE state;

    private float attackTime = 5f;

    /// <summary>
    /// Protected so subclasses can change the range of time between attacks.
    /// </summary>
    protected float MAXTIME = 7f;

    protected float MINTIME = 4f;

    public enum STATE
    {
        NONE,
        IDLE,
        ATTACK,
        ATTACk_DONE,
        DIE
    }
}
