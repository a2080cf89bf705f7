// Stand-in for the Simple Waypoint System plug-in (SWS): splineMove moves its object along its
// waypoints at `speed` units per second (straight lines, in Update) and invokes events[i] when it
// reaches waypoint i (the scene wires e.g. the tutorial's OnPointEnter there).
// StartMove, Stop, Pause(seconds), ForcePause, Resume.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        public List<UnityEvent> events = new List<UnityEvent>();
        public float speed = 5f;
        public int currentPoint;

        bool moving, paused;
        float pauseLeft; // seconds left of a timed Pause; < 0 when paused until Resume

        public void StartMove()
        {
            currentPoint = 0;
            moving = waypoints.Length > 0;
            paused = false;
        }

        public void Stop()
        {
            moving = false;
            paused = false;
        }

        public void Pause(float seconds = 0f)
        {
            paused = true;
            pauseLeft = seconds > 0f ? seconds : -1f;
        }

        public void ForcePause() { Pause(0f); }

        public void Resume() { paused = false; }

        void Update()
        {
            if (!moving) return;
            if (paused)
            {
                if (pauseLeft < 0f) return;
                pauseLeft -= Time.deltaTime;
                if (pauseLeft > 0f) return;
                paused = false;
            }

            Vector3 target = waypoints[currentPoint].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (transform.position != target) return;

            int reached = currentPoint;
            if (reached + 1 >= waypoints.Length) moving = false;
            else currentPoint = reached + 1;
            if (reached < events.Count && events[reached] != null) events[reached].Invoke();
        }
    }
}
