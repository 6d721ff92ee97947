/*
 * Holds the layout, timing and scoring values a level is built from, along with the main launcher
 * and the queue of upcoming blocks. Its only behaviour moves the launcher through its shot slots
 * in a repeating cycle.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.Animation;
using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Engine.Controls;
using System.Xml.Serialization;

namespace AldaTec.resistanceBlocks.Engine.LevelBuilder
{
	/// <summary>
	/// Supplies common values supplied to all levels wether these values are loaded by level definitions or hard
	/// coded.
	/// </summary>
	[Serializable]
	public class LevelBase
	{
		protected int NewPieceTiming;
		protected int RangeOfBlocks;
		protected int CurrentBlockShoot = 0;
		protected int MaxBlockShoot;
		protected int LeftoverBlockShootSize;

		public Vector2 BlockSize;
		public List<string> PowerBlockTypes;
		
		/// <summary>
		/// XmlSerializer neither writes nor reads this queue.
		/// </summary>
		[XmlIgnore]
		public Queue<DoubleBlock> NextBlocks;

		protected string Background;
		protected Vector2 BackgroundPosition;
		protected Vector2 BackgroundSize;
		protected string BackgroundBoard;
		protected Vector2 BackgroundBoardPosition;
		protected Vector2 BackgroundBoardSize;
		protected Rectangle BlockLauncherPosition;
		protected Rectangle TopCeiling;
		protected Rectangle TopCeilingLower;
		protected Rectangle TopCeilingUpper;
		protected Rectangle BottomFloor;
		protected Rectangle BottomUpper;
		protected Rectangle LeftBorder;
		protected Rectangle RightBorder;
		public int LineWidth = 2;
		public bool FirstLevel = true;
		protected SpriteFont HUDFont;
		protected Vector2 HUDPointTitlePosition;
		protected Vector2 HUDPointPosition;
		protected string LevelProgressBar;
		protected string LevelProgress;
		public int PointToNextLevel;
		public float DropRate;
		protected List<float> ProbabilityFactors;

		public BlockLauncher MainBlockLauncher;

		/// <summary>
		/// Resets the launcher with the current slot before advancing. The slot then steps through
		/// 0..MaxBlockShoot inclusive and wraps, so with MaxBlockShoot 3 the resets receive 0, 1,
		/// 2, 3, 0.
		/// </summary>
		public void ChangeCurrentBlockShoot(int maxBlockShoot)
		{
			MainBlockLauncher.Reset(CurrentBlockShoot);

			if (CurrentBlockShoot == MaxBlockShoot)			 
				CurrentBlockShoot = 0;
			else
				CurrentBlockShoot++;
		}
	}
}
