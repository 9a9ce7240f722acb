// Stand-in for Unity's 2D physics components: values are kept, nothing is simulated, no collision is reported.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum CollisionDetectionMode2D
    {
        Continuous = 1
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector2 velocity;
        public CollisionDetectionMode2D collisionDetectionMode;

        /// <summary>The body's world position (its transform's, as no step moves it apart).</summary>
        public Vector2 position { get { return transform.position; } }

        /// <summary>
        /// Changes the velocity of a dynamic body: an impulse at once by force / mass, a force by the
        /// share of one physics step. Kinematic bodies ignore forces.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        /// <summary>As AddForce; the spin the off-centre point would add is not modelled.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    /// <summary>Details of a contact; never produced, as no simulation runs.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
    }
}
