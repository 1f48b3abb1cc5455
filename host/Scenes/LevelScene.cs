// The level scene.
using UnityEngine;

namespace Host
{
    static class LevelScene
    {
        public static void Register(GameHost host)
        {
            Engine.RegisterScene("level", () => { });
        }
    }
}
