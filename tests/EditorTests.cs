// The level editor (issue 5), through the editor scene as the host builds it: open, paint and erase,
// level settings, goals, save and load, play-test; and the rules these rest on (one edit per tab a
// stroke crosses, the outer ring, stepping between level files). A new board is 12x12 with columns
// and rows 1..10 visible.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Opens the editor scene directly, with the editor enabled and the player "P" at the given
        /// level.
        /// </summary>
        static Game Editor(int level = 0) => Game.Start("editor", o => { o.LevelEditor = true; o.Player = "P"; o.Level = level; });
        static BoardEditor E => BoardEditor.instance;
        static BoardInfo Info => Board.board.Info;
        static BoardTab Tab(int c, int r) => Board.board.Tabs[c, r];
        /// <summary>
        /// The token type on a tab, or null when the tab holds no token; the test uses Unity's
        /// object truth test.
        /// </summary>
        static TipoToken? At(int c, int r) => Tab(c, r).Token ? Tab(c, r).Token.Info.TipoToken : (TipoToken?)null;
        /// <summary>
        /// The name of the dialog opened last, or "" when no modal is open.
        /// </summary>
        static string Top => Dialogs.Modals.Count > 0 ? Dialogs.Modals[Dialogs.Modals.Count - 1].name : "";
        static string Levels => Path.Combine(Main.main.SaveFolder, "levels");
        /// <summary>
        /// The whole board serialized to JSON, so that a save followed by a load can be compared as
        /// text.
        /// </summary>
        static string Saved() => JsonConvert.SerializeObject(new BoardSaveLoad(Board.board));

        [Fact]
        public void TheMenuOpensTheEditorOnANewBoardOrOnTheLevelFileOfThePlayersLevel()
        {
            var g = Game.Start("mainmenu", o => { o.LevelEditor = true; o.Player = "P"; });
            // From the menu the editor opens a new board: level -1, named "New", with 10x10 = 100
            // tiles. Save is hidden, and the outer columns 0 and 11 are not visible.
            g.Run("wait 3.5", "click btLevelEditor", "wait 5", "print");
            Assert.Equal("editor", Engine.ActiveScene);
            Assert.Equal(-1, Info.Level);
            Assert.Equal("New", E.labelLevelName.text);
            Assert.Equal("100 Tiles", E.labelSize.text);
            Assert.False(E.btSave.activeSelf);
            Assert.False(Tab(0, 5).Visible || Tab(11, 5).Visible);

            // Placing the bundled level 1 in the player's levels folder makes the editor open it:
            // 25 tiles, and 7 columns, which are 5 visible plus the outer ring.
            File.Copy(Path.Combine(Engine.ResourcesFolder, "Levels", "001.txt"), Path.Combine(Levels, "001.txt"));
            g.Boot("editor", o => { o.LevelEditor = true; o.Level = 1; });
            g.Run("frames 3");
            Assert.Equal("1", E.labelLevelName.text);
            Assert.Equal("25 Tiles", E.labelSize.text);
            Assert.Equal(TipoToken.Chest, At(3, 1));
            Assert.Equal(12, Board.board.Objectives.Token1.Qtde);
            Assert.Equal(7, Board.board.Tabs.GetLength(0));
        }

        [Fact]
        public void TheLeftButtonPaintsTheToolAndTheRightErasesIt()
        {
            var g = Editor();
            // "stroke b c1 r1 c2 r2" drags mouse button b, 0 for left and 1 for right, from one
            // tab to the other. The stone stroke covers (2,2) to (4,2), 3 tabs. The right-button
            // Tab stroke hides row 1, which leaves 100 - 10 = 90 tiles.
            g.Run("tool btStone", "stroke 0 2 2 4 2", "tool btChest", "stroke 0 5 5", "tool btTab", "stroke 1 1 1 10 1", "frames 3", "print");
            Assert.Equal(new TipoToken?[] { TipoToken.Stone, TipoToken.Stone, TipoToken.Stone, null }, new[] { At(2, 2), At(3, 2), At(4, 2), At(5, 2) });
            Assert.Equal(TipoToken.Chest, At(5, 5));
            Assert.Equal(1, Board.board.Objectives.Chest.Qtde);
            Assert.All(Enumerable.Range(1, 10), c => Assert.False(Tab(c, 1).Visible));
            Assert.Equal("3", E.labelStone.text);
            Assert.Equal("90 Tiles", E.labelSize.text);

            // A right click erases what the tool paints: one stone goes, leaving 2, and the chest
            // and its goal go with it. Painting ice on the hidden tab (4,1) shows it again.
            g.Run("tool btStone", "stroke 1 3 2", "tool btChest", "stroke 1 5 5", "tool btIce", "stroke 0 4 1", "frames 3");
            Assert.Null(At(3, 2));
            Assert.Null(At(5, 5));
            Assert.Empty(Board.board.ChestList);
            Assert.Equal(0, Board.board.Objectives.Chest.Qtde);
            Assert.True(Tab(4, 1).Visible);
            Assert.Equal(TipoToken.Ice, At(4, 1));
            Assert.Equal("2", E.labelStone.text);
        }

        [Fact]
        public void AStrokeEditsEachTabOnceAndNeverTheOuterRing()
        {
            var g = Editor();
            // Holding the button down for 10 frames on (2,3) still edits it only once, so each tab
            // the strokes crossed ends at 1, not at the number of frames.
            g.Run("tool btMetal", "stroke 0 2 2 4 2", "tab 2 3", "mouse 0 down", "frames 10", "mouse 0 up", "frames 2");
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Tab(2, 2).TokenSpecial2, Tab(3, 2).TokenSpecial2, Tab(4, 2).TokenSpecial2, Tab(2, 3).TokenSpecial2 });
            Assert.Equal("4", E.labelMetal.text);
            // Painting metal again over metal tabs sets both back to 0.
            g.Run("stroke 0 2 2 3 2", "frames 2");
            Assert.Equal(0, Tab(2, 2).TokenSpecial2 + Tab(3, 2).TokenSpecial2);

            // The outer ring never changes: the stroke from column 0 only stones (1,3), and the
            // click on column 11 does nothing.
            g.Run("tool btStone", "stroke 0 0 3 1 3", "stroke 0 11 4", "frames 2");
            Assert.False(Tab(0, 3).Visible || Tab(0, 3).Token || Tab(11, 4).Token);
            Assert.Equal(TipoToken.Stone, At(1, 3));
        }

        [Fact]
        public void SettingsButtonsAndTheTokenSetChangeTheLevelAndItsLabels()
        {
            var g = Editor();
            // Toggling token05 and then token01 leaves token02..token05, and the Token1 goal takes
            // the first of them. Next, prior, prior settles the background at 7, and one chest
            // goes in with a maximum of 5.
            g.Run("click token05", "click token01", "keydown LeftShift", "click btMoreMoves", "keyup LeftShift", "click btLessMoves",
                "click btNextBackground", "click btPriorBackground", "click btPriorBackground", "click btMoreChests", "click btMoreMaxChests", "frames 3", "print");
            Assert.Equal(new[] { "token02", "token03", "token04", "token05" }, Info.AvailableTokens);
            Assert.Equal("Available Tokens (4)", E.labelAvailableTokens.text);
            Assert.Equal("token02", Board.board.Objectives.Token1.spriteID);
            Assert.Equal("109", E.labelMovimentsLimitValue.text);
            Assert.Equal("7", E.labelBackground.text);
            Assert.Equal("bk7(Clone)", Board.board.CameraBackground.transform.GetChild(0).name);
            Assert.Equal(1, Board.board.Objectives.Chest.Qtde);
            Assert.Equal("1", E.labelChestQtde.text);
            Assert.Equal("5", E.labelChestMax.text);
            Assert.Equal("5000", E.label1Star.text);

            // A manual change to the 1-star score turns auto-calculation off; turning it back on
            // recomputes the score to 5000.
            g.Run("click btPlus1Star", "frames 3");
            Assert.False(Info.AutoCalculateScore || E.cbAutoCalculate.isOn);
            Assert.Equal("5001", E.label1Star.text);
            g.Run("click cbAutoCalculate", "frames 3");
            Assert.True(Info.AutoCalculateScore && E.cbAutoCalculate.isOn);
            Assert.Equal("5000", E.label1Star.text);

            // The available-tokens panel turns open to 0 degrees around y and back to 270 on the
            // second click.
            g.Run("click btAvailableTokens", "wait 0.5");
            Assert.Equal(0f, E.AvailableTokens.transform.localEulerAngles.y, 1);
            g.Run("click btAvailableTokens", "wait 0.5");
            Assert.Equal(270f, E.AvailableTokens.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void TheObjectivesDialogSetsEachGoalUpToWhatTheBoardHolds()
        {
            var g = Editor();
            // Two ice tabs on the board cap the ice goal at 2.
            g.Run("tool btIce", "stroke 0 1 1 2 1", "click btObjectives", "frames 3");
            Assert.Equal("dialogObjectives", Top);
            // One plain click and one Shift click bring Token2 to 11; the third ice "+" is
            // refused.
            g.Run("click Token2/btPlus", "keydown LeftShift", "click Token2/btPlus", "keyup LeftShift", "click Ice/btPlus", "click Ice/btPlus", "click Ice/btPlus", "frames 3", "print");
            var o = Board.board.Objectives;
            Assert.Equal(11, o.Token2.Qtde);
            Assert.Equal(2, o.Ice.Qtde);
            Assert.Equal("x 2", g.Host.Find("Ice/label").GetComponent<TMPro.TMP_Text>().text);
            // Goals the board cannot hold are scaled to zero, and the visible entries close up, so
            // Ice sits right below Token1..4.
            Assert.Equal(Vector3.zero, g.Host.Find("Lava").transform.localScale);
            Assert.Equal(Vector3.zero, g.Host.Find("Token5").transform.localScale);
            Assert.Equal(new Vector2(20, -208), ((RectTransform)g.Host.Find("Ice").transform).anchoredPosition);   // below Token1..4; SpecialToken1, Token5, Chest hidden

            // "−" stops at 0, and closing the dialog keeps the other goals and removes it from the
            // modal stack.
            g.Run("click Ice/btMinus", "click Ice/btMinus", "click Ice/btMinus", "click btClose", "frames 3");
            Assert.Equal(0, o.Ice.Qtde);
            Assert.Equal(11, Board.board.Objectives.Token2.Qtde);
            Assert.Equal("", Top);
        }

        [Fact]
        public void ASavedBoardLoadsBackEqual()
        {
            var g = Editor();
            // Uses one of each tool, then saves as level 12. The file is named with three digits,
            // and the player's level moves to 12.
            g.Run("tool btStone", "stroke 0 2 2 4 2", "tool btToken", "stroke 0 5 5 5 7", "tool btSpecial1", "stroke 0 6 6", "tool btNoSpawn", "stroke 0 7 1",
                "tool btEmpty", "stroke 0 8 2", "tool btChest", "stroke 0 3 8", "tool btTab", "stroke 1 10 1 10 10", "click btMoreChests", "click token01", "click token05", "click btSaveAs", "click 12", "frames 2");
            Assert.True(File.Exists(Path.Combine(Levels, "012.txt")));
            Assert.Equal(12, Main.main.Player.SaveData.Level);
            Assert.Equal("", Top);
            var saved = Saved();

            // The new board and the two toggles reset the size and the token set; loading 012 must
            // then bring back the same JSON, the same toggles and the same tab flags.
            g.Run("click btNew", "click token01", "click token05", "frames 2");
            Assert.Equal("100 Tiles", E.labelSize.text);
            g.Run("click btLoad", "frames 2", "print");
            Assert.Equal("formLoad", Top);
            g.Run("click 012", "frames 2");
            Assert.Equal("", Top);
            Assert.Equal(saved, Saved());
            Assert.Equal("12", E.labelLevelName.text);
            Assert.True(g.Host.Find("token05").GetComponent<UnityEngine.UI.Toggle>().isOn);
            Assert.True(Tab(7, 1).NoSpawn && Tab(8, 2).Emptyatstart && Tab(6, 6).TokenSpecial == 1);
        }

        [Fact]
        public void NextAndPriorSaveTheLevelThenStepToTheNeighbourFileIfThereIsOne()
        {
            var g = Editor();
            // Next saves level 3 first; with no 004.txt it stays on 3.
            g.Run("click btSaveAs", "click 3", "tool btStone", "stroke 0 2 2", "click btNext", "frames 2");
            Assert.Equal(3, Info.Level);
            Assert.Equal(3, Main.main.Player.SaveData.Level);
            Assert.False(File.Exists(Path.Combine(Levels, "004.txt")));

            // Once level 4 exists, Prior saves it and steps to 3, whose stone was saved, and Next
            // steps back to 4 with its hidden tab.
            g.Run("click btSaveAs", "click 4", "tool btTab", "stroke 1 2 2", "click btPrior", "frames 2");
            Assert.Equal(3, Info.Level);
            Assert.Equal(TipoToken.Stone, At(2, 2));
            g.Run("click btNext", "frames 2");
            Assert.Equal(4, Info.Level);
            Assert.False(Tab(2, 2).Visible);
        }

        [Fact]
        public void PlayTestsTheSavedLevelAndComesBackToTheEditor()
        {
            var g = Editor();
            // Playing an unsaved board asks for a level number first. After choosing 5, the level
            // scene has 90 tokens, matching the 90 visible tabs.
            g.Run("tool btChest", "stroke 0 3 3", "tool btTab", "stroke 1 1 10 10 10", "click btPlay", "frames 2");
            Assert.Equal("formSave", Top);
            g.Run("click 5", "click btPlay", "wait 1", "print");
            Assert.Equal("level", Engine.ActiveScene);
            Assert.Equal(5, Info.Level);
            Assert.Equal(TipoToken.Chest, At(3, 3));
            Assert.Equal(90, Board.board.TokenList.Count);
            Assert.Equal(1, Board.board.Objectives.Chest.Qtde);

            // Back to Editor reopens the same saved level, unchanged.
            g.Run("wait 3", "click btBackToEditor", "frames 3");
            Assert.Equal("editor", Engine.ActiveScene);
            Assert.Equal("5", E.labelLevelName.text);
            Assert.Equal(TipoToken.Chest, At(3, 3));
            Assert.Equal("90 Tiles", E.labelSize.text);

            // With no moves and no goals a play-test completes; its dialog goes with the level scene,
            // so the next play-test completes too.
            g.Run("keydown LeftAlt", "click btLessMoves", "keyup LeftAlt", "click btLessChests");
            // Runs twice, to show that the completion dialog does not linger and block the second
            // play-test.
            for (int i = 0; i < 2; i++)
            {
                g.Run("click btPlay", "wait 8");
                Assert.Equal("formLevelCompleted", Top);
                g.Run("click btContinue", "frames 3");
                Assert.Equal("editor", Engine.ActiveScene);
            }
        }
    }
}
