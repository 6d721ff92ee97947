/*
 * Pairs two Block instances stacked vertically so they fall, collide and settle as one piece. The
 * constructor takes a fresh ID from a global counter, links both halves back to the pair, requires
 * equal drop speeds, and sizes the pair as the top block's width over both heights. Each Update
 * moves the pair, re-places the halves from its origin, passes its state down through
 * ChangeBlockState, queues idle animations, and then lets each half update itself. Once both
 * halves are gone or Disposed, the pair removes itself from the tracked objects.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.Controls;
using AldaTec.resistanceBlocks.Engine.Collision;

namespace AldaTec.resistanceBlocks.Engine.BlockBuilder
{
	[Serializable()]
	public class DoubleBlock:BlockBase
	{
		/// <summary>
		/// Upper half of the pair; while the pair is active, Update puts it at the pair's own
		/// BlockPosition.
		/// </summary>
		public Block TopBlock;
		public Block BottomBlock;
		
		/// <summary>
		/// Builds an empty pair with no ID and no halves. Draw and ChangeBlockState check for null
		/// halves, while LoadContent, Update, Unload, SwitchBlocks and Destroy expect both halves
		/// to be set.
		/// </summary>
		public DoubleBlock():base()
		{
		}
		public DoubleBlock(Block topBlock, Block bottomBlock)
		{
			// Takes the next number from the shared global counter, giving each constructed pair a
			// new ID that activeBlockID and ActiveBlocks refer to.
			GlobalObjects.CurrentMaxBlock++; 
			this.ID = GlobalObjects.CurrentMaxBlock;	
			
			// Both halves point back to this pair, by reference and by ID.
			topBlock.ParentBlock = this;
			topBlock.ParentBlockID = this.ID;
			bottomBlock.ParentBlock = this;
			bottomBlock.ParentBlockID = this.ID;
			this.TopBlock = topBlock;
			this.BottomBlock = bottomBlock;
			// The pair falls at a single speed, so halves with different speeds throw an exception
			// instead of one speed being picked.
			if (this.TopBlock.DropSpeed == this.BottomBlock.DropSpeed)
			{
				this.DropSpeed = this.TopBlock.DropSpeed;
			}
			else
			{
				throw new Exception ("Individual Block Drop Speeds Not Equal.  Please Fix In Level Definition");
			}
			
			
			// The pair's origin is the top block's position, and its size keeps the top width and
			// adds both heights: two 32x32 blocks give 32x64.
			this.BlockPosition = new Vector2(this.TopBlock.BlockPosition.X,this.TopBlock.BlockPosition.Y); 			 
			this.BlockSize = new Vector2(topBlock.BlockSize.X, this.TopBlock.BlockSize.Y + this.BottomBlock.BlockSize.Y);		 
		}
		
		public void LoadContent()
		{
			this.TopBlock.LoadContent();
			this.BottomBlock.LoadContent();
		}

		/// <summary>
		/// Halves that are already Disposed are skipped, so a pair with one cleared half still
		/// draws the other.
		/// </summary>
		public void Draw()
		{
			if (this.TopBlock != null)
			{
				if (this.TopBlock.CurrentState != BlockState.Disposed)
				this.TopBlock.Draw();
			}
			
			if (this.BottomBlock != null)
			{
				if (this.BottomBlock.CurrentState != BlockState.Disposed)
				this.BottomBlock.Draw(); 
			}
		}
		
		public void Draw (bool IsOnDeck)
		{
			if (this.TopBlock != null)
			{
				if (this.TopBlock.CurrentState != BlockState.Disposed)
				this.TopBlock.Draw(IsOnDeck);
			}
			if (this.BottomBlock != null)
			{
				if (this.BottomBlock.CurrentState != BlockState.Disposed)
				this.BottomBlock.Draw(IsOnDeck);									
			}			
		}
		
		public void Update()
		{
			if (this.CurrentState == BlockState.Active)
			{
				Vector2 movement = Vector2.Zero;
				bool clockwise = false;
				// Only the selected pair reads player input and adds a sparkle at a random X
				// across its width, 6 pixels above its top edge; an unselected active pair only
				// falls.
				if (GlobalObjects.activeBlockID == this.ID)
				{
					movement = Controls.ControlBase.GetMovement(out clockwise);
					GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(new SparkleTrail(new Vector2(RandomNumberGenerator.GenerateLimitedRandomNumber((int)this.BlockPosition.X, (int)(this.BlockPosition.X + this.BlockSize.X)),this.BlockPosition.Y - 6),
						RandomNumberGenerator.GenerateLimitedRandomNumber(1,100) / 10000f, RandomNumberGenerator.GenerateLimitedRandomNumber(500,1000)));
				}
				
				// Drop speed is added after input. Collision detection may then shorten the step,
				// and it writes the resulting state straight into CurrentState.
				movement.Y += this.DropSpeed;			
				movement = Collision_Detection.TryMovement(this, movement, out this.CurrentState); 	
				
				this.BlockPosition+=movement;
				
				// Halves are re-placed from the pair's origin every frame: an origin Y of 100 with
				// a bottom height of 32 puts the bottom half at Y 132.
				this.BottomBlock.BlockPosition = new Vector2(this.BlockPosition.X,this.BlockPosition.Y + this.BottomBlock.BlockSize.Y);
				this.TopBlock.BlockPosition = new Vector2(this.BlockPosition.X, this.BlockPosition.Y);
			
				// When collision ends the active state in this frame, both halves take the pair's
				// image, the pair leaves ActiveBlocks, and their positions are floored to whole
				// pixels.
				if (this.CurrentState != BlockState.Active)
				{
					this.TopBlock.BlockImageNameCurrent = this.BlockImageName;
					this.BottomBlock.BlockImageNameCurrent = this.BlockImageName;
					GlobalObjects.CurrentObjectTracker.ActiveBlocks.Remove(this.ID);
					this.TopBlock.BlockPosition = new Vector2((float)Math.Floor(this.TopBlock.BlockPosition.X), (float)Math.Floor(this.TopBlock.BlockPosition.Y));
					this.BottomBlock.BlockPosition = new Vector2((float)Math.Floor(this.BottomBlock.BlockPosition.X), (float)Math.Floor(this.BottomBlock.BlockPosition.Y));
				}
			}
			else if (this.CurrentState == BlockState.Passive)
			{
				// If the settled pair is still selected, ControlBase picks another block; if the
				// selection still points here afterwards, it is cleared to 0.
				if (this.ID == GlobalObjects.activeBlockID)
				{
					Controls.ControlBase.GetLowestBlockSelection();
					if (this.ID == GlobalObjects.activeBlockID)
					{
						GlobalObjects.activeBlockID = 0;	
					}					
				}
				
				// Floors again on every passive frame so the halves stay on whole-pixel
				// coordinates.
				this.TopBlock.BlockPosition = new Vector2((float)Math.Floor(this.TopBlock.BlockPosition.X), (float)Math.Floor(this.TopBlock.BlockPosition.Y));
				this.BottomBlock.BlockPosition = new Vector2((float)Math.Floor(this.BottomBlock.BlockPosition.X), (float)Math.Floor(this.BottomBlock.BlockPosition.Y));
				
			}
			this.ChangeBlockState();
			
			// A half that runs neither kind of animation gets a new continuous animation queued,
			// so each half keeps one running.
			if (!this.BottomBlock.IsRunningAnimation && !this.BottomBlock.IsRunningContinuousAnimation)
			{
				GlobalObjects.CurrentAnimationEngine.CurrentAnimations.Add( new Animation.Animation(Animation.Animation.AnimationType.Continuous, this.BottomBlock)); 
			}
			
			if (!this.TopBlock.IsRunningAnimation && !this.TopBlock.IsRunningContinuousAnimation)
			{
				GlobalObjects.CurrentAnimationEngine.CurrentAnimations.Add( new Animation.Animation(Animation.Animation.AnimationType.Continuous, this.TopBlock)); 
			}
			
			this.TopBlock.Update(); 
			this.BottomBlock.Update(); 

		}
		
		public void Unload()
		{
			GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
			this.TopBlock.Unload();
			this.BottomBlock.Unload();				
		}
		
		/// <summary>
		/// Swaps which block is top and which is bottom and exchanges their positions, so the
		/// halves trade places inside an unchanged outline.
		/// </summary>
		public void SwitchBlocks()
		{
			Block temp = this.TopBlock;
			Block temp2 = this.BottomBlock;
			Vector2 position1 = this.BottomBlock.BlockPosition;
			Vector2 position2 = this.TopBlock.BlockPosition;
			this.TopBlock = temp2;
			this.BottomBlock = temp;
			
			temp.BlockPosition = position1;
			temp2.BlockPosition = position2;
		
		}
		/// <summary>
		/// Copies Active or Passive down to each half that is neither Disposed nor Disposing, so a
		/// half that is being cleared keeps its own state.
		/// </summary>
		public void ChangeBlockState()
		{
			if (CurrentState == BlockState.Active)
			{
				if (this.TopBlock != null)
				{
					if (this.TopBlock.CurrentState != BlockState.Disposed && this.TopBlock.CurrentState != BlockState.Disposing)
					{
						this.TopBlock.CurrentState = BlockState.Active;	
					}
				}
				if (this.BottomBlock != null)
				{
					if (this.BottomBlock.CurrentState != BlockState.Disposed && this.BottomBlock.CurrentState != BlockState.Disposing)
					{
						this.BottomBlock.CurrentState = BlockState.Active;								
					}
				}
			}
			else if (CurrentState == BlockState.Passive)
			{
				if (this.TopBlock != null)
				{
					if (this.TopBlock.CurrentState != BlockState.Disposed && this.TopBlock.CurrentState != BlockState.Disposing)
					{
						this.TopBlock.CurrentState = BlockState.Passive;	
					}
				}
				if (this.BottomBlock != null)
				{
					if (this.BottomBlock.CurrentState != BlockState.Disposed && this.BottomBlock.CurrentState != BlockState.Disposing)
					{
						this.BottomBlock.CurrentState = BlockState.Passive;								
					}					
				}
			}
			
			// The pair removes itself from CurrentObjects only when both halves are null or both
			// are Disposed; one remaining half keeps it alive.
			if (TopBlock == null || BottomBlock == null)
			{
				if (TopBlock == null && BottomBlock == null)
				{
					GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
				}
				
			}			
			else if (TopBlock.CurrentState == BlockState.Disposed && BottomBlock.CurrentState == BlockState.Disposed)
			{
				GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
			}

		}
	
		/// <summary>
		/// A half that is already running an animation is not told to Destroy, but the pair is
		/// marked Disposing either way.
		/// </summary>
		public void Destroy()
		{
			if (!TopBlock.IsRunningAnimation)
			{
				TopBlock.Destroy();
			}
			
			if (!BottomBlock.IsRunningAnimation)
			{
				BottomBlock.Destroy();
			}
			
			CurrentState = BlockState.Disposing;			
		}
		
	}
}
