// Stand-in for the game engine's camera and physics (not the engine): an orthographic camera with
// one world unit per screen unit, and rays along +z against box colliders.
using System;
using System.Linq;

namespace UnityEngine {

    public class Camera : Component {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return transform.position + position;
        }

        public Ray ScreenPointToRay(Vector3 position) {
            Vector3 origin = transform.position;
            return new Ray(new Vector3(origin.x + position.x, origin.y + position.y, origin.z), Vector3.forward);
        }
    }

    public struct Ray {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit {
        public Collider collider;
    }

    public class Collider : Component {
        public bool enabled = true;
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics {
        /// <summary>
        /// The nearest enabled box collider of an active object that the ray meets within the
        /// distance. Rays run along +z.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled)) {
                Vector3 scale = box.transform.lossyScale;
                Vector3 center = box.transform.position + Vector3.Scale(scale, box.center);
                Vector3 half = Vector3.Scale(scale, box.size) / 2;
                if (Math.Abs(ray.origin.x - center.x) > Math.Abs(half.x) || Math.Abs(ray.origin.y - center.y) > Math.Abs(half.y)) {
                    continue;
                }
                float distance = Math.Max(0f, center.z - Math.Abs(half.z) - ray.origin.z);
                if (center.z + Math.Abs(half.z) >= ray.origin.z && distance <= maxDistance && distance < nearest) {
                    nearest = distance;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider;
        }
    }
}
