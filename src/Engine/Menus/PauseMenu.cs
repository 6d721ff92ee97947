/*
 * Runs the three-option pause menu. The constructor stamps the pause start time once and builds
 * buttons with IDs 1 to 3. LoadContent must follow to load the buttons and replace the tracked
 * audio with the menu's music. Each Update moves the selection on up or down with wraparound and
 * updates only the selected button. Once the game state is no longer PauseMenu, Update takes this
 * menu and its music out of the global trackers. Draw paints the background, then the buttons.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.Controls;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Engine.Audio;
using System.Xml.Serialization;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
    public class PauseMenu
    {
        Vector2 MenuPosition;
        Vector2 MenuSize;
        int MaxButtons;
        AudioObject Music;

        [XmlIgnore]
        List<Button> CurrentButtons = new List<Button>();
        int CurrentButton = 1;

        /// <summary>
        /// Builds no buttons; only the other constructor fills the menu.
        /// </summary>
        public PauseMenu() { }

        public PauseMenu(Vector2 menuPosition, Vector2 menuSize)
        {
            if (GlobalObjects.StartPauseMenu == 0)
            {
                // Set only while it is still zero, so building the menu again keeps the first
                // recorded start time.
                GlobalObjects.StartPauseMenu = GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds;
            }
            MenuPosition = menuPosition;
            MenuSize = menuSize;

            // Incrementing before each Add numbers the buttons 1, 2, 3, which matches
            // CurrentButton's starting value of 1. The rows sit 80 pixels apart.
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.Yellow, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2f, (HelperFunctions.ObserveTitleSafeArea().Y / 6f)), "RESUME GAME", true, GlobalObjects.ButtonEvent.ResumeGame, true, true));

            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.Yellow, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2f, (HelperFunctions.ObserveTitleSafeArea().Y / 6f)  + 80), "OPTIONS", false, GlobalObjects.ButtonEvent.Options, true, true));

            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.Yellow, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2f, (HelperFunctions.ObserveTitleSafeArea().Y / 6f) + 160), "RETURN TO TITLE", false, GlobalObjects.ButtonEvent.ReturnToTitle, true, true));
        }

        public void LoadContent()
        {
            foreach(Button button in CurrentButtons)
            {
                button.LoadContent();
            }

            // Clearing first leaves the menu music as the only tracked audio.
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
            Music = new AudioObject("OptionsMenu", true);
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
        }

        public void Update()
        {
            string keyPressed = "";
            ControlBase.MenuState movement = ControlBase.GetPauseMenuMovement(out keyPressed);

            // CurrentButton moves one step for each active button, normally just one. Dropping the
            // active flag lets the button chosen below be the only active one.
            if (movement == ControlBase.MenuState.Up)
            {
                foreach (Button button in CurrentButtons)
                {
                    if (button.Active == true)
                    {
                        button.Active = false;
                        CurrentButton--;
                    }
                }
            }


            if (movement == ControlBase.MenuState.Down)
            {
                foreach (Button button in CurrentButtons)
                {
                    if (button.Active == true)
                    {
                        button.Active = false;
                        CurrentButton++;
                    }
                }
            
            }

            
            // Wraps the ends: Down from 3 gives 4, which resets to 1; Up from 1 gives 0, which
            // becomes 3.
            if (CurrentButton > MaxButtons && movement == ControlBase.MenuState.Down)
            {
                CurrentButton = 1;
            }


            if (CurrentButton < 1 && movement == ControlBase.MenuState.Up)
            {
                CurrentButton = MaxButtons;
            }


            // The wrap keeps CurrentButton between 1 and MaxButtons, so Find has a button to
            // return.
            Button theButton = CurrentButtons.Find(button => button.ID == CurrentButton);
            theButton.Active = true;

            foreach (Button button in CurrentButtons)
            {
                if (button.Active == true)
                {
                    button.Update();
                }
            }

            // Leaving the pause state removes the menu and its music here, and the rest of this
            // call still runs.
            if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.PauseMenu)
            {
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
                GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Remove(Music);
            }
            GlobalObjects.CurrentAudioTracker.PlayAll();
        }

        public void Draw()
        {
            GlobalObjects.spriteBatchObject.Draw
                (GlobalObjects.PauseMenu.Texture, new Rectangle((int)MenuPosition.X,
                    (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y),
                    GlobalObjects.PauseMenu.SourceRectangle("Pause-Menu"), Color.White);

            foreach (Button button in CurrentButtons)
            {
                button.Draw();
            }
        }
    }
}
