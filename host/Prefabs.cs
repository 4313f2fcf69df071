// The prefabs that the game loads with Resources.Load.
using UnityEngine;

namespace Host
{
    public static class Prefabs
    {
        public static void Register()
        {
            MenuScene.RegisterPrefabs();
        }
    }
}
