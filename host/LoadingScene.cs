// Scene 0, loading: the Loading script, which loads Loading.loadlevel (1 at launch).
using UnityEngine;

namespace Host
{
    public static class LoadingScene
    {
        public static void Build()
        {
            new GameObject("Loading").AddComponent<Loading>();
        }
    }
}
