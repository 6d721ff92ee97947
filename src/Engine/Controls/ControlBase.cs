/*
 * Turns keyboard or gamepad input into menu directions, clicks, the controlled falling pair's step
 * each frame, and the choice of pair or a pause. Each of the four queries keeps its own previous
 * device snapshot and time, so a press seen by one query is still new to the others in the same
 * update. Every query branches on GlobalObjects.controlType. InitializeControls must run first,
 * because it sets that type and the binding names that the block queries parse. Each query calls
 * ForgetStaleStates before reading the device, and GetMovement also keeps hold counters for its
 * auto-repeat.
 */
using System;
using System.Xml;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Menus;

namespace AldaTec.resistanceBlocks.Engine.Controls
{
    /// <summary>
    /// Reads the keyboard or the controller, as GlobalObjects.controlType says, and turns it into
    /// menu movement, clicks and block movement. A press counts once: each query compares the
    /// device with what it saw on its own previous call.
    /// </summary>
    public static class ControlBase
    {
        /// <summary>
        /// RightRightStick and LeftRightStick come from the right thumbstick on a controller, and
        /// from E and Q on a keyboard.
        /// </summary>
        public enum MenuState { Nill, Up, Down, Left, Right, Start, Select, RightRightStick, LeftRightStick }

        // Menu movement keeps its previous states here; HowToPlay clears them every frame.
        public static KeyboardState previousKeyboardState;
        public static GamePadState previousGamePadState;
        /// <summary>
        /// Update time of the last GetPauseMenuMovement call, which ForgetStaleStates uses to
        /// decide whether the menu snapshots are stale.
        /// </summary>
        private static TimeSpan previousMenuTime;

        /// <summary>
        /// Snapshots used only by GetButtonEvent, so a click it sees is still new for
        /// GetPauseMenuMovement in the same update.
        /// </summary>
        private static KeyboardState previousButtonKeyboardState;
        private static GamePadState previousButtonGamePadState;
        private static TimeSpan previousButtonTime;

        /// <summary>
        /// Snapshots used only by GetMovement; only the block switch press is compared against
        /// them, because direction and quick drop are read as held.
        /// </summary>
        private static KeyboardState previousMovementKeyboardState;
        private static GamePadState previousMovementGamePadState;
        private static TimeSpan previousMovementTime;
        /// <summary>
        /// Direction from the previous GetMovement call: -1 left, 1 right, 0 none. A change from
        /// this value triggers an immediate move.
        /// </summary>
        private static int heldDirection;
        /// <summary>
        /// Updates counted since the last repeated move while the same direction stays held; reset
        /// to 0 on each move.
        /// </summary>
        private static int heldUpdates;

        private static KeyboardState previousSelectionKeyboardState;
        private static GamePadState previousSelectionGamePadState;
        private static TimeSpan previousSelectionTime;

        // The keyboard stands in for the right thumbstick with these two keys.
        private const Keys RightStickRightKey = Keys.E;
        private const Keys RightStickLeftKey = Keys.Q;

        #region Initialization

        /// <summary>
        /// Reads the control type and its default bindings from the settings document.
        /// </summary>
        public static void InitializeControls()
        {
            // If the Controls node or its Type attribute is missing, the XmlNode access throws
            // NullReferenceException before any binding is set.
            XmlNode controls = GlobalObjects.StaticDefinitionDocument.SelectSingleNode("/StaticDefinitions/Controls");
            GlobalObjects.controlType = controls.Attributes["Type"].Value;

            // Picks the Defaults element whose Type attribute equals the control type just read,
            // e.g. Defaults[@Type='keyboard']. The binding texts below must name Buttons or Keys
            // members, because the block queries parse them with Enum.Parse.
            XmlNode defaults = controls.SelectSingleNode("Defaults[@Type='" + GlobalObjects.controlType + "']");
            GlobalObjects.BlockSwitchControl = defaults.SelectSingleNode("BlockSwitch").InnerText;
            GlobalObjects.NextBlockControl = defaults.SelectSingleNode("NextBlock").InnerText;
            GlobalObjects.PreviousBlockControl = defaults.SelectSingleNode("PreviousBlock").InnerText;
            GlobalObjects.QuickDropControl = defaults.SelectSingleNode("QuickDrop").InnerText;
            GlobalObjects.PauseControl = defaults.SelectSingleNode("Pause").InnerText;
        }

        #endregion

        #region Menu Input

