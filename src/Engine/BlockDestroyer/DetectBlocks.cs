/*
 * Works out which blocks one round of power-block activation removes. FindBlocksToDestroy first
 * collects passive power-type halves from the DoubleBlocks in the object tracker. It then handles
 * each by its BlockType: "Power" flood-fills same-named neighbours through DetectBlockRecursion
 * and BlockAdjacent, "Chainsaw" takes its whole column, and "Molotov" takes the surrounding 3x3
 * cells. The helpers all append into the shared static blocksToDestroy, so they give meaningful
 * results only after FindBlocksToDestroy has reset the lists. BlockAdjacent also writes scratch
 * fields on GlobalObjects, so calls must not overlap.
 */
using System;
using Microsoft.Xna.Framework;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using System.Collections.Generic;
using System.Linq;

namespace AldaTec.resistanceBlocks.Engine.BlockDestroyer
{
    public static class DetectBlocks
    {
        /// <summary>
        /// Power halves gathered by the first pass of FindBlocksToDestroy; replaced with a new list
        /// on each call.
        /// </summary>
        public static List<Block> powerBlocks = new List<Block>();
        /// <summary>
        /// Accumulates every block to remove across all power blocks of one call; the helpers
        /// append here, and DetectBlockRecursion also reads it to avoid revisiting blocks.
        /// </summary>
        public static List<object> blocksToDestroy = new List<object>();
        /// <summary>
        /// Holds only the blocks found by the current Power block's flood fill; it is cleared per
        /// power block so its count can decide whether that power block fires.
        /// </summary>
        public static List<object> blocksToDestroySingleLoop = new List<object>();

        public static List<object> FindBlocksToDestroy()
        {
            // New lists rather than Clear, so a list returned by an earlier call keeps its
            // contents.
            powerBlocks = new List<Block>();
            blocksToDestroy = new List<object>();
            blocksToDestroySingleLoop = new List<object>();

            //get double blocks
            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects)
            {
                DoubleBlock checkBlock = obj as DoubleBlock;
                // The bottom half is checked only when the top half does not qualify, so each
                // DoubleBlock contributes at most one power block.
                if (checkBlock != null)
                {
                    //get blocks whose type is one of the level's power block types
                    if (GlobalObjects.ActiveLevel.PowerBlockTypes.Contains(checkBlock.TopBlock.BlockType)
                        && checkBlock.TopBlock.CurrentState == BlockBase.BlockState.Passive)
                    {
                        if (checkBlock.TopBlock.CurrentState == BlockBase.BlockState.Passive)
                            powerBlocks.Add(checkBlock.TopBlock);
                    }
                    else if (GlobalObjects.ActiveLevel.PowerBlockTypes.Contains(checkBlock.BottomBlock.BlockType)
                             && checkBlock.BottomBlock.CurrentState == BlockBase.BlockState.Passive)
                    {
                        powerBlocks.Add(checkBlock.BottomBlock);
                    }
                }
            }
            //get blocks affected by them
            foreach (Block powerBlock in powerBlocks)
            {
                // Reset so the count below reflects only this power block's flood fill.
                blocksToDestroySingleLoop.Clear();
                if (powerBlock.BlockType == "Power" && powerBlock.CurrentState == BlockBase.BlockState.Passive)
                {
                    DetectBlockRecursion(powerBlock);
                    // A Power block fires only if its fill found at least one new block; blocks
                    // already claimed by an earlier power block are skipped by
                    // DetectBlockRecursion and so add nothing to this count.
                    if (blocksToDestroySingleLoop.Count >= 1)
                    {
                        blocksToDestroy.Add(powerBlock);
                    }
                }
                else if (powerBlock.BlockType == "Chainsaw" && powerBlock.CurrentState == BlockBase.BlockState.Passive)
                {
                    // Chainsaw and Molotov blocks are added even when their detection finds
                    // nothing.
                    ChainsawBlockDetection(powerBlock);
                    blocksToDestroy.Add(powerBlock);
                }
                else if (powerBlock.BlockType == "Molotov" && powerBlock.CurrentState == BlockBase.BlockState.Passive)
                {
                    MolotovBlockDetection(powerBlock);
                    blocksToDestroy.Add(powerBlock);
                }
            }

            // Drops any entry that is no longer Passive; the cast holds for every add in this
            // class, each of which passes a Block. Types listed in PowerBlockTypes but matching
            // none of the three names above are gathered yet never added.
            blocksToDestroy.RemoveAll(m => !(((Block)m).CurrentState == BlockBase.BlockState.Passive));
            return blocksToDestroy;
        }

