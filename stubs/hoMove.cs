// Stand-in for the waypoint mover library: PathManager holds a track's waypoints, hoMove moves an object along them.
using UnityEngine;

namespace Common.Scripts
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class hoMove : MonoBehaviour
    {
        public float speed;
        Transform[] path; // null when not on a path
        int next;
        bool paused;

        // Puts the object on the first waypoint, facing the next, and starts it along the path.
        public void SetPath(PathManager manager)
        {
            path = manager.waypoints;
            next = 1;
            paused = false;
            transform.position = path[0].position;
            transform.rotation = Quaternion.LookRotation(path[1].position - path[0].position);
        }

        public void ChangeSpeed(float value) { speed = value; }
        public void Pause() { paused = true; }
        public void Resume() { paused = false; }
        public void Stop() { path = null; }

        // Moves speed units a second, past as many waypoints as the step reaches; at the last one
        // it stops and tells the objects above it.
        void Update()
        {
            if (path == null || paused) return;
            float step = speed * Time.deltaTime;
            while (next < path.Length)
            {
                Vector3 way = path[next].position - transform.position;
                float dist = way.magnitude;
                if (dist > 0) transform.rotation = Quaternion.LookRotation(way);
                if (dist > step)
                {
                    transform.position += way / dist * step;
                    return;
                }
                transform.position = path[next].position;
                step -= dist;
                next++;
            }
            path = null;
            gameObject.SendMessageUpwards("OnPathEnd", SendMessageOptions.DontRequireReceiver);
        }
    }
}
