/*
 * Picks weighted random block numbers. CreateNumberList builds a 100-entry table in which each key
 * of GlobalObjects.BlockProbabilities appears about probability × 100 times, so a uniform pick
 * from it follows those weights. CreateNumberList must run before the parameterless
 * GenerateRandomNumber. Every method draws from the shared GlobalObjects.randomNumber.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine
{
    public static class RandomNumberGenerator
    {
        #region Fields

        public static List<int> BlockList;

        #endregion fields
        #region Member Functions

        /// <summary>
        /// Create the block list
        /// </summary>
        public static void CreateNumberList()
        {
            BlockList = new List<int>();

            foreach (KeyValuePair<int,double> e in GlobalObjects.BlockProbabilities)
            {
                int p = 0;
                // Convert.ToInt32 rounds to the nearest whole number, so 0.25 gives 25 copies and
                // 0.333 gives 33.
                for (int l = Convert.ToInt32(e.Value * 100, CultureInfo.InvariantCulture); p < l; p++)
                {
                    BlockList.Add(e.Key);
                }
            }
            // The copies must total exactly 100. For example, three keys at 0.333 give 99, and
            // this throws.
            if (BlockList.Count != 100)
            {
                throw new Exception("Something is rotten.  Block probabilities do not equal 100%");
            }
        }

        /// <summary>
        /// Generate a number
        /// </summary>
        /// <returns></returns>
        public static int GenerateRandomNumber(int endValue)
        {
            // Random.Next excludes its upper bound, so the +1 makes the result run from 1 to
            // endValue. int.MaxValue cannot take the +1 without overflow, so there the bound
            // stays. An endValue of 0 returns 1.
            if (endValue < int.MaxValue)
            {
                return GlobalObjects.randomNumber.Next(1, endValue + 1);
            }
            else
            {
                return GlobalObjects.randomNumber.Next(1, endValue);
            }
        }

        /// <summary>
        /// Generate a random number, but use the block list
        /// </summary>
        /// <returns></returns>
        public static int GenerateRandomNumber()
        {
            // A key stored 25 times out of 100 is returned with a 25% chance.
            return BlockList[GlobalObjects.randomNumber.Next(0, BlockList.Count)];
        }

        /// <summary>
        /// Generate a random number in a range
        /// </summary>
        /// <returns></returns>
        public static int GenerateLimitedRandomNumber(int min,int max)
        {
            // max is exclusive, so (2, 5) returns 2, 3 or 4.
            return GlobalObjects.randomNumber.Next(min, max);
        }

        #endregion Member Functions
    }
}
