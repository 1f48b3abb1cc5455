// Start the game, and progress saved and restored (save.sav, the legacy save.dat, none, broken).
using System.IO;
using System.Linq;
using I2.Loc;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        /// <summary>The game's own save folder under the home the host gives it (Main.GetSaveFolder).</summary>
        static string SaveFolderBeforeTheFirstStart(Game g) =>
            Directory.CreateDirectory(Path.Combine(g.Root, "Documents", "Sample Studio\\Age of Heroes - The Beginning\\")).FullName;

        [Fact]
        public void StartTheGame()
        {
            // A fresh folder has no save, so the start logs that no previous game exists and lands
            // on the splash scene.
            var g = Game.Start();
            Assert.True(Directory.Exists(g.SaveFolder));
            Assert.Contains("Build 1.0", Main.main.BuildVersion.text);
            // The options form and the quit form hang directly under the main canvas, and the
            // options form starts hidden.
            Assert.Same(Main.main.Canvas.transform, Main.main.formOptions.transform.parent);
            Assert.False(Main.main.formOptions.gameObject.activeSelf);
            Assert.Same(Main.main.Canvas.transform, Main.main.formQuitGame.transform.parent);
            Assert.True(Main.main.GameCursor.gameObject.activeSelf);
            Assert.Equal("splash", Engine.ActiveScene);
            Assert.True(g.Logged("No Previous Game Found"));
        }

        [Fact]
        public void ProgressIsSavedAndRestored()
        {
            var g = Game.Start();
            Main.main.SaveData.playerList.Add(new Player("Ana"));
            // Index 0 selects the player just added, so Main.main.Player resolves to it.
            Main.main.SaveData.ActivePlayerIndex = 0;
            Main.main.Player.SaveData.Level = 7;
            Main.main.Player.SaveData.LevelInfo(6).Stars = 3;
            Main.main.SaveData.MusicVolume = 0.25f;
            Main.main.Save();
            Assert.True(File.Exists(Path.Combine(g.SaveFolder, "save.sav")));

            // Booting again on the same folders reads back everything that was saved.
            g.Boot();
            Assert.Equal("Ana", Main.main.Player.SaveData.Name);
            Assert.Equal(7, Main.main.Player.SaveData.Level);
            Assert.Equal(3, Main.main.Player.SaveData.LevelInfo(6).Stars);
            Assert.Equal(0.25f, Main.main.SaveData.MusicVolume);
            Assert.False(g.Logged("No Previous Game Found"));
        }

        [Fact]
        public void LegacySaveDatIsReadAndItsRepeatedPlayersDropped()
        {
            var g = new Game();
            // A legacy BSON save.dat placed in the folder before the first start; "Ana" appears
            // twice.
            var data = new SaveData { ActivePlayerIndex = 0, GameLanguage = "French" };
            foreach (var n in new[] { "Ana", "Ana", "Bo" }) data.playerList.Add(new Player(n));
            var folder = SaveFolderBeforeTheFirstStart(g);
            using (var fs = File.Create(Path.Combine(folder, "save.dat")))
            using (var w = new BsonWriter(fs)) new JsonSerializer().Serialize(w, data);

            g.Boot();
            // Only the first "Ana" survives, and the remaining players keep their order.
            Assert.Equal(new[] { "Ana", "Bo" }, Main.main.SaveData.playerList.Select(p => p.SaveData.Name));
            Assert.False(g.Logged("No Previous Game Found"));
        }

        [Fact]
        public void BrokenSaveFallsBackToNoSaveAndTheLanguageIsSettled()
        {
            var g = new Game();
            var folder = SaveFolderBeforeTheFirstStart(g);
            // A save.sav that is not valid JSON: the boot logs the error, goes on as if no save
            // existed, and settles the language on English.
            File.WriteAllText(Path.Combine(folder, "save.sav"), "{ not json");

            g.Boot();
            Assert.True(g.Logged("Error Loading Game"));
            Assert.True(g.Logged("No Previous Game Found"));
            Assert.False(Main.main.SaveData.UnlockedGame);
            Assert.Equal("English", Main.main.SaveData.GameLanguage);
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
        }

        [Fact]
        public void AnExternalTranslationFileSetsTheLanguageFromStreamingAssets()
        {
            // With an external translation file, the language and its terms come from streaming
            // assets.
            Game.Start(options: o => o.ExternalTranslation = true);
            Assert.Equal("Portuguese (Brazil)", LocalizationManager.CurrentLanguage);
            Assert.Equal("Welcome, {0}!", LocalizationManager.GetTermTranslation("welcome"));
        }

        [Fact]
        public void ADemoBuildStartsItsLevelsAtTheMapWhereTheLimitHolds()
        {
            // Starting the level scene at level 17 in demo mode ends at the map after 4 s, with
            // formDemoEnded on the modal stack.
            var g = Game.Start("level", o => { o.Demo = true; o.Player = "Ana"; o.Level = 17; });
            g.Seconds(4);
            Assert.Equal("map", Engine.ActiveScene);
            Assert.Contains(Dialogs.Modals, d => d.name == "formDemoEnded");
        }
    }
}
