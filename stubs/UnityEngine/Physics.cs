// Stand-in for the Unity engine (UnityEngine): sphere colliders, trigger calls, rigidbody, camera and rays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The move happens at once here. Unity applies it during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        internal static List<(Collider a, Collider b)> touching = new List<(Collider, Collider)>();

        /// <summary>
        /// Raycast never hits here. Unity tests the ray against colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = default; return false; }

        static IEnumerable<Collider> Live() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Collider>();

        public static Collider[] OverlapSphere(Vector3 center, float radius) =>
            Live().Where(c => Vector3.Distance(center, c.transform.position) <= radius + c.radius).ToArray();

        // A script gets trigger calls only after its Start, so objects with woken but unstarted scripts wait a frame.
        static bool Ready(GameObject g) => !g.comps.Any(c => c is MonoBehaviour m && m.awoken && !m.started);

        internal static void Triggers()
        {
            var cs = Live().Where(c => Ready(c.go)).ToList();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if (a.go != b.go && (a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            var old = new HashSet<(Collider, Collider)>(touching);
            var cur = new HashSet<(Collider, Collider)>(now);
            foreach (var (a, b) in now) Send(a, b, old.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var (a, b) in touching) if (!cur.Contains((a, b))) Send(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Send(Collider a, Collider b, string msg)
        {
            if (a.destroyed || b.destroyed) return;
            foreach (var m in a.go.comps.OfType<MonoBehaviour>().ToArray()) if (m.awoken) m.Call(msg, b);
            foreach (var m in b.go.comps.OfType<MonoBehaviour>().ToArray()) if (m.awoken) m.Call(msg, a);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var c = transform.position;
            return new Vector3(Screen.width / 2f + (world.x - c.x) * 40, Screen.height / 2f + (world.z - c.z) * 40, Vector3.Distance(world, c));
        }

        /// <summary>
        /// The screen point is ignored here: the ray always leaves the camera along its forward.
        /// Unity aims the ray through that point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }
}
