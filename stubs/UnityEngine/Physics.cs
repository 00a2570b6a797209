// Stand-in for the Unity engine: Rigidbody2D (the host moves it by its velocity), colliders, Collision2D.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        /// <summary>A force acts for one physics step of 0.02 s (no gravity or collisions are simulated).</summary>
        public void AddForce(Vector2 force) { velocity += force * 0.02f / mass; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    /// <summary>What the host passes with OnCollisionEnter2D: the other object's collider.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
