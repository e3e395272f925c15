// Stand-in of the A* Pathfinding Project's Seeker and Path for the game's scripts. The stand-in
// world has no scene geometry, so all ground is open: a path is the straight way from start to
// end, in waypoints 1 unit apart (start first, end last), computed at once.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;
    }

    public class Seeker : MonoBehaviour
    {
        /// <summary>True when no path request is being computed: paths are computed at once, so always.</summary>
        public bool IsDone() => true;

        /// <summary>Computes the path and calls the callback before returning.</summary>
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            var p = new Path();
            int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(start, end)));
            for (int i = 0; i < steps; i++) p.vectorPath.Add(Vector3.Lerp(start, end, (float)i / steps));
            p.vectorPath.Add(end);
            callback?.Invoke(p);
            return p;
        }
    }
}
