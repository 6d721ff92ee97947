/*
 * Runs the graphics options menu: it builds six vertically stacked buttons, keeps one of them
 * highlighted as the player moves up and down, and uses left and right input to change the shared
 * display settings held in GlobalObjects. LoadContent must run before the first Update, because it
 * swaps the tracked audio for this menu's music. Each frame, Update reads menu input, moves the
 * highlight with wrap-around, adjusts the highlighted setting within its limits, and removes the
 * menu and its music from the trackers once the game state leaves GraphicsMenu. Draw renders the
 * panel and every button, and queues the current value of each setting beneath its label.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using AldaTec.resistanceBlocks.Static;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Globalization;
using AldaTec.resistanceBlocks.Engine;
using AldaTec.resistanceBlocks.Engine.Controls;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Engine.Audio;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
    [Serializable()]
    public class GraphicsMenu
    {
        /// <summary>
        /// One-based ID of the highlighted button; it must match a button ID by the time Update
        /// looks it up.
        /// </summary>
        private int CurrentButton = 1;
        /// <summary>
        /// Counts the buttons added so far; the constructor increments it before each Add, so the
        /// IDs run from 1 to 6 and this ends at 6.
        /// </summary>
        private int MaxButtons = 0;
        private Vector2 MenuPosition;
        private Vector2 MenuSize;
        List<Button> CurrentButtons = new List<Button>();
        private AudioObject Music;

        public GraphicsMenu(Vector2 menuPosition, Vector2 menuSize)
        {
            MenuPosition = menuPosition;
            MenuSize = menuSize;
            MaxButtons++;
            // All buttons sit at half the title-safe width, starting one sixth of the way down and
            // spaced 80 apart; with a title-safe height of 720, the rows are at 120, 200, 280,
            // 360, 440 and 520. Only this first button gets true as its fifth argument.
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y /6)),
                "SATURATION", true, GlobalObjects.ButtonEvent.ChangeSaturation, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 80),
                "BRIGHTNESS", false, GlobalObjects.ButtonEvent.ChangeBrightness, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 160),
                "CONTRAST", false, GlobalObjects.ButtonEvent.ChangeContrast, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 240),
                "COLORBLIND MODE", false, GlobalObjects.ButtonEvent.ChangeColorBlindMode, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 320),
                "BLOCK SIZE", false, GlobalObjects.ButtonEvent.ChangeBlockSize, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 400),
                "RETURN TO OPTIONS", false, GlobalObjects.ButtonEvent.Options, true, true));
        }

        public void LoadContent()
        {
            foreach (Button p in CurrentButtons)
            {
                p.LoadContent();
            }
            // Every tracked audio object is dropped before this menu's track is added, so
            // afterwards the tracker holds only this menu's music.
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();

            Music = new AudioObject("OptionsMenu", true);
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
        }

        public void Update()
        {
            string keyPressed = "";
            // keyPressed is filled by the call but not read here.
            ControlBase.MenuState movement = ControlBase.GetPauseMenuMovement(out keyPressed);


            // Every active button is deactivated and CurrentButton drops by one for each active
            // button it finds; when exactly one button is active, the highlight moves up by one
            // position.
            if (movement == ControlBase.MenuState.Up)
            {
                foreach (Button b in CurrentButtons)
                {
                    if (b.Active)
                    {
                        b.Active = false;
                        CurrentButton -= 1;

                    }
                }
            }

            if (movement == ControlBase.MenuState.Down)
            {
                foreach (Button b in CurrentButtons)
                {
                    if (b.Active)
                    {
                        b.Active = false;
                        CurrentButton += 1;

                    }
                }
            }

            // Right raises the setting tied to the highlighted button, stopping at its ceiling:
            // saturation stops at 20, brightness at 5 and contrast at 15.
            if (movement == ControlBase.MenuState.Right)
            {
                foreach (Button b in CurrentButtons)
                {
                    if (b.Active)
                    {
                        if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeMusicVolume)
                        {
                            if (GlobalObjects.MusicVolume < 10)
                            {
                                GlobalObjects.MusicVolume += 1;
                            }
                            
                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeSFXVolume)
                        {
                            if (GlobalObjects.SFXVolume < 10)
                            {
                                GlobalObjects.SFXVolume += 1;
                            }
                           
                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeSaturation)
                        {
                            if (GlobalObjects.Saturation < 20)
                            {
                                GlobalObjects.Saturation += 1f;
                            }

                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeBrightness)
                        {
                            if (GlobalObjects.Brightness < 5)
                            {
                                GlobalObjects.Brightness += 1f;
                            }

                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeContrast)
                        {
                            if (GlobalObjects.Contrast < 15)
                            {
                                GlobalObjects.Contrast += 1f;
                            }

                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeColorBlindMode)
                        {
                            GlobalObjects.ColorBlindMode = !GlobalObjects.ColorBlindMode;                              
                            
                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeBlockSize)
                        {
                            // Block size steps by 5 and wraps: 55 becomes 60, and 60 becomes 65,
                            // which is over 60 and resets to 30.
                            GlobalObjects.CurrentBlockSize += 5;
                            if (GlobalObjects.CurrentBlockSize > 60)
                            {
                                GlobalObjects.CurrentBlockSize = 30;
                            }

                        }

                    }

                }
            }

            // Left lowers the same settings down to their floors: saturation stops at 0,
            // brightness at -5 and contrast at 5. The color-blind toggle behaves the same as with
            // Right.
            if (movement == ControlBase.MenuState.Left)
            {
                foreach (Button b in CurrentButtons)
                {
                    if (b.Active)
                    {
                        if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeMusicVolume)
                        {
                            if (GlobalObjects.MusicVolume > 0)
                            {
                                GlobalObjects.MusicVolume -= 1;
                            }
                          
                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeSFXVolume)
                        {
                            if (GlobalObjects.SFXVolume > 0)
                            {
                                GlobalObjects.SFXVolume -= 1;
                            }

                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeSaturation)
                        {
                            if (GlobalObjects.Saturation > 0)
                            {
                                GlobalObjects.Saturation -= 1f;
                            }

                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeBrightness)
                        {
                            if (GlobalObjects.Brightness > -5)
                            {
                                GlobalObjects.Brightness -= 1f;
                            }

                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeContrast)
                        {
                            if (GlobalObjects.Contrast > 5)
                            {
                                GlobalObjects.Contrast -= 1f;
                            }  

                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeColorBlindMode)
                        {
                            GlobalObjects.ColorBlindMode = !GlobalObjects.ColorBlindMode;

                        }
                        else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeBlockSize)
                        {
                            // Decreasing wraps the other way: 35 becomes 30, and 30 becomes 25,
                            // which is under 30 and resets to 60.
                            GlobalObjects.CurrentBlockSize -= 5;
                            if (GlobalObjects.CurrentBlockSize < 30)
                            {
                                GlobalObjects.CurrentBlockSize = 60;
                            }

                        }
                    }

                }
            }

            // Wrap-around is checked only for the matching direction: Down from button 6 gives 7,
            // which becomes 1, and Up from button 1 gives 0, which becomes 6.
            if (CurrentButton > MaxButtons && movement == ControlBase.MenuState.Down)
            {
                CurrentButton = 1;
            }

            if (CurrentButton < 1 && movement == ControlBase.MenuState.Up)
            {
                CurrentButton = MaxButtons;
            }

            // The lookup by ID needs CurrentButton to lie between 1 and MaxButtons; the wrap
            // checks above keep it there after a single step.
            Button currentButtonToActivate = CurrentButtons.Find(button => button.ID == CurrentButton);
            currentButtonToActivate.Active = true;

            // Only the highlighted button is updated, so only it can act on input during this
            // frame.
            foreach (Button p in CurrentButtons)
            {
                if (p.Active)
                {
                    p.Update();
                }
            }

            // Once another state has taken over, the menu removes itself from the object tracker
            // and its music from the audio tracker. PlayAll still runs below in that same frame.
            if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.GraphicsMenu)
            {
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
                GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Remove(Music);

            }

            GlobalObjects.CurrentAudioTracker.PlayAll();

        }

        public void Draw()
        {
            // The whole panel is stretched over MenuPosition and MenuSize, using the "Pause-Menu"
            // region of the GraphicsMenu sprite sheet.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.GraphicsMenu.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y,
                (int)MenuSize.X, (int)MenuSize.Y), GlobalObjects.GraphicsMenu.SourceRectangle("Pause-Menu"), Color.White);
            foreach (Button b in CurrentButtons)
            {
                if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeMusicVolume)
                {
                    b.Draw();
                    // Value text is centred under the label: X is the button X plus the title-safe
                    // X offset, plus half the label width, minus half the value width. With a
                    // 200-pixel label and a 20-pixel value, the value starts 90 pixels right of
                    // the button's offset position, and it sits 30 pixels below the button.
                    GlobalObjects.FontsToDraw.Add(new FontDraw(b.Font, GlobalObjects.MusicVolume.ToString(CultureInfo.InvariantCulture), new Vector2(
                        (b.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (b.Font.MeasureString(b.Text).X / 2) - (b.Font.MeasureString(GlobalObjects.MusicVolume.ToString(CultureInfo.InvariantCulture)).X / 2)),
                        (b.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeSFXVolume)
                {
                    b.Draw();
                    GlobalObjects.FontsToDraw.Add(new FontDraw(b.Font, GlobalObjects.SFXVolume.ToString(CultureInfo.InvariantCulture), new Vector2(
                        (b.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (b.Font.MeasureString(b.Text).X / 2) - (b.Font.MeasureString(GlobalObjects.SFXVolume.ToString(CultureInfo.InvariantCulture)).X / 2)),
                        (b.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeSaturation)
                {
                    b.Draw();
                    GlobalObjects.FontsToDraw.Add(new FontDraw(b.Font, GlobalObjects.Saturation.ToString(CultureInfo.InvariantCulture), new Vector2(
                        (b.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (b.Font.MeasureString(b.Text).X / 2) - (b.Font.MeasureString(GlobalObjects.Saturation.ToString(CultureInfo.InvariantCulture)).X / 2)),
                        (b.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeBrightness)
                {
                    b.Draw();
                    // Brightness is stored from -5 to 5 but shown plus 5, so the player sees 0 to
                    // 10; a stored -5 appears as "0".
                    GlobalObjects.FontsToDraw.Add(new FontDraw(b.Font, (GlobalObjects.Brightness+5).ToString(CultureInfo.InvariantCulture), new Vector2(
                        (b.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (b.Font.MeasureString(b.Text).X / 2) - (b.Font.MeasureString((GlobalObjects.Brightness + 5).ToString(CultureInfo.InvariantCulture)).X / 2)),
                        (b.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeContrast)
                {
                    b.Draw();
                    // Contrast is stored from 5 to 15 but shown minus 5, so it also reads 0 to 10;
                    // a stored 15 appears as "10".
                    GlobalObjects.FontsToDraw.Add(new FontDraw(b.Font, (GlobalObjects.Contrast-5).ToString(CultureInfo.InvariantCulture), new Vector2(
                        (b.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (b.Font.MeasureString(b.Text).X / 2) - (b.Font.MeasureString((GlobalObjects.Contrast - 5).ToString(CultureInfo.InvariantCulture)).X / 2)),
                        (b.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeBlockSize)
                {
                    b.Draw();
                    GlobalObjects.FontsToDraw.Add(new FontDraw(b.Font, GlobalObjects.CurrentBlockSize.ToString(CultureInfo.InvariantCulture), new Vector2(
                        (b.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (b.Font.MeasureString(b.Text).X / 2) - (b.Font.MeasureString(GlobalObjects.CurrentBlockSize.ToString(CultureInfo.InvariantCulture)).X / 2)),
                        (b.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                else if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeColorBlindMode)
                {
                    b.Draw();
                    string blindmode = "";

                    // The boolean is shown as the word "On" or "Off", centred in the same way as
                    // the numeric values.
                    if (!GlobalObjects.ColorBlindMode)
                    {
                        blindmode = "Off";
                    }
                    else
                    {
                        blindmode = "On";
                    }

                        GlobalObjects.FontsToDraw.Add(new FontDraw(b.Font, blindmode, new Vector2(
                        (b.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (b.Font.MeasureString(b.Text).X / 2) - (b.Font.MeasureString(blindmode).X / 2)),
                        (b.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                else
                {
                    // Buttons that have no setting, such as the return button, are drawn without
                    // any value text.
                    b.Draw();
                }

            }
        }
    }
}
