/*
 * Drives block animations one step per call. RunAnimation runs either a destruction countdown or a
 * looping image cycle for the block passed to the constructor, and returns true once that sequence
 * is over. A destruction run first cancels any continuous cycle on the block, then counts
 * DestroyDelay down to DestroyFinal. On its first call it also replaces the bloom settings.
 * Counters live on the Animation while frame index and running flags live on the block, so the two
 * change together.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BloomPostprocess;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Animation
{
	/// <summary>
	/// Handles animations that play for a block. These animations can be seen in the block classes.
	/// These are used to show inidication of general changes to the block.
	/// </summary>
	[Serializable]
	public class Animation 
	{
		public enum AnimationType { BlockDestroy, Continuous, BlockLaunch }

		public Block AnimationBlock;
		/// <summary>
		/// Number of extra calls each continuous frame is held: the frame advances when
		/// CurrentFrameCount reaches this value and then resets to 0, so with 4 each image is shown
		/// for five calls.
		/// </summary>
		public int MaxFrameCount = 4;
		public int MaxFrames;
		public int CurrentFrameCount = 0;
		/// <summary>
		/// Calls left before DestroyFinal runs; with 100, the first 100 destruction calls return
		/// false and the next one finishes the block.
		/// </summary>
		public int DestroyDelay = 100;

		public bool DestroySet = false;

		public AnimationType currentAnimationType;

		public Animation()
		{
		}

		public Animation(AnimationType animationType, Block b)
		{
			AnimationBlock = b;
			currentAnimationType = animationType;
		}

		public bool RunAnimation()
		{
			bool boolReturn = false;

			switch (currentAnimationType)
			{
				case AnimationType.BlockDestroy:
					Block destroyBlock = AnimationBlock;
					MaxFrames = destroyBlock.MaxDestroyFrames;

					if (destroyBlock.IsRunningContinuousAnimation)
					{
						destroyBlock.AnimationFrame = 1;
						destroyBlock.IsRunningContinuousAnimation = false;
					}

					boolReturn = RunBlockDestructionAnimation(currentAnimationType, destroyBlock);

					// Bloom is replaced only once per Animation; the last argument scales the
					// Saturation option by a tenth, so 10 becomes 1.0.
					if (DestroySet == false)
					{
						BloomSettings bloomSettings = new BloomSettings("resistanceBlocks", 0.300f, 1.0f, 1.5f, 1.0f, 1.5f, GlobalObjects.Saturation/10.0f);
						GlobalObjects.CurrentBloomComponent.Settings = bloomSettings;

						DestroySet = true;
					}

					break;
				case AnimationType.Continuous:
					Block continuousBlock = AnimationBlock;
					MaxFrames = continuousBlock.MaxContinuousFrames;

					boolReturn = RunBlockContinuousAnimation(currentAnimationType, continuousBlock);
					break;
			}
			return boolReturn;
		}

		public bool RunBlockDestructionAnimation(AnimationType animationType, Block b)
		{
			if (DestroyDelay != 0)
			{
				DestroyDelay--;
				b.IsRunningAnimation = true;
				return (!b.IsRunningAnimation);
			}

			b.AnimationFrame = 1;
			b.IsRunningAnimation = false;
			b.DestroyFinal();
			return (!b.IsRunningAnimation);
		}

		public bool RunBlockContinuousAnimation(AnimationType animationType, BlockBase b)
		{
			if (!b.IsRunningAnimation && b.CurrentState == BlockBase.BlockState.Passive)
			{
				if (b.ContinuousAnimationImages != null)
				{
					if (b.AnimationFrame < MaxFrames)
					{
						b.BlockImageNameCurrent = b.ContinuousAnimationImages[b.AnimationFrame];

						if (CurrentFrameCount == MaxFrameCount)
						{
							b.AnimationFrame++;
							CurrentFrameCount = 0;
						}
						else
						{
							CurrentFrameCount++;
						}

						b.IsRunningContinuousAnimation = true;
					}
					else
					{
						b.AnimationFrame = 1;
						b.IsRunningContinuousAnimation = false;
					}
				}
				else
				{
					b.AnimationFrame = 1;
					b.IsRunningContinuousAnimation = false;
				}

				// True means the cycle is over, because the frames ran out or there are no images.
				return (!b.IsRunningContinuousAnimation);
			}
			// A block that is busy with another animation or not Passive also reports true.
			return true;
		}
	}
}
