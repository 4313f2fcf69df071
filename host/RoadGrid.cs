// Scene 2's roads: the road grid, the block map and the minimap's locator, street lights, and the
// route finder's prefab.
using UnityEngine;

namespace Host
{
    public static class RoadGrid
    {
        public static void Build()
        {
        }

        public static void RegisterPrefabs()
        {
        }
    }
}
