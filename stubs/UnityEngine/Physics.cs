// Stand-in for the Unity engine's physics: sphere colliders and a ray cast that hits the nearest one.
using System;
using System.Linq;

namespace UnityEngine
{
    public class SphereCollider : Behaviour
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public SphereCollider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // Hits the nearest enabled collider on an active object; a ray starting inside one passes it.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (SphereCollider collider in Engine.Find(typeof(SphereCollider)).Cast<SphereCollider>().Where(c => c.enabled))
            {
                Vector3 scale = collider.transform.lossyScale;
                float radius = collider.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                Vector3 toCenter = collider.transform.TransformPoint(collider.center) - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float squared = radius * radius - (toCenter.magnitude * toCenter.magnitude - along * along);
                float distance = along - (float)Math.Sqrt(Math.Max(squared, 0));
                if (squared >= 0 && distance >= 0 && distance <= maxDistance && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = collider, point = ray.origin + ray.direction * distance, distance = distance };
            }
            return hitInfo.collider != null;
        }
    }
}
