/*
 * Runs the options screen. The constructor lays out five buttons down the title-safe area, and
 * LoadContent loads them and replaces the audio tracker's contents with this menu's track. Update
 * runs each frame: it moves the highlight, updates only the highlighted button and polls the
 * global game state. Once that state is no longer OptionsMenu, Update takes the menu out of the
 * object tracker, saves options to a connected storage device and drops the menu's music. Draw
 * paints the background region and then every button on top.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.Controls;
using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Engine.Storage;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
    [Serializable]
    public class OptionsMenu
    {

        /// <summary>
        /// Buttons in layout order; Update finds the highlighted one by comparing each button's ID
        /// with CurrentButton.
        /// </summary>
        private List<Button> CurrentButtons = new List<Button>();

        Vector2 MenuPosition, MenuSize;

        /// <summary>
        /// 1-based index of the highlighted button; it starts on GAMEPLAY, the only button built
        /// with true in the position after its label.
        /// </summary>
        int CurrentButton = 1;
        /// <summary>
        /// Incremented before each of the first four buttons and once more before the return
        /// button, so it ends at 5 and is the upper bound for wrap-around.
        /// </summary>
        private int MaxButtons = 0;

        AudioObject Music;

        public OptionsMenu(Vector2 menuPosition, Vector2 menuSize, bool gameInProgress)
        {
            this.MenuPosition = menuPosition;
            this.MenuSize = menuSize;

            // Stored globally rather than in a field; the branch below uses it to choose whether
            // the last button leads back to the pause menu or to the title.
            GlobalObjects.GameInProgress = gameInProgress;

            //add the optionsMenu button list
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, HelperFunctions.ObserveTitleSafeArea().Y / 6), "GAMEPLAY", true, GlobalObjects.ButtonEvent.GameplayOptions, true,true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, HelperFunctions.ObserveTitleSafeArea().Y / 6 + 80), "VIDEO", false, GlobalObjects.ButtonEvent.GraphicsOptions, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, HelperFunctions.ObserveTitleSafeArea().Y / 6 + 160), "SOUND", false, GlobalObjects.ButtonEvent.SoundOptions, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, HelperFunctions.ObserveTitleSafeArea().Y / 6 + 240), "CONTROLS", false, GlobalObjects.ButtonEvent.ControlOptions, true, true));
            MaxButtons++;

            if (GlobalObjects.GameInProgress)
            {
                // Placed at +410 rather than the next 80-pixel step (+320), leaving a gap above
                // the return entry; both branches use the same position.
                CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, HelperFunctions.ObserveTitleSafeArea().Y / 6 + 410), "RETURN TO MENU", false, GlobalObjects.ButtonEvent.ReturnToPause, true, true));
            }
            else
            {
                CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, HelperFunctions.ObserveTitleSafeArea().Y / 6 + 410), "RETURN TO TITLE", false, GlobalObjects.ButtonEvent.ReturnToTitle, true, true));
            }
        }

        public void LoadContent()
        {
            foreach (Button button in this.CurrentButtons)
            {
                button.LoadContent();
            }

            //music
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();

            // The tracker was just cleared, so this track is the only one PlayAll in Update will
            // play while the menu is open.
            Music = new AudioObject("OptionsMenu", true);

            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
        }

        public void Update()
        {
            string keyPressed;

            // One navigation step is read per frame; keyPressed is not used afterwards.
            ControlBase.MenuState CallState = ControlBase.GetPauseMenuMovement(out keyPressed);

            // Every highlighted button is cleared and the index steps back once per button
            // cleared, so with exactly one highlighted button the index moves by one.
            if (CallState == ControlBase.MenuState.Up)
            {
                foreach (Button button in CurrentButtons)
                {
                    if (button.Active)
                    {
                        button.Active = false;
                        CurrentButton--;
                    }
                }
            }
            
            if (CallState == ControlBase.MenuState.Down)
            {
                foreach (Button button in CurrentButtons)
                {
                    if (button.Active)
                    {
                        button.Active = false;
                        CurrentButton++;
                    }
                }
            }

            // Wrap-around with five buttons: Down from 5 gives 6, which resets to 1; Up from 1
            // gives 0, which becomes 5.
            if (CurrentButton > MaxButtons && CallState == ControlBase.MenuState.Down)
            {
                CurrentButton = 1;
            }
            if (CurrentButton < 1 && CallState == ControlBase.MenuState.Up)
            {
                CurrentButton = MaxButtons;
            }

            // Re-highlights the button whose ID equals the index each frame, including frames with
            // no movement.
            Button activeButton = CurrentButtons.Find(
                delegate(Button button)
                {
                    return button.ID == CurrentButton;
                });

            activeButton.Active = true;

            // Only the highlighted button is updated, so only it reacts this frame.
            foreach (Button button in CurrentButtons)
            {
                if (button.Active)
                {
                    button.Update();
                }
            }

            //switch this off if we go exit the state
            if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.OptionsMenu)
            {
                // The menu detects its own exit by polling the global state each frame.
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);

                //save
                if (GlobalObjects.CurrentStorageBuilder.currentStorageState != null)
                {
                    // Options are written only when a storage state exists, it has a device, and
                    // that device reports connected; otherwise leaving the menu saves nothing.
                    if (GlobalObjects.CurrentStorageBuilder.currentStorageState.Device != null)
                    {
                        if (GlobalObjects.CurrentStorageBuilder.currentStorageState.Device.IsConnected)
                        {
                            SaveGame.SaveOptions(GlobalObjects.CurrentStorageBuilder.currentStorageState.Device);
                        }
                    }
                }
            }
         

            if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.OptionsMenu)
            {
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
                // Removing the track here means the PlayAll call below no longer includes this
                // menu's music.
                GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Remove(Music);
            } 
            
            // Runs every frame, including the frame on which the menu exits.
            GlobalObjects.CurrentAudioTracker.PlayAll();
        }

        public void Draw()
        {
            // GlobalObjects.OptionsMenu here is the sprite sheet field, not this class; its
            // "Pause-Menu" region is stretched over the menu rectangle before the buttons are
            // drawn.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.OptionsMenu.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y), GlobalObjects.OptionsMenu.SourceRectangle("Pause-Menu"), Color.White);

            foreach (Button button in CurrentButtons)
            {
                button.Draw();
            }
        }
    }
}
