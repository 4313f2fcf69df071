// Scene 1, the menu.
using UnityEngine;

namespace Host
{
    public static class MenuScene
    {
        public static void Build()
        {
        }
    }
}
