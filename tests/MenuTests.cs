using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using AldaTec.resistanceBlocks.Engine.Menus;
using AldaTec.resistanceBlocks.Static;
using Xunit;

namespace resistanceBlocks.Tests
{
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
            driver.Press(Keys.Down);
            driver.Press(Keys.Down);
            driver.Press(Keys.Down);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.OptionsMenu, GlobalObjects.CurrentGameState);
        }

        private static int Highlighted()
        {
            return GameDriver.Field<int>(GameDriver.Tracked<TitleMenu>(), "CurrentButton");
        }

        [Fact]
        public void TitleMenuMovesWrapsAndStepsOverTheHiddenMarketplace()
        {
            driver.ToTitle();
            Assert.Equal(1, Highlighted());

            // Nobody is signed in to buy, so MARKETPLACE (5) is blank and skipped.
            driver.Press(Keys.Up);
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
            driver.Press(Keys.Down);
            GlobalObjects.FontsToDraw.Clear();
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.TitleMenu, GlobalObjects.CurrentGameState);

            // CUSTOM GAME is not highlighted, and is drawn in its trial color.
            Button custom = GameDriver.Field<List<Button>>(GameDriver.Tracked<TitleMenu>(), "CurrentButtons").Single(b => b.Text == "CUSTOM GAME");
            GlobalObjects.FontsToDraw.Clear();
            custom.Draw();
            Assert.Equal(Color.Gray, GameDriver.Field<Color>(GlobalObjects.FontsToDraw.Single(), "FontColor"));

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
        public void OptionsChangedInTheMenusAreSavedAndLoadedAgain()
        {
            driver.ToTitle();
            int stateDecay = GlobalObjects.StateDecay;

            // OPTIONS, then GAMEPLAY: HORIZONTAL SPEED one step faster.
            OpenOptions();
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.GameplayMenu, GlobalObjects.CurrentGameState);
            driver.Press(Keys.Right);
            Assert.Equal(stateDecay - 1, GlobalObjects.StateDecay);

            // Back to OPTIONS, then leaving it writes the options.
            driver.Press(Keys.Up);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.OptionsMenu, GlobalObjects.CurrentGameState);
            driver.Press(Keys.Up);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.TitleMenu, GlobalObjects.CurrentGameState);

            // A later start selects the storage device and loads them again.
            GlobalObjects.StateDecay = stateDecay;
            GlobalObjects.CurrentStorageBuilder.SelectStorageDevice();
            Assert.Equal(stateDecay - 1, GlobalObjects.StateDecay);
            GlobalObjects.StateDecay = stateDecay;
        }

        [Fact]
        public void ControllerMenuBindsTheHighlightedControlToTheNextKey()
        {
            driver.ToTitle();
            string quickDrop = GlobalObjects.QuickDropControl;
            OpenOptions();
            driver.Press(Keys.Up);
            driver.Press(Keys.Up);
            driver.Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.ControllerMenu, GlobalObjects.CurrentGameState);

            driver.Press(Keys.S);
            Assert.Equal("S", GlobalObjects.QuickDropControl);
            GlobalObjects.QuickDropControl = quickDrop;
        }
    }
}
