/*
 * Scores each batch of cleared blocks and tracks chains of clears that come within two seconds of
 * each other. AddPoints turns a removal list into points, a result message and, for chains, a
 * special message. It keeps the last removal time and the chain count in static fields between
 * calls. AddSpecialClearPoints awards a fixed bonus based on how many block types remain.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using AldaTec.resistanceBlocks.Engine.Animation;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.Controls;
using AldaTec.resistanceBlocks.Engine.Collision;


namespace AldaTec.resistanceBlocks.Engine.PointTracker
{
	public static class Points
	{
		private static double LastBlockRemovedTime;
		private static int NumberOfChains;
		static Points()
		{
		}
		
		public static void AddPoints(List<object> blocksToRemove)
		{
			int temp = 0;
			int multipler = 0;
			int powerComboMultiplier = 0;
			// Only Block entries add points. A Power, Chainsaw or Molotov block raises the
			// multiplier twice and also counts toward the power combo.
			foreach (object o in blocksToRemove)
			{				
				var t = o as Block;
				if (t != null)
				{
					temp += t.PointValue;
					multipler++;
					if (t.BlockType == "Power" || t.BlockType == "Chainsaw" || t.BlockType == "Molotov")
					{
						multipler++;		
						powerComboMultiplier++;
					}
				}
			}
			
			// Example: three 10-point blocks, one of them Power, give 30 points, multipler 4 and
			// combo 1, so 30 x 5 = 150.
			temp *= multipler + powerComboMultiplier;
						
			// An empty list adds nothing and leaves the chain timer untouched.
			if (blocksToRemove.Count > 0)
			{
				GlobalObjects.SpecialMessage = "";
				GlobalObjects.MessageScale = 1.5f;
				GlobalObjects.MessageRotation = (float)Math.Round(2*Math.PI,1);
				Boolean special = false;	
				// A removal within 2000 ms of the previous one extends the chain and multiplies by
				// its length, capped at 10, so a third quick clear turns 150 into 450. Otherwise
				// the chain restarts at 1.
				if (Points.LastBlockRemovedTime + 2000 >= GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds)
				{
					Points.NumberOfChains++;	
					
					if (Points.NumberOfChains < 11)
					{
						temp *= Points.NumberOfChains;
					}
					else
					{
						temp *= 10;
					}
					special = true;
				}
				else
				{
					Points.NumberOfChains = 1;
				}
		
				Points.LastBlockRemovedTime = GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds; 
		
				// The block count shown here includes any non-Block entries in the list.
				GlobalObjects.Message = blocksToRemove.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) + " BLOCKS"  + " FOR " + temp.ToString(System.Globalization.CultureInfo.InvariantCulture) + " POINTS";
				if (powerComboMultiplier > 1)
				{
					GlobalObjects.Message += " (" + powerComboMultiplier.ToString(System.Globalization.CultureInfo.InvariantCulture) + " POWER BLOCK COMBO!)";
				}
				if (special && NumberOfChains > 1)
				{
					GlobalObjects.SpecialMessage = NumberOfChains.ToString(System.Globalization.CultureInfo.InvariantCulture) + " CHAIN!"; 
					GlobalObjects.Message += " (" + NumberOfChains.ToString(System.Globalization.CultureInfo.InvariantCulture) + " CHAIN BONUS!)";
					GlobalObjects.ActiveLevel.mAlphaValueSpecial = 255;

				}
			} 
			
			GlobalObjects.Points = GlobalObjects.Points + temp; 

		}
		
		public static void AddSpecialClearPoints()
		{
		   
			// Bonus by number of remaining block types: 3 gives 50, 2 gives 100, 1 gives 250 and
			// none gives 500; any other count awards nothing.
			if (GlobalObjects.BlockTypes.Count == 3)
			{
				GlobalObjects.Points+=50;
				GlobalObjects.SpecialMessage = "3 COLORS REMAINING BONUS - 50 POINTS!";
				GlobalObjects.ActiveLevel.mAlphaValueSpecial = 255;
			}
			else if (GlobalObjects.BlockTypes.Count == 2)
			{
				GlobalObjects.Points+=100;
				GlobalObjects.SpecialMessage = "2 COLORS REMAINING BONUS - 100 POINTS!";
				GlobalObjects.ActiveLevel.mAlphaValueSpecial = 255;
			}
			else if (GlobalObjects.BlockTypes.Count == 1)
			{
				GlobalObjects.Points+=250;
				GlobalObjects.SpecialMessage = "1 COLOR REMAINING BONUS - 250 POINTS!"; 
				GlobalObjects.ActiveLevel.mAlphaValueSpecial = 255;
			}
			else if (GlobalObjects.BlockTypes.Count == 0)
			{
				GlobalObjects.Points+=500;
				GlobalObjects.SpecialMessage = "FULL SCREEN CLEAR - 500 POINTS!"; 
				GlobalObjects.ActiveLevel.mAlphaValueSpecial = 255;
			}
		}
	}
}
