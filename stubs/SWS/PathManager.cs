// Stand-in for Simple Waypoint System (SWS): PathManager, the path a splineMove follows, reduced
// to its waypoints. Written for the headless build from the game's calls.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        /// <summary>
        /// The path's points in travel order; movers use their world positions.
        /// </summary>
        public Transform[] waypoints;
    }
}
