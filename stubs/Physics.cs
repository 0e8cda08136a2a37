// Stands in for Unity's physics: bodies moved by their velocity over a floor, the plane y = 0 on the Default layer.
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyInterpolation { None }
    public enum QueryTriggerInteraction { Ignore }

    public class Rigidbody : Component
    {
        public bool useGravity = true, freezeRotation;
        public RigidbodyInterpolation interpolation;
        public Vector3 linearVelocity;
    }

    public class CapsuleCollider : Component
    {
        public float radius = 0.5f, height = 2f;
        public Vector3 center;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit { }

    public static class Physics
    {
        // Hits the floor when the mask holds the Default layer (bit 0) and the sphere reaches it within the distance
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit();
            if ((layerMask & 1) == 0 || direction.y >= 0f) return false;
            return (origin.y - radius) / -direction.y <= maxDistance;
        }

        // One step: each body moves by its velocity; a collider's bottom is held on the floor, its fall stopped
        public static void Simulate(float step)
        {
            foreach (var body in Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                Transform transform = body.transform;
                transform.position += body.linearVelocity * step;
                var collider = body.GetComponent<CapsuleCollider>();
                float bottom = transform.position.y + collider.center.y - collider.height * 0.5f;
                if (bottom >= 0f) continue;
                transform.position.y -= bottom;
                if (body.linearVelocity.y < 0f) body.linearVelocity.y = 0f;
            }
        }
    }
}
