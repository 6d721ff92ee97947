/*
 * Runs the sound settings menu, with three buttons for music volume, effects volume and returning
 * to options. Construction builds the buttons with IDs 1 to 3, and LoadContent must run next to
 * load them and make the menu music the only tracked audio. Each Update reads pause-menu input. Up
 * and down move the selection with wraparound, while left and right change the global music or
 * effects volume, kept between 0 and 10, when a volume button is selected. Only the selected
 * button is updated, and once the game state is no longer SoundMenu, the menu and its music leave
 * the global trackers. Draw paints the background, the buttons, and each volume number centred
 * under its button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
    [Serializable]
    public class SoundMenu
    {
        Vector2 MenuPosition;
        Vector2 MenuSize;
        int MaxButtons;
        AudioObject Music;
        List<Button> CurrentButtons = new List<Button>();
        int CurrentButton = 1;

        public SoundMenu(Vector2 menuPosition, Vector2 menuSize)
        {
            MenuPosition = menuPosition;
            MenuSize = menuSize;

            // MaxButtons is raised before each Add, so IDs run 1, 2, 3 to match CurrentButton. The
            // rows sit 80 pixels apart, starting at one sixth of the title-safe height.
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2f, (HelperFunctions.ObserveTitleSafeArea().Y / 6f)), "MUSIC VOLUME", true, GlobalObjects.ButtonEvent.ChangeMusicVolume, true, true));

            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2f, (HelperFunctions.ObserveTitleSafeArea().Y / 6f) + 80), "SOUND EFFECTS VOLUME", false, GlobalObjects.ButtonEvent.ChangeSFXVolume, true, true));

            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2f, (HelperFunctions.ObserveTitleSafeArea().Y / 6f) + 160), "RETURN TO OPTIONS", false, GlobalObjects.ButtonEvent.Options, true, true));
        }

        public void LoadContent()
        {
            foreach (Button button in CurrentButtons)
            {
                button.LoadContent();
            }


            // Clearing first drops whatever audio the previous screen tracked, leaving only this
            // menu's music.
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
            Music = new AudioObject("OptionsMenu", true);
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
        }

        public void Update()
        {
            string keyPressed = "";
            // Navigation shares the pause menu's input reader, which also reports left and right.
            ControlBase.MenuState movement = ControlBase.GetPauseMenuMovement(out keyPressed);

            // The selection moves one step per active button, normally just one. Dropping the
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

            // Right raises the volume tied to the selected button and stops at 10, so a press at
            // 10 leaves it unchanged. The return button has neither event, so left and right do
            // nothing while it is selected.
            if (movement == ControlBase.MenuState.Right)
            {
                foreach (Button button in CurrentButtons)
                {
                    if (button.Active == true)
                    {
                        if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeMusicVolume)
                        {
                            if (GlobalObjects.MusicVolume < 10)
                            {
                                GlobalObjects.MusicVolume++;
                            }
                        }
                        else if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeSFXVolume)
                        {
                            if (GlobalObjects.SFXVolume < 10)
                            {
                                GlobalObjects.SFXVolume++;
                            }
                        }
                    }
                }
            }

            // Left mirrors Right and stops at 0.
            if (movement == ControlBase.MenuState.Left)
            {
                foreach (Button button in CurrentButtons)
                {
                    if (button.Active == true)
                    {
                        if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeMusicVolume)
                        {
                            if (GlobalObjects.MusicVolume > 0)
                            {
                                GlobalObjects.MusicVolume--;
                            }
                        }
                        else if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeSFXVolume)
                        {
                            if (GlobalObjects.SFXVolume > 0)
                            {
                                GlobalObjects.SFXVolume--;
                            }
                        }
                    }
                }
            }
            
            // Wraps the ends: Down past 3 returns to 1, and Up past 1 returns to 3.
            if (CurrentButton > MaxButtons && movement == ControlBase.MenuState.Down)
            {
                CurrentButton = 1;
            }


            if (CurrentButton < 1 && movement == ControlBase.MenuState.Up)
            {
                CurrentButton = MaxButtons;
            }


            // The wrap keeps CurrentButton between 1 and MaxButtons, so Find has a match.
            Button theButton = CurrentButtons.Find(button => button.ID == CurrentButton);
            theButton.Active = true;

            foreach (Button button in CurrentButtons)
            {
                if (button.Active == true)
                {
                    button.Update();
                }
            }
            // Leaving the SoundMenu state removes this menu and its music from the trackers, and
            // PlayAll still runs afterwards.
            if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.SoundMenu)
            {
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
                GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Remove(Music);
            }
            GlobalObjects.CurrentAudioTracker.PlayAll();
        }

        public void Draw()
        {
            // Uses the "Pause-Menu" source rectangle from the SoundMenu sheet. It is drawn before
            // the buttons so they appear on top.
            GlobalObjects.spriteBatchObject.Draw
                (GlobalObjects.SoundMenu.Texture, new Rectangle((int)MenuPosition.X,
                    (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y),
                    GlobalObjects.SoundMenu.SourceRectangle("Pause-Menu"), Color.White);

            foreach (Button button in CurrentButtons)
            {
                // Volume buttons draw the button and then queue the current value; other buttons
                // are only drawn.
                if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeMusicVolume)
                {
                    button.Draw();
                    // The value is centred under the measured button text, 30 pixels below the
                    // button. A 200-pixel text and a 20-pixel number give an x offset of 100 - 10
                    // = 90 from the button's left, plus the title-safe offset. The value is queued
                    // in FontsToDraw rather than drawn here.
                    GlobalObjects.FontsToDraw.Add(new FontDraw(button.Font, GlobalObjects.MusicVolume.ToString(CultureInfo.InvariantCulture), new Vector2(button.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + button.Font.MeasureString(button.Text).X / 2f - button.Font.MeasureString(GlobalObjects.MusicVolume.ToString(CultureInfo.InvariantCulture)).X / 2f, button.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30), Color.Blue));
                }
                else if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeSFXVolume)
                {
                    button.Draw();
                    GlobalObjects.FontsToDraw.Add(new FontDraw(button.Font, GlobalObjects.SFXVolume.ToString(CultureInfo.InvariantCulture), new Vector2(button.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + button.Font.MeasureString(button.Text).X / 2f - button.Font.MeasureString(GlobalObjects.SFXVolume.ToString(CultureInfo.InvariantCulture)).X / 2f, button.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30), Color.Blue));
                }
                else
                {
                    button.Draw();
                }
            }
        }
    }
}
