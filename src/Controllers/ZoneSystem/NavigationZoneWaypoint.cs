/*
 * Navigation node snapped to the terrain, together with the routes that lead from it. Init clears
 * ConnectedWaypoints and Paths, so it must run before any links are added. ConnectedWaypoints
 * holds candidate neighbours, and Paths holds computed routes keyed by destination. RefreshLinks
 * drops every neighbour that ended up without a route. On each route, WaypointPath.IsBusy marks
 * the leg as reserved by an agent.
 */
namespace Controllers.ZoneSystem
{
    using System.Collections.Generic;
    using UnityEngine;

    public class NavigationZoneWaypoint : MonoBehaviour
    {
        public Transform CachedTransform;

        public List<NavigationZoneWaypoint> ConnectedWaypoints;

        public Dictionary<NavigationZoneWaypoint, WaypointPath> Paths;

        public void Init()
        {
            // The renderer is destroyed, so the waypoint is not drawn during play.
            var meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                Destroy(meshRenderer);
            }
            CachedTransform = transform;
            GroundAlign();
            ConnectedWaypoints = new List<NavigationZoneWaypoint>();
            Paths = new Dictionary<NavigationZoneWaypoint, WaypointPath>();
        }

        public void RefreshLinks()
        {
            // Stale entries are gathered first, because removing items from ConnectedWaypoints
            // inside its own foreach would throw.
            var emptyLinks = new List<NavigationZoneWaypoint>();
            foreach (var waypoint in ConnectedWaypoints)
            {
                // Unity's overloaded == also treats destroyed waypoints as null, so those links
                // are dropped too.
                if (waypoint == null || !Paths.ContainsKey(waypoint))
                {
                    emptyLinks.Add(waypoint);
                    
                }
            }

            foreach (var waypointToDelete in emptyLinks)
            {
                if (ConnectedWaypoints.Contains(waypointToDelete))
                {
                    ConnectedWaypoints.Remove(waypointToDelete);
                }
                if (Paths.ContainsKey(waypointToDelete))
                {
                    Paths.Remove(waypointToDelete);
                }
            }
        } 

        private void GroundAlign()
        {
            Vector3 pos = CachedTransform.position;
            // Only the height changes; x and z stay where the waypoint was placed.
            pos.y = Terrain.activeTerrain.SampleHeight(pos);
            CachedTransform.position = pos;
        }

        
    }

    public class WaypointPath
    {
        public bool IsBusy { get; set; }

        public List <Vector3> PathNodes { get; set; }
    }
}
