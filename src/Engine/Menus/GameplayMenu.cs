/*
 * Runs the gameplay options screen, where the player picks one of four stacked buttons and uses
 * left and right input to step the horizontal speed, vertical speed and difficulty settings held
 * in GlobalObjects. The constructor builds the buttons, and LoadContent loads them and replaces
 * whatever is in the shared audio tracker with this menu's music. Update runs once per frame: it
 * turns the raw StateDecay and VMovement numbers into signed labels, moves the selection, and
 * changes the chosen setting with wraparound. When the game state is no longer GameplayMenu,
 * Update also detaches the menu and its music. Draw paints the background and each button,
 * queueing the current value in blue under the three setting buttons.
 */
namespace AldaTec.resistanceBlocks.Engine.Menus
{
    using AldaTec.resistanceBlocks.Static;
    using Microsoft.Xna.Framework;
    using AldaTec.resistanceBlocks.Engine.Audio;
    using AldaTec.resistanceBlocks.Engine.Controls;
    using AldaTec.resistanceBlocks.Engine.Graphics;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    /// <summary>
    /// Holds only selection and label state for one menu instance; the settings it edits are stored
    /// in GlobalObjects, not here.
    /// </summary>
    [System.Serializable]
    public class GameplayMenu
    {
        /// <summary>
        /// Top-left corner and size of the rectangle that Draw stretches the background over.
        /// </summary>
        private Vector2 MenuPosition;
        private Vector2 MenuSize;
        /// <summary>
        /// Buttons in top-to-bottom order; their IDs run from 1 to 4 in the same order.
        /// </summary>
        private List<Button> CurrentButtons = new List<Button>();
        /// <summary>
        /// ID of the selected button. It is 1-based to match the Button IDs, so the selection
        /// starts on the first button, horizontal speed.
        /// </summary>
        private int CurrentButton = 1;
        /// <summary>
        /// Incremented before each button is added, so it supplies each button's ID and ends as the
        /// button count, the upper bound for selection wrap.
        /// </summary>
        private int MaxButtons = 0;
        /// <summary>
        /// Kept so Update can remove exactly this object from the audio tracker when the menu
        /// closes.
        /// </summary>
        private AudioObject Music;
        /// <summary>
        /// Label text for the current settings. It stays empty until the first Update and keeps its
        /// previous text if the setting is outside its mapped range.
        /// </summary>
        private string vSpeed = "";
        private string hSpeed = "";

