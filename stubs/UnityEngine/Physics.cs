// Stand-in for Unity, which does not run here: 2D physics reduced to circle triggers. Bodies keep
// their velocity but are not moved; positions change only by code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1f;
        public bool isKinematic;

        /// <summary>An impulse on a body of mass 1 adds the force to the velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => linearVelocity += force;
    }

    public static class Physics2D
    {
        internal static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        static List<CircleCollider2D> Live() => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();

        static bool Touch(Vector2 point, float radius, CircleCollider2D collider) =>
            (point - (Vector2)collider.transform.position).magnitude <= radius + collider.radius;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Live().Where(c => Touch(point, radius, c)).ToArray();

        /// <summary>Sends exits for pairs that stopped touching, then enters for pairs that started.</summary>
        internal static void TriggerPass()
        {
            var live = Live();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (Touch(live[i].transform.position, live[i].radius, live[j])) now.Add((live[i], live[j]));
            foreach (var (a, b) in touching.Except(now).ToList()) Notify(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in now.Except(touching).ToList()) Notify(a, b, "OnTriggerEnter2D");
            touching = now;
        }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (b.gameObject.activeInHierarchy) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
