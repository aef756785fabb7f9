// Stand-in for the Unity engine's physics: bodies move by their velocities, sphere colliders send
// trigger messages and answer raycasts; there is no gravity and no collision response.
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct LayerMask(int value)
    {
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask(value);
    }

    /// <summary>
    /// A body of mass 1; its angular velocity is in radians per second, capped at 7.
    /// </summary>
    public class Rigidbody : Component
    {
        private Vector3 angular;
        public Vector3 velocity;

        public Vector3 angularVelocity
        {
            get => angular;
            set => angular = Vector3.ClampMagnitude(value, 7f);
        }

        /// <summary>
        /// Changes velocity at once by force times fixedDeltaTime, unlike Unity, which applies the
        /// force at the next physics step and divides it by the body's mass.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
    }

    /// <summary>
    /// A sphere around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body)
                        return body;
                return null;
            }
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// True when the ray enters a collider of a layer in the mask within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var ray = direction.normalized;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & 1 << collider.gameObject.layer) == 0)
                    continue;
                var toCentre = collider.transform.position - origin;
                var along = Vector3.Dot(toCentre, ray);
                var missSquared = toCentre.sqrMagnitude - along * along;
                var radiusSquared = collider.radius * collider.radius;
                if (missSquared > radiusSquared)
                    continue;
                var enter = along - Mathf.Sqrt(radiusSquared - missSquared);
                if (enter >= 0 && enter <= maxDistance)
                    return true;
            }

            return false;
        }

        internal static void Step()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.fixedDeltaTime;
                var turn = body.angularVelocity.magnitude * Time.fixedDeltaTime * Mathf.Rad2Deg;
                if (turn > 0)
                    body.transform.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * body.transform.rotation;
            }

            var colliders = Object.FindObjectsOfType<Collider>();
            var overlaps = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Length; i++)
            for (var j = i + 1; j < colliders.Length; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                // Any overlapping pair with a trigger counts, unlike Unity, which sends trigger
                // messages only when one of the two has a Rigidbody.
                if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    overlaps.Add((a, b));
            }

            foreach (var pair in overlaps)
                if (!contacts.Contains(pair))
                    Send(pair, "OnTriggerEnter");
            foreach (var pair in contacts)
                if (!overlaps.Contains(pair))
                    Send(pair, "OnTriggerExit");
            contacts.Clear();
            contacts.UnionWith(overlaps);
        }

        private static void Send((Collider a, Collider b) pair, string message)
        {
            foreach (var component in pair.a.gameObject.components.ToArray())
                Engine.Call(component, message, pair.b);
            foreach (var component in pair.b.gameObject.components.ToArray())
                Engine.Call(component, message, pair.a);
        }
    }
}
