// Stand-in for Unity's Resources: the host's registered prefabs and assets by path, text assets read
// from the Resources folder of the output, and blank placeholder sprites for missing art.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => Engine.LoadResource(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => Engine.LoadResource(path, typeof(T)) as T;
    }
}
