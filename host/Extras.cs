// Scene helpers and debug overlays placed in the menu and the city.
using UnityEngine;

namespace Host
{
    public static class Extras
    {
        public static void Menu()
        {
        }

        public static void City()
        {
        }
    }
}
