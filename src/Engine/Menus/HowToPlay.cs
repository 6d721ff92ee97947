/*
 * Shows the how-to-play panel as a full-screen image and waits for a start press. Construction
 * records the start second and loads the font and a fresh audio tracker. Update ignores input for
 * the first two seconds; after that, a start press initializes a level and applies the blackout
 * flag passed in. Update also drives a pulsing scale that Draw uses for the continue prompt. The
 * object removes itself from CurrentObjects whenever the game state is not HowToPlay.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using AldaTec.resistanceBlocks.Engine.Animation;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.Controls;
using AldaTec.resistanceBlocks.Engine.Collision;
using AldaTec.resistanceBlocks.Engine.Storage;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
	//holds the panel positions for the how to play screen
	[Serializable()]
	public class HowToPlay
	{
		private Vector2 MenuPosition;
		private Vector2 MenuSize;
		/// <summary>
		/// Stores whole seconds of game time at construction. Truncation means a screen opened at
		/// 10.8 s stores 10 and unlocks input once total time passes 12, about 1.2 s later.
		/// </summary>
		private int StartGameTime;
		private SpriteFont Font;
		/// <summary>
		/// Scale of the continue prompt, pulsed between 1.0 and 1.3.
		/// </summary>
		private float Scale = 1.3f;
		private bool ScaleUp = true;
		
		private List<Button> CurrentButtons = new List<Button>();
		private bool IsBlackout;
		public HowToPlay(Vector2 menuPosition, Vector2 menuSize, bool isBlackout)
		{
			StartGameTime = (int)GlobalObjects.gameTimeObject.TotalGameTime.TotalSeconds;
			this.MenuPosition = menuPosition;
			this.MenuSize = menuSize;
			this.IsBlackout = isBlackout;
			this.LoadContent();
		}
		
		public void LoadContent()
		{
			foreach (Button b in this.CurrentButtons)
			{
				b.LoadContent();
			}
			this.Font = GlobalObjects.contentManagerObject.Load<SpriteFont>(@"Fonts\MenuFont"); 
			// Replaces the global audio tracker; Update calls its PlayAll every frame.
			GlobalObjects.CurrentAudioTracker = new AudioTracker();
		}

		public void Update()
		{
			// The stored previous keyboard and gamepad states are reset to defaults every frame,
			// before menu input is read.
			ControlBase.previousKeyboardState = new KeyboardState();
			ControlBase.previousGamePadState = new GamePadState();
			
			if (this.StartGameTime + 2 < GlobalObjects.gameTimeObject.TotalGameTime.TotalSeconds)
			{
				String keyPressed = "";
				
				ControlBase.MenuState state = ControlBase.GetPauseMenuMovement(out keyPressed);
				
				if (state == ControlBase.MenuState.Start)
				{
					GlobalObjects.CurrentGameState = GlobalObjects.GameState.HowToPlay; 
					GlobalObjects.CurrentObjectTracker.InitializeLevel(true);
					GlobalObjects.IsBlackout = IsBlackout;

				}				
			}
			
			if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.HowToPlay)
			{
				GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);  
			}
			
			GlobalObjects.CurrentAudioTracker.PlayAll();
			
			// Moves 0.001 per Update, so one sweep from 1.3 to 1.0 takes about 300 updates.
			// Starting at 1.3 with ScaleUp true, the first call flips the direction and moves to
			// 1.299.
			if (this.Scale < 1.3f && this.ScaleUp == true)
			{
				this.Scale+=0.001f;
			}
			else if (this.Scale >= 1.3f && this.ScaleUp == true)
			{
				this.ScaleUp = false;
				this.Scale-=0.001f;
			}
			else if (this.Scale > 1.0f && this.ScaleUp == false)
			{
				this.Scale-=0.001f;
			}
			else if (this.Scale <= 1.0f && this.ScaleUp == false)
			{
				this.ScaleUp = true;
				this.Scale+=0.001f;
			}
			else
			{
				this.Scale = 1.0f;
				this.ScaleUp = false;
			}

		}
		
		public void Draw()
		{
			GlobalObjects.spriteBatchObject.Draw(GlobalObjects.HowToPlay.Texture, new Rectangle((int)this.MenuPosition.X, (int)this.MenuPosition.Y, (int)this.MenuSize.X, (int)this.MenuSize.Y), GlobalObjects.HowToPlay.SourceRectangle("HowToPlay"), Color.White );
			
			if (StartGameTime + 2 < GlobalObjects.gameTimeObject.TotalGameTime.TotalSeconds)
			{
				// The prompt is queued on FontsToDraw rather than drawn here, 40 pixels inside the
				// title-safe corner.
				GlobalObjects.FontsToDraw.Add (new FontDraw(Font, "Press A to Continue...", new Vector2(HelperFunctions.ObserveTitleSafeX() + 40, HelperFunctions.ObserveTitleSafeY() + 40), Color.White, 0, Vector2.Zero, this.Scale, SpriteEffects.None, 1));												

			}
		}
	}
}
