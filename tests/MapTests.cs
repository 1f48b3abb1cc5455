// The world map (issue 7), through the map scene as the host builds it: level buttons, story dialogs
// and quests, quest items, new heroes, hero selection, the map's buttons, the ending and the demo limit.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Boots the map scene through Game and checks its flows: level buttons and selection, story
    /// dialogs that grant quests, quest items and their completion, hero unlock and selection, the
    /// menu buttons, the ending and the demo stop. Map builds the start state; with a setup action
    /// it first boots the credits scene, edits and saves the player, and then boots the map on that
    /// save. Modals lists the open dialogs by name and is what most tests compare; Get and Text
    /// look up scene objects by path through the host.
    /// </summary>
    public class MapTests
    {
        /// <summary>Starts at the map with a new player at that level; setup first changes the saved player (a restart on it).</summary>
        static Game Map(int level, Action<PlayerSaveData> setup = null, bool demo = false)
        {
            var g = new Game();
            if (setup != null)
            {
                // The credits scene gives a player to edit before the map is built.
                g.Boot("credits", o => { o.Player = "Ana"; o.Level = level; });
                setup(Save);
                Main.main.Save();
                // The second boot gets level 0 instead, after the save already holds the edited
                // player.
                level = 0;
            }
            return g.Boot("map", o => { o.Player = "Ana"; o.Level = level; o.Demo = demo; });
        }

        static PlayerSaveData Save => Main.main.Player.SaveData;
        /// <summary>
        /// Comma-joined names of the open dialogs; empty when none is open.
        /// </summary>
        static string Modals => string.Join(",", Dialogs.Modals.Select(d => d.name));
        static T Get<T>(string name) => Host.GameHost.Current.Find(name).GetComponent<T>();
        static string Text(string name) => Get<TextMeshProUGUI>(name).text;
        /// <summary>
        /// New is cleared so a seeded quest starts as already seen.
        /// </summary>
        static Quest Quest(string name, int qtde) => new Quest(name, qtde) { New = false };

        [Fact]
        public void LevelButtonsShowProgressSelectAndPlay()
        {
            var g = Map(4, d =>
            {
                d.LevelInfo(1).Completed = true;
                d.LevelInfo(1).Stars = 3;
                d.LevelInfo(4).Completed = true;
                d.LevelInfo(4).Stars = 2;
            });
            // "levels" logs each button as number:state with one asterisk per star: 1 completed
            // with three, 4 selected with two, 6 and 7 locked.
            g.Run("wait 1.2", "levels");
            Assert.True(g.Logged("levels: 1:open*** 2:open 3:open 4:selected** 5:open 6:locked 7:locked"));
            // A click on a locked level leaves the selection at 4.
            g.Run("click MapLevel6");
            Assert.Equal(4, Save.Level);
            g.Run("click MapLevel5", "levels");
            Assert.Equal(5, Save.Level);
            Assert.True(g.Logged("4:open** 5:selected 6:locked"));
            Assert.Equal("", Modals);
            // A second click on the selected level opens the hero form.
            g.Run("click MapLevel5");
            Assert.Equal("formHero", Modals);
        }

        [Fact]
        public void StoryDialogGrantsQuestsAndTheQuestFormRevealsThem()
        {
            var g = Map(6);
            g.Run("wait 1.2");
            // A new player at level 6 is first shown dialog3.
            Assert.Equal("formDialog", Modals);
            Assert.Equal("dialog3", Text("labeltextDialog"));
            Assert.NotNull(GameObject.Find("Peasant_01"));
            // Clicking through records dialog6, grants quest3 and quest4 and opens the quest form
            // for chapter 1.
            g.Run("click formDialog", "wait 4");
            Assert.Contains("dialog6", Save.PlayerDialog.Dialogs);
            Assert.Equal(new[] { "quest3", "quest4" }, Save.PlayerQuests.Quests.Select(q => q.Name));
            Assert.Equal("formQuests", Modals);
            Assert.Equal("chapter_1", Text("labelChapter"));
            Assert.Null(GameObject.Find("Quest1"));
            var row = Get<MapQuest>("Quest4");
            Assert.Equal("quest4", row.labelQuest.text);
            Assert.Equal("0%", row.labelCompleted.text);
            // The whole quest text is visible, at 0% done.
            Assert.Equal(row.labelQuest.text.Length, row.labelQuest.maxVisibleCharacters);
            // Opening the form clears New on every quest.
            Assert.DoesNotContain(Save.PlayerQuests.Quests, q => q.New);
            // Escape closes it.
            g.Run("key Escape", "wait 2");
            Assert.Equal("", Modals);
        }

        [Fact]
        public void QuestItemsGoToTheChapterChestLevelsAndFoundOnesCount()
        {
            var g = Map(7, d => d.PlayerQuests.Quests.Add(Quest("quest4", 6)));
            // Seeding quest4 with count 6 places its items on levels 7, 8, 9 and 11: 2 + 2 + 1 + 1
            // = 6.
            Assert.Equal("7:2 8:2 9:1 11:1", string.Join(" ", Save.LevelItems.Select(i => i.Level + ":" + i.Qtde)));
            // Chests opened in the levels find the items, as ChestCompleted does; the quest stops at its count.
            foreach (var item in Save.LevelItems)
                for (int n = 0; n < item.Qtde; n++) { item.QtdeFound++; Main.main.Player.LevelItemFound(item.ItemName); }
            // A find past the count leaves the quest at 6.
            Main.main.Player.LevelItemFound("quest4");
            Assert.Equal(6, Main.main.Player.getQuest("quest4").QtdeFound);
            // Saved so the next boot reads the finds.
            Main.main.Save();

            // On the reloaded map the quest form opens with quest4 completed, at 100% and struck
            // through.
            g.Boot("map").Run("wait 4.5");
            var quest = Main.main.Player.getQuest("quest4");
            Assert.Equal("formQuests", Modals);
            Assert.True(quest.Completed);
            Assert.Equal("100%", Get<MapQuest>("Quest4").labelCompleted.text);
            Assert.Equal(FontStyles.Strikethrough, Get<MapQuest>("Quest4").labelQuest.fontStyle);
            g.Run("click btClose", "wait 2");
            Assert.Equal("", Modals);
        }

        [Fact]
        public void AQuestFinishedAfterItsChapterIsDoneWithoutTheFormReopening()
        {
            var g = Map(12, d =>
            {
                d.PlayerDialog.Dialogs.Add("dialog12");
                d.PlayerQuests.Quests.Add(Quest("quest4", 6));
                // All six quest4 items were found on level 11 before this chapter.
                d.LevelItems.Add(new LevelItem(11, "quest4", 6) { QtdeFound = 6 });
                d.PlayerQuests.Quests.Add(Quest("quest5", 4));
            });
            // quest5's four items go to levels 12, 13, 15 and 16.
            Assert.Equal(new[] { 12, 13, 15, 16 }, Save.LevelItems.Where(i => i.ItemName == "quest5").Select(i => i.Level));
            // quest4 completes without the quest form opening.
            g.Run("wait 3");
            Assert.Equal("", Modals);
            Assert.True(Main.main.Player.getQuest("quest4").Completed);
            // The quests button shows chapter 2, with quest5 in the first row.
            g.Run("click btQuests", "wait 0.5");
            Assert.Equal("chapter_2", Text("labelChapter"));
            Assert.Equal("quest5", Get<MapQuest>("Quest1").labelQuest.text);
        }

        [Fact]
        public void ReachingAHeroLevelUnlocksAndGreetsTheHero()
        {
            // Reaching level 2 unlocks hero 1, makes it the active hero and opens its welcome
            // form.
            var g = Map(2);
            g.Run("wait 1.2");
            Assert.Equal("formNewHero", Modals);
            Assert.Equal("hero_01_welcome", Text("label"));
            Assert.NotNull(GameObject.Find("formNewHero").transform.Find("Knight(Clone)"));
            Assert.True(Save.getHero(1).Unlocked);
            Assert.Equal(1, Save.ActiveHero);
            g.Run("click btOk", "wait 2");
            Assert.Equal("", Modals);
        }

        [Fact]
        public void HeroSelectionTurnsShowsTheLevelAndPlaysWithTheCentredHero()
        {
            var g = Map(8, d =>
            {
                // Heroes 1 and 3 unlocked; level 8 completed with two stars.
                d.getHero(1).Unlocked = d.getHero(3).Unlocked = true;
                d.LevelInfo(8).Completed = true;
                d.LevelInfo(8).Stars = 2;
            });
            // The play button opens the hero form for level 8, listing each goal's sprite and
            // count.
            g.Run("wait 1.2", "click btPlay");
            Assert.Equal("formHero", Modals);
            Assert.Equal("Level 8", Text("labelTitle"));
            var goals = GameObject.Find("ObjectiveBar").transform.Cast<Transform>();
            Assert.Equal("token01 14, chest_closed 01, chain 04", string.Join(", ", goals.Select(o =>
                o.Find("Goal").GetComponent<UnityEngine.UI.Image>().sprite.name + " " + o.GetChild(2).GetComponent<TextMeshProUGUI>().text)));
            // Two stars are shown, matching the saved count.
            Assert.NotNull(GameObject.Find("Canvas/formHero/Star2"));
            Assert.Null(GameObject.Find("Canvas/formHero/Star3"));
            // The opening tween keeps OnEnable's sides: the previous hero left, the next right.
            g.Run("wait 0.6");   // the opening tween keeps OnEnable's sides: the previous hero left, the next right
            Assert.Equal(new Vector2(-140, 335), Get<RectTransform>("Hero05").anchoredPosition);
            Assert.Equal(new Vector2(140, 335), Get<RectTransform>("Hero02").anchoredPosition);
            g.Run("click btNext");
            // Hero 2 is still locked, so play is disabled.
            Assert.Equal("hero_02_name", Text("labelHeroName"));
            Assert.False(Get<UnityEngine.UI.Button>("formHero/btPlay").interactable);
            // One more step reaches hero 3, which plays: it becomes active and the level loads
            // through the loading scene.
            g.Run("click btNext", "click formHero/btPlay");
            Assert.Equal(3, Save.ActiveHero);
            Assert.Equal("level", LoadingScreen.LevelToLoad);
            g.Run("wait 1.5");
            Assert.Equal("loading", Engine.ActiveScene);
        }

        [Fact]
        public void MapButtonsOpenMenuOptionsQuestsAndMainMenu()
        {
            var g = Map(4);
            g.Run("wait 1.2", "click btMenu", "click btOptions");
            // Options opens over the menu.
            Assert.Equal("formMenu,formOptions(Clone)", Modals);
            // Escape closes options; quit opens its confirmation over the menu.
            g.Run("key Escape", "click btQuitGame");
            Assert.Equal("formMenu,formQuitGame(Clone)", Modals);
            // Cancel closes the confirmation, resume closes the menu, then the quest form opens.
            g.Run("click btCancel", "click btResume", "click btQuests");
            Assert.Equal("formQuests", Modals);
            // Going to the main menu writes save.sav in the save folder.
            g.Run("click btClose", "click btMenu", "click btMainMenu", "wait 4");
            Assert.True(File.Exists(Path.Combine(g.SaveFolder, "save.sav")));
            Assert.Equal("mainmenu", Engine.ActiveScene);
        }

        [Fact]
        public void AfterLevel100TheVillainSpeaksThenTheHeroesEndTheGame()
        {
            // Level 101, after the last level: the story dialog leads to the villain's words.
            var g = Map(101);
            g.Run("wait 1.2", "click formDialog", "wait 5.5");
            Assert.Equal("YsellianDialog", Modals);
            Assert.Equal("game_end_1", Text("Ysellian/YsellianDialog/label"));
            // Continue opens the heroes' ending, starting at game_end_2.
            g.Run("click btContinue", "wait 6");
            Assert.Equal("formHeroEnding", Modals);
            Assert.Equal("game_end_2", Text("Frame/label"));
            // Each click moves on one text: four clicks go from game_end_2 to game_end_6.
            g.Run("click formHeroEnding", "click formHeroEnding", "click formHeroEnding", "click formHeroEnding");
            Assert.Equal("game_end_6", Text("Frame/label"));
            Assert.NotNull(GameObject.Find("Hero5"));
            // The last click ends in the credits scene after the wait.
            g.Run("click formHeroEnding", "wait 22");
            Assert.Equal("credits", Engine.ActiveScene);
        }

        [Fact]
        public void TheDemoStopsPastLevel15AndOpensTheFullGameLink()
        {
            var g = Map(15, d =>
            {
                // Level 15 completed and dialog16 seen, so the next step is level 16.
                d.LevelInfo(15).Completed = true;
                d.PlayerDialog.Dialogs.Add("dialog16");
            }, demo: true);
            // Play still opens the hero form for level 15.
            g.Run("wait 3", "click btPlay");
            Assert.Equal("formHero", Modals);
            // In the demo, level 16 opens the demo-ended form and disables the play button.
            g.Run("click formHero/btClose", "click MapLevel16", "wait 2");
            Assert.Equal("formDemoEnded", Modals);
            Assert.False(Get<UnityEngine.UI.Button>("btPlay").interactable);
            // Closing it opens the full-game page once.
            g.Run("click btClose");
            Assert.Equal(new[] { "http://store.example/full-game" }, Engine.OpenedUrls);
            // Level 16 opens the demo-ended form again.
            g.Run("click MapLevel16");
            Assert.Equal("formDemoEnded", Modals);
        }
    }
}
