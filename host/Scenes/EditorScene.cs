// The editor scene.
using UnityEngine;

namespace Host
{
    static class EditorScene
    {
        public static void Register(GameHost host)
        {
            Engine.RegisterScene("editor", () => { });
        }
    }
}
