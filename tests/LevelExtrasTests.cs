// In the level: out of moves, power-ups and their upgrades, hero skills, tutorial help, the pause
// menu, the board camera and the cheat keys; and the rules these rest on (upgrade price by level,
// targets by power-up level, the coin check). Level 2 is columns and rows 1..5 with crystals at 2,4 4,4
// 2,5 4,5; painted with Base it has no line and no move.
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>
    /// Drives level scenes through the Game script runner and checks the systems added on top of
    /// matching: buying moves when out of moves, unlocking, charging, aiming and upgrading
    /// power-ups, each hero's skill, one-shot help forms, the pause menu, camera gestures and cheat
    /// keys. Most tests start from Play, which edits the shared player save and then reloads the
    /// level scene so the scene is built from those settings, with a fixed random seed so the board
    /// repeats. Charge and Targets write a power-up's save directly. Paint sets a known board
    /// before each move under test, and results are read back through Board.board, LevelInterface
    /// and the bars' singletons.
    /// </summary>
    public class LevelExtrasTests
    {
        /// <summary>
        /// Evaluated on each access, so it follows whatever player Main.main holds after a scene
        /// reload or a new Play.
        /// </summary>
        static PlayerSaveData Data => Main.main.Player.SaveData;

        /// <summary>
        /// A level from the host start with the hero and help given, its villain message already
        /// seen, loaded again with a fixed seed (the hero bar reads the hero when the scene is built)
        /// and played until the intro is over.
        /// </summary>
        static Game Play(int level, int hero = 1, bool help = false, bool cheats = false, bool heroSeen = true, params string[] seen)
        {
            // Level, cheats and player name go in through the start options; help, hero and
            // dialogs are written on the save after the game has started.
            var g = Game.Start("level", o => { o.Player = "P"; o.Level = level; o.Cheats = cheats; });
            Data.ShowHelp = help;
            Data.Help.AddRange(seen);
            Data.ActiveHero = hero;
            // The key is built from the hero number, so hero 5 gives "help_hero_05", the text the
            // unlock form shows; leaving it out makes the level treat the hero as new.
            if (heroSeen) Data.Help.Add("help_hero_0" + hero);
            // The two-digit format gives the ten keys ysellian_message_01 to ysellian_message_10.
            Data.PlayerDialog.Dialogs.AddRange(Enumerable.Range(1, 10).Select(i => $"ysellian_message_{i:00}"));
            // Seeding right before the reload makes the board build draw the same random sequence
            // on every run.
            Random.InitState(1);
            Engine.LoadScene("level");
            // Callers chain more Run steps on the returned game.
            return g.Run("wait 4");
        }

        /// <summary>
        /// Finds the bar entry for one power-up kind, which holds the upgrade price, level label
        /// and upgrade button.
        /// </summary>
        static LevelPowerUp Slot(LevelPowerUps kind) => LevelPowerUpBar.instance.GetPowerUp(kind);
        /// <summary>
        /// activeSelf reads the dialog's own active flag, not whether its parents are active too.
        /// </summary>
        static bool Open(Component dialog) => dialog.gameObject.activeSelf;

        /// <summary>
        /// 1000 tokens acts as a full charge in these tests: a drop after Charge leaves Tokens at
        /// 0. Returns the save so a test can read how much was spent.
        /// </summary>
        static PowerUpSave Charge(LevelPowerUps kind, int level = 1)
        {
            var p = Main.main.Player.GetPowerUpSave(kind);
            p.Unlocked = true;
            p.Level = level;
            p.Tokens = 1000;
            return p;
        }

        [Fact]
        public void OutOfMovesBuysTenMoreForFiveHundredCoins()
        {
            var g = Play(1);
            // With Movements at the limit the level has zero moves left without any being played;
            // the wait lets the out-of-moves form open.
            Board.board.Statistics.Movements = Board.board.Info.MovementsLimit;   // every move played
            g.Run("wait 2");
            var form = LevelInterface.instance.formNoMovesLeft;
            Assert.True(Open(form));
            var buy = form.GetComponent<formOutOfMoves>();

            // One coin short of the 500 price: the buy is refused, the notice shows, and both
            // coins and the 35-move limit stay as they were.
            Data.Coin = 499;
            g.Run("click btBuy", "wait 0.5");
            Assert.True(buy.NeedMoreCoins.activeSelf);
            Assert.Equal(499, Data.Coin);
            Assert.Equal(35, Board.board.Info.MovementsLimit);
            // The notice hides by itself; two seconds after the click it is gone.
            g.Run("wait 1.5");
            Assert.False(buy.NeedMoreCoins.activeSelf);

            // At exactly 500 the purchase goes through: 500 - 500 leaves 0 coins, the limit goes
            // 35 to 45, the label shows +10 and play resumes.
            Data.Coin = 500;
            g.Run("click btBuy", "wait 2");
            Assert.False(Open(form));
            Assert.Equal(0, Data.Coin);
            Assert.Equal(45, Board.board.Info.MovementsLimit);
            Assert.Equal("+10", LevelInterface.instance.MovementsLeftLabelExtraMoves.text);
            Assert.True(LevelInterface.instance.Playing);

            // Out of moves again with no coins: the player closes the dialog and leaves through the pause menu.
            Board.board.Statistics.Movements = Board.board.Info.MovementsLimit;
            // With no coins left the form opens again; closing it and going btMenu then btMap ends
            // on the map scene.
            g.Run("wait 2");
            Assert.True(Open(form));
            g.Run("click btClose", "click btMenu", "click btMap", "wait 6");
            Assert.Equal("map", Engine.ActiveScene);
        }

        [Fact]
        public void PowerUpsUnlockOnTheirLevelAndChargeFromClearedTokens()
        {
            // On level 3 with help on, the sword unlocks with a full 1000 charge and its help text
            // shows in the unlock form; the mace is still locked.
            var g = Play(3, help: true);
            g.Run("wait 4");
            var sword = Main.main.Player.GetPowerUpSave(LevelPowerUps.Sword);
            Assert.True(sword.Unlocked);
            Assert.Equal(1000, sword.Tokens);
            Assert.True(Open(LevelInterface.instance.formPowerUpUnlocked));
            Assert.Equal("help_sword", LevelInterface.instance.formPowerUpUnlocked.labelText.text);
            Assert.False(Main.main.Player.GetPowerUpSave(LevelPowerUps.Mace).Unlocked);
            g.Run("click btOk", "wait 1");
            Assert.False(Open(LevelInterface.instance.formPowerUpUnlocked));

            // From an empty charge, a swap that makes a line adds at least three tokens to the
            // sword.
            sword.Tokens = 0;
            Paint("123412", "341234", "123412", "341234", "123412", "311234");
            g.Run("drag 1 5 1 6", "wait 1.5");
            Assert.True(sword.Tokens >= 3);

            // A drop on 3,3 spends all 50 tokens, clears the token there (a different object sits
            // in the cell afterwards) and adds at least 30 to the score.
            sword.Tokens = 50;
            var target = At(3, 3);
            int score = Board.board.Statistics.Score;
            g.Run("wait 0.5", "drop PowerUp_Sword 3 3");
            Assert.Equal(0, sword.Tokens);
            g.Run("wait 1.5");
            Assert.True(Board.board.Statistics.Score >= score + 30);
            Assert.NotSame(target, At(3, 3));
        }

        [Fact]
        public void ChargedPowerUpsShuffleOrClearWhatTheyReach()
        {
            var g = Play(2);
            Paint(Base);
            // Level 2 does not unlock the sword, so the drop clears nothing and the score stays 0.
            g.Run("drop PowerUp_Sword 3 3", "wait 1.5");   // still locked on level 2
            Assert.Equal(0, Board.board.Statistics.Score);

            // Charge unlocks these kinds even though level 2 would not.
            PowerUpSave hammer = Charge(LevelPowerUps.Hammer), staff = Charge(LevelPowerUps.Staff), mace = Charge(LevelPowerUps.Mace);
            // 2,4 holds a crystal: the mace breaks it and the crystal goal counts one.
            g.Run("wait 0.5", "drop PowerUp_Mace 2 4");
            Assert.Equal(0, mace.Tokens);
            g.Run("wait 1.5");
            Assert.Equal(1, Board.board.Objectives.Crystal.QtdeCompleted);

            Paint(Base);
            // Kept as a list of objects, so after the staff each can be checked for being cleared
            // or having changed id.
            var twos = Board.board.TokenList.Where(t => t.Info.TipoToken == TipoToken.Token && t.TokenID == 2).ToList();
            g.Run("drop PowerUp_Staff 3 1");
            Assert.Equal(0, staff.Tokens);
            g.Run("wait 1.5");
            // Four or five of the seven ends cleared or changed, matching the staff's level-1
            // preview range.
            Assert.InRange(twos.Count(t => !t.gameObject.activeSelf || t.TokenID != 2), 4, 5);

            // The hammer is used by a pointer-down on its bar button, not a drop on a cell; it
            // shuffles the board once.
            g.Run("wait 1", "ui PowerUp_Hammer down");
            Assert.Equal(0, hammer.Tokens);
            g.Run("wait 5");
            Assert.Equal(1, Board.board.Statistics.Shuffle);
        }

        /// <summary>The tokens a power-up of that level previews over the cell (dragged there, then away and dropped off the board).</summary>
        static int Targets(Game g, LevelPowerUps kind, int level, int c, int r)
        {
            // The level is set again on every call so calls on the same game compare levels; each
            // also refills the charge to 1000.
            Charge(kind, level);
            g.Run("frames 1", $"ui PowerUp_{kind} begindrag", $"point {c} {r}");
            // Read while the pointer is over the cell, before the drag moves away.
            int n = LevelPowerUpBar.instance.TokensAfetados.Count;
            // "point" with no cell moves the pointer off the board, so ending the drag there
            // spends nothing; the last assertion of the test below relies on this.
            g.Run("point", $"ui PowerUp_{kind} enddrag");
            return n;
        }

        [Fact]
        public void ThePowerUpLevelWidensItsTargets()
        {
            var g = Play(2);
            Paint(Base);
            // Sword over plain token 3,3: levels 1, 2 and 3 reach 1, 3 and 5 tokens.
            Assert.Equal(new[] { 1, 3, 5 }, new[] { 1, 2, 3 }.Select(l => Targets(g, LevelPowerUps.Sword, l, 3, 3)));
            // Mace over the crystal at 2,4: one target at levels 1 and 2, two at level 3.
            Assert.Equal(new[] { 1, 1, 2 }, new[] { 1, 2, 3 }.Select(l => Targets(g, LevelPowerUps.Mace, l, 2, 4)));
            Assert.InRange(Targets(g, LevelPowerUps.Staff, 1, 3, 1), 4, 5);   // of the seven token 2
            Assert.InRange(Targets(g, LevelPowerUps.Staff, 2, 3, 1), 5, 6);
            Assert.Equal(7, Targets(g, LevelPowerUps.Staff, 3, 3, 1));
            Assert.Equal(0, Targets(g, LevelPowerUps.Sword, 3, 2, 4));   // the sword cuts plain tokens only
            Assert.Equal(0, Targets(g, LevelPowerUps.Mace, 3, 3, 3));    // the mace breaks obstacles only
            // Only previews were made, so the sword keeps the 1000 tokens that Charge set.
            Assert.Equal(1000, Main.main.Player.GetPowerUpSave(LevelPowerUps.Sword).Tokens);
        }

        [Fact]
        public void UpgradeAPowerUpWithCoins()
        {
            var g = Play(2);
            var sword = Charge(LevelPowerUps.Sword);
            // Tokens start at 10 so the refill to 1000 on upgrade can be seen.
            sword.Tokens = 10;
            var form = LevelInterface.instance.formUpgradePowerUp;
            // The first upgrade, to level II, costs 500; with 499 it is refused and level and
            // coins stay unchanged.
            Data.Coin = 499;
            g.Run("wait 0.5", "click PowerUp_Sword/btUpgrade");
            Assert.True(Open(form));
            Assert.Equal("500", form.labelPrice.text);
            Assert.Equal("II", form.labelLevel.text);
            g.Run("click btBuy", "wait 0.5");
            Assert.True(form.NeedMoreCoins.gameObject.activeSelf);
            Assert.Equal(1, sword.Level);
            Assert.Equal(499, Data.Coin);

            Data.Coin = 500;
            // The wait lets the notice close before the second try; at exactly 500 the upgrade
            // lands: level 2, coins 0, charge 1000, slot label II.
            g.Run("wait 1.5", "click btBuy", "wait 0.5");
            Assert.False(Open(form));
            Assert.Equal(2, sword.Level);
            Assert.Equal(0, Data.Coin);
            Assert.Equal(1000, sword.Tokens);
            var slot = Slot(LevelPowerUps.Sword);
            Assert.Equal("II", slot.labelLevel.text);

            // The next level costs the second price, and level III is the last.
            slot.PriceToUpgrade2 = 700;
            Data.Coin = 700;
            g.Run("click PowerUp_Sword/btUpgrade");
            Assert.Equal(("700", "III"), (form.labelPrice.text, form.labelLevel.text));
            g.Run("click btBuy", "wait 0.5");
            Assert.Equal((3, 0), (sword.Level, Data.Coin));
            // At level 3 the upgrade button hides.
            Assert.False(slot.btUpgrade.activeSelf);
        }

        /// <summary>Level 2 with that hero shown for the first time (its gauge starts full), on the painted board.</summary>
        static Game Hero(int hero)
        {
            // heroSeen false leaves the hero's help key out of the save, which makes the level
            // show the hero as new.
            var g = Play(2, hero, heroSeen: false);
            // The base board has no line, so the skills' effects are not mixed with cascades.
            Paint(Base);
            return g.Run("wait 2");
        }

        [Fact]
        public void TheWarriorsSkillMovesWithoutAMatchForSixMovesAndTheChargeLeftIsCarried()
        {
            // Hero 5 is built as Warrior(Clone) and opens its unlock form with help_hero_05.
            var g = Hero(5);
            var bar = HeroBar.instance;
            Assert.Equal("Warrior(Clone)", bar.ActiveHero.name);
            Assert.True(Open(LevelInterface.instance.FormHeroUnlocked));
            Assert.Equal("help_hero_05", LevelInterface.instance.FormHeroUnlocked.labelText.text);
            Assert.True(bar.btSkill.gameObject.activeSelf);

            // Using the skill hides the button and closes the unlock form.
            g.Run("click btSkill", "wait 0.5");
            Assert.False(bar.btSkill.gameObject.activeSelf);   // the gauge is spent while the skill runs
            Assert.False(Open(LevelInterface.instance.FormHeroUnlocked));
            Assert.True(Board.board.CanMoveWithoutMatch);
            for (int i = 0; i < 6; i++) g.Run("drag 1 1 2 1", "wait 0.5");   // 4 and 1 swapped back and forth: no line
            // The six swaps count as six moves and end the skill.
            Assert.Equal(6, Board.board.Statistics.Movements);
            Assert.False(Board.board.CanMoveWithoutMatch);
            Assert.False(bar.Using);
            // A seventh swap without a line is refused: Movements stays at 6.
            g.Run("drag 1 1 2 1", "wait 0.5");
            Assert.Equal(6, Board.board.Statistics.Movements);

            Paint(".", "1", "21134");
            // Row 3 is painted 21134, and this swap builds a line, so tokens are cleared after the
            // skill.
            g.Run("drag 1 2 1 3", "wait 1");
            // The charge carried over is the level's cleared tokens minus
            // ActiveHero.LastTokensUnlocked.
            int left = Board.board.Statistics.Tokens - bar.ActiveHero.LastTokensUnlocked;
            Assert.True(left >= 3);
            g.Run("click btMenu", "click btMap", "wait 2");
            // Leaving through the map saves that remainder for hero 5.
            Assert.Equal(left, Data.TokensUnlockPowerUpHero5);
            Engine.LoadScene("level");
            g.Run("wait 6");
            // On reload the gauge is the carried charge over 30: 6 tokens carried would show 0.2.
            Assert.Equal((float)left / 30, HeroBar.instance.FillAmount, 3);
            Assert.False(Open(LevelInterface.instance.FormHeroUnlocked));   // only the first time
        }

        /// <summary>
        /// Counts by enum order: every type at or after OnboardPowerUp01.
        /// </summary>
        static int PowerUps() => Board.board.TokenList.Count(t => t.Info.TipoToken >= TipoToken.OnboardPowerUp01);

        [Fact]
        public void TheKnightsSkillPutsThreeBonusPowerUpsOnTheBoard()
        {
            var g = Hero(1);
            int before = PowerUps();
            g.Run("click btSkill", "wait 1.5");
            // The skill adds exactly three, then leaves the gauge at 0 with the button hidden.
            Assert.Equal(before + 3, PowerUps());
            Assert.Equal(0, HeroBar.instance.FillAmount);
            Assert.False(HeroBar.instance.btSkill.gameObject.activeSelf);
        }

        [Fact]
        public void TheArchersCrossbowClearsTheClickedRowAndTheOneAbove()
        {
            var g = Hero(2);
            // Pointing at 3,3 before the frames lets the crossbow's arrow show over that cell
            // while the skill waits for a pick.
            g.Run("click btSkill", "point 3 3", "frames 2");
            Assert.True(Board.board.UsingArrow);
            Assert.True(Board.board.Arrow1.gameObject.activeSelf);
            // Selecting the cell fires; after it the arrow mode and the hero's skill are both off.
            g.Run("select 3 3", "wait 3");
            Assert.False(Board.board.UsingArrow);
            Assert.False(HeroBar.instance.Using);
            Assert.True(Board.board.Statistics.Tokens >= 10);   // two rows of five
        }

        [Fact]
        public void TheDwarfDoublesTheChargeOfClearedTokensForTenMoves()
        {
            var g = Hero(3);
            // Charged first so the sword is unlocked and collects tokens.
            var sword = Charge(LevelPowerUps.Sword);
            g.Run("click btSkill");
            Assert.True(Board.board.ExtraTokenReward);
            // Emptied after the skill starts, so only the next match adds to it.
            sword.Tokens = 0;
            Paint(".", "1", "21134");
            g.Run("drag 1 2 1 3", "wait 1");
            // Each cleared token adds two: 3 cleared would give 6.
            Assert.Equal(2 * Board.board.Statistics.Tokens, sword.Tokens);
            Board.board.Statistics.Movements += 9;   // the other nine moves, as if played
            // One frame lets the skill see ten moves played and switch the doubling off.
            g.Run("frames 1");
            Assert.False(Board.board.ExtraTokenReward);
            Assert.False(HeroBar.instance.Using);
        }

        [Fact]
        public void TheSorceressLinksSameTokensIntoAChainOnRelease()
        {
            var g = Hero(4);
            g.Run("click btSkill");
            Assert.True(Board.board.ChainMode);
            Paint(".", ".4");   // token 4 at 1,1 2,2 1,3: each next to the one before
            // Press, drag over the three cells in order, release: the chain is cleared on release.
            g.Run("point 1 1", "mouse 0 down", "point 2 2", "point 1 3", "mouse 0 up", "wait 1");
            // The whole chain counts as one move.
            Assert.Equal(1, Board.board.Statistics.Movements);
            Assert.True(Board.board.Statistics.Matchs >= 1);
            Assert.Equal("5", HeroBar.instance.SkillQtdeLeft.text);
        }

        [Fact]
        public void EachHintShowsOnceAndClosingWithTheToggleOffTurnsHelpOff()
        {
            // With help on, level 1 opens its hints one after another.
            var g = Play(1, help: true);
            var help = LevelInterface.instance.formHelp;
            g.Run("wait 2");
            Assert.True(Open(help));
            Assert.Equal("help_chest", help.labelHelp.text);
            Assert.True(help.ShowHelp.isOn);
            // Closing the first hint leads to the second.
            g.Run("click btOk", "wait 2.5");
            Assert.True(Open(help));
            Assert.Equal("help_swapmode", help.labelHelp.text);
            // Turning the toggle off before OK writes ShowHelp false to the save.
            g.Run("toggle ShowHelp off", "click btOk", "wait 3");
            Assert.False(Open(help));
            Assert.False(Data.ShowHelp);

            Data.ShowHelp = true;   // switched on again in the options
            Engine.LoadScene("level");
            g.Run("wait 8");
            Assert.False(Open(help));
            // Each hint key is stored once, in the order shown; hero keys are left out since Play
            // adds one.
            Assert.Equal(new[] { "help_chest", "help_swapmode" }, Data.Help.Where(h => !h.StartsWith("help_hero")));
        }

        [Fact]
        public void TheBonusPowerUpHelpShowsOnce()
        {
            // The crystal and taskbar hints are marked seen so the bonus hint is the one that can
            // open.
            var g = Play(2, help: true, seen: new[] { "help_crystal", "help_taskbar" });
            var bonus = LevelInterface.instance.formHelpBonusPowerUp;
            Paint(Base);
            // Four 2s in a row over the base board make a bonus power-up, which opens its hint.
            Paint("2222");
            g.Run("wait 2");
            Assert.True(Open(bonus));
            g.Run("click btOk", "wait 0.5");
            Assert.False(Open(bonus));
            // Its key is stored in the help list, so the same four-in-a-row again shows nothing.
            Assert.Contains("Bonus_PoweUp", Data.Help);
            Paint(Base);
            Paint("2222");
            g.Run("wait 2");
            Assert.False(Open(bonus));
        }

        [Fact]
        public void ThePauseMenuRestartsOpensOptionsOrLeavesForTheMapOrTheMainMenu()
        {
            var g = Play(2);
            var menu = LevelInterface.instance.formMenu;
            g.Run("click btMenu", "wait 0.5");
            Assert.True(Open(menu));
            // Options replaces the menu; cancel closes options.
            g.Run("click btOptions", "wait 0.5");
            Assert.False(Open(menu));
            Assert.True(Open(Main.main.formOptions));
            g.Run("click btCancel", "wait 0.5");
            Assert.False(Open(Main.main.formOptions));

            // Kept to check that restart builds a new Board instead of reusing the old one.
            var board = Board.board;
            // Restart goes through the loading scene and back to the level.
            g.Run("click btMenu", "wait 0.5", "click btRestart", "wait 4");
            Assert.Equal("level", Engine.ActiveScene);
            Assert.True(g.Logged("Scene loaded: loading"));
            Assert.NotSame(board, Board.board);

            g.Run("wait 4", "click btMenu", "wait 0.5", "click btMap", "wait 4");
            Assert.Equal("map", Engine.ActiveScene);
            // The level is loaded again so the main-menu button can be tried from a fresh pause
            // menu.
            Engine.LoadScene("level");
            g.Run("wait 4", "click btMenu", "wait 0.5", "click btMainMenu", "wait 4");
            Assert.Equal("mainmenu", Engine.ActiveScene);
        }

        [Fact]
        public void PinchZoomsWithinTheLimitsTwoFingersPanWithinTheBoundsAndADoubleTapResets()
        {
            var g = Play(2);
            var cam = BoardCamera.instance.selectedCamera;
            // From the start size of 384, pinching out 100 gives 364.
            g.Run("pinch out 100");
            Assert.Equal(364f, cam.orthographicSize, 3);
            // Pinches past the limits stop at 300 going in and 384 going out.
            g.Run("pinch out 1000");
            Assert.Equal(300f, cam.orthographicSize, 3);   // ZoomMin
            g.Run("pinch in 1000");
            Assert.Equal(384f, cam.orthographicSize, 3);   // ZoomMax

            // A two-finger swipe down moves the camera up by 10.
            g.Run("swipe2 0 -1");
            Assert.Equal(new Vector3(0, 10, -10), cam.transform.position);
            // Eight swipes right stop at x -60.
            for (int i = 0; i < 8; i++) g.Run("swipe2 1 0");
            Assert.Equal(new Vector3(-60, 10, -10), cam.transform.position);   // LeftBound

            // A double tap brings back the start position and size within 1.2 seconds.
            g.Run("pinch out 50", "doubletap", "wait 1.2");
            Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
            Assert.Equal(384f, cam.orthographicSize, 3);

            cam.gameObject.SetActive(false);   // the camera switched off and on again: the gestures still work
            cam.gameObject.SetActive(true);
            g.Run("pinch out 100");
            Assert.Equal(364f, cam.orthographicSize, 3);
        }

        /// <summary>
        /// Presses the key until the game has seen it: a key the game reads in FixedUpdate is missed
        /// in a frame with no physics step, as in Unity.
        /// </summary>
        static void Press(Game g, string key, System.Func<bool> seen) { for (int i = 0; i < 3 && !seen(); i++) g.Run("key " + key); }

        [Fact]
        public void CheatKeysWorkOnlyWithCheatsOn()
        {
            var g = Play(2);
            // Without cheats, U unlocks nothing and N does not end the level.
            g.Run("key U", "key N", "wait 0.5");
            Assert.False(Main.main.Player.GetPowerUpSave(LevelPowerUps.Sword).Unlocked);
            Assert.Equal(BoardStatus.bsPlaying, Board.board.Status);

            // A new game with cheats on takes the place of the first.
            g = Play(2, cheats: true);
            // H shows the hint arrow.
            g.Run("keydown H", "keyup H");
            Assert.True(LevelInterface.instance.HintArrow.gameObject.activeSelf);
            // U unlocks every bar power-up at level 2.
            g.Run("key U");
            Assert.All(LevelPowerUpBar.instance.LevelPowerUpList, s => Assert.Equal((true, 2), (s.PowerUpSave.Unlocked, s.PowerUpSave.Level)));
            // F fills the hero gauge, so the skill button shows.
            g.Run("key F", "wait 0.6");
            Assert.True(HeroBar.instance.btSkill.gameObject.activeSelf);
            // C turns chain mode on, then off again.
            Press(g, "C", () => Board.board.ChainMode);
            Assert.True(Board.board.ChainMode);
            Press(g, "C", () => !Board.board.ChainMode);
            Assert.False(Board.board.ChainMode);
            // S shows the big hammer and shuffles the board once.
            Press(g, "S", () => LevelInterface.instance.HammerBig.gameObject.activeSelf);
            g.Run("wait 3");
            Assert.Equal(1, Board.board.Statistics.Shuffle);
            // N completes the level at once.
            g.Run("key N");
            Assert.Equal(BoardStatus.bsCompletedWaitFinish, Board.board.Status);
        }
    }
}
