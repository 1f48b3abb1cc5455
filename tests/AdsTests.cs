// Ads, the remove-ads purchase, the cross-promotion screen (download from the local server, the
// bundled fallback) and the small helpers (the mail link, the build label).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class AdsTests
    {
        /// <summary>
        /// Starts at the main menu with the player Menu sets and the given store, in a fresh folder
        /// of its own, so no purchase is on record and the remove-ads offer can appear.
        /// </summary>
        static Game Locked(Publisher p = Publisher.WindowsStore) => Menu(o => o.Publisher = p);

        /// <summary>
        /// True when a live modal's name begins with the given text; the `d &amp;&amp;` uses
        /// Unity's object truth test to pass over dialogs already destroyed, and the prefix match
        /// lets a name that goes on past the given text still count.
        /// </summary>
        static bool Open(string dialog) => Dialogs.Modals.Any(d => d && d.name.StartsWith(dialog));

        /// <summary>
        /// Returns the first line of the host's text dump of the screen that contains the text, or
        /// null when none does; the tests match lines of the form "labelPleaseWait: Please wait".
        /// </summary>
        static string Shown(string text) => Host.GameHost.Screen().Split('\n').FirstOrDefault(l => l.Contains(text));

        /// <summary>
        /// Binding to port 0 lets the system choose an unused loopback port, which is read back and
        /// released. Nothing holds it afterwards: one test starts the local server on it, and the
        /// others use it as a port where nothing listens, so the download fails.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static string Url(int port) => "http://127.0.0.1:" + port + "/crosspromotion/";

        /// <summary>
        /// Sorted by title so that the assertions do not depend on the order the screen lists its
        /// avatars in.
        /// </summary>
        static string[] Titles() => crosspromotion_games.instance.Avatars.Select(a => a.LabelTitle.text).OrderBy(t => t).ToArray();

        [Fact]
        public void AnAdPausesTheGameAndItsEndResumesIt()
        {
            // Opening the remove-ads offer also starts the ad library, which the assertion below
            // checks before any ad is asked for.
            var g = Locked().Run("click btRemoveAds", "wait 1");
            Assert.True(Heyzap.HeyzapAds.IsStarted);
            // Clears the log first so that Logged sees only this round's events. While an ad
            // shows, the time scale is 0 and MasterAudio is paused; the ad here ends within the
            // 1.1 s wait, and then both are restored.
            void MaybeLaterPausesUntilTheAdEnds(string show, string hide)
            {
                g.Log.Clear();
                g.Run("click btMaybeLater");
                Assert.False(Open("formRemoveAds"));
                Assert.True(g.Logged(show));
                Assert.Equal(0f, Time.timeScale);
                Assert.True(MasterAudio.IsPaused);
                g.Run("wait 1.1");
                Assert.True(g.Logged(hide));
                Assert.Equal(1f, Time.timeScale);
                Assert.False(MasterAudio.IsPaused);
            }
            // The first "Maybe later" reports its ad through the generic ad-event log lines.
            MaybeLaterPausesUntilTheAdEnds("Ad Event : show", "Ad Event : hide");
            // The second "Maybe later" shows a video ad, which pauses through the network callback.
            g.Run("click btRemoveAds", "wait 1");
            MaybeLaterPausesUntilTheAdEnds("The network: heyzap showed an ad", "The network: heyzap hided an ad");
        }

        [Fact]
        public void TheMapCountsVisitsDownToTheOfferAndItsFrameOpensIt()
        {
            // Starts from a player whose intro is already marked as seen, so Play goes to the map,
            // with the offer counter at 2.
            var g = Locked();
            Main.main.Player.SaveData.NeedShowIntro = false;
            Main.main.SaveData.ShowRemoveAdsCount = 2;
            g.Run("click btPlay", "wait 6");
            Assert.Equal("map", Engine.ActiveScene);
            // Each map visit lowers the counter by one: 2 becomes 1, which is not yet zero, so the
            // offer does not open, although the map's offer frame is visible.
            Assert.Equal(1, Main.main.SaveData.ShowRemoveAdsCount);
            Assert.False(Open("formRemoveAds"));
            Assert.True(UnityEngine.Object.FindObjectOfType<Map>().frameRemoveAds.gameObject.activeSelf);
            // The dialogs on the map are dismissed first, then the frame opens the offer by hand.
            g.Run("click formDialog", "wait 4", "click btClose", "wait 2", "click frameRemoveAds");
            Assert.True(Open("formRemoveAds"));
            g.Run("click btMaybeLater", "wait 1.1");
            // "Maybe later" sets the counter back to 5, so the offer waits another five visits.
            Assert.Equal(5, Main.main.SaveData.ShowRemoveAdsCount);

            Main.main.SaveData.ShowRemoveAdsCount = 1;
            // With the counter at 1, the round trip through the main menu brings it to 0 on the
            // next map visit, and at 0 the offer opens by itself.
            g.Run("click btMenu", "click btMainMenu", "wait 7", "click btPlay", "wait 6");
            Assert.Equal(0, Main.main.SaveData.ShowRemoveAdsCount);
            Assert.True(Open("formRemoveAds"));
        }

        [Fact]
        public void ARefusedPurchaseShowsTheFailureAndKeepsTheGameLocked()
        {
            var g = Locked().Run("click btRemoveAds", "wait 1");
            Assert.True(Open("formRemoveAds"));
            // On the Windows store the "Already bought" button stays hidden; the Apple-store test
            // below checks the opposite.
            Assert.False(Main.main.formRemoveAds.btAlreadyBought.gameObject.activeSelf);
            // Without AnswerPaidForTests the purchase is refused: after 0.3 s the label reads
            // "Please wait", and by 0.8 s it reads the failure. The offer stays open, and its buy
            // button is back after 5 s.
            g.Run("click btRemoveAds", "wait 0.3");
            Assert.NotNull(Shown("labelPleaseWait: Please wait"));
            g.Run("wait 0.5");
            Assert.NotNull(Shown("labelPleaseWait: Purchase failed."));
            Assert.False(Main.main.SaveData.UnlockedGame);
            Assert.True(Open("formRemoveAds"));
            g.Run("wait 5");
            Assert.True(Main.main.formRemoveAds.btRemoveAds.gameObject.activeInHierarchy);

            // Booting again on the same folders acts as a restart; the refused purchase left
            // nothing in the save, so the offer form is still created.
            g.Boot("mainmenu");
            Assert.False(Main.main.SaveData.UnlockedGame);
            Assert.NotNull(Main.main.formRemoveAds);
        }

        [Fact]
        public void APaidPurchaseUnlocksTheGameAndIsSaved()
        {
            var g = Locked();
            // A static switch on the purchasing module makes this purchase come back paid.
            StandardPurchasingModule.AnswerPaidForTests = true;
            g.Run("click btRemoveAds", "wait 1", "click btRemoveAds", "wait 1");
            Assert.True(g.Logged("Purchase Completed - Game Unlocked"));
            Assert.True(Main.main.SaveData.UnlockedGame);
            Assert.False(Open("formRemoveAds"));

            // After a restart the unlock is read back from the save. The purchase manager is never
            // created, the offer form is gone after a second, and the menu hides "Remove ads" and
            // shows "More games" instead.
            g.Boot("mainmenu");
            Assert.True(Main.main.SaveData.UnlockedGame);
            Assert.True(g.Logged("NO ADS - Game Already Unlocked"));
            Assert.Null(Main.main.MyIAPManager);
            g.Run("wait 1");
            Assert.Empty(Main.main.GetComponentsInChildren<formRemoveAds>(true));
            Assert.False(UnityEngine.Object.FindObjectOfType<MainMenu>().btRemoveAds.gameObject.activeSelf);
            Assert.True(g.Host.Find("btMoreGames").activeSelf);
        }

        [Fact]
        public void AlreadyBoughtShowsOnAppleStoresAndFindsNothingToRestore()
        {
            // On an Apple store "Already bought" is offered; the restore finds nothing within 3.7
            // s and the game stays locked.
            var g = Locked(Publisher.iOSFree).Run("click btRemoveAds", "wait 1", "click btAlreadyBought", "wait 3.7");
            Assert.NotNull(Shown("labelPleaseWait: No purchase found."));
            Assert.False(Main.main.SaveData.UnlockedGame);
        }

        [Fact]
        public void MoreGamesDownloadsTheListAndImagesFromTheServer()
        {
            int port = FreePort();
            // A copy of the server's folder, so that one image can go missing on the server.
            var source = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/crosspromotion-server"));
            // The copy goes in a unique temp folder, so moving a served file away later never
            // touches the originals.
            var copy = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            foreach (var f in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var to = Path.Combine(copy, Path.GetRelativePath(source, f));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // Runs the server's script with bash on the chosen port; its output is redirected so
            // that it does not mix with the test output.
            using var server = Process.Start(new ProcessStartInfo("bash", Path.Combine(copy, "serve.sh") + " " + port) { RedirectStandardError = true, RedirectStandardOutput = true });
            try
            {
                // Polls up to 50 times at 100 ms, about 5 s in all, until the server accepts a
                // connection. If it never does, the loop just ends and the assertions below fail.
                for (int i = 0; i < 50; i++)
                {
                    try { using var c = new TcpClient("127.0.0.1", port); break; }
                    catch (SocketException) { System.Threading.Thread.Sleep(100); }
                }
                // Points the game's update address at the local server and opens the
                // cross-promotion screen from Extras.
                var g = Menu(o => o.UpdateUrl = Url(port)).Run("click btExtras", "click btMoreGames", "wait 5");
                Assert.Equal("crosspromotion", Engine.ActiveScene);
                Assert.True(g.Logged("CrossPromotion - Update Completed"));
                var folder = Path.Combine(Application.persistentDataPath, "crosspromotion");
                Assert.Contains("Star Mine Express", File.ReadAllText(Path.Combine(folder, "games.txt")));
                Assert.Equal(8, Directory.GetFiles(Path.Combine(folder, "iconsbanners"), "*.png").Length);
                // A 1 in CrossUpdated marks a fully completed update.
                Assert.Equal(1, PlayerPrefs.GetInt("CrossUpdated"));

                // The second visit reads the list from the persistent folder that the first visit
                // filled.
                g.Run("click btClose", "wait 7");
                Assert.Equal("mainmenu", Engine.ActiveScene);
                g.Run("click btExtras", "click btMoreGames", "wait 5");
                Assert.Equal(folder, crosspromotion_games.instance.Folder);
                Assert.Equal(new[] { "Lantern Harbor", "Orchard Builders", "Pebble Quest", "Star Mine Express" }, Titles());
                Assert.NotNull(Shown("OffPorcentage: 50% OFF"));
                // The served icons are 2 px wide and the banners 4 px, so the widths show that
                // each avatar got the right file in each slot.
                Assert.All(crosspromotion_games.instance.Avatars, a => Assert.Equal((2, 4), (a.GameImage.sprite.texture.width, a.BannerSprite.texture.width)));
                // The large banner shows the sprite of the avatar currently selected.
                Assert.Same(crosspromotion_games.instance.CurrentAvatar.BannerSprite, crosspromotion_games.instance.Banner.sprite);

                // An image the server lacks is not saved, the update is not marked complete, and a later visit fetches it.
                var image = Path.Combine(folder, "iconsbanners", "pebblequest_banner.png");
                // This is the server's copy of the same banner, inside the temp folder.
                var served = Path.Combine(copy, "crosspromotion", "iconsbanners", "pebblequest_banner.png");
                File.Delete(image);
                // Renaming it rather than deleting it lets the test serve it again later.
                File.Move(served, served + ".away");
                g.Run("click btClose", "wait 7", "click btExtras", "click btMoreGames", "wait 5");
                // The missing image is not written, and CrossUpdated drops to 0, so the next visit
                // downloads again.
                Assert.False(File.Exists(image));
                Assert.Equal(0, PlayerPrefs.GetInt("CrossUpdated"));
                File.Move(served + ".away", served);
                g.Run("click btClose", "wait 7", "click btExtras", "click btMoreGames", "wait 5");
                // Once the file is served again, the next visit saves it byte for byte.
                Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(image));
                Assert.Equal(1, PlayerPrefs.GetInt("CrossUpdated"));
            }
            finally { server.Kill(); }
        }

        [Fact]
        public void WithTheServerOffTheBundledListIsShown()
        {
            var g = new Game();
            var folder = Path.Combine(g.Root, "persistent", "crosspromotion");
            Directory.CreateDirectory(folder);
            // A list written straight into the persistent folder, with no completed update behind
            // it.
            File.WriteAllText(Path.Combine(folder, "games.txt"), "{\"Games\":[{\"Name\":\"Half Download\",\"Platforms\":[{\"GamePlatform\":2}]}]}");
            // Nothing listens on a fresh free port, so the update fails; the Android store choice
            // filters which games are listed.
            g.Boot("crosspromotion", o => { o.UpdateUrl = Url(FreePort()); o.Player = "Ana"; o.Publisher = Publisher.GoogleAndroidFree; }).Run("wait 2");
            Assert.True(g.Logged("CrossPromotion - Update Failed"));
            Assert.Equal(0, PlayerPrefs.GetInt("CrossUpdated"));
            // Despite the games.txt in the persistent folder, the screen reads the bundled list
            // from streaming assets.
            Assert.Equal(Path.Combine(Application.streamingAssetsPath, "crosspromotion"), crosspromotion_games.instance.Folder);
            Assert.Equal(new[] { "Orchard Builders", "Pebble Quest" }, Titles());   // only this store's games
            Assert.Null(Shown("OffPorcentage"));   // neither has a discount
            Assert.Equal(2, crosspromotion_games.instance.Avatars[0].GameImage.sprite.texture.width);

            var games = crosspromotion_games.instance;
            // With two avatars, btRight wraps: two more presses return to the same avatar, and
            // btLeft from it moves to (index + 1) % 2, the other one.
            g.Run("click btRight");
            var first = games.CurrentAvatar;
            g.Run("click btRight", "click btRight");
            Assert.Same(first, games.CurrentAvatar);
            g.Run("click btLeft");
            Assert.Equal((games.Avatars.IndexOf(first) + 1) % 2, games.CurrentAvatarPos);
            Assert.Same(games.CurrentAvatar.BannerSprite, games.Banner.sprite);
            g.Run("click btPlayFree", "click btFacebook", "click btTwitter");
            // "Play free" opens the game's default link with this store's "/android" suffix,
            // followed by the studio's two social links, in click order.
            Assert.Equal(new[] { games.CurrentAvatar.Game.DefaultLink + "/android", "http://www.studio.example/facebook", "http://www.studio.example/twitter" }, Engine.OpenedUrls);
        }

        [Fact]
        public void TheMailLinkEscapesItsTextAndTheBuildLabelShowsTheBuildDate()
        {
            var g = Game.Start("crosspromotion", o => o.UpdateUrl = Url(FreePort())).Run("wait 1.5");
            var name = Application.productName;
            try
            {
                // A title with a space, "&", ":" and "+" tests the escaping. It is restored in
                // finally because Application state outlives this test.
                Application.productName = "Tiles & Heroes: 2+1";
                g.Run("click btEmail");
            }
            finally { Application.productName = name; }
            // Each character is escaped as percent plus hex: a space gives %20, "&" gives %26, ":"
            // gives %3a and "+" gives %2b, and the body is left empty.
            Assert.Equal("mailto:contact@studio.example?subject=Tiles%20%26%20Heroes%3a%202%2b1&body=", Engine.OpenedUrls.Single());

            // The build date must fall within an hour either way of the game assembly's last write
            // time.
            var built = File.GetLastWriteTime(typeof(Main).Assembly.Location);
            Assert.InRange((BuildDate.Date() - built).TotalMinutes, -60, 60);
            Assert.Contains("Build 1.0 " + new GameDate(BuildDate.Date()).AsText, Main.main.BuildVersion.text);
        }
    }
}
