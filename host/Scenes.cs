// Registers every scene builder and prefab with the engine stand-in, and the scenes' own script
// commands with the host. Each scene file holds only the objects and fields the game's code reads.
namespace Host
{
    static class Scenes
    {
        public static void RegisterAll(GameHost host)
        {
            MainHub.RegisterPrefabs();
            MenuScenes.Register(host);
            LevelScene.Register(host);
            EditorScene.Register(host);
            MapScene.Register(host);
            CrossPromotionScene.Register(host);
        }
    }
}