        /// <summary>
        /// The menu input newly pressed this frame; keyPressed names the button or key newly
        /// pressed, or is empty.
        /// </summary>
        public static MenuState GetPauseMenuMovement(out string keyPressed)
        {
            MenuState state = MenuState.Nill;
            keyPressed = "";
            // Runs before the device is read, so after a skipped update every button already held
            // counts as a new press on this call.
            ForgetStaleStates(ref previousMenuTime, ref previousKeyboardState, ref previousGamePadState);

            if (GlobalObjects.controlType == "controller")
            {
                GamePadState current = GamePad.GetState(GlobalObjects.CurrentPlayerIndex);
                GamePadState previous = previousGamePadState;

                // The chain gives priority in this order: Up over Down over Left over Right over
                // Start over Select. With Up and Down pressed on the same frame, only Up is
                // returned.
                if (IsNewPress(current, previous, Buttons.DPadUp) || IsNewPress(current, previous, Buttons.LeftThumbstickUp))
                    state = MenuState.Up;
                else if (IsNewPress(current, previous, Buttons.DPadDown) || IsNewPress(current, previous, Buttons.LeftThumbstickDown))
                    state = MenuState.Down;
                else if (IsNewPress(current, previous, Buttons.DPadLeft) || IsNewPress(current, previous, Buttons.LeftThumbstickLeft))
                    state = MenuState.Left;
                else if (IsNewPress(current, previous, Buttons.DPadRight) || IsNewPress(current, previous, Buttons.LeftThumbstickRight))
                    state = MenuState.Right;
                else if (IsNewPress(current, previous, Buttons.A) || IsNewPress(current, previous, Buttons.Start))
                    state = MenuState.Start;
                else if (IsNewPress(current, previous, Buttons.X))
                    state = MenuState.Select;
                else if (IsNewPress(current, previous, Buttons.RightThumbstickRight))
                    state = MenuState.RightRightStick;
                else if (IsNewPress(current, previous, Buttons.RightThumbstickLeft))
                    state = MenuState.LeftRightStick;

                // Reports the first newly pressed button in Buttons value order, independent of
                // the state chosen above. A new A press gives Start and keyPressed "A".
                foreach (Buttons button in Enum.GetValues(typeof(Buttons)))
                {
                    if (IsNewPress(current, previous, button))
                    {
                        keyPressed = button.ToString();
                        break;
                    }
                }
                // Only the branch's own device snapshot is stored. The other device's snapshot
                // stays as it was.
                previousGamePadState = current;
            }
            else if (GlobalObjects.controlType == "keyboard")
            {
                KeyboardState current = Keyboard.GetState();
                KeyboardState previous = previousKeyboardState;

                // With a control type that is neither "controller" nor "keyboard", neither branch
                // runs, and the method returns Nill with keyPressed empty.
                if (IsNewPress(current, previous, Keys.Up))
                    state = MenuState.Up;
                else if (IsNewPress(current, previous, Keys.Down))
                    state = MenuState.Down;
                else if (IsNewPress(current, previous, Keys.Left))
                    state = MenuState.Left;
                else if (IsNewPress(current, previous, Keys.Right))
                    state = MenuState.Right;
                else if (IsNewPress(current, previous, Keys.Enter))
                    state = MenuState.Start;
                else if (IsNewPress(current, previous, Keys.X))
                    state = MenuState.Select;
                else if (IsNewPress(current, previous, RightStickRightKey))
                    state = MenuState.RightRightStick;
                else if (IsNewPress(current, previous, RightStickLeftKey))
                    state = MenuState.LeftRightStick;

                // Takes the first key in GetPressedKeys order that was up on the previous call;
                // keys held since then are skipped.
                foreach (Keys key in current.GetPressedKeys())
                {
                    if (previous.IsKeyUp(key))
                    {
                        keyPressed = key.ToString();
                        break;
                    }
                }
                previousKeyboardState = current;
            }
            return state;
        }

        /// <summary>
        /// A button click: a new press of A on the controller or Enter on the keyboard.
        /// </summary>
        public static bool GetButtonEvent()
        {
            bool clicked = false;
            ForgetStaleStates(ref previousButtonTime, ref previousButtonKeyboardState, ref previousButtonGamePadState);

            if (GlobalObjects.controlType == "controller")
            {
                GamePadState current = GamePad.GetState(GlobalObjects.CurrentPlayerIndex);
                // A second call in the same update sees previous equal to current, so it returns
                // false even when the first call returned true.
                clicked = IsNewPress(current, previousButtonGamePadState, Buttons.A);
                previousButtonGamePadState = current;
            }
            else if (GlobalObjects.controlType == "keyboard")
            {
                KeyboardState current = Keyboard.GetState();
                clicked = IsNewPress(current, previousButtonKeyboardState, Keys.Enter);
                previousButtonKeyboardState = current;
            }
            return clicked;
        }

