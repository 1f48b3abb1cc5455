// The map and credits scene.
using UnityEngine;

namespace Host
{
    static class MapScene
    {
        public static void Register(GameHost host)
        {
            Engine.RegisterScene("map", () => { });
            Engine.RegisterScene("credits", () => { });
        }
    }
}
