// Scene 2's pedestrians: the pool's pedestrian prefabs and the ragdoll pool prefab.
using UnityEngine;

namespace Host
{
    public static class People
    {
        public static void Build()
        {
        }

        public static void RegisterPrefabs()
        {
        }
    }
}