        #endregion

        #region Block Input

        /// <summary>
        /// The active pair's own step this frame: a column left or right, repeated every
        /// StateDecay updates while held, VMovement down while quick drop is held. A new press of
        /// the block switch control swaps the pair's halves and sets clockwise.
        /// </summary>
        public static Vector2 GetMovement(out bool clockwise)
        {
            Vector2 movement = Vector2.Zero;
            int direction = 0;
            bool quickDrop = false;
            clockwise = false;
            // Direction and quick drop are read as held, so only the block switch depends on the
            // snapshots this refreshes.
            ForgetStaleStates(ref previousMovementTime, ref previousMovementKeyboardState, ref previousMovementGamePadState);

            if (GlobalObjects.controlType == "controller")
            {
                GamePadState current = GamePad.GetState(GlobalObjects.CurrentPlayerIndex);
                // Left wins when both directions are held; the D-pad and the left stick count as
                // the same direction.
                if (current.IsButtonDown(Buttons.DPadLeft) || current.IsButtonDown(Buttons.LeftThumbstickLeft))
                    direction = -1;
                else if (current.IsButtonDown(Buttons.DPadRight) || current.IsButtonDown(Buttons.LeftThumbstickRight))
                    direction = 1;
                // Quick drop works while the bound button is held. ParseButton throws
                // ArgumentException if the binding names no Buttons member.
                quickDrop = current.IsButtonDown(ParseButton(GlobalObjects.QuickDropControl));
                // The block switch fires once per press, not on every frame it is held.
                clockwise = IsNewPress(current, previousMovementGamePadState, ParseButton(GlobalObjects.BlockSwitchControl));
                previousMovementGamePadState = current;
            }
            else if (GlobalObjects.controlType == "keyboard")
            {
                KeyboardState current = Keyboard.GetState();
                // Only the arrow keys steer; the bindings parsed below cover quick drop and the
                // block switch.
                if (current.IsKeyDown(Keys.Left))
                    direction = -1;
                else if (current.IsKeyDown(Keys.Right))
                    direction = 1;
                quickDrop = current.IsKeyDown(ParseKey(GlobalObjects.QuickDropControl));
                clockwise = IsNewPress(current, previousMovementKeyboardState, ParseKey(GlobalObjects.BlockSwitchControl));
                previousMovementKeyboardState = current;
            }

            // The first frame of a press moves at once; holding repeats the move every StateDecay
            // updates.
            if (direction != 0)
            {
                // Example: with StateDecay 5, holding Left moves on the 1st, 6th and 11th updates.
                // Reversing straight from Left to Right moves at once, because the direction
                // differs from heldDirection.
                if (direction != heldDirection)
                {
                    heldUpdates = 0;
                    movement.X = direction * (GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth);
                }
                else if (++heldUpdates >= GlobalObjects.StateDecay)
                {
                    heldUpdates = 0;
                    movement.X = direction * (GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth);
                }
            }
            // Stored even when 0, so releasing and pressing again moves at once instead of waiting
            // out the hold counter.
            heldDirection = direction;

            if (quickDrop)
            {
                // Adds VMovement to Y every update the quick drop is held; X and Y can both be set
                // in the same call.
                movement.Y += GlobalObjects.VMovement;
            }

            DoubleBlock activeBlock;
            // The halves are swapped only when activeBlockID is found among ActiveBlocks.
            // clockwise is returned true even when no pair was found.
            if (clockwise && GlobalObjects.CurrentObjectTracker.ActiveBlocks.TryGetValue(GlobalObjects.activeBlockID, out activeBlock))
            {
                activeBlock.SwitchBlocks();
            }
            return movement;
        }

