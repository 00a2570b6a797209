using UnityEngine;

/// <summary>
/// The plain walking enemy: walks in its direction at its velocity (it turns at the walls as every enemy does).
/// </summary>
public class NormalEnemy : Enemy
{
    public override void Init(Enemy.SIZE pSize, Enemy.DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        // It stands for 1 second after it is spawned, unless ActiveMove is called at once.
        base.Invoke("ActiveMove", 1f);
    }

    public override void ActiveMove()
    {
        base.CancelInvoke("ActiveMove");
        this.currentVelocity = this.Direction == Enemy.DIRECTION.LEFT ? -this.velocity : this.velocity;
    }

    public override void AI()
    {
        base.AI();
        base.transform.position += new Vector3(this.currentVelocity, 0f) * Time.deltaTime;
    }
}
