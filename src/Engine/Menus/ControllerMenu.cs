/*
 * Presents a rebinding screen for the game controls: six buttons stacked down the title safe area,
 * with one highlighted at a time. Pressing an input while a rebinding entry is highlighted stores
 * that input's name in the matching global control setting. Update moves the highlight with
 * wrap-around, applies rebinds, and detaches the menu and its music once the game state leaves
 * ControllerMenu. Draw paints the background and queues each binding's name under its label.
 * Bindings are kept as strings and read as Buttons or Keys names according to controlType.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Engine.Controls;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Static;
using Microsoft.Xna.Framework.Input;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
	/// <summary>
	/// Controller menu for configuring the controls for keyboards or controllers.
	/// </summary>
	[Serializable]
	public class ControllerMenu
	{
		private Vector2 MenuPosition;
		private Vector2 MenuSize;
		private int MaxButtons;
		/// <summary>
		/// One-based ID of the highlighted button, kept in step with the Active flags by Update.
		/// </summary>
		private int CurrentButton = 1;
		private List<Button> CurrentButtons = new List<Button>();
		private AudioObject Music;

		public ControllerMenu(Vector2 menuPosition, Vector2 menuSize)
		{
			MenuPosition = menuPosition;
			MenuSize = menuSize;

			// Each increment comes before its Add, so IDs run 1 to 6 and MaxButtons ends equal to
			// the button count, which the wrap-around in Update relies on.
			MaxButtons++;
			// All buttons share an x of half the safe area's X; they start at one sixth of its Y
			// and each sits 80 pixels below the last. Only this first one is passed true after its
			// label.
			CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, HelperFunctions.ObserveTitleSafeArea().Y / 6), "QUICK DROP", true, GlobalObjects.ButtonEvent.ChangeQuickDrop, true, true));
			MaxButtons++;
			CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 80), "ROTATE BLOCK", false, GlobalObjects.ButtonEvent.ChangeBlockSwitch, true, true));
			MaxButtons++;
			CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 160), "SWITCH TO NEXT BLOCK", false, GlobalObjects.ButtonEvent.ChangeNextBlock, true, true));
			MaxButtons++;
			CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 240), "SWITCH TO PREVIOUS BLOCK", false, GlobalObjects.ButtonEvent.ChangePreviousBlock, true, true));
			MaxButtons++;
			CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 320), "PAUSE MENU", false, GlobalObjects.ButtonEvent.ChangePause, true, true));
			MaxButtons++;
			CurrentButtons.Add(new Button(MaxButtons, Color.White, new Vector2(HelperFunctions.ObserveTitleSafeArea().X / 2, (HelperFunctions.ObserveTitleSafeArea().Y / 6) + 400), "RETURN TO OPTIONS", false, GlobalObjects.ButtonEvent.Options, true, true));
		}

		public void LoadContent()
		{
			foreach (Button b in CurrentButtons)
			{
				b.LoadContent();
			}
			// Clearing the tracker drops audio left from the previous screen before this menu's
			// music is added, so LoadContent must run before the first Update.
			GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
			Music = new AudioObject("OptionsMenu", true);
			GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
		}

		public void Update()
		{
			string keyPressed = "";

			// keyPressed names the input seen this frame, or stays empty; it is used only when the
			// state is neither Up nor Down.
			ControlBase.MenuState state = ControlBase.GetPauseMenuMovement(out keyPressed);
			
			if (state == ControlBase.MenuState.Up)
			{
				// Every active button is cleared and shifts CurrentButton once, so with the usual
				// single active button the move is exactly one step.
				foreach (Button b in CurrentButtons)
				{
					if (b.Active == true)
					{
						b.Active = false;
						CurrentButton--;
					}
				}
			}
			else if (state == ControlBase.MenuState.Down)
			{
				foreach (Button b in CurrentButtons)
				{
					if (b.Active == true)
					{
						b.Active = false;
						CurrentButton++;
					}
				}
			}
			else
			{ 
				foreach (Button b in CurrentButtons)
				{
					// Rebinding needs both the highlighted button and a key name. Enum.Parse
					// ignores case and throws ArgumentException for a name that is not a member of
					// the chosen enum; storing its ToString keeps the enum's own spelling. If
					// controlType is neither value, nothing changes, and RETURN TO OPTIONS matches
					// none of the checks below.
					if (b.Active == true && !string.IsNullOrEmpty(keyPressed))
					{
						if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeQuickDrop)
						{
							if (GlobalObjects.controlType == "controller")
							{
								GlobalObjects.QuickDropControl = Enum.Parse(typeof(Buttons), keyPressed, true).ToString();
							}
							else if (GlobalObjects.controlType == "keyboard")
							{
								GlobalObjects.QuickDropControl = Enum.Parse(typeof(Keys), keyPressed, true).ToString();
							}
						}

						if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeBlockSwitch)
						{
							if (GlobalObjects.controlType == "controller")
							{
								GlobalObjects.BlockSwitchControl = Enum.Parse(typeof(Buttons), keyPressed, true).ToString();
							}
							else if (GlobalObjects.controlType == "keyboard")
							{
								GlobalObjects.BlockSwitchControl = Enum.Parse(typeof(Keys), keyPressed, true).ToString();
							}
						}

						if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeNextBlock)
						{
							if (GlobalObjects.controlType == "controller")
							{
								GlobalObjects.NextBlockControl = Enum.Parse(typeof(Buttons), keyPressed, true).ToString();
							}
							else if (GlobalObjects.controlType == "keyboard")
							{
								GlobalObjects.NextBlockControl = Enum.Parse(typeof(Keys), keyPressed, true).ToString();
							}
						}

						if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangePreviousBlock)
						{
							if (GlobalObjects.controlType == "controller")
							{
								GlobalObjects.PreviousBlockControl = Enum.Parse(typeof(Buttons), keyPressed, true).ToString();
							}
							else if (GlobalObjects.controlType == "keyboard")
							{
								GlobalObjects.PreviousBlockControl = Enum.Parse(typeof(Keys), keyPressed, true).ToString();
							}
						}

						if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangePause)
						{
							if (GlobalObjects.controlType == "controller")
							{
								GlobalObjects.PauseControl = Enum.Parse(typeof(Buttons), keyPressed, true).ToString();
							}
							else if (GlobalObjects.controlType == "keyboard")
							{
								GlobalObjects.PauseControl = Enum.Parse(typeof(Keys), keyPressed, true).ToString();
							}
						}
					}
				}
			}

			// Wrap-around: Down from button 6 makes 7, which becomes 1; Up from 1 makes 0, which
			// becomes MaxButtons.
			if (CurrentButton > MaxButtons && state == ControlBase.MenuState.Down)
			{
				CurrentButton = 1;
			}

			if (CurrentButton < 1 && state == ControlBase.MenuState.Up)
			{
				CurrentButton = MaxButtons;
			}

			// Find returns null when no ID matches, so CurrentButton must stay within
			// 1..MaxButtons for the next line.
			Button currentButtonObject = CurrentButtons.Find(button =>
			{
				return (button.ID == CurrentButton);
			});

			currentButtonObject.Active = true;

			foreach (Button b in CurrentButtons)
			{
				if (b.Active == true)
				{
					b.Update();
				}
			}

			// Once the state has changed, the menu removes itself and its music from the shared
			// trackers, and this call still finishes and plays the remaining audio.
			if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.ControllerMenu)
			{
				GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
				GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Remove(Music);
			}

			GlobalObjects.CurrentAudioTracker.PlayAll();
		}

		public void Draw()
		{
			GlobalObjects.spriteBatchObject.Draw(GlobalObjects.ControllerMenu.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y),
				GlobalObjects.ControllerMenu.SourceRectangle("Pause-Menu"), Color.White);

			string hold;

			foreach (Button b in CurrentButtons)
			{
				// hold stays empty for the return button or an unknown controlType, so an empty
				// string is queued for it.
				hold = "";

				if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeQuickDrop)
				{
					if (GlobalObjects.controlType == "controller")
					{
						// Parsing and re-stringing the saved name puts it in the enum's own case
						// for display; a stored name that is not a member throws here.
						hold = Enum.Parse(typeof(Buttons), GlobalObjects.QuickDropControl, true).ToString();
					}
					else if (GlobalObjects.controlType == "keyboard")
					{
						hold = Enum.Parse(typeof(Keys), GlobalObjects.QuickDropControl, true).ToString();
					}
				}

				if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeBlockSwitch)
				{
					if (GlobalObjects.controlType == "controller")
					{
						hold = Enum.Parse(typeof(Buttons), GlobalObjects.BlockSwitchControl, true).ToString();
					}
					else if (GlobalObjects.controlType == "keyboard")
					{
						hold = Enum.Parse(typeof(Keys), GlobalObjects.BlockSwitchControl, true).ToString();
					}
				}

				if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangeNextBlock)
				{
					if (GlobalObjects.controlType == "controller")
					{
						hold = Enum.Parse(typeof(Buttons), GlobalObjects.NextBlockControl, true).ToString();
					}
					else if (GlobalObjects.controlType == "keyboard")
					{
						hold = Enum.Parse(typeof(Keys), GlobalObjects.NextBlockControl, true).ToString();
					}
				}

				if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangePreviousBlock)
				{
					if (GlobalObjects.controlType == "controller")
					{
						hold = Enum.Parse(typeof(Buttons), GlobalObjects.PreviousBlockControl, true).ToString();
					}
					else if (GlobalObjects.controlType == "keyboard")
					{
						hold = Enum.Parse(typeof(Keys), GlobalObjects.PreviousBlockControl, true).ToString();
					}
				}

				if (b.ClickEvent == GlobalObjects.ButtonEvent.ChangePause)
				{
					if (GlobalObjects.controlType == "controller")
					{
						hold = Enum.Parse(typeof(Buttons), GlobalObjects.PauseControl, true).ToString();
					}
					else if (GlobalObjects.controlType == "keyboard")
					{
						hold = Enum.Parse(typeof(Keys), GlobalObjects.PauseControl, true).ToString();
					}
				}

				b.Draw();

				// The binding is queued in blue, 30 pixels below the button and centred on its
				// label: x = button X + safe-area X + label width/2 − binding width/2. For
				// example, a 200-wide label and a 60-wide binding give an offset of 100 − 30 = 70.
				GlobalObjects.FontsToDraw.Add(new FontDraw(b.Font, hold, new Vector2(b.ButtonPosition.X + HelperFunctions.ObserveTitleSafeX() +
					(b.Font.MeasureString(b.Text).X / 2) - (b.Font.MeasureString(hold).X / 2), b.ButtonPosition.Y + HelperFunctions.ObserveTitleSafeY() + 30), Color.Blue));
			}
		}
	}
}