        public GameplayMenu(Vector2 menuPosition, Vector2 menuSize)
        {
            this.MenuPosition = menuPosition;
            this.MenuSize = menuSize;
            MaxButtons++;
            // Buttons share the x coordinate at half the title-safe width and step down 80 units
            // from a sixth of its height, so the fourth sits 240 below the first.
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((HelperFunctions.ObserveTitleSafeArea().X / 2), (HelperFunctions.ObserveTitleSafeArea().Y / 6)), "HORIZONTAL SPEED", true, GlobalObjects.ButtonEvent.ChangeMovementSpeed, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((HelperFunctions.ObserveTitleSafeArea().X / 2), (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 80), "VERTICAL SPEED", false, GlobalObjects.ButtonEvent.ChangeVerticleMovementSpeed, true, true));
            MaxButtons++;
          CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((HelperFunctions.ObserveTitleSafeArea().X / 2), (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 160), "DIFFICULTY", false, GlobalObjects.ButtonEvent.ChangeDifficulty, true, true));
            MaxButtons++;
            CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2((HelperFunctions.ObserveTitleSafeArea().X / 2), (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 240), "RETURN TO OPTIONS", false, GlobalObjects.ButtonEvent.Options, true, true));
           
        }

        public void LoadContent()
        {
            foreach (Button button in CurrentButtons)
            {
                button.LoadContent();
            }
            // Clearing first leaves this menu's music as the only tracked audio, so PlayAll in
            // Update no longer includes objects left by the previous screen.
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
            Music = new AudioObject("OptionsMenu", true);
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
           
        }

        /// <summary>
        /// Maps StateDecay to a label where smaller values mean faster: 1 shows +7, 8 is the +0
        /// average and 15 shows -7. Values outside 1 to 15 leave hSpeed unchanged.
        /// </summary>
        public void SetHSpeed()
        {
 	        switch (GlobalObjects.StateDecay)
	        {
                case 1:
                    hSpeed = "+7 (Very Fast)";
                    break;
                case 2:
                    hSpeed = "+6 (Very Fast)";
                    break;
                case 3:
                    hSpeed = "+5 (Very Fast)";
                    break;
                case 4:
                    hSpeed = "+4 (Very Fast)";
                    break;
                case 5:
                    hSpeed = "+3 (Very Fast)";
                    break;
                case 6:
                    hSpeed = "+2 (Fast)";
                    break;
                case 7:
                    hSpeed = "+1 (Fast)";
                    break;
                case 8:
                    hSpeed = "+0 (Average)";
                    break;
                case 9:
                    hSpeed = "-1 (Slow)";
                    break;
                case 10:
                    hSpeed = "-2 (Slow)";
                    break;
                case 11:
                    hSpeed = "-3 (Slow)";
                    break;
                case 12:
                    hSpeed = "-4 (Slow)";
                    break;
                case 13:
                    hSpeed = "-5 (Slow)";
                    break;
                case 14:
                    hSpeed = "-6 (Slow)";
                    break;
                case 15:
                    hSpeed = "-7 (Very Slow)";
                    break;
	        }
        }

        /// <summary>
        /// Maps VMovement to a label where larger values mean faster: 2 shows -3, 5 is the +0
        /// average and 10 shows +5. This matches the 2 to 10 range that Update wraps within.
        /// </summary>
        public void SetVSpeed()
        {
            switch (GlobalObjects.VMovement)
            {
                case 2:
                    vSpeed = "-3 (Very Slow)";
                    break;
                case 3:
                    vSpeed = "-2 (Slow)";
                    break;
                case 4:
                    vSpeed = "-1 (Slow)";
                    break;
                case 5:
                    vSpeed = "+0 (Average)";
                    break;
                case 6:
                    vSpeed = "+1 (Fast)";
                    break;
                case 7:
                    vSpeed = "+2 (Fast)";
                    break;
                case 8:
                    vSpeed = "+3 (Very Fast)";
                    break;
                case 9:
                    vSpeed = "+4 (Very Fast)";
                    break;
                case 10:
                    vSpeed = "+5 (Very Fast)";
                    break;
            }
        }

        public void Update()
        {
            // Labels are refreshed before input is handled, so a change made further down this
            // call appears in the label only on the next Update.
            SetVSpeed();
            SetHSpeed();
            string keyPressed = "";
            // Reads this frame's menu direction from the shared pause-menu controls.
            ControlBase.MenuState state = ControlBase.GetPauseMenuMovement(out keyPressed);
            switch (state)
            {
                case ControlBase.MenuState.Up:
                    // Each active button is cleared and moves the index once, so with a single
                    // active button the selection steps by one. The newly selected button is
                    // reactivated after the wrap checks below.
                    foreach (Button button in CurrentButtons)
                    {
                        if (button.Active == true)
                        {
                            button.Active = false;
                            CurrentButton--;
                        }
                    }
                    break;
                case ControlBase.MenuState.Down:
                    foreach (Button button in CurrentButtons)
                    {
                        if (button.Active == true)
                        {
                            button.Active = false;
                            CurrentButton++;
                        }
                    }
                    break;
                case ControlBase.MenuState.Right:
                    foreach (Button button in CurrentButtons)
                    {
                        if (button.Active == true)
                        {
                            // Right makes horizontal speed faster. StateDecay drops by one, e.g. 8
                            // (+0 Average) becomes 7 (+1 Fast), and 1 wraps to 15, so the label
                            // jumps from +7 straight to -7.
                            if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeMovementSpeed)
                            {
                                if (GlobalObjects.StateDecay > 1)
                                    GlobalObjects.StateDecay--;
                                else
                                    GlobalObjects.StateDecay = 15;
                            }
                            else if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeVerticleMovementSpeed)
                            {
                                // VMovement rises within 2 to 10; from 10 it wraps to 2, taking
                                // the label from +5 to -3.
                                if (GlobalObjects.VMovement < 10)
                                    GlobalObjects.VMovement++;
                                else
                                    GlobalObjects.VMovement = 2;
                            }
                            else if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeDifficulty)
                            {
                                // Difficulty cycles forward through Easy, Normal, Hard, Impossible
                                // and Increasing, then back to Easy; any other value is left as it
                                // is.
                                switch (GlobalObjects.CurrentDifficulty)
                                {
                                    case GlobalObjects.Difficulty.Easy:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Normal;
                                        break;
                                    case GlobalObjects.Difficulty.Normal:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Hard;
                                        break;
                                    case GlobalObjects.Difficulty.Hard:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Impossible;
                                        break;
                                    case GlobalObjects.Difficulty.Impossible:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Increasing;
                                        break;
                                    case GlobalObjects.Difficulty.Increasing:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Easy;
                                        break;
                                    default:
                                        break;
                                }
                               
                            }
                        }
                    }
                    break;
                case ControlBase.MenuState.Left:
                    foreach (Button button in CurrentButtons)
                    {
                        if (button.Active == true)
                        {
                            // Left mirrors Right: StateDecay rises toward 15, which is slower, and
                            // wraps from 15 back to 1.
                            if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeMovementSpeed)
                            {
                                if (GlobalObjects.StateDecay < 15)
                                    GlobalObjects.StateDecay++;
                                else
                                    GlobalObjects.StateDecay = 1;
                            }
                            else if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeVerticleMovementSpeed)
                            {
                                // VMovement falls by one and wraps from 2 back up to 10.
                                if (GlobalObjects.VMovement > 2)
                                    GlobalObjects.VMovement--;
                                else
                                    GlobalObjects.VMovement = 10;
                            }
                              else if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeDifficulty)
                            {
                                // Steps difficulty backward, the reverse of the Right cycle, so
                                // Easy wraps to Increasing.
                                switch (GlobalObjects.CurrentDifficulty)
                                {
                                    case GlobalObjects.Difficulty.Easy:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Increasing;
                                        break;
                                    case GlobalObjects.Difficulty.Normal:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Easy;
                                        break;
                                    case GlobalObjects.Difficulty.Hard:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Normal;
                                        break;
                                    case GlobalObjects.Difficulty.Impossible:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Hard;
                                        break;
                                    case GlobalObjects.Difficulty.Increasing:
                                        GlobalObjects.CurrentDifficulty = GlobalObjects.Difficulty.Impossible;
                                        break;
                                    default:
                                        break;
                                }

                            }
                        }
                    }
                    break;
            }
            // Wraps only when the move that overran was Down: pressing Down on the fourth button
            // gives 5, which becomes 1.
            if (CurrentButton > MaxButtons)
            {
                if (state == ControlBase.MenuState.Down)
                    CurrentButton = 1;
            }
            // Likewise, pressing Up on the first button gives 0, which becomes MaxButtons.
            if (CurrentButton < 1)
            {
                if (state == ControlBase.MenuState.Up)
                    CurrentButton = MaxButtons;
            }
            // The lookup relies on CurrentButton lying between 1 and MaxButtons, which the two
            // wrap checks keep true for single steps.
            Button theButton = CurrentButtons.Find(button => button.ID == CurrentButton);
            theButton.Active = true;
            // Only the selected button gets its Update call this frame.
            foreach (Button button in CurrentButtons)
            {
                if (button.Active == true)
                {
                    button.Update();
                }
            }
            // Checked after the button updates, so a state change made during them detaches the
            // menu and its music in this same frame.
            if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.GameplayMenu)
            {
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
                GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Remove(Music);
            }
            // Runs after the removal, so once the menu has left, its music is no longer among the
            // tracked objects played.
            GlobalObjects.CurrentAudioTracker.PlayAll();
        }

        public void Draw()
        {
            // Stretches the Pause-Menu region of the GameplayMenu texture over the menu rectangle,
            // issued before any button is drawn.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.GameplayMenu.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y), GlobalObjects.GameplayMenu.SourceRectangle("Pause-Menu"), Color.White);

            foreach (Button button in CurrentButtons)
            {
                if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeMovementSpeed)
                {
                    button.Draw();
                    // The value is queued on FontsToDraw rather than drawn here. Its x centres it
                    // under the label: button x plus title-safe x plus half the label width minus
                    // half the value width. For example, a 200-wide label and a 100-wide value
                    // start 50 in. The value sits 30 below the button.
                    GlobalObjects.FontsToDraw.Add(new FontDraw(button.Font, hSpeed, new Vector2((button.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (button.Font.MeasureString(button.Text).X / 2) - (button.Font.MeasureString(hSpeed).X / 2)), (button.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeVerticleMovementSpeed)
                {
                    button.Draw();
                    GlobalObjects.FontsToDraw.Add(new FontDraw(button.Font, vSpeed, new Vector2((button.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (button.Font.MeasureString(button.Text).X / 2) - (button.Font.MeasureString(vSpeed).X / 2)), (button.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                if (button.ClickEvent == GlobalObjects.ButtonEvent.ChangeDifficulty)
                {
                    button.Draw();
                    // Uses the enum name itself as the text, e.g. Impossible, centred under the
                    // label in the same way.
                    GlobalObjects.FontsToDraw.Add(new FontDraw(button.Font, GlobalObjects.CurrentDifficulty.ToString(), new Vector2((button.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() + (button.Font.MeasureString(button.Text).X / 2) - (button.Font.MeasureString(GlobalObjects.CurrentDifficulty.ToString()).X / 2)), (button.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30)), Color.Blue));
                }
                else
                {
                    // The return button reaches this branch and is drawn with no value line
                    // beneath it.
                    button.Draw();
                }
               
            }

        }
    }
}
