// Scene 2, the city.
using UnityEngine;

namespace Host
{
    public static class CityScene
    {
        public static void Build()
        {
        }
    }
}
