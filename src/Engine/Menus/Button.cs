using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
    /// <summary>
    /// Represents a clickable button in a menu that launches a different menu or changes the game state
    /// </summary>
    [Serializable]
    public class Button : Menus.ButtonBase
    {
        // -------------------------------------------------------
        // Private Members
        // -------------------------------------------------------
        float Scale = 1.0f;                         // Determines button scaling
        bool ScaleUp = true;                        // Determine which direction a button is scale in
        bool Center = true;                         // Determines if a button is drawn centered at its draw position
        Color DefaultColor;                         // Stores default font color for a button
        SpriteFont ButtonFont;                      // Stores font used for buttons

    #region "Public Members"
        public bool Selected = false;               // Determines if a button is 'selected'
        public bool ActiveDuringTrial = true;       // If set to true, active during trial, else inactive during trial mode;
    #endregion

    #region "Constructor(s)"
        /// <summary>
        /// Button constructor
        /// </summary>
        /// <param name="id">The identification number of the button</param>
        /// <param name="fontColor">The color of the button's font</param>
        /// <param name="buttonPosition">The position of the center of the button</param>
        /// <param name="text">Button's text</param>
        /// <param name="active">Determines if a button is active or not</param>
        /// <param name="clickEvent">The function the button performs when clicked</param>
        /// <param name="center">Determines if a button is drawn around its center position</param>
        /// <param name="activeDuringTrial">Determines if a buttom is active during trial mode</param>
        public Button(int id, Color fontColor, Vector2 buttonPosition, string text,
            bool active, GlobalObjects.ButtonEvent clickEvent, bool center, bool activeDuringTrial)
        {
            ID = id;                            // Store ID within Members.ID
            FontColor = fontColor;              // Store font color passed to method
            DefaultColor = fontColor;           // Store default font color
            ButtonPosition = buttonPosition;    // Store position passed to method
            Text = text;                        // Store text passed to method
            Active = active;                    // Store if button is active or not
            ClickEvent = clickEvent;            // Store click event to Current Event
            Center = center;                    // Store if a button is centered
            ActiveDuringTrial = activeDuringTrial;  
        }
    #endregion
            
        // -------------------------------------------------------
        // Update
        // -------------------------------------------------------
        public void Update()
        {
            // See if button was clicked
            bool buttonClicked = Controls.ControlBase.GetButtonEvent();

            // If button clicked then perform action, else do nothing
            if (buttonClicked)
            {
                // Check if the button may be used in the current trial state
                if (this.ActiveDuringTrial || !Guide.IsTrialMode)
                {
                    // Each case acts at most once per update, and only after both the click and
                    // the trial-mode check pass.
                    switch (this.ClickEvent)
                    {
                        // If a video options is clicked
                        case GlobalObjects.ButtonEvent.VideoOptions:
                            // Video options has a case but no action, so clicking it changes no
                            // state.
                            break;

                        // If resume game is clicked
                        case GlobalObjects.ButtonEvent.ResumeGame:
                            ResumeGame();
                            break;

                        // If return to title is clicked
                        case GlobalObjects.ButtonEvent.ReturnToTitle:
                            // Queued audio objects are dropped before the title menu loads, so no
                            // sound from the game carries over onto the title screen.
                            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
                            ReturnToTitle();
                            break;

                        // If options is clicked
                        case GlobalObjects.ButtonEvent.Options:
                            // A game counts as in progress if it is playing, paused, or
                            // GameInProgress is set, because options can be reached from the pause
                            // menu while CurrentGameState is PauseMenu.
                            OptionsMenu optionsMenu;

                            // If a game is in progress
                            if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.Playing ||
                                GlobalObjects.CurrentGameState == GlobalObjects.GameState.PauseMenu ||
                                GlobalObjects.GameInProgress)
                            {
                                // The last argument tells the options menu that a game is running,
                                // so it can behave differently than it does from the title screen.
                                optionsMenu = new OptionsMenu(Vector2.Zero,
                                    HelperFunctions.ObserveNonTitleSafeArea(), true);
                            }

                            // Else a game is not in progress
                            else
                            {
                                optionsMenu = new OptionsMenu(Vector2.Zero,
                                    HelperFunctions.ObserveNonTitleSafeArea(), false);
                            }


                            // Set current game state
                            GlobalObjects.CurrentGameState = GlobalObjects.GameState.OptionsMenu;

                            // Load the options menu
                            optionsMenu.LoadContent();

                            // Add to object tracker
                            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(optionsMenu);

                            // Remove the pause menu from the object tracker
                            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects.FindAll(
                                                   delegate(object objItem)
                                                   {
                                                       return objItem is PauseMenu;
                                                   }))
                            {
                                // The pause, title and sound menus are removed after the options
                                // menu is added, so the tracker never has an empty frame between
                                // the two screens.
                                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(obj);
                            }

                            // Remove the title menu from the object tracker
                            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects.FindAll(
                                                   delegate(object objItem)
                                                   {
                                                       return objItem is TitleMenu;
                                                   }))
                            {
                                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(obj);
                            }

                            // Remove the sound menu from the object tracker
                            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects.FindAll(
                                                   delegate(object objItem)
                                                   {
                                                       return objItem is SoundMenu;
                                                   }))
                            {
                                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(obj);
                            }
                            break;

                        // If new game is clicked
                        case GlobalObjects.ButtonEvent.NewGame:
                            // A new game from the menu is never endless, and the possible levels
                            // are reset so an earlier run's remaining pool does not carry over.
                            GlobalObjects.EndlessLevel = false;
                            HelperFunctions.ResetPossibleLevels();
                            NewGame(false);
                            break;

                        // If a blackout game is clicked
                        case GlobalObjects.ButtonEvent.NewBlackoutGame:
                            // A blackout game resets the same way as a normal one and differs only
                            // in the flag passed to NewGame.
                            GlobalObjects.EndlessLevel = false;
                            HelperFunctions.ResetPossibleLevels();
                            NewGame(true);
                            break;

                        // If exit game is clicked
                        case GlobalObjects.ButtonEvent.ExitGame:
                            // This exits the whole application, and no other case in this switch
                            // runs afterward.
                            GlobalObjects.GameInstance.Exit();
                            break;

                        // If return to pause menu is clicked
                        case GlobalObjects.ButtonEvent.ReturnToPause:
                            // Set the current game state
                            GlobalObjects.CurrentGameState = GlobalObjects.GameState.PauseMenu;

                            // Create a new pause menu
                            PauseMenu pauseMenu = new PauseMenu(Vector2.Zero,
                                HelperFunctions.ObserveNonTitleSafeArea());

                            // Load the pause menu
                            pauseMenu.LoadContent();

                            // Add to object tracker
                            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(pauseMenu);
                            break;

                        // If restart game is clicked
                        case GlobalObjects.ButtonEvent.RestartGame:
                            // If the latest level was successful and is an endless level
                            if (GlobalObjects.PossibleLevels.Count == 1)
                            {
                                GlobalObjects.EndlessLevel = true;
                            }
                            else
                            {
                                GlobalObjects.EndlessLevel = false;
                            }

                            // Restart the game
                            NewGame(GlobalObjects.IsBlackout);
                            break;

                        // If a custom game is clicked
                        case GlobalObjects.ButtonEvent.CustomGame:
                            // Start the game if at least one level is selected
                            if (GlobalObjects.CustomSelectedCount != 0)
                            {
                                // If the latest level was successful and is an endless level
                                if (GlobalObjects.PossibleLevels.Count == 1)
                                {
                                    GlobalObjects.EndlessLevel = true;
                                }
                                else
                                {
                                    GlobalObjects.EndlessLevel = false;
                                }

                                // Start the game
                                NewGame(false);
                            }
                            break;

                        // If sound is clicked
                        case GlobalObjects.ButtonEvent.SoundOptions:
                            // Create a new sound menu
                            SoundMenu soundMenu = new SoundMenu(Vector2.Zero,
                                HelperFunctions.ObserveNonTitleSafeArea());

                            // Set the current game state
                            GlobalObjects.CurrentGameState = GlobalObjects.GameState.SoundMenu;

                            // Load the sound menu
                            soundMenu.LoadContent();

                            // Add the sound menu to the object tracker
                            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(soundMenu);

                            // Remove the options menu from the object tracker
                            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects.FindAll(
                                delegate(object objItem)
                                {
                                    return objItem is OptionsMenu;
                                }))
                            {
                                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(obj);
                            }
                            break;

                        // If gameplay is clicked
                        case GlobalObjects.ButtonEvent.GameplayOptions:
                            // Create a new gameplay menu
                            GameplayMenu gameplayMenu = new GameplayMenu(Vector2.Zero,
                                HelperFunctions.ObserveNonTitleSafeArea());

                            // Set the current game state
                            GlobalObjects.CurrentGameState = GlobalObjects.GameState.GameplayMenu;

                            // Load the gameplay menu
                            gameplayMenu.LoadContent();

                            // Add the gameplay menu to the object tracker
                            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(gameplayMenu);

                            // Remove the options menu from the object tracker
                            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects.FindAll(
                                delegate(object objItem)
                                {
                                    return objItem is OptionsMenu;
                                }))
                            {
                                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(obj);
                            }
                            break;

                        // If controls options is clicked
                        case GlobalObjects.ButtonEvent.ControlOptions:
                            // Create a new controller menu
                            ControllerMenu controllerMenu = new ControllerMenu(Vector2.Zero,
                                HelperFunctions.ObserveNonTitleSafeArea());

                            // Set the current game state
                            GlobalObjects.CurrentGameState = GlobalObjects.GameState.ControllerMenu;

                            // Load the controller menu
                            controllerMenu.LoadContent();

                            // Add the controller menu to the object tracker
                            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(controllerMenu);

                            // Remove the options menu from the object tracker
                            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects.FindAll(
                                delegate(object objItem)
                                {
                                    return objItem is OptionsMenu;
                                }))
                            {
                                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(obj);
                            }
                            break;

                        // If graphics options is clicked
                        case GlobalObjects.ButtonEvent.GraphicsOptions:
                            // Create a new graphics menu
                            GraphicsMenu graphicsMenu = new GraphicsMenu(Vector2.Zero,
                                HelperFunctions.ObserveNonTitleSafeArea());

                            // Set the current game state
                            GlobalObjects.CurrentGameState = GlobalObjects.GameState.GraphicsMenu;

                            // Load the graphics menu
                            graphicsMenu.LoadContent();

                            // Add the graphics menu to the object tracker
                            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(graphicsMenu);

                            // Remove the options menu from the object tracker
                            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects.FindAll(
                                delegate(object objItem)
                                {
                                    return objItem is OptionsMenu;
                                }))
                            {
                                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(obj);
                            }
                            break;

                        // If marketplace button is pressed
                        case GlobalObjects.ButtonEvent.Marketplace:
                            // Show the marketplace
                            Guide.ShowMarketplace(GlobalObjects.CurrentPlayerIndex);
                            break;
                    }
                }
            }
        }

    #region "Load Content Methods"
        /// <summary>
        /// Loads the content of the button
        /// </summary>
        public void LoadContent()
        {
            // Set the button font
            Font = GlobalObjects.contentManagerObject.Load<SpriteFont>("Fonts\\MenuFont");

            // Set the controller button font
            ButtonFont = GlobalObjects.contentManagerObject.Load<SpriteFont>("Fonts\\xboxControllerSpriteFont");

            // Center the button
            if (Center)
            {
                // The position passed in is the center, so half the text width is subtracted to
                // get the left edge. For example, a 200-pixel-wide label at X 640 starts at X 540.
                this.ButtonPosition.X -= Font.MeasureString(this.Text).X / 2.0f;
            }

            // Else do not center the button
            else
            {
                // When not centered, the position is taken as the right edge, so the full width is
                // subtracted.
                this.ButtonPosition.X -= Font.MeasureString(this.Text).X;
            }
            // The text is always raised by its full height, so the given Y is the bottom of the
            // text. LoadContent changes ButtonPosition each time it runs, so it should run only
            // once per button.
            this.ButtonPosition.Y -= Font.MeasureString(this.Text).Y;
        }

        /// <summary>
        /// Loads the image content of the button
        /// </summary>
        public void LoadIconContent()
        {
            // Set the button font
            Font = GlobalObjects.contentManagerObject.Load<SpriteFont>("Fonts\\MenuFont");

            // Set the controller button font
            ButtonFont = GlobalObjects.contentManagerObject.Load<SpriteFont>("Fonts\\xboxControllerSpriteFont");
        }
    #endregion
        
    #region "Draw Methods"
        /// <summary>
        /// Draws a standard button as specified
        /// </summary>
        public void Draw()
        {
            // If unselected, draw static font
            if (!Active)
            {
                // An inactive button's pulse is reset, so the next time it is selected the pulse
                // starts again from normal size.
                Scale = 1.0f;
                ScaleUp = true;
                FontColor = DefaultColor;

                // Gray fonts who are not mean to be seen while in trial mode
                if (!this.ActiveDuringTrial && Guide.IsTrialMode)
                {
                    FontColor = Color.Gray;
                }

                GlobalObjects.FontsToDraw.Add(new Engine.Graphics.FontDraw(Font, Text,
                    new Vector2(ButtonPosition.X + HelperFunctions.ObserveTitleSafeX(),
                        ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY()), FontColor));
            }

            // Else draw an animated font
            else
            {
                // Scale the font up a little
                if (Scale < 1.02f && ScaleUp)
                {
                    Scale = Scale + 0.0003f;
                }
                else if (Scale >= 1.02f && ScaleUp)
                {
                    ScaleUp = false;
                    Scale = Scale - 0.0003f;
                }
                else if (Scale > 1.0f && !ScaleUp)
                {
                    Scale = Scale - 0.0003f;
                }
                else if (Scale <= 1.0f && !ScaleUp)
                {
                    ScaleUp = true;
                    Scale = Scale + 0.0003f;
                }
                else
                {
                    // This branch is reached only if Scale is NaN. In that case it snaps back to 1
                    // and starts shrinking, and on the next frame it flips to growing again.
                    Scale = 1.0f;
                    ScaleUp = false;
                }

                // Set font color to red
                FontColor = Color.Red;

                // Gray fonts who are not mean to be seen while in trial mode
                if (!this.ActiveDuringTrial && Guide.IsTrialMode)
                {
                    FontColor = Color.Gray;
                }

                // The title-safe offset is added when drawing, so ButtonPosition stays in
                // screen-relative coordinates that do not depend on the safe area.
                GlobalObjects.FontsToDraw.Add(new Engine.Graphics.FontDraw(Font, Text,
                    new Vector2(ButtonPosition.X + HelperFunctions.ObserveTitleSafeX(),
                        ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY()),
                    FontColor, 0.0f, Vector2.Zero, Scale, SpriteEffects.None, 0.0f));
            }
        }

        /// <summary>
        /// Draws a button that skins a texture
        /// </summary>
        /// <param name="buttonChar">The controller button character to draw</param>
        public void DrawImageButton(string buttonChar)
        {
            // If the graphics option is selected
            if (buttonChar == "&")
            {
                // Draw the button
                GlobalObjects.spriteBatchObject.Draw(GlobalObjects.Button.Texture, new Vector2(
                    (int)this.ButtonPosition.X, (int)this.ButtonPosition.Y),
                    GlobalObjects.Button.SourceRectangle(this.Text), Color.White);

                // If the button is active
                if (Active)
                {
                    // Draw another button over it
                    GlobalObjects.spriteBatchObject.Draw(GlobalObjects.Button.Texture, new Vector2(
                        (int)this.ButtonPosition.X, (int)this.ButtonPosition.Y),
                        GlobalObjects.Button.SourceRectangle(this.Text), Color.Yellow);

                    // Draw the button char
                    GlobalObjects.FontsToDraw.Add(
                        new Engine.Graphics.FontDraw(ButtonFont, buttonChar, (this.ButtonPosition + 
                            new Vector2(100, 85)), Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0));
                }

                // If the button is selected
                if (Selected)
                {
                    // The selected tag is drawn 30 pixels above the button. Selected and Active
                    // are separate, so a button can be selected without being active.
                    GlobalObjects.FontsToDraw.Add(
                        new Engine.Graphics.FontDraw(Font, "[S E L E C T E D]", new Vector2(this.ButtonPosition.X,
                            this.ButtonPosition.Y - 30), Color.Red));
                }
            }

            // Else the pause button is selected
            else if (buttonChar == "'")
            {
                // Draw the button char
                GlobalObjects.FontsToDraw.Add(
                    new Engine.Graphics.FontDraw(ButtonFont, buttonChar, (this.ButtonPosition + 
                        new Vector2(HelperFunctions.ObserveTitleSafeX(), HelperFunctions.ObserveTitleSafeY()) +
                        new Vector2(Font.MeasureString(this.Text).X + 20, -Font.MeasureString(this.Text).Y)),
                        Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0));
            }
            else if (buttonChar == "\"")
            {
                // Draw the button char
                GlobalObjects.FontsToDraw.Add(
                    new Engine.Graphics.FontDraw(ButtonFont, buttonChar,
                        new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2.0f - 50,
                        HelperFunctions.ObserveTitleSafeArea().Y - 50),
                        Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0));
            }
        }
    #endregion

    #region "Click Event Methods"
        /// <summary>
        /// Resumes the game
        /// </summary>
        public static void ResumeGame()
        {
            // Determine the amount by which to offset the beat timings
            GlobalObjects.ActiveLevel.NewPieceTimingOffset =
                (int)Math.Floor((GlobalObjects.EndPauseMenu - GlobalObjects.StartPauseMenu));

            // Both timestamps are cleared so the next pause measures its own length and does not
            // add to this one.
            GlobalObjects.EndPauseMenu = 0.0;
            GlobalObjects.StartPauseMenu = 0.0;

            // Set the game to a playing state
            GlobalObjects.CurrentGameState = GlobalObjects.GameState.Playing;
        }

        /// <summary>
        /// Returns the user to the title menu
        /// </summary>
        public static void ReturnToTitle()
        {
            GlobalObjects.CurrentObjectTracker.LoadTitleMenu();
        }

        /// <summary>
        /// Starts a new game
        /// </summary>
        /// <param name="isBlackout">If the game is a blackout game</param>
        public static void NewGame(bool isBlackout)
        {
            // Starting a game always passes through the how-to-play screen, which receives the
            // blackout flag to pass on.
            GlobalObjects.CurrentObjectTracker.LoadHowToPlay(isBlackout);
        }
    #endregion
    }
}
