using System;
using System.Collections.Generic;
using System.Linq;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.PointTracker;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.BlockDestroyer
{
    /// <summary>
    /// Gathers matched blocks, scores them, then destroys them; Block and DoubleBlock are handled
    /// side by side because they share no common type here.
    /// </summary>
    public static class DestoryBlocks
    {
        public static void DestroyEligibleBlocks()
        {
            List<Object> WorkableBlocks = new List<object>();

            //Identify the blocks to remove
            WorkableBlocks = DetectBlocks.FindBlocksToDestroy();

            //Remove out any possible duplicates.  Try to prevent a bug that happens from time to time
            WorkableBlocks = WorkableBlocks.Distinct().ToList();

            //Sort them based on their position on the grid.  We want to destroy lower in the grid to maximize
            //the blocks that COULD be gained, see rules outlined in the other code
            WorkableBlocks.Sort(delegate(object o1,object o2)
            {
                int returnVal = 0;

                Block b1 = o1 as Block;
                Block b2 = o2 as Block;
                DoubleBlock db1 = o1 as DoubleBlock;
                DoubleBlock db2 = o2 as DoubleBlock;

                if (b1 != null && b2 != null)
                {
                    // These inner null checks cannot match, since the outer condition already
                    // ensured both objects are non-null.
                    if (b1 != null && b2 == null)
                    {
                        returnVal = 0;
                    }
                    else if (b1 == null && b2 != null)
                    {
                        returnVal = 0;
                    }
                    else if (b1 != null && b2 != null)
                    {
                        // The higher Y (lower in the grid) comes first.
                        returnVal = b2.BlockPosition.Y.CompareTo(b1.BlockPosition.Y);
                    }
                }
                else if (db1 != null && db2 != null)
                {
                    if (db1 != null && db2 == null)
                    {
                        returnVal = 0;
                    }
                    else if (db1 == null && db2 != null)
                    {
                        returnVal = 0;
                    }
                    else if (db1 != null && db2 != null)
                    {
                        returnVal = db2.BlockPosition.Y.CompareTo(db1.BlockPosition.Y);
                    }
                }
                else if (db1 != null && b2 != null)
                {
                    if (db1 != null && b2 == null)
                    {
                        returnVal = 0;
                    }
                    else if (db1 == null && b2 != null)
                    {
                        returnVal = 0;
                    }
                    else if (db1 != null && b2 != null)
                    {
                        returnVal = b2.BlockPosition.Y.CompareTo(db1.BlockPosition.Y);
                    }
                }
                else if (b1 != null && db2 != null)
                {
                    if (b1 != null && db2 == null)
                    {
                        returnVal = 0;
                    }
                    else if (b1 == null && db2 != null)
                    {
                        returnVal = 0;
                    }
                    else if (b1 != null && db2 != null)
                    {
                        returnVal = db2.BlockPosition.Y.CompareTo(b1.BlockPosition.Y);
                    }
                }
                else
                {
                    throw new Exception("What fresh hell is this?  Why would this ever happen?");
                }


                return returnVal;
            });

            //Add the points to the point tracker, that handles the various rules associated with points
            Points.AddPoints(WorkableBlocks);

            //Request that each block be destroyed
            foreach (Object o in WorkableBlocks)
            {
                Block b = o as Block;
                DoubleBlock db = o as DoubleBlock;

                if (b != null)
                {
                    b.Destroy();
                }
                else if(db != null)
                {
                    db.Destroy();
                }
            }

            //Empty the two check lists so the good times can begin anew
            DetectBlocks.powerBlocks.Clear();
            DetectBlocks.blocksToDestroy.Clear();
        }
    }
}
