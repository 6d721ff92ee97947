/*
 * Runs a two-button game over menu that the object tracker updates and draws. Each Update reads
 * one menu direction and moves the highlight between button IDs 1 and 2, wrapping at both ends. It
 * then updates only the highlighted button, and removes the menu from the tracked objects once the
 * game state is no longer GameOverMenu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.Controls;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
    /// <summary>
    /// Shown over the board when a column reaches the ceiling: restart, or return to the title.
    /// </summary>
    public class GameOverMenu
    {
        Vector2 MenuPosition;
        Vector2 MenuSize;
        /// <summary>
        /// Counts the buttons added so far; after the constructor it is the highest button ID and
        /// the wrap limit.
        /// </summary>
        int MaxButtons;

        List<Button> CurrentButtons = new List<Button>();
        /// <summary>
        /// The ID of the highlighted button, kept between 1 and MaxButtons by the wrap checks in
        /// Update.
        /// </summary>
        int CurrentButton = 1;

        public GameOverMenu(Vector2 menuPosition, Vector2 menuSize)
        {
            MenuPosition = menuPosition;
            MenuSize = menuSize;

            // IDs run 1..2 and match CurrentButton, which starts on RESTART GAME.
            MaxButtons++;
            // Buttons are centred on half the title-safe width, the first at a sixth of its height
            // and the second 80 pixels lower.
            CurrentButtons.Add(new Button(MaxButtons, Color.Yellow, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2f, (HelperFunctions.ObserveTitleSafeArea().Y / 6f)), "RESTART GAME", true, GlobalObjects.ButtonEvent.RestartGame, true, true));

            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.Yellow, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2f, (HelperFunctions.ObserveTitleSafeArea().Y / 6f) + 80), "RETURN TO TITLE", false, GlobalObjects.ButtonEvent.ReturnToTitle, true, true));
        }

        public void LoadContent()
        {
            foreach (Button button in CurrentButtons)
            {
                button.LoadContent();
            }
        }

        public void Update()
        {
            string keyPressed = "";
            ControlBase.MenuState movement = ControlBase.GetPauseMenuMovement(out keyPressed);

            if (movement == ControlBase.MenuState.Up)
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

            if (movement == ControlBase.MenuState.Down)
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

            // Both ends wrap around, checked on the move that caused it.
            if (CurrentButton > MaxButtons && movement == ControlBase.MenuState.Down)
            {
                // With two buttons: Down from 2 gives 3, which wraps to 1. Up from 1 gives 0,
                // which wraps to 2.
                CurrentButton = 1;
            }
            if (CurrentButton < 1 && movement == ControlBase.MenuState.Up)
            {
                CurrentButton = MaxButtons;
            }

            // Marks the button whose ID is CurrentButton, so after this step one button is
            // highlighted.
            CurrentButtons.Find(button => button.ID == CurrentButton).Active = true;

            foreach (Button button in CurrentButtons)
            {
                if (button.Active)
                {
                    // Only the highlighted button is updated, so a click can act only through it.
                    button.Update();
                }
            }

            // Checked after the buttons have updated, so a click that changes the game state
            // removes the menu on the same update.
            if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.GameOverMenu)
            {
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
            }
        }

        public void Draw()
        {
            // The panel goes first so the buttons appear over it.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.GameOverMenu.Texture, new Rectangle((int)MenuPosition.X,
                (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y),
                GlobalObjects.GameOverMenu.SourceRectangle("Game-Over-Menu"), Color.White);

            foreach (Button button in CurrentButtons)
            {
                button.Draw();
            }
        }
    }
}
