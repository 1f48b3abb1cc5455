// Play a level: start it, swap to match, goals and obstacles, no move left, completion; and the rules
// these rest on (match detection, power-up creation, falls). Level 1 is a 5x5 board (columns and rows
// 1..5) with a chest at (3,1) and the swap row 01 02 01 01 at the bottom. Tests that need a known
// board repaint its plain tokens with Paint; Base has no line and no move.
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>
    /// Plays level 1 through the Game script runner and checks the core match-three loop: the
    /// intro, swaps that match or swap back, goal counts, idle hints and reshuffles, line
    /// detection, falls and refills, power-up creation and detonation, and completion with saved
    /// stars. Play fixes the random seed before starting so boards and refills repeat, switches
    /// help off so no hint form covers the board, and waits out the intro. Most tests then repaint
    /// plain tokens with Paint, run a move or a wait, and read results back through At, Board.board
    /// and the interface singletons. Settle waits for the board to stop moving before a cell is
    /// picked.
    /// </summary>
    public class LevelTests
    {
        /// <summary>Level 1 from the host start, with help switched off, played until the intro is over.</summary>
        static Game Play()
        {
            UnityEngine.Random.InitState(1);   // the same board and refills on every run
            var g = Game.Start("level", o => { o.Player = "P"; o.Level = 1; });
            // Without this, hint forms would open over the board during the tests.
            Main.main.Player.SaveData.ShowHelp = false;
            return g.Run("wait 4");
        }

        /// <summary>Runs until no token has moved for half a second.</summary>
        static void Settle(Game g)
        {
            // Bounded at 40 rounds of five frames, 200 frames, so a board that keeps moving cannot
            // hang the test.
            for (int i = 0; i < 40 && Board.board.ParadoTickCount < 0.5f; i++) g.Run("frames 5");
        }

        /// <summary>
        /// Counts tokens of one type over the whole board.
        /// </summary>
        static int Count(TipoToken t) => Board.board.TokenList.Count(k => k.Info.TipoToken == t);

        [Fact]
        public void StartALevel()
        {
            var g = Game.Start("level", o => { o.Player = "P"; o.Level = 1; });
            // Before any wait the level is still in its start showing, with 25 tokens on the 5x5
            // board, the chest included.
            Assert.Equal(BoardStatus.bsShowing, Board.board.Status);
            Assert.Equal("Level 1", LevelInterface.instance.LevelStartText.text);
            Assert.Equal(TipoToken.Chest, At(3, 1).Info.TipoToken);
            Assert.Equal(new[] { 1, 2, 1, 1 }, Enumerable.Range(1, 4).Select(c => At(c, 5).TokenID));
            Assert.Equal(25, Board.board.TokenList.Count);

            // After the intro: playing, goals 0/2 chests and 0/12 tokens, 35 moves, and "print"
            // logs the board with the bottom row.
            g.Run("wait 4", "print");
            Assert.Equal(BoardStatus.bsPlaying, Board.board.Status);
            Assert.False(LevelInterface.instance.LevelStartText.gameObject.activeSelf);
            Assert.False(Main.main.BlackFront.gameObject.activeSelf);
            Assert.Equal(new[] { "0/2", "0/12" }, LevelObjectives.instance.Objectives.Select(o => o.label.text));
            Assert.Equal("35", LevelInterface.instance.MovementsLeftLabel.text);
            Assert.Equal(0, Board.board.Statistics.Score);
            Assert.True(g.Logged("|   01 02 01 01"));

            // The level after the last has no bundled file: loading it fails instead of throwing.
            Assert.Null(BoardSaveLoad.LoadObjectives(101));
            Assert.False(BoardSaveLoad.Load(101));
        }

        [Fact]
        public void ASwapThatMatchesClearsAndOneThatDoesNotSwapsBack()
        {
            var g = Play();
            // Only the first four rows are repainted, so the bottom swap row stays.
            Paint(Base.Take(4).ToArray());
            Token a = At(1, 4), b = At(2, 4);
            // Two selects on neighbours without a line: both return to their cells and no move
            // counts.
            g.Run("select 1 4", "select 2 4", "wait 1");
            Assert.Same(a, At(1, 4));
            Assert.Same(b, At(2, 4));
            Assert.Equal(0, Board.board.Statistics.Movements);

            var moved = At(1, 5);
            // The bottom row 01 02 01 01 becomes 02 01 01 01, a line of three 1s: one move, and
            // the moved token is cleared.
            g.Run("drag 1 5 2 5", "wait 0.5");
            Assert.Equal(1, Board.board.Statistics.Movements);
            Assert.NotSame(moved, At(2, 5));
            g.Run("wait 1", "print");
            // The line scores at least 30 and counts at least three towards the token goal; the
            // bottom row is full again after refills.
            Assert.True(Board.board.Statistics.Score >= 30);
            Assert.True(Board.board.Objectives.Token1.QtdeCompleted >= 3);
            Assert.Equal("34", LevelInterface.instance.MovementsLeftLabel.text);
            Assert.All(Enumerable.Range(1, 5), c => Assert.True(At(c, 5)));
        }

        [Fact]
        public void GoalsCountDownAsTokensAndChestsAreCleared()
        {
            var g = Play();
            Paint(Base);
            // 1s in column 3, rows 2 to 4, make a line down; the goal reads 3/12 and the chest
            // above falls from 3,1 to 3,4.
            Paint(".", "..1", "..1", "..1");
            g.Run("wait 1");
            Assert.Equal(3, Board.board.Objectives.Token1.QtdeCompleted);
            Assert.Equal("3/12", LevelObjectives.instance.Objectives[1].label.text);
            Assert.Equal(TipoToken.Chest, At(3, 4).Info.TipoToken);

            int score = Board.board.Statistics.Score;
            Paint(Base);
            // 2s at 2,5 and 4,5 complete a line below the chest: it opens, worth at least 5000 on
            // top of 30 for the line, and no chest is left on the board.
            Paint(".", ".", ".", ".", ".2.2");
            g.Run("wait 1", "print");
            Assert.Equal(1, Board.board.Objectives.Chest.QtdeCompleted);
            Assert.Equal("1/2", LevelObjectives.instance.Objectives[0].label.text);
            Assert.True(Board.board.Statistics.Score >= score + 5000 + 30);
            Assert.True(Board.board.ChestsAnimating);
            Assert.Equal(0, Count(TipoToken.Chest));
            g.Run("wait 1");
            Assert.True(LevelScore.instance.Star1.fillAmount > 0.3f);   // a third of the way to the first star
        }

        [Fact]
        public void IdleShowsAHintAndABoardWithNoMoveReshufflesItself()
        {
            var g = Play();
            // After 10.5 idle seconds a hint arrow shows.
            g.Run("wait 10.5");
            Assert.True(HintArrow.instance.gameObject.activeSelf);

            Paint(Base);
            // Each token's cell is kept to count how many moved after the reshuffle.
            var before = Board.board.TokenList.ToDictionary(t => t, t => t.AnexadoEm);
            // Waits up to 50 seconds for the no-moves label; the shuffle has not happened yet
            // while it shows.
            for (int i = 0; i < 100 && !LevelInterface.instance.labelNoValidMoves.gameObject.activeSelf; i++) g.Run("wait 0.5");
            Assert.True(LevelInterface.instance.labelNoValidMoves.gameObject.activeSelf);
            Assert.Equal(0, Board.board.Statistics.Shuffle);
            g.Run("wait 4");
            Assert.Equal(1, Board.board.Statistics.Shuffle);
            // At least 20 of the 25 tokens are in a new cell.
            Assert.True(before.Count(p => p.Key.AnexadoEm != p.Value) >= 20);
        }

        [Fact]
        public void MeetingTheGoalsCompletesTheLevelSavesItsStarsAndOpensTheMap()
        {
            var g = Play();
            g.Run("drag 1 5 2 5", "wait 1");
            // One real move is played first, then the goals are set to their targets.
            Board.board.Objectives.Token1.QtdeCompleted = 12;   // the rest of the goals, as if played
            Board.board.Objectives.Chest.QtdeCompleted = 2;
            g.Run("wait 1");
            Assert.Equal(BoardStatus.bsCompletedWaitFinish, Board.board.Status);
            // Waits up to 30 seconds for the completed form.
            for (int i = 0; i < 60 && !LevelInterface.instance.formLevelCompleted.gameObject.activeSelf; i++) g.Run("wait 0.5");
            g.Run("wait 1", "print");
            // By the time the form is open Movements has reached the 35-move limit and no onboard
            // power-up is left.
            Assert.Equal(35, Board.board.Statistics.Movements);
            Assert.Equal(0, Count(TipoToken.OnboardPowerUp01) + Count(TipoToken.OnboardPowerUp02a) + Count(TipoToken.OnboardPowerUp02b) + Count(TipoToken.OnboardPowerUp03));
            var stars = Board.board.Statistics.Stars;
            Assert.InRange(stars, 1, 3);
            Assert.Equal(stars, Main.main.Player.SaveData.LevelInfo(1).Stars);

            // Continue goes through the loading scene to the map.
            g.Run("click btContinue", "wait 4");
            Assert.True(g.Logged("Scene loaded: loading"));
            Assert.Equal("map", UnityEngine.Engine.ActiveScene);
            // Boot restarts on the saved data, so the checks after it read what was saved: level 2
            // current and unlocked, level 1 completed with its stars.
            g.Boot();
            var data = Main.main.Player.SaveData;
            Assert.Equal(2, data.Level);
            Assert.Equal(2, data.UnlockedLevel);
            Assert.True(data.LevelInfo(1).Completed);
            Assert.Equal(stars, data.LevelInfo(1).Stars);
        }

        [Fact]
        public void ReplayingALevelForFewerStarsKeepsTheBest()
        {
            var g = Play();
            Main.main.Player.SaveData.LevelInfo(1).Stars = 3;   // completed before with three stars
            Board.board.Statistics.Movements = Board.board.Info.MovementsLimit;   // now on the last move: no bonus
            Board.board.Objectives.Token1.QtdeCompleted = 12;
            Board.board.Objectives.Chest.QtdeCompleted = 2;
            for (int i = 0; i < 60 && !LevelInterface.instance.formLevelCompleted.gameObject.activeSelf; i++) g.Run("wait 0.5");
            g.Run("wait 1");
            // This run earns one star; the saved three stay.
            Assert.Equal(1, Board.board.Statistics.Stars);
            Assert.Equal(3, Main.main.Player.SaveData.LevelInfo(1).Stars);
        }

        [Fact]
        public void LinesOfThreeAcrossOrDownClearAndPairsStay()
        {
            var g = Play();
            Paint(Base);
            Paint("....4", "3...4", "....4", "333");
            // Painted lines are row 4 across and column 5 down; the other tokens are neighbours
            // that must stay untouched.
            Token[] line = { At(1, 4), At(2, 4), At(3, 4), At(5, 1), At(5, 2), At(5, 3) }, rest = { At(1, 2), At(2, 2), At(4, 4), At(5, 4), At(1, 3) };
            // Two frames are enough for clearing to start, before any fall.
            g.Run("frames 2");
            Assert.All(line, t => Assert.True(t.Morrendo));
            Assert.All(rest, t => Assert.False(t.Morrendo || t.Blocked));
            // Two separate lines count as two matches.
            Assert.Equal(2, Board.board.Statistics.Matchs);
        }

        [Fact]
        public void TokensAboveAClearedLineFallAndTheSpawnRowRefills()
        {
            var g = Play();
            Paint(Base);
            // Top-left 3x3 tokens, each with its cell, taken before row 4 is cleared.
            var above = Enumerable.Range(1, 3).SelectMany(c => Enumerable.Range(1, 3).Select(r => (c, r, t: At(c, r)))).ToList();
            Paint(".", ".", ".", "333");
            g.Run("wait 1");
            // Clearing three cells of row 4 drops each token above them one row: the token from
            // c,r is now at c,r+1.
            Assert.All(above, a => Assert.Same(a.t, At(a.c, a.r + 1)));
            // The top row is refilled and the board is back to 25 tokens.
            Assert.All(Enumerable.Range(1, 5), c => Assert.True(At(c, 1)));
            Assert.Equal(25, Board.board.TokenList.Count);
        }

        [Fact]
        public void LongerLinesAndBendsMakePowerUpsThatDetonate()
        {
            var g = Play();
            Paint(Base);
            Paint("....3", "22223", "1...3", "1...3", "11133");   // 4 across, 5 down, an L
            g.Run("wait 1.5");
            Assert.True(Count(TipoToken.OnboardPowerUp01) >= 1);
            Assert.True(Count(TipoToken.OnboardPowerUp02b) >= 1);
            Assert.True(Count(TipoToken.OnboardPowerUp03) >= 1);

            // Settled first so the power-up picked below stays in its cell.
            Settle(g);
            var tab = Board.board.Tabs.Cast<BoardTab>().First(t => t.Token && t.Token.Info.TipoToken == TipoToken.OnboardPowerUp01);
            int score = Board.board.Statistics.Score;
            // Selecting the same cell twice detonates it; it is gone and the score rises by at
            // least 60.
            g.Run($"select {tab.Coluna} {tab.Linha}", $"select {tab.Coluna} {tab.Linha}", "wait 2");
            Assert.False(tab.Token && tab.Token.Info.TipoToken == TipoToken.OnboardPowerUp01);
            Assert.True(Board.board.Statistics.Score >= score + 2 * 30);
        }

        [Fact]
        public void BottlePowerUpsDetonatedOneAfterAnotherEachShowTheirBottleAndClearTheirOwnTargets()
        {
            var g = Play();
            Paint("23423", "11113", "34233", "22223", "43414");   // three lines of 4: power-up 01 at 2,2 2,4 5,4
            g.Run("wait 1.5");
            // Settled so the three power-ups sit where the rows put them.
            Settle(g);
            g.Run("select 5 4", "select 5 4", "wait 1.2");   // its bottle and trails are back in the pool

            g.Run("select 2 2", "select 2 2");
            // Targets are marked Blocked as the detonation aims at them.
            var targets = new[] { (1, 1), (3, 1), (1, 3), (3, 3), (4, 4) }.Select(c => At(c.Item1, c.Item2)).Where(t => t && t.Blocked).ToList();
            Assert.Equal(4, targets.Count);   // the chest at 3,3 is not a target
            g.Run("wait 0.3");
            // 0.3 seconds in, this power-up's bottle is at full scale.
            Assert.Equal(Vector3.one, Object.FindObjectOfType<BottleOpen>().transform.localScale);

            g.Run("wait 0.2", "select 2 4", "select 2 4");   // its trails reuse those of 2,2 before they clear
            // Waits up to 60 frames for any target to start clearing.
            for (int i = 0; i < 60 && !targets.Any(t => t.Morrendo); i++) g.Run("frames 1");
            Assert.All(targets, t => Assert.True(t.Morrendo));
        }
    }
}
