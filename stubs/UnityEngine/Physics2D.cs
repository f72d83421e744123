// A plain stand-in for the Unity engine's 2D physics: bodies, joints and colliders hold the values
// the scripts set; nothing moves by itself. Contacts are delivered by the host.
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1;
        public float gravityScale { get; set; } = 1;
        public RigidbodyType2D bodyType { get; set; }
    }

    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public JointAngleLimits2D limits { get; set; }
    }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance { get; set; } = true;
        public bool maxDistanceOnly { get; set; }
        public float distance { get; set; }
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// A point test: the first active circle collider that holds origin; direction is unused.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D
            {
                collider = Host.ActiveComponents<CircleCollider2D>().FirstOrDefault(circle => Vector2.Distance(origin, circle.transform.position) <= circle.radius)
            };
        }
    }
}
