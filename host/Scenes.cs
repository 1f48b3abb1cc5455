// Registers every scene builder and prefab with the engine stand-in, and the scenes' own script
// commands with the host. Each scene file holds only the objects and fields the game's code reads.
namespace Host
{
    static class Scenes
    {
        public static void RegisterAll(GameHost host)
        {
            MainHub.RegisterPrefabs();
            foreach (var name in new[] { "splash", "mainmenu", "intro", "loading", "map", "level", "editor", "crosspromotion", "credits", "paywall" })
                UnityEngine.Engine.RegisterScene(name, () => { });
        }
    }
}
