// Stand-in for the A* Pathfinding Project (Pathfinding): Seeker hands the goal to AIPath, which walks straight to it.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        public void StartPath(Vector3 start, Vector3 end) => GetComponent<AIPath>().goal = end;
    }

    public class AIPath : MonoBehaviour
    {
        public bool canMove = true;
        public float maxSpeed = 3;
        internal Vector3? goal;

        void Update()
        {
            if (!canMove || goal == null) return;
            var d = goal.Value - transform.position;
            d.y = 0;
            float dist = d.magnitude;
            if (dist <= 0.1f) return;
            transform.forward = d;
            transform.position = transform.position + d / dist * System.Math.Min(maxSpeed * Time.deltaTime, dist);
        }
    }
}