        /// <summary>
        /// Depth-first flood fill: each DoubleBlock half with b1's Name, a different ID, not
        /// Disposed, not yet listed, and adjacent to b1 is recorded and then searched from in turn.
        /// Because a block is added before its own search starts, the Contains check ends the
        /// recursion; depth grows with the size of the connected group.
        /// </summary>
        public static void DetectBlockRecursion(Block b1)
        {
            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects)
            {
                DoubleBlock checkBlock = obj as DoubleBlock;
                if (checkBlock != null
                    && checkBlock.CurrentState != BlockBase.BlockState.Disposed)
                {
                    Block spawnedBlocktop = checkBlock.TopBlock;
                    Block spawnedBlockbottom = checkBlock.BottomBlock;

                    if (spawnedBlocktop.Name == b1.Name
                       && spawnedBlocktop.ID != b1.ID
                       && spawnedBlocktop.CurrentState != BlockBase.BlockState.Disposed
                       && !blocksToDestroy.Contains(spawnedBlocktop)
                       && BlockAdjacent(spawnedBlocktop, b1))
                    {
                        blocksToDestroy.Add(spawnedBlocktop);
                        blocksToDestroySingleLoop.Add(spawnedBlocktop);
                        DetectBlockRecursion(spawnedBlocktop);
                    }
                    if (spawnedBlockbottom.Name == b1.Name
                       && spawnedBlockbottom.ID != b1.ID
                       && spawnedBlockbottom.CurrentState != BlockBase.BlockState.Disposed
                       && !blocksToDestroy.Contains(spawnedBlockbottom)
                       && BlockAdjacent(spawnedBlockbottom, b1))
                    {
                        blocksToDestroy.Add(spawnedBlockbottom);
                        blocksToDestroySingleLoop.Add(spawnedBlockbottom);
                        DetectBlockRecursion(spawnedBlockbottom);
                    }
                }
            }
        }

        /// <summary>
        /// True when b1 touches b2 in one of four grid directions. For example, with BlockSize
        /// 40x40 and LineWidth 10, b2 at (100,200) gives a horizontal rect spanning x 50 to 190,
        /// which a 40-wide b1 at x 150 overlaps. A diagonal b1 at (150,240) misses both rects,
        /// because XNA's Intersects does not count shared edges.
        /// </summary>
        public static bool BlockAdjacent(Block b1, Block b2)
        {
            bool isColliding = false;

            // Scratch values live on GlobalObjects and are overwritten by each call.
            GlobalObjects.tempB1 = b1;
            GlobalObjects.tempB2 = b2;

            // If either block is not Passive, the result stays false.
            if (GlobalObjects.tempB1.CurrentState == BlockBase.BlockState.Passive && GlobalObjects.tempB2.CurrentState == BlockBase.BlockState.Passive)
            {
                // The casts truncate position and size to whole pixels.
                GlobalObjects.tempRectB1.X = (int)GlobalObjects.tempB1.BlockPosition.X;
                GlobalObjects.tempRectB1.Y = (int)GlobalObjects.tempB1.BlockPosition.Y;
                GlobalObjects.tempRectB1.Width = (int)GlobalObjects.tempB1.BlockSize.X;
                GlobalObjects.tempRectB1.Height = (int)GlobalObjects.tempB1.BlockSize.Y;

                GlobalObjects.tempRectB2.X = (int)GlobalObjects.tempB2.BlockPosition.X;
                GlobalObjects.tempRectB2.Y = (int)GlobalObjects.tempB2.BlockPosition.Y;
                GlobalObjects.tempRectB2.Width = (int)GlobalObjects.tempB2.BlockSize.X;
                GlobalObjects.tempRectB2.Height = (int)GlobalObjects.tempB2.BlockSize.Y;

                //line rect horizontal
                GlobalObjects.tempRectB2.X -= (int)(GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth);
                GlobalObjects.tempRectB2.Width += (int)(GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth) * 2;

                if (GlobalObjects.tempRectB1.Intersects(GlobalObjects.tempRectB2))
                {
                    isColliding = true;
                }

                // Undoes the horizontal stretch exactly, since the same int amount is subtracted,
                // so the vertical test starts from b2's true X and width. The vertical stretch is
                // not undone; the next call rebuilds all four fields.
                GlobalObjects.tempRectB2.X += (int)(GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth);
                GlobalObjects.tempRectB2.Width -= (int)(GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth) * 2;

                //line rect vertical
                GlobalObjects.tempRectB2.Y -= (int)GlobalObjects.ActiveLevel.BlockSize.Y;
                GlobalObjects.tempRectB2.Height += (int)GlobalObjects.ActiveLevel.BlockSize.Y * 2;

                if (GlobalObjects.tempRectB1.Intersects(GlobalObjects.tempRectB2))
                {
                    isColliding = true;
                }
            }
            return isColliding;
        }

        /// <summary>
        /// Takes the whole column: each Passive DoubleBlock whose X equals b1's X exactly,
        /// including the one holding the chainsaw. Both halves are added when at least one of them
        /// is not animating. Because the comparison is float equality, a block not exactly on the
        /// column is missed.
        /// </summary>
        public static void ChainsawBlockDetection(BlockBase b1)
        {
            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects)
            {
                DoubleBlock checkBlock = obj as DoubleBlock;

                if (checkBlock != null
                    && checkBlock.BlockPosition.X == b1.BlockPosition.X
                    && checkBlock.CurrentState == BlockBase.BlockState.Passive)
                {
                    if (!checkBlock.TopBlock.IsRunningAnimation || !checkBlock.BottomBlock.IsRunningAnimation)
                    {
                        blocksToDestroy.Add(checkBlock.TopBlock);
                        blocksToDestroy.Add(checkBlock.BottomBlock);
                    }
                }
            }
        }

        /// <summary>
        /// Takes halves in the 3x3 cells around b1. X must equal b1's X or be one column step
        /// (BlockSize.X + LineWidth) to either side. Y must equal floor(b1.Y) plus -BlockSize.Y, 0
        /// or +BlockSize.Y, or one of those values plus 1. For example, with BlockSize.Y 40 and
        /// b1.Y 200.6, the accepted Y values are 160, 200, 240, 161, 201 and 241.
        /// </summary>
        public static void MolotovBlockDetection(BlockBase b1)
        {
            foreach (object obj in GlobalObjects.CurrentObjectTracker.CurrentObjects)
            {
                DoubleBlock checkBlock = obj as DoubleBlock;

                if (checkBlock != null)
                {
                    Block spawnedBlocktop = checkBlock.TopBlock;
                    Block spawnedBlockbottom = checkBlock.BottomBlock;

                    if ((spawnedBlocktop.BlockPosition.X == b1.BlockPosition.X
                        || spawnedBlocktop.BlockPosition.X == b1.BlockPosition.X - (GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth)
                        || spawnedBlocktop.BlockPosition.X == b1.BlockPosition.X + (GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth))
                        && (spawnedBlocktop.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) + GlobalObjects.ActiveLevel.BlockSize.Y
                        || spawnedBlocktop.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) - GlobalObjects.ActiveLevel.BlockSize.Y
                        || spawnedBlocktop.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y)
                        || spawnedBlocktop.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) + 1 + GlobalObjects.ActiveLevel.BlockSize.Y
                        || spawnedBlocktop.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) + 1 - GlobalObjects.ActiveLevel.BlockSize.Y
                        || spawnedBlocktop.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) + 1
                        )
                        && spawnedBlocktop.CurrentState == BlockBase.BlockState.Passive
                        && !spawnedBlocktop.IsRunningAnimation)
                    {
                            blocksToDestroy.Add(spawnedBlocktop);
                    }

                    // Each half is tested on its own, so a DoubleBlock may contribute only its top
                    // or only its bottom.
                    if ((spawnedBlockbottom.BlockPosition.X == b1.BlockPosition.X
                        || spawnedBlockbottom.BlockPosition.X == b1.BlockPosition.X - (GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth)
                        || spawnedBlockbottom.BlockPosition.X == b1.BlockPosition.X + (GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth))
                        && (spawnedBlockbottom.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) + GlobalObjects.ActiveLevel.BlockSize.Y
                        || spawnedBlockbottom.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) - GlobalObjects.ActiveLevel.BlockSize.Y
                        || spawnedBlockbottom.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y)
                        || spawnedBlockbottom.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) + 1 + GlobalObjects.ActiveLevel.BlockSize.Y
                        || spawnedBlockbottom.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) + 1 - GlobalObjects.ActiveLevel.BlockSize.Y
                        || spawnedBlockbottom.BlockPosition.Y == Math.Floor(b1.BlockPosition.Y) + 1
                        )
                        && spawnedBlockbottom.CurrentState == BlockBase.BlockState.Passive
                        && !spawnedBlockbottom.IsRunningAnimation)
                    {
                        blocksToDestroy.Add(spawnedBlockbottom);
                    }
                }
            }
        }
    }
}
