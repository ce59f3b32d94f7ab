// Stand-in for the Unity engine's 2D physics: bodies keep what is set and take forces into their
// velocity, but nothing moves by itself; colliders answer OverlapCircle; a joint whose break
// force is 0 breaks at the next fixed step (Engine.Frame); contacts come from the host.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class PhysicsMaterial2D : Object { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, rotation;
        public float mass = 1, gravityScale = 1;
        public bool isKinematic, useAutoMass;
        public RigidbodyConstraints2D constraints;

        /// <summary>An impulse adds f/mass to the velocity; a force acts for one fixed step of 0.02 s.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : 0.02f);
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) =>
            angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1 : 0.02f);
        public void MoveRotation(float angle)
        {
            rotation = angle;
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
        internal abstract bool Overlaps(Vector2 point, float radius);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Overlaps(Vector2 point, float r) => (point - (Vector2)transform.position).magnitude <= r + radius;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        /// <summary>Inside the outline (its points offset by the position), or within r of an edge.</summary>
        internal override bool Overlaps(Vector2 point, float r)
        {
            Vector2 p = point - (Vector2)transform.position;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
                Vector2 ab = b - a;
                float len = ab.x * ab.x + ab.y * ab.y;
                float t = len == 0 ? 0 : Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len);
                if ((a + ab * t - p).magnitude <= r) return true;
            }
            return inside;
        }
    }

    public class Joint2D : Behaviour
    {
        public float breakForce = float.PositiveInfinity;
    }

    public class HingeJoint2D : Joint2D
    {
        public bool useMotor;
        public float jointSpeed, jointAngle;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        /// <summary>The first enabled collider on an active object in the mask within r of the point.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            Engine.SceneObjects().Where(g => (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.Overlaps(point, radius));
    }
}
