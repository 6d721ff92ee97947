/*
 * Runs the title screen: the constructor builds a column of six main buttons and a grid of eight
 * level icons, resets global game flags, and loads fonts and music. Each frame, Update first waits
 * for a player to press Start, then selects a storage device. After that it turns menu input into
 * a highlighted main button, a highlighted level icon and toggled level selections, and rebuilds
 * the global level playlist from those selections. Draw paints the backdrop, the buttons and,
 * while the custom game entry is highlighted, the level grid with its hints. When the global state
 * leaves the title menu, the menu removes itself and its music from the shared trackers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
    /// <summary>
    /// The constructor calls LoadContent itself, so a new instance is ready to draw once created.
    /// </summary>
    [Serializable()]
    public class TitleMenu
    {
        /// <summary>
        /// Rectangle that every full-screen sprite of this menu is stretched into.
        /// </summary>
        Vector2 MenuPosition;
        Vector2 MenuSize;

        /// <summary>
        /// Incremented before each main button is added, so it ends at 6 and doubles as the highest
        /// button ID; IDs run 1 to 6.
        /// </summary>
        int MaxButtons = 0;
        List<Button> CurrentButtons = new List<Button>();
        /// <summary>
        /// ID (not list index) of the highlighted main button; starts on the first button, ID 1.
        /// </summary>
        int CurrentButton = 1;
        /// <summary>
        /// List index of the custom game button while it is highlighted, otherwise -1; Draw
        /// compares it with button ID minus one.
        /// </summary>
        int HoverButtonIndex = -1;
        Engine.Audio.AudioObject Music;

        /// <summary>
        /// Serves as the next level icon ID while building and ends at 8, the icon count.
        /// </summary>
        int MaxSecondaryButtons = 0;
        /// <summary>
        /// Level icons with IDs 0 to 7; the ID plus one is the level number put into the playlist.
        /// </summary>
        List<Button> SecondaryButtons = new List<Button>();
        SpriteFont TitleFont;

        public TitleMenu(Vector2 menuPosition, Vector2 menuSize)
        {
            //Reset the GameInProgress.
            Static.GlobalObjects.IsBlackout = false;
            Static.GlobalObjects.GameInProgress = false;
            Static.GlobalObjects.activeBlockID = 0;

            this.MenuPosition = menuPosition;
            this.MenuSize = menuSize;

            MaxButtons++;
            // Each main button sits at a quarter of the title-safe X and an eighth of its Y, with
            // 80 pixels between rows; for a 1280 by 720 area that gives x 320 and y 90, 170, 250
            // and so on.
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((2 * HelperFunctions.ObserveTitleSafeArea().X) / 8, (HelperFunctions.ObserveTitleSafeArea().Y) / 8), "CONTINUOUS GAME", true, Static.GlobalObjects.ButtonEvent.NewGame, false, true));

            //Start the blackout.


            MaxButtons++;
            // The list order matters: Update reads CurrentButtons[4] as the marketplace entry when
            // deciding whether to skip it.
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((2 * HelperFunctions.ObserveTitleSafeArea().X) / 8, (HelperFunctions.ObserveTitleSafeArea().Y) / 8 + 80), "BLACKOUT GAME", false, Static.GlobalObjects.ButtonEvent.NewBlackoutGame, false, false));

            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((2 * HelperFunctions.ObserveTitleSafeArea().X) / 8, (HelperFunctions.ObserveTitleSafeArea().Y) / 8 + 160), "CUSTOM GAME", false, Static.GlobalObjects.ButtonEvent.CustomGame, false, false));
            
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((2 * HelperFunctions.ObserveTitleSafeArea().X) / 8, (HelperFunctions.ObserveTitleSafeArea().Y) / 8 + 240), "OPTIONS", false, Static.GlobalObjects.ButtonEvent.Options, false, true));
                        
            //Buy the game.
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((2 * HelperFunctions.ObserveTitleSafeArea().X) / 8, (HelperFunctions.ObserveTitleSafeArea().Y) / 8 + 320), "MARKETPLACE", false, Static.GlobalObjects.ButtonEvent.Marketplace, false, true));

            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((2 * HelperFunctions.ObserveTitleSafeArea().X) / 8, (HelperFunctions.ObserveTitleSafeArea().Y) / 8 + 400), "EXIT GAME", false, Static.GlobalObjects.ButtonEvent.ExitGame, false, true));

            Button Button;

            //The levels.
            Button = new Button(MaxSecondaryButtons, Color.White, new Vector2((MaxSecondaryButtons * 240 + 440 + 20), HelperFunctions.ObserveTitleSafeArea().Y / 10), "TheGlowRoomIcon", false, Static.GlobalObjects.ButtonEvent.SelectLevel, false, true);
            // The first level icon starts highlighted, so the right stick moves on from it.
            Button.Active = true;
            SecondaryButtons.Add(Button);
            MaxSecondaryButtons++;
            SecondaryButtons.Add(new Button(MaxSecondaryButtons, Color.White, new Vector2((MaxSecondaryButtons * 240 + 440 + 40), HelperFunctions.ObserveTitleSafeArea().Y / 10), "TheGardenIcon", false, Static.GlobalObjects.ButtonEvent.SelectLevel, false, true));
            MaxSecondaryButtons++;
            SecondaryButtons.Add(new Button(MaxSecondaryButtons, Color.White, new Vector2((MaxSecondaryButtons * 240 + 440 + 60), HelperFunctions.ObserveTitleSafeArea().Y / 10), "TheNeonFlamingoIcon", false, Static.GlobalObjects.ButtonEvent.SelectLevel, false, true));
            MaxSecondaryButtons++;
            // Rows two and three reuse the first row's X positions, so the eight icons form a
            // three-column grid with two icons in the last row.
            SecondaryButtons.Add(new Button(MaxSecondaryButtons, Color.White, new Vector2((SecondaryButtons[0].ButtonPosition.X), HelperFunctions.ObserveTitleSafeArea().Y / 10 + 160), "TheDarkFlameIcon", false, Static.GlobalObjects.ButtonEvent.SelectLevel, false, true));
            MaxSecondaryButtons++;
            SecondaryButtons.Add(new Button(MaxSecondaryButtons, Color.White, new Vector2((SecondaryButtons[1].ButtonPosition.X), HelperFunctions.ObserveTitleSafeArea().Y / 10 + 160), "TheBronzeEyeIcon", false, Static.GlobalObjects.ButtonEvent.SelectLevel, false, true));
            MaxSecondaryButtons++;
            SecondaryButtons.Add(new Button(MaxSecondaryButtons, Color.White, new Vector2((SecondaryButtons[2].ButtonPosition.X), HelperFunctions.ObserveTitleSafeArea().Y / 10 + 160), "TheFirstFrostIcon", false, Static.GlobalObjects.ButtonEvent.SelectLevel, false, true));
            MaxSecondaryButtons++;
            SecondaryButtons.Add(new Button(MaxSecondaryButtons, Color.White, new Vector2((SecondaryButtons[0].ButtonPosition.X), HelperFunctions.ObserveTitleSafeArea().Y / 10 + 320), "TheRedPlanetIcon", false, Static.GlobalObjects.ButtonEvent.SelectLevel, false, true));
            MaxSecondaryButtons++;
            SecondaryButtons.Add(new Button(MaxSecondaryButtons, Color.White, new Vector2((SecondaryButtons[1].ButtonPosition.X), HelperFunctions.ObserveTitleSafeArea().Y / 10 + 320), "TheColorSpireIcon", false, Static.GlobalObjects.ButtonEvent.SelectLevel, false, true));
            MaxSecondaryButtons++;

            LoadContent();
        }

        /// <summary>
        /// Also replaces every audio object in the shared tracker with the title music, so this
        /// must run after any earlier screen's audio is no longer needed.
        /// </summary>
        public void LoadContent()
        {
            foreach (Button Button in CurrentButtons)
            {
                    Button.LoadContent();
            }
            foreach (Button Button in SecondaryButtons)
            {
                Button.LoadIconContent();
            }
            Static.GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
            Music = new Audio.AudioObject("TheTitleMenu", true);
            Static.GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);

            TitleFont = Static.GlobalObjects.contentManagerObject.Load<SpriteFont>("Fonts\\MenuFont");
        }

        public void Update()
        {
            string keyPressed = "";

            // Until a player has claimed the controller, menu input is ignored and only Start (or
            // keyboard mode) is checked in the else branch.
            if (!Static.GlobalObjects.DeterminePlayerIndex)
            {
                // The marketplace label is refreshed every frame; an empty label is the signal the
                // up and down handling uses to skip that entry.
                if (HelperFunctions.CanPlayerBuyGame() && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                {
                    foreach (Button Button in CurrentButtons)
                    {
                        if (Button.ClickEvent == Static.GlobalObjects.ButtonEvent.Marketplace)
                            Button.Text = "MARKETPLACE";
                    }
                }
                else
                {
                    foreach (Button Button in CurrentButtons)
                    {
                        if (Button.ClickEvent == Static.GlobalObjects.ButtonEvent.Marketplace)
                            Button.Text = "";
                    }
                }
                // keyPressed is filled by the call but not read afterwards.
                Engine.Controls.ControlBase.MenuState Updown = Controls.ControlBase.GetPauseMenuMovement(out keyPressed);

                // Up is paired with the wrap to the last button further down.
                if(Updown == Controls.ControlBase.MenuState.Up)
                {
                    // Every active button clears its highlight and moves CurrentButton; with the
                    // marketplace hidden, moving up from EXIT GAME (ID 6) goes 6 to 4, landing on
                    // OPTIONS.
                    foreach (Button button in CurrentButtons)
                    {
                        if (button.Active)
                        {
                            button.Active = false;
                            CurrentButton--;
                            if (button.Text == "EXIT GAME" && CurrentButtons[4].Text == "")
                                CurrentButton--;
                        }
                    }
                }
                if (Updown == Controls.ControlBase.MenuState.Down)
                {
                    // Moving down from OPTIONS (ID 4) with the marketplace hidden goes 4 to 6,
                    // skipping the empty entry.
                    foreach (Button button in CurrentButtons)
                    {
                        if (button.Active)
                        {
                            button.Active = false;
                            CurrentButton++;
                            if (button.Text == "OPTIONS" && CurrentButtons[4].Text == "")
                                CurrentButton++;
                        }
                    }
                }
                //Right thumbstick.
                if (Updown == Controls.ControlBase.MenuState.RightRightStick)
                {
                    // The level grid only reacts to the right stick while the custom game entry is
                    // the highlighted main button.
                    HoverButtonIndex = CurrentButtons.FindIndex(item => item.ClickEvent == Static.GlobalObjects.ButtonEvent.CustomGame && item.Active);
                    if (HoverButtonIndex != -1)
                    {
                        int index = SecondaryButtons.FindIndex(item => item.Active);
                        if (index != -1)
                        {
                            SecondaryButtons[index].Active = false;
                            // Moves the icon highlight forward with wraparound; if no icon is
                            // highlighted, the first one is taken instead.
                            SecondaryButtons[GetNextHoverButton(index)].Active = true;
                        }
                        else
                        {
                            SecondaryButtons[0].Active = true;
                        }
                    }
                }
                //Left thumbstick.
                if (Updown == Controls.ControlBase.MenuState.LeftRightStick)
                {
                    HoverButtonIndex = CurrentButtons.FindIndex(item => item.ClickEvent == Static.GlobalObjects.ButtonEvent.CustomGame && item.Active);
                    if (HoverButtonIndex != -1)
                    {
                        int index = SecondaryButtons.FindIndex(item => item.Active);
                        if (index != -1)
                        {
                            SecondaryButtons[index].Active = false;
                            // Same as the right stick branch but backwards, so index 0 wraps to
                            // the last icon.
                            SecondaryButtons[GetPreviousHoverButton(index)].Active = true;
                        }
                        else
                        {
                            SecondaryButtons[0].Active = true;
                        }
                    }
                }
                if (Updown == Controls.ControlBase.MenuState.Select)
                {
                    HoverButtonIndex = CurrentButtons.FindIndex(item => item.ClickEvent == Static.GlobalObjects.ButtonEvent.CustomGame && item.Active);
                    if (HoverButtonIndex != -1)
                    {
                        int index = SecondaryButtons.FindIndex(item => item.Active);
                        if (index != -1)
                        {
                            // Select toggles the highlighted icon in or out of the playlist rather
                            // than starting a game.
                            SecondaryButtons[index].Selected = !SecondaryButtons[index].Selected;
                        }
                    }
                }
                // Wraps after the increment: pressing down on EXIT GAME makes CurrentButton 7,
                // which is reset to 1; pressing up on the first button gives 0, which becomes 6.
                if (CurrentButton > MaxButtons && Updown == Controls.ControlBase.MenuState.Down)
                    CurrentButton = 1;
                if (CurrentButton < 1 && Updown == Controls.ControlBase.MenuState.Up)
                    CurrentButton = MaxButtons;

                // Re-marks the button whose ID matches CurrentButton, so after any move the new
                // entry carries the highlight; IDs 1 to 6 keep the lookup from missing.
                Button ButtonObject = CurrentButtons.Find(button => button.ID == CurrentButton);
                ButtonObject.Active = true;

                // Only highlighted buttons get Update, so only the highlighted entry can react to
                // input.
                foreach (Button button in CurrentButtons)
                {
                    if (button.Active)
                        button.Update();
                }

                // Recomputed after the move so Draw sees the custom game entry's state for this
                // frame.
                HoverButtonIndex = CurrentButtons.FindIndex(item => item.ClickEvent == Static.GlobalObjects.ButtonEvent.CustomGame && item.Active);

                if (Static.GlobalObjects.CurrentGameState == Static.GlobalObjects.GameState.TitleMenu)
                {
                    // The playlist is rebuilt from scratch each frame from the icons' Selected
                    // flags, so it always matches what is shown.
                    Static.GlobalObjects.CustomSelectedCount = 0;
                    Static.GlobalObjects.PossibleLevels.Clear();
                    foreach (Button button in SecondaryButtons)
                    {
                        if (button.Selected)
                        {
                            Static.GlobalObjects.PossibleLevels.Add(button.ID + 1);
                            Static.GlobalObjects.CustomSelectedCount++;
                        }
                    }
                    // With nothing selected, every level from 1 to MaxLevels is playable.
                    if (Static.GlobalObjects.PossibleLevels.Count == 0)
                    {
                        for (int i = 0; i < Static.GlobalObjects.MaxLevels; i++)
                        {
                            Static.GlobalObjects.PossibleLevels.Add(i + 1);
                        }
                    }
                    // A single selected level turns on endless mode; any other count turns it off.
                    if (Static.GlobalObjects.PossibleLevels.Count == 1)
                    {
                        Static.GlobalObjects.EndlessLevel = true;
                    }
                    else
                    {
                        Static.GlobalObjects.EndlessLevel = false;
                    }
                }
            }
            else
            {
                // Defaults to player one, then the loop replaces it with any pad pressing Start;
                // the loop does not stop at a match, so the highest pad pressing Start in that
                // frame is the one kept.
                Static.GlobalObjects.CurrentPlayerIndex = Microsoft.Xna.Framework.PlayerIndex.One;
                for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
                {
                    if (Static.GlobalObjects.controlType == "controller")
                    {
                        if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed)
                        {
                            Static.GlobalObjects.CurrentPlayerIndex = player;
                            Static.GlobalObjects.DeterminePlayerIndex = false;
                            Static.GlobalObjects.CurrentStorageBuilder = new Engine.Storage.StorageBuilder();
                            Static.GlobalObjects.CurrentStorageBuilder.SelectStorageDevice();
                        }
                    }
                    else if (Static.GlobalObjects.controlType == "keyboard")
                    {
                        // Keyboard mode needs no button press: the first pass claims input, opens
                        // the storage selection and leaves the loop.
                        Static.GlobalObjects.DeterminePlayerIndex = false;
                        Static.GlobalObjects.CurrentStorageBuilder = new Engine.Storage.StorageBuilder();
                        Static.GlobalObjects.CurrentStorageBuilder.SelectStorageDevice();
                        break;
                    }
                }
            }

            //Otherwise, keep the thing going.
            if (Static.GlobalObjects.CurrentGameState != Static.GlobalObjects.GameState.TitleMenu)
            {
                // Once another state has been chosen, the menu and its music leave the shared
                // trackers so they stop updating and playing.
                Static.GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
                Static.GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Remove(Music);
            }
            // Runs every frame, including the frame the menu removes its own music.
            Static.GlobalObjects.CurrentAudioTracker.PlayAll();
        }

        public void Draw()
        {
            // The backdrop comes from a shared texture sheet, picked by its named source
            // rectangle.
            Static.GlobalObjects.spriteBatchObject.Draw(Static.GlobalObjects.TitleMenu.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y), Static.GlobalObjects.TitleMenu.SourceRectangle("Title-Menu"), Color.White);

            if (!Static.GlobalObjects.DeterminePlayerIndex)
            {
                foreach (Button button in CurrentButtons)
                {
                    // Button IDs start at 1 while HoverButtonIndex is a list index, hence the
                    // minus one; this matches only the custom game button while it is highlighted.
                    if (button.ID - 1 == HoverButtonIndex)
                    {
                        Static.GlobalObjects.FontsToDraw.Add(new Engine.Graphics.FontDraw(TitleFont, "Use the Right Thumbstick to choose a level.", new Vector2((HelperFunctions.ObserveTitleSafeArea().X) / 2 + 50, HelperFunctions.ObserveTitleSafeArea().Y - 30), Color.Red));
                        Static.GlobalObjects.FontsToDraw.Add(new Engine.Graphics.FontDraw(TitleFont, "Press X to add it to your current playlist.", new Vector2((HelperFunctions.ObserveTitleSafeArea().X) / 2 + 50, HelperFunctions.ObserveTitleSafeArea().Y - 10), Color.Red));
                        // The custom overlay is drawn at a fixed alpha of 200.
                        Static.GlobalObjects.spriteBatchObject.Draw(Static.GlobalObjects.TitleMenu.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y), Static.GlobalObjects.TitleMenu.SourceRectangle("Title-Menu-Custom"), new Color((byte)0, (byte)0, (byte)0, (byte)200));
                        // Each level icon is drawn with two image layers over the dimmed overlay,
                        // so the grid appears only while the custom game entry is highlighted.
                        foreach (Button SecondaryButton in SecondaryButtons)
                        {
                            SecondaryButton.DrawImageButton("&");
                            SecondaryButton.DrawImageButton("\"");
                        }
                    }
                    // The highlighted main button gets an extra image layer before its normal
                    // draw.
                    if (button.Active)
                        button.DrawImageButton("'");
                    button.Draw();
                }
            }
            else
            {
                // Full opacity behind the "press Start" prompt.
                Static.GlobalObjects.spriteBatchObject.Draw(Static.GlobalObjects.TitleMenu.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y), Static.GlobalObjects.TitleMenu.SourceRectangle("Title-Menu-Custom"), new Color((byte)0, (byte)0, (byte)0, (byte)255));
                // Player selection draws the backdrop and board fully opaque with the Start prompt
                // text on top, hiding the menu buttons.
                Static.GlobalObjects.spriteBatchObject.Draw(Static.GlobalObjects.TitleMenu.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y), Static.GlobalObjects.TitleMenu.SourceRectangle("Level-Board"), new Color((byte)0, (byte)0, (byte)0, (byte)255));
                Static.GlobalObjects.FontsToDraw.Add(new Engine.Graphics.FontDraw(TitleFont, "P L E A S E    P R E S S    S T A R T", new Vector2((HelperFunctions.ObserveTitleSafeArea().X) / 2, HelperFunctions.ObserveTitleSafeArea().Y / 2), Color.Red));
            }
        }

        /// <summary>
        /// Returns the next icon index, wrapping from the last index to 0; with eight icons, 7
        /// becomes 0.
        /// </summary>
        public int GetNextHoverButton(int HoverIndex)
        {
            if (HoverIndex < SecondaryButtons.Count - 1)
                HoverIndex++;
            else
                HoverIndex = 0;
            return HoverIndex;
        }

        /// <summary>
        /// Returns the previous icon index, wrapping from 0 to the last index; with eight icons, 0
        /// becomes 7.
        /// </summary>
        public int GetPreviousHoverButton(int HoverIndex)
        {
            if (HoverIndex > 0)
                HoverIndex--;
            else
                HoverIndex = SecondaryButtons.Count - 1;
            return HoverIndex;
        }
    }
}
