/*
 * Drives the real game through its title and options menus with simulated key presses and checks
 * the results in the static GlobalObjects state, reading private fields by name through GameDriver
 * where no public member shows them. Every test shares one GameDriver and the same static state,
 * so each one starts from driver.ToTitle or a new game. The tests that change an option, the trial
 * flag or a key binding put it back afterwards, mostly in a finally block. Buttons are found by
 * counting presses from each menu's first button, so these tests depend on the order of the
 * buttons in every menu.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using AldaTec.resistanceBlocks.Engine;
using AldaTec.resistanceBlocks.Engine.Menus;
using AldaTec.resistanceBlocks.Static;
using Xunit;

namespace resistanceBlocks.Tests
{
    /// <summary>
    /// Being in the "Game" collection makes xUnit run these tests one at a time with the other
    /// classes in it and hand them all the same GameDriver, which matters because GlobalObjects is
    /// static.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameDriver driver;

        public MenuTests(GameDriver driver)
        {
            this.driver = driver;
        }

        /// <summary>
        /// From the title's first button, down to OPTIONS and into it.
        /// </summary>
        private void OpenOptions()
        {
            // Three Downs go from button 1 to button 4, OPTIONS. Callers must have the title
            // highlight on button 1, as it is right after ToTitle.
            driver.Press(Keys.Down);
            driver.Press(Keys.Down);
            driver.Press(Keys.Down);
            driver.Press(Keys.Enter);
            // Failing here stops a test before its later presses land in the wrong menu.
            Assert.Equal(GlobalObjects.GameState.OptionsMenu, GlobalObjects.CurrentGameState);
        }

        private static int Highlighted()
        {
            // CurrentButton counts from 1: the first title button reads 1 and the hidden
            // MARKETPLACE slot would read 5.
            return GameDriver.Field<int>(GameDriver.Tracked<TitleMenu>(), "CurrentButton");
        }

        [Fact]
        public void TitleMenuMovesWrapsAndStepsOverTheHiddenMarketplace()
        {
            driver.ToTitle();
            Assert.Equal(1, Highlighted());

            // Nobody is signed in to buy, so MARKETPLACE (5) is blank and skipped.
            driver.Press(Keys.Up);
            // Up from 1 wraps to the last button, 6. The next Up skips 5 and lands on 4. Down from
            // 4 skips 5 back to 6, and a further Down wraps to 1.
            Assert.Equal(6, Highlighted());
            driver.Press(Keys.Up);
            Assert.Equal(4, Highlighted());
            driver.Press(Keys.Down);
            Assert.Equal(6, Highlighted());
            driver.Press(Keys.Down);
            Assert.Equal(1, Highlighted());

            // No input leaves the highlight where it is.
            driver.Frames(20);
            Assert.Equal(1, Highlighted());
        }

        [Fact]
        public void TrialLocksBlackoutGameAndDrawsItGray()
        {
            driver.ToTitle();
            // One Down highlights button 2, which this test treats as the blackout game. With the
            // simulated trial on, Enter there must leave the title where it is.
            driver.Press(Keys.Down);
            GlobalObjects.FontsToDraw.Clear();
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.TitleMenu, GlobalObjects.CurrentGameState);

            // CUSTOM GAME is not highlighted, and is drawn in its trial color.
            Button custom = GameDriver.Field<List<Button>>(GameDriver.Tracked<TitleMenu>(), "CurrentButtons").Single(b => b.Text == "CUSTOM GAME");
            GlobalObjects.FontsToDraw.Clear();
            custom.Draw();
            Assert.Equal(Color.Gray, GameDriver.Field<Color>(GlobalObjects.FontsToDraw.Single(), "FontColor"));

            // The highlight is still on button 2, so a second Enter with the trial off shows that
            // only the trial blocked the start. The finally block turns the trial back on for the
            // other tests.
            Guide.SimulateTrialMode = false;
            try
            {
                driver.Press(Keys.Enter);
                Assert.Equal(GlobalObjects.GameState.HowToPlay, GlobalObjects.CurrentGameState);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void CustomGamePlaysOnlyThePickedLevels()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                driver.ToTitle();
                // Two Downs highlight button 3, CUSTOM GAME.
                driver.Press(Keys.Down);
                driver.Press(Keys.Down);

                // With no icon picked, Enter leaves the title where it is.
                driver.Press(Keys.Enter);
                Assert.Equal(GlobalObjects.GameState.TitleMenu, GlobalObjects.CurrentGameState);

                // One picked level is played endlessly.
                driver.Press(Keys.E);
                driver.Press(Keys.X);
                // E moved the level cursor from level 1 to level 2 and X picked it, which is why
                // currentLevel is 2. A PointToNextLevel of int.MaxValue means the level is never
                // left.
                driver.StartGameFromTitle();
                Assert.Equal(2, GlobalObjects.currentLevel);
                Assert.True(GlobalObjects.EndlessLevel);
                Assert.Equal(int.MaxValue, GlobalObjects.ActiveLevel.PointToNextLevel);

                // Two picked levels: the game starts on the lower and plays just those two.
                driver.ToTitle();
                driver.Press(Keys.Down);
                driver.Press(Keys.Down);
                // E, E reaches level 3 and X picks it. Q, Q goes back to level 1 and X picks that
                // one too.
                driver.Press(Keys.E);
                driver.Press(Keys.E);
                driver.Press(Keys.X);
                driver.Press(Keys.Q);
                driver.Press(Keys.Q);
                driver.Press(Keys.X);
                driver.StartGameFromTitle();
                Assert.Equal(1, GlobalObjects.currentLevel);
                // Level 2 from the first round is missing from the list, so the picks start empty
                // again after ToTitle.
                Assert.Equal(new List<int> { 1, 3 }, GlobalObjects.PossibleLevels);
                Assert.False(GlobalObjects.EndlessLevel);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void VideoOptionsTurnOnColorblindModeAndSizeTheBlocks()
        {
            driver.StartContinuousGame();
            // Column count at the current block size, which the finally block resets to 30. It is
            // compared once the blocks have grown.
            int columnsAt30 = GameDriver.Field<int>(GlobalObjects.ActiveLevel, "MaxBlockShoot");

            driver.ToTitle();
            OpenOptions();
            // One Down from the first OPTIONS button, then Enter, opens GRAPHICS.
            driver.Press(Keys.Down);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.GraphicsMenu, GlobalObjects.CurrentGameState);
            try
            {
                // COLORBLIND MODE is the fourth button, BLOCK SIZE the fifth.
                driver.Press(Keys.Down);
                driver.Press(Keys.Down);
                driver.Press(Keys.Down);
                driver.Press(Keys.Right);
                driver.Press(Keys.Down);
                // One Right on BLOCK SIZE takes it from 30 to 35, the size the new game below is
                // checked for.
                driver.Press(Keys.Right);
                Assert.True(GlobalObjects.ColorBlindMode);

                driver.StartContinuousGame();
                Assert.Equal(new Vector2(35, 35), GlobalObjects.ActiveLevel.BlockSize);
                // Both the level and the blocks of the newly released pair use the new size.
                Assert.Equal(new Vector2(35, 35), GlobalObjects.CurrentObjectTracker.ActiveBlocks[GlobalObjects.activeBlockID].TopBlock.BlockSize);

                // Fewer, wider columns, and all of them still fit on the board.
                int columns = GameDriver.Field<int>(GlobalObjects.ActiveLevel, "MaxBlockShoot");
                Assert.True(columns < columnsAt30);
                // MaxBlockShoot columns plus one more, each a block and a line wide, must still
                // fit. For example, with a line width of 2 and 20 columns, 21 × 37 = 777 must not
                // exceed boundary.Width.
                Assert.True((columns + 1) * (35 + GlobalObjects.ActiveLevel.LineWidth) <= GlobalObjects.boundary.Width);
            }
            finally
            {
                // These are reset in finally, so later tests get the normal board even when an
                // assert above fails.
                GlobalObjects.ColorBlindMode = false;
                GlobalObjects.CurrentBlockSize = 30;
            }
        }

        [Fact]
        public void SoundOptionsSetTheMusicCategoryVolume()
        {
            driver.ToTitle();
            // Read after ToTitle and before the sound menu changes it, so the value can be
            // restored.
            int musicVolume = GlobalObjects.MusicVolume;
            OpenOptions();
            // Two Downs from the first OPTIONS button, then Enter, open SOUND.
            driver.Press(Keys.Down);
            driver.Press(Keys.Down);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.SoundMenu, GlobalObjects.CurrentGameState);
            try
            {
                // Left on the first SOUND button lowers the music setting by one step.
                driver.Press(Keys.Left);
                Assert.Equal(musicVolume - 1, GlobalObjects.MusicVolume);

                driver.StartContinuousGame();
                AudioEngine engine = GameDriver.Field<AudioEngine>(GlobalObjects.CurrentAudioTracker, "Engine");
                object music = engine.GetCategory("Music");
                // A new game hands the setting to the Music category at a tenth per step: a
                // setting of 8 lowered to 7 must read 0.7f.
                Assert.Equal((musicVolume - 1) / 10f, GameDriver.Field<float[]>(music, "_volume")[0]);
            }
            finally
            {
                GlobalObjects.MusicVolume = musicVolume;
            }
        }

        [Fact]
        public void OptionsChangedInTheMenusAreSavedAndLoadedAgain()
        {
            driver.ToTitle();
            int stateDecay = GlobalObjects.StateDecay;

            // OPTIONS, then GAMEPLAY: HORIZONTAL SPEED one step faster.
            OpenOptions();
            // Enter on the first OPTIONS button opens GAMEPLAY. Its first button takes Right as a
            // smaller StateDecay.
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.GameplayMenu, GlobalObjects.CurrentGameState);
            driver.Press(Keys.Right);
            Assert.Equal(stateDecay - 1, GlobalObjects.StateDecay);

            // Back to OPTIONS, then leaving it writes the options.
            driver.Press(Keys.Up);
            // Up wraps from the first button to the last, which returns to OPTIONS. The same move
            // there returns to the title.
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.OptionsMenu, GlobalObjects.CurrentGameState);
            driver.Press(Keys.Up);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.TitleMenu, GlobalObjects.CurrentGameState);

            // A later start selects the storage device and loads them again.
            GlobalObjects.StateDecay = stateDecay;
            GlobalObjects.CurrentStorageBuilder.SelectStorageDevice();
            Assert.Equal(stateDecay - 1, GlobalObjects.StateDecay);

            // A serialized snapshot keeps its own values when the options change after it.
            MemoryStream saved = new MemoryStream();
            // saved holds the options at stateDecay - 1. The second snapshot, taken after the
            // reset, goes to a stream of its own and must not change what saved deserializes to.
            HelperFunctions.SerializeObjectAsBinary(saved, new GlobalObjectsState());
            GlobalObjects.StateDecay = stateDecay;
            HelperFunctions.SerializeObjectAsBinary(new MemoryStream(), new GlobalObjectsState());
            // Loading the saved snapshot writes its options back into GlobalObjects, so StateDecay
            // must return to stateDecay - 1.
            HelperFunctions.DeserializeObjectFromBinary(new MemoryStream(saved.ToArray())).LoadOptionState();
            Assert.Equal(stateDecay - 1, GlobalObjects.StateDecay);
            GlobalObjects.StateDecay = stateDecay;
        }

        [Fact]
        public void ControllerMenuBindsTheHighlightedControlToTheNextKey()
        {
            driver.ToTitle();
            string quickDrop = GlobalObjects.QuickDropControl;
            OpenOptions();
            // Two Ups from the first OPTIONS button wrap past the last button, the way back to the
            // title, to CONTROLLER.
            driver.Press(Keys.Up);
            driver.Press(Keys.Up);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.ControllerMenu, GlobalObjects.CurrentGameState);

            // The first key pressed in CONTROLLER binds the highlighted control, here quick drop,
            // which is stored by the key's name.
            driver.Press(Keys.S);
            Assert.Equal("S", GlobalObjects.QuickDropControl);
            // This is restored without a finally block, so a failed assert above leaves S bound.
            GlobalObjects.QuickDropControl = quickDrop;
        }
    }
}