        /// <summary>
        /// Switches control to the next or previous falling pair, or opens the pause menu.
        /// </summary>
        public static void GetBlockSelection()
        {
            bool nextPressed = false;
            bool previousPressed = false;
            bool pausePressed = false;
            // Next, previous and pause share these snapshots. Each is a separate new-press test,
            // so next and pause can both take effect in one update.
            ForgetStaleStates(ref previousSelectionTime, ref previousSelectionKeyboardState, ref previousSelectionGamePadState);

            if (GlobalObjects.controlType == "controller")
            {
                GamePadState current = GamePad.GetState(GlobalObjects.CurrentPlayerIndex);
                // Each binding name is parsed again on every call. An unknown name throws from
                // Enum.Parse.
                nextPressed = IsNewPress(current, previousSelectionGamePadState, ParseButton(GlobalObjects.NextBlockControl));
                previousPressed = IsNewPress(current, previousSelectionGamePadState, ParseButton(GlobalObjects.PreviousBlockControl));
                pausePressed = IsNewPress(current, previousSelectionGamePadState, ParseButton(GlobalObjects.PauseControl));
                previousSelectionGamePadState = current;
            }
            else if (GlobalObjects.controlType == "keyboard")
            {
                KeyboardState current = Keyboard.GetState();
                nextPressed = IsNewPress(current, previousSelectionKeyboardState, ParseKey(GlobalObjects.NextBlockControl));
                previousPressed = IsNewPress(current, previousSelectionKeyboardState, ParseKey(GlobalObjects.PreviousBlockControl));
                pausePressed = IsNewPress(current, previousSelectionKeyboardState, ParseKey(GlobalObjects.PauseControl));
                previousSelectionKeyboardState = current;
            }

            // Next wins when both are pressed. A null neighbour leaves the active pair unchanged.
            if (nextPressed && GlobalObjects.NextBlock != null)
            {
                GlobalObjects.activeBlockID = GlobalObjects.NextBlock.ID;
            }
            else if (previousPressed && GlobalObjects.PreviousBlock != null)
            {
                GlobalObjects.activeBlockID = GlobalObjects.PreviousBlock.ID;
            }

            // Pause acts only during play, so pressing it in a menu state does nothing here.
            if (pausePressed && GlobalObjects.CurrentGameState == GlobalObjects.GameState.Playing)
            {
                GlobalObjects.CurrentGameState = GlobalObjects.GameState.PauseMenu;
                // The pause menu is sized to the full screen area rather than the title-safe area,
                // and loads its content before it joins the tracked objects.
                PauseMenu pauseMenu = new PauseMenu(Vector2.Zero, HelperFunctions.ObserveNonTitleSafeArea());
                pauseMenu.LoadContent();

                GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(pauseMenu);
            }
        }

        /// <summary>
        /// Gives control to the lowest pair still falling; with none, activeBlockID is left alone.
        /// </summary>
        public static void GetLowestBlockSelection()
        {
            DoubleBlock lowestBlock = null;
            // Looks only at pairs in the Active state. A larger Y is lower on screen, and with
            // equal Y the first pair enumerated is kept because the test is strict.
            foreach (DoubleBlock block in GlobalObjects.CurrentObjectTracker.ActiveBlocks.Values)
            {
                if (block.CurrentState == BlockBase.BlockState.Active && (lowestBlock == null || block.BlockPosition.Y > lowestBlock.BlockPosition.Y))
                {
                    lowestBlock = block;
                }
            }

            if (lowestBlock != null)
            {
                GlobalObjects.activeBlockID = lowestBlock.ID;
            }
        }

        #endregion

        #region Helpers

        private static bool IsNewPress(GamePadState current, GamePadState previous, Buttons button)
        {
            // True only on the first update the button is down, e.g. down now and up on the
            // previous snapshot; a blank snapshot counts as all up.
            return current.IsButtonDown(button) && !previous.IsButtonDown(button);
        }

        private static bool IsNewPress(KeyboardState current, KeyboardState previous, Keys key)
        {
            return current.IsKeyDown(key) && !previous.IsKeyDown(key);
        }

        private static Buttons ParseButton(string name)
        {
            // Case-insensitive, so "rightshoulder" gives Buttons.RightShoulder.
            return (Buttons)Enum.Parse(typeof(Buttons), name, true);
        }

        private static Keys ParseKey(string name)
        {
            // Case-insensitive, so "space" gives Keys.Space. A name with no Keys member throws
            // ArgumentException.
            return (Keys)Enum.Parse(typeof(Keys), name, true);
        }

        /// <summary>
        /// A query that was not asked on the update before this one saw the device too long ago,
        /// so a press then does not hide a press now.
        /// </summary>
        private static void ForgetStaleStates(ref TimeSpan previousTime, ref KeyboardState keyboardState, ref GamePadState gamePadState)
        {
            TimeSpan now = GlobalObjects.gameTimeObject.TotalGameTime;
            // Example: at 16 ms per update, the last call at 100 ms and now 132 ms, 100 < 132 − 16
            // = 116, so the snapshots are cleared. A call at 116 ms is not less, so they are kept;
            // a repeat call at 132 ms in the same update keeps them too.
            if (previousTime < now - GlobalObjects.gameTimeObject.ElapsedGameTime)
            {
                keyboardState = new KeyboardState();
                gamePadState = new GamePadState();
            }
            previousTime = now;
        }

        #endregion
    }
}
