// Splash, loading screen, main menu, player profiles, options and language, quit, play, intro, debug
// keys and rate (issue 6), played through the host's scenes; then the rules they rest on.
using System.Diagnostics;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Modals lists the open dialogs' names bottom first, with the top dialog last
        /// (Dialogs.Modals.Last() is the top one below), so Assert.Equal on the array checks the
        /// whole stack in order.
        /// </summary>
        static string[] Modals() => Dialogs.Modals.Select(d => d.name).ToArray();

        [Fact]
        public void SplashFadesTheLogoThenLoadsTheMenuAndAClickSkipsAhead()
        {
            // Two seconds in, the logo's alpha is already 1 to three decimals. The menu is still
            // not loaded at 7 seconds but is at 9.5 seconds, so the menu loads in that window.
            var g = Game.Start().Seconds(2);
            Assert.Equal(1f, Object.FindObjectOfType<Splash>().Logo.color.a, 3);
            g.Seconds(5);
            Assert.NotEqual("mainmenu", Engine.ActiveScene);
            g.Seconds(2.5f);
            Assert.Equal("mainmenu", Engine.ActiveScene);

            // A tap at 1 second plus 6 more seconds reaches the menu by 7 seconds, which the
            // untouched run above did not do, so the tap skips ahead.
            Game.Start().Run("wait 1", "tap", "wait 6");
            Assert.Equal("mainmenu", Engine.ActiveScene);
        }

        [Fact]
        public void LoadLevelGoesThroughTheLoadingSceneAndReleasesTheUi()
        {
            // The options dialog is open when LoadLevel is called. The very next lines show that
            // the modal stack is emptied and the form is hidden at once, so no dialog is carried
            // into the loading scene.
            var g = Menu().Run("click btOptions");
            LoadingScreen.LoadLevel("intro");
            Assert.Empty(Dialogs.Modals);
            Assert.False(Main.main.formOptions.gameObject.activeSelf);
            // After 1.5 seconds the loading scene is up with input blocked. By 4 seconds the
            // target scene is active and LoadingNow is false, but the UI stays blocked until about
            // 1.1 seconds later.
            g.Seconds(1.5f);
            Assert.Equal("loading", Engine.ActiveScene);
            Assert.True(g.Host.UiBlocked);
            g.Run("print");
            Assert.True(g.Logged("label: Loading..."));
            g.Seconds(2.5f);
            Assert.Equal("intro", Engine.ActiveScene);
            Assert.False(LoadingScreen.LoadingNow);
            g.Seconds(1.1f);
            Assert.False(g.Host.UiBlocked);
        }

        [Fact]
        public void MenuAsksForTheFirstPlayerElseMakesTheFirstOneActiveAndWelcomesIt()
        {
            // This starts with no saved players: the create-player form is still hidden at 1
            // second, is shown by 2.1 seconds, and blocks the UI.
            var g = Game.Start("mainmenu").Seconds(1);
            var create = MainMenu.instance.formCreatePlayer;
            Assert.False(create.gameObject.activeSelf);
            g.Seconds(1.1f);
            Assert.True(create.gameObject.activeSelf);
            Assert.True(g.Host.UiBlocked);
            g.Run("key Escape");   // the first profile cannot be skipped: Cancel is off
            Assert.Equal(new[] { "formCreatePlayer" }, Modals());

            // With two saved players and a reboot, the first one in the list (index 0) becomes
            // active and is welcomed by name, and no dialog is opened.
            Main.main.SaveData.playerList.Add(new Player("Ana"));
            Main.main.SaveData.playerList.Add(new Player("Bo"));
            Main.main.Save();
            g.Boot("mainmenu").Seconds(0.1f);
            Assert.Equal(0, Main.main.SaveData.ActivePlayerIndex);
            Assert.Equal("Welcome, Ana!", MainMenu.instance.edWelcome.text);
            Assert.Empty(Dialogs.Modals);
        }

        [Fact]
        public void CreatingAPlayerSavesItAndShowsTheGameModeDialog()
        {
            // 5.1 seconds is past the point where the create-player form appears. Clicking cbSir
            // makes the player male; a new profile starts in challenge mode and still has to see
            // the intro.
            var g = Game.Start("mainmenu").Run("wait 5.1", "type edName Ana", "click cbSir", "click btOk");
            var p = Main.main.Player.SaveData;
            Assert.Equal("Ana", p.Name);
            Assert.False(p.IsFemale);
            Assert.Equal(GameMode.gmChallenge, p.GameMode);
            Assert.True(p.NeedShowIntro);
            Assert.Equal(new[] { "formGameMode" }, Modals());
            // The save file on disk holds the name as a JSON-style "Name":"Ana" pair.
            Assert.Contains("\"Name\":\"Ana\"", File.ReadAllText(Path.Combine(g.SaveFolder, "save.sav")));
            // Return presses the game-mode dialog's default button, which closes it and leaves the
            // welcome label showing the new name.
            g.Run("key Return");
            Assert.Empty(Dialogs.Modals);
            Assert.Equal("Welcome, Ana!", MainMenu.instance.edWelcome.text);
        }

        [Fact]
        public void ABlankOrTakenNameShowsTheErrorAndCreatesNothing()
        {
            // Menu() starts with a single profile named Ana. Pressing OK with the name box left
            // empty gives the blank-name error.
            var g = Menu().Run("click btChangePlayer", "click btNewPlayer", "click btOk");
            var error = MainMenu.instance.formError;
            Assert.Equal("Please enter a name.", error.labelMessage.text);
            // Return closes the first error. Retyping the existing name gives the duplicate error,
            // and the player list still holds one entry with the error stacked on top of both
            // forms.
            g.Run("key Return", "type edName Ana", "click btOk");
            Assert.Equal("A player named Ana already exists.", error.labelMessage.text);
            Assert.Single(Main.main.SaveData.playerList);
            Assert.Equal(new[] { "formPlayers", "formCreatePlayer", "formError" }, Modals());
        }

        [Fact]
        public void EscapeAndReturnPressOnlyTheTopDialogsButtons()
        {
            var g = Menu().Run("click btChangePlayer", "click btNewPlayer", "click btOk");
            g.Run("key Return");   // closes the error, not the form under it
            Assert.Equal(new[] { "formPlayers", "formCreatePlayer" }, Modals());
            // Escape cancels the create-player form and leaves the players list open under it.
            g.Run("key Escape");
            Assert.Equal(new[] { "formPlayers" }, Modals());
            // Return on the create form with a new name creates the player and closes both the
            // create form and the players list, leaving only the game-mode dialog.
            g.Run("click btNewPlayer", "type edName Bo", "key Return");
            Assert.Equal(new[] { "formGameMode" }, Modals());
            Assert.False(MainMenu.instance.formPlayers.gameObject.activeSelf);
            Assert.Equal("Bo", Main.main.Player.SaveData.Name);
        }

        [Fact]
        public void OptionsOkKeepsTheSettingsAndSavesThem()
        {
            // Music, sound and cursor are stored in the global save data, while help and relaxed
            // mode are stored on the active player. Unticking the custom cursor hides the game
            // cursor once two frames have run.
            var g = Menu().Run("click btOptions", "slider MusicVolume 0.2", "slider SFXVolume 0.4",
                "click cbCustomCursor", "click cbShowHelp", "click CbRelaxed", "click btOk", "frames 2");
            Assert.Equal(0.2f, MasterAudio.PlaylistMasterVolume);
            Assert.Equal(0.4f, MasterAudio.MasterVolumeLevel);
            Assert.False(Main.main.GameCursor.gameObject.activeSelf);
            Assert.Empty(Dialogs.Modals);
            // Rebooting checks that OK wrote every setting to the save, not just to the live
            // objects.
            g.Boot("mainmenu");
            var s = Main.main.SaveData;
            Assert.Equal((0.2f, 0.4f, false), (s.MusicVolume, s.SfxVolume, s.CustomCursor));
            Assert.False(Main.main.Player.SaveData.ShowHelp);
            Assert.Equal(GameMode.gmRelaxed, Main.main.Player.SaveData.GameMode);
        }

        [Fact]
        public void OptionsCancelRestoresTheValuesTheDialogOpenedWith()
        {
            // The dialog opens with both volumes at 0.7 and both boxes ticked. The full-screen box
            // takes effect on the screen right away, which is why Cancel has to put the screen,
            // the cursor and all the values back.
            var g = Menu().Run("click btOptions", "slider MusicVolume 0.1", "slider SFXVolume 0.2", "click cbCustomCursor", "click cbFullScreen");
            Assert.False(Screen.fullScreen);
            g.Run("click btCancel");
            var s = Main.main.SaveData;
            Assert.Equal((0.7f, 0.7f, true, true), (s.MusicVolume, s.SfxVolume, s.CustomCursor, s.FullScreen));
            Assert.True(Screen.fullScreen);
            Assert.True(Main.main.GameCursor.gameObject.activeSelf);
            Assert.Empty(Dialogs.Modals);
        }

        [Fact]
        public void APickedLanguageIsRecordedAndSettledOnTheNextStart()
        {
            // btFlag opens the language panel after a 0.6-second transition, with the first toggle
            // on.
            var g = Menu().Run("click btOptions", "click btFlag", "wait 0.6");
            var o = Main.main.formOptions.GetComponent<interfaceOptions>();
            Assert.True(o.LanguageGameObject.gameObject.activeSelf);
            Assert.True(o.LanguageToggles[0].isOn);
            // Picking French and closing the panel switches the language and the flag sprite
            // immediately. OK followed by a reboot shows the choice is saved and applied at start.
            g.Run("click French", "click btLanguageClose", "wait 0.6");
            Assert.False(o.LanguageGameObject.gameObject.activeSelf);
            Assert.Equal("French", LocalizationManager.CurrentLanguage);
            Assert.Equal("France", o.btFlag.sprite.name);
            g.Run("click btOk");
            g.Boot("mainmenu");
            Assert.Equal("French", LocalizationManager.CurrentLanguage);
            Assert.Equal("French", Main.main.SaveData.GameLanguage);
        }

        /// <summary>Quitting kills the process, so the built host plays this one in a child process.</summary>
        [Fact]
        public void QuitEndsTheProgramWhileCancelAndEscapeCloseTheDialog()
        {
            // Each run gets its own fresh temporary save folder, so leftover saves from other runs
            // cannot affect this one.
            var save = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            // The child host starts in the menu with player Ana and the publisher that, as the
            // button test below shows, is the only one whose menu shows btQuit.
            foreach (var a in new[] { Path.Combine(System.AppContext.BaseDirectory, "Host.dll"), "--save", save, "--scene", "mainmenu", "--player", "Ana", "--publisher", "BigFish" })
                psi.ArgumentList.Add(a);
            using var p = Process.Start(psi);
            // The script opens quit three times: once cancelled, once closed with Escape, once
            // confirmed with Return. Only the first two prints run before the program ends, which
            // is why exactly two scene lines are expected.
            p.StandardInput.Write("wait 3.1\nclick btQuit\nclick btCancel\nprint\nclick btQuit\nkey Escape\nprint\nclick btQuit\nkey Return\nprint\n");
            // Closing standard input ends the script, so the child reads no further commands.
            p.StandardInput.Close();
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(2, output.Split('\n').Count(l => l == "== scene mainmenu"));
            Assert.Contains("Application ending after", output);
            Assert.NotEqual(0, p.ExitCode);
        }

        [Fact]
        public void PlayShowsTheIntroTheFirstTimeAndTheMapAfter()
        {
            // Menu()'s player still needs the intro, so Play goes to the intro, clears the flag
            // and writes the save. Playing again after reloading the menu goes to the map.
            var g = Menu().Run("click btPlay", "wait 4");
            Assert.Equal("intro", Engine.ActiveScene);
            Assert.False(Main.main.Player.SaveData.NeedShowIntro);
            Assert.True(File.Exists(Path.Combine(g.SaveFolder, "save.sav")));
            Engine.LoadScene("mainmenu");
            // After loading mainmenu directly, the tests wait 3.1 seconds before clicking, as the
            // quit script does too.
            g.Run("wait 3.1", "click btPlay", "wait 4");
            Assert.Equal("map", Engine.ActiveScene);
        }

        [Fact]
        public void TheLevelEditorButtonOpensTheEditorWhenTheConfigHasIt()
        {
            Menu(o => o.LevelEditor = true).Run("click btLevelEditor", "wait 4");
            Assert.Equal("editor", Engine.ActiveScene);
        }

        [Fact]
        public void MenuButtonsFollowThePublisherAndTheUnlockState()
        {
            // Shown returns, in a fixed order, the names of whichever of the four buttons are
            // active in the hierarchy. Comparing it to one name therefore also checks that the
            // other three are hidden.
            string Shown() => string.Join(" ", new[] { "btQuit", "btRemoveAds", "btMoreGames", "btLevelEditor" }
                .Where(n => Engine.LiveObjects().Any(x => x.name == n && x.activeInHierarchy)));
            // Each publisher shows a different single button. Clicking remove-ads puts
            // formRemoveAds on top of the modal stack.
            Menu(o => o.Publisher = Publisher.BigFish);
            Assert.Equal("btQuit", Shown());
            var g = Menu(o => o.Publisher = Publisher.GoogleAndroidFree);
            Assert.Equal("btRemoveAds", Shown());
            g.Run("click btRemoveAds");
            Assert.Same(Main.main.formRemoveAds.gameObject, Dialogs.Modals.Last().gameObject);
        }

        [Fact]
        public void IntroPlaysItsTimelineIntoTheMapAndSkipGoesThereAtOnce()
        {
            // At 10 seconds the first line is partly typed: more than zero characters but fewer
            // than its full text are visible.
            var g = Game.Start("intro", o => o.Player = "Ana").Seconds(10);
            var intro = Object.FindObjectOfType<Intro>();
            Assert.True(intro.intro1_1.gameObject.activeSelf);
            Assert.InRange(intro.intro1_1.maxVisibleCharacters, 1, intro.intro1_1.text.Length - 1);
            // At 76 seconds the first part is hidden, the second part's third line is showing, and
            // all five heroes are visible at full skeleton alpha. The map loads by 88 seconds.
            g.Seconds(66);
            Assert.False(intro.Intro1.activeSelf);
            Assert.True(intro.intro2_3.gameObject.activeSelf);
            Assert.True(new[] { intro.Knight, intro.Hero2, intro.Hero3, intro.Hero4, intro.Hero5 }.All(h => h.gameObject.activeSelf && h.Skeleton.A == 1f));
            g.Seconds(12);
            Assert.Equal("map", Engine.ActiveScene);

            // Skip at 5 seconds reaches the map 4 seconds later instead of after the whole
            // timeline.
            g.Boot("intro").Run("wait 5", "click btSkip", "wait 4");
            Assert.Equal("map", Engine.ActiveScene);
        }

        [Fact]
        public void CheatKeysSwitchTheTimeScaleAndCtrlAltVOrBTheBuildLabel()
        {
            // With cheats on, F3 sets 5x speed and each F2 steps down, from 5 to 1 and then from 1
            // to 0.1.
            var g = Menu(o => o.Cheats = true).Run("key F3");
            Assert.Equal(5f, Time.timeScale);
            g.Run("key F2");
            Assert.Equal(1f, Time.timeScale);
            g.Run("key F2");
            Assert.Equal(0.1f, Time.timeScale);
            var panel = Main.main.BuildVersion.transform.parent.gameObject;
            Assert.False(panel.activeSelf);
            // keydown holds Ctrl and Alt so that V arrives as the chord. B then hides the panel
            // again.
            g.Run("keydown LeftControl", "keydown LeftAlt", "key V");
            Assert.True(panel.activeSelf);
            g.Run("frames 120");
            Assert.Equal(" 1.7 ms (600 fps)", Main.main.BuildFPS.text);   // the game's frame time at 0.1x
            g.Run("key B");
            Assert.False(panel.activeSelf);

            // After a reboot, F3 leaves the time scale at 1.
            g.Boot("mainmenu").Run("key F3");
            Assert.Equal(1f, Time.timeScale);
        }

        /// <summary>Each level start (Level.Start) counts one towards the rate prompt.</summary>
        [Fact]
        public void RateAsksEveryTenLevelStartsUntilRatedOrDeclined()
        {
            var g = Menu();
            // The true argument also finds the rate form while it is inactive, which it is
            // whenever the prompt is hidden.
            formRate Rate() => Main.main.Canvas.GetComponentInChildren<formRate>(true);
            // Each start loads the level scene and runs two frames, so that Level.Start gets to
            // run and add its count.
            void Starts(int n) { for (int i = 0; i < n; i++) { Engine.LoadScene("level"); g.Run("frames 2"); } }
            // Nine starts do not prompt and the tenth does. After "remind later" it takes another
            // ten starts to prompt again.
            Starts(9);
            Assert.False(Rate().gameObject.activeSelf);
            Starts(1);
            Assert.True(Rate().gameObject.activeSelf);
            g.Run("click btRemindLater");
            Assert.False(Rate().gameObject.activeSelf);
            Starts(10);
            g.Run("click btRateNow");
            Assert.Contains("http://store.example/rate", Engine.OpenedUrls);
            // Rate-now sets DontAsk and records the rated version in data that survives a reboot,
            // and ten further starts bring no prompt.
            g.Boot("mainmenu");
            Assert.Equal((true, "1.0"), (RateControl.instance.DontAsk, RateControl.instance.LastVersionRated));
            Starts(10);
            Assert.False(Rate().gameObject.activeSelf);

            // On a fresh menu, "no thanks" also sets DontAsk but records no rated version, and it
            // stops the prompt just the same.
            g = Menu();
            Starts(10);
            g.Run("click btNoThanks");
            Assert.Equal((true, ""), (RateControl.instance.DontAsk, RateControl.instance.LastVersionRated));
            Starts(10);
            Assert.False(Rate().gameObject.activeSelf);
        }
    }
}
