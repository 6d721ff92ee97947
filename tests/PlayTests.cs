/*
 * Starts real games through GameDriver and checks play by stepping frames and holding keys:
 * falling, moving, swapping, fast drop, pausing, switching the controlled pair, moving to the next
 * level, game over and the blackout darkening. Helpers reach into the object tracker to find or
 * rearrange pairs, and read private fields by name where no public member shows a value. The
 * difficulty and the trial flag are set back as soon as they have done their work.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Engine.Menus;
using AldaTec.resistanceBlocks.Static;
using Xunit;

namespace resistanceBlocks.Tests
{
    /// <summary>
    /// Shares the GameDriver and the one-at-a-time running of the "Game" collection, since play
    /// changes static GlobalObjects state.
    /// </summary>
    [Collection("Game")]
    public class PlayTests
    {
        private readonly GameDriver driver;

        public PlayTests(GameDriver driver)
        {
            this.driver = driver;
        }

        private static DoubleBlock ActivePair()
        {
            // activeBlockID keys ActiveBlocks, so the pair returned is the one the keys currently
            // control.
            return GlobalObjects.CurrentObjectTracker.ActiveBlocks[GlobalObjects.activeBlockID];
        }

        [Fact]
        public void ContinuousGameStartsTheGlowRoomWithABlockFalling()
        {
            driver.StartContinuousGame();
            Assert.Equal(1, GlobalObjects.currentLevel);
            Assert.Equal("The Glow Room", GlobalObjects.CurrentLevelName);

            DoubleBlock pair = ActivePair();
            // Y grows downward, so a falling pair's Y rises from frame to frame.
            float top = pair.BlockPosition.Y;
            driver.Frames(5);
            Assert.True(pair.BlockPosition.Y > top);

            // A trail sparkle fades evenly over its lifetime.
            SparkleTrail sparkle = new SparkleTrail(pair.BlockPosition, 0, 500);
            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(sparkle);
            // Timing uses the game's own clock, so the check holds however long the frames take in
            // real time.
            double start = GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds;
            driver.Frames(15);
            double lived = GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds - start;
            // Alpha should fall in a straight line from 255 to 0. After 250 ms it is 127.5, and
            // anything from 124.5 to 130.5 is accepted.
            Assert.InRange(GameDriver.Field<float>(sparkle, "mAlphaValue"), 255 - 255 * lived / 500 - 3, 255 - 255 * lived / 500 + 3);
        }

        [Fact]
        public void ActivePairMovesSwapsDropsFasterAndPauses()
        {
            driver.StartContinuousGame();
            DoubleBlock pair = ActivePair();
            // One column step is a block's width plus one dividing line.
            float column = GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth;

            float x = pair.BlockPosition.X;
            // The second argument is the number of updates the key is held, and one update moves
            // exactly one column.
            driver.Press(Keys.Right, 1);
            Assert.Equal(x + column, pair.BlockPosition.X);
            driver.Press(Keys.Left, 1);
            Assert.Equal(x, pair.BlockPosition.X);

            Block top = pair.TopBlock;
            // Space swaps the two blocks: the old top becomes the bottom, so it now sits lower, at
            // a greater Y.
            driver.Press(Keys.Space, 1);
            Assert.Same(top, pair.BottomBlock);
            Assert.True(top.BlockPosition.Y > pair.TopBlock.BlockPosition.Y);

            // One frame without input measures the normal fall, so the Down check can demand at
            // least that much plus VMovement.
            float y = pair.BlockPosition.Y;
            driver.Frames(1);
            float fall = pair.BlockPosition.Y - y;
            y = pair.BlockPosition.Y;
            driver.Press(Keys.Down, 1);
            Assert.True(pair.BlockPosition.Y - y >= fall + GlobalObjects.VMovement);

            // P opens the pause menu, and Enter on its first button resumes play.
            driver.Press(Keys.P, 1);
            Assert.Equal(GlobalObjects.GameState.PauseMenu, GlobalObjects.CurrentGameState);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.Playing, GlobalObjects.CurrentGameState);
        }

        [Fact]
        public void HeldMovementRepeatsEveryStateDecayUpdates()
        {
            driver.StartContinuousGame();
            DoubleBlock pair = ActivePair();
            float column = GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth;
            float x = pair.BlockPosition.X;

            // The press moves at once, then once more for each StateDecay updates held.
            driver.Press(Keys.Right, 1 + 2 * GlobalObjects.StateDecay);
            // With a StateDecay of 5, holding for 11 updates moves the pair at updates 1, 6 and
            // 11, three columns in all. Holding one update less would give only two.
            Assert.Equal(x + 3 * column, pair.BlockPosition.X);
        }

        [Fact]
        public void NextAndPreviousKeysChangeTheControlledPair()
        {
            driver.StartContinuousGame();
            int first = GlobalObjects.activeBlockID;

            // Impossible releases a pair every second; control stays with the first.
            GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Impossible;
            // The 70 frames let exactly one more pair be released. The difficulty is put back
            // before the asserts, so a failure cannot leave it on Impossible.
            driver.Frames(70);
            GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Increasing;
            Assert.Equal(2, GlobalObjects.CurrentObjectTracker.ActiveBlocks.Count);
            Assert.Equal(first, GlobalObjects.activeBlockID);
            // NextBlock is the newer pair. D moves control to it and A moves control back.
            int second = GlobalObjects.NextBlock.ID;
            Assert.NotEqual(first, second);

            driver.Press(Keys.D, 1);
            Assert.Equal(second, GlobalObjects.activeBlockID);
            driver.Press(Keys.A, 1);
            Assert.Equal(first, GlobalObjects.activeBlockID);

            // With no pair still falling, there is none to control, and the game goes on.
            foreach (DoubleBlock pair in GlobalObjects.CurrentObjectTracker.ActiveBlocks.Values)
            {
                // Disposing pairs no longer count as falling, so after one update ActiveBlock is
                // null rather than the last controlled pair.
                pair.CurrentState = BlockBase.BlockState.Disposing;
            }
            driver.Frames(1);
            Assert.Null(GlobalObjects.ActiveBlock);
        }

        [Fact]
        public void ReachingTheLevelsPointsMovesOnToTheGarden()
        {
            driver.StartContinuousGame();
            int target = GlobalObjects.ActiveLevel.PointToNextLevel;

            // The board fades out once the points reach the target, then the next level begins.
            GlobalObjects.Points = target;
            // The 300-frame cap makes the test fail on the asserts below instead of hanging if the
            // level never changes.
            for (int frame = 0; frame < 300 && GlobalObjects.currentLevel == 1; frame++)
            {
                driver.Frames(1);
            }

            Assert.Equal(2, GlobalObjects.currentLevel);
            Assert.Equal("The Garden", GlobalObjects.CurrentLevelName);
            // Level 2 needs twice the points of level 1.
            Assert.Equal(2 * target, GlobalObjects.ActiveLevel.PointToNextLevel);
            // Each queued pair's image must come from level 2's definitions, Level[1], indexed by
            // the block's Number counting from 1.
            Assert.All(GlobalObjects.ActiveLevel.NextBlocks, pair => Assert.Equal(
                GlobalObjects.CurrentLevelDefinitions.Level[1].PossibleBlocks[pair.TopBlock.Number - 1].ImagePath, pair.TopBlock.BlockImageName));
        }

        [Fact]
        public void ToppingOutShowsGameOverWhichRestartsOrReturnsToTitle()
        {
            driver.StartContinuousGame();
            ToppedOut();
            // The game over menu is a tracked object. Enter on its first button starts again with
            // the how-to-play screen and removes that menu.
            Assert.NotNull(GameDriver.Tracked<GameOverMenu>());
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.HowToPlay, GlobalObjects.CurrentGameState);
            Assert.Empty(GlobalObjects.CurrentObjectTracker.CurrentObjects.OfType<GameOverMenu>());

            // After 150 frames and Enter, the new game has a controlled pair again, which
            // ToppedOut needs.
            driver.Frames(150);
            driver.Press(Keys.Enter);
            ToppedOut();
            // The second game over button returns to the title.
            driver.Press(Keys.Down);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.TitleMenu, GlobalObjects.CurrentGameState);
        }

        /// <summary>
        /// Leaves a resting pair at the ceiling; the next release ends the game.
        /// </summary>
        private void ToppedOut()
        {
            DoubleBlock pair = ActivePair();
            // Taking the pair out of ActiveBlocks and making it passive turns it into a resting
            // pair. Setting its Y 2 pixels above boundary.Y puts it past the top of the board.
            pair.CurrentState = BlockBase.BlockState.Passive;
            GlobalObjects.CurrentObjectTracker.ActiveBlocks.Remove(pair.ID);
            pair.BlockPosition.Y = GlobalObjects.boundary.Y - 2;
            // Clears the old id, so it no longer points at the pair just removed.
            GlobalObjects.activeBlockID = 0;
            // Two frames are enough for the next release to meet the pair at the top of the board.
            driver.Frames(2);
            Assert.Equal(GlobalObjects.GameState.GameOverMenu, GlobalObjects.CurrentGameState);
        }

        [Fact]
        public void BlackoutDarkensTheBoardUntilABlockBreaks()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                driver.ToTitle();
                // Button 2 starts the blackout game. The trial is off only for that start and is
                // turned back on right after.
                driver.Press(Keys.Down);
                driver.StartGameFromTitle();
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
            Assert.True(GlobalObjects.IsBlackout);

            driver.Frames(30);
            // The darkening shows in the bloom component's base intensity, which has dropped below
            // 0.9 after 30 frames.
            Assert.True(GlobalObjects.CurrentBloomComponent.Settings.BaseIntensity < 0.9f);

            ActivePair().TopBlock.Destroy();
            driver.Frames(1);
            // Breaking any block brings the intensity back to nearly full within one update.
            Assert.True(GlobalObjects.CurrentBloomComponent.Settings.BaseIntensity > 0.99f);
        }
    }
}
