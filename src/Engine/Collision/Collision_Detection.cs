/*
 * Adjusts a block's requested movement vector so it stays inside GlobalObjects.boundary and does
 * not pass through other double blocks. TryMovement first clamps the vector with OutOfBounds, then
 * passes the result to Collision, which checks it against every other DoubleBlock in the current
 * object tracker. Collision can recurse into an active block it pushes and records visited blocks
 * in the shared CollisionRecursionCompleteBlocks list. Both methods can also change block
 * positions directly as well as returning a vector. The out state becomes Passive when a block
 * reaches the floor or settles onto a resting block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Collision
{
    public static class Collision_Detection
    {
        /// <summary>
        /// This function returns the passed movement vector calculated around any movement occurrences that will cause blocks
        /// to move outside of the boundaries.
        /// </summary>
        /// <param name="db">This is the double block we want to check the collision for</param>
        /// <param name="movement">This is the vector representation of the amount that we would like the block to move in the desired direction</param>
        /// <returns>The new movement vector to move the block</returns>
        public static Vector2 TryMovement(DoubleBlock db, Vector2 movement, out BlockBase.BlockState currentState)
        {
            return Collision(db, OutOfBounds(db, movement, out currentState), out currentState);
        }

        public static Rectangle DoMove()
        { return new Rectangle(); }

        /// <summary>
        /// Returns a copy of the movement with each axis either zeroed or shortened to fit the
        /// boundary, and may also move the block itself when it already sits above the top edge.
        /// </summary>
        public static Vector2 OutOfBounds(BlockBase db, Vector2 movement, out BlockBase.BlockState currentState)
        {
            Vector2 fixedMovement = movement;

            // Sideways moves are all or nothing. With the boundary at X 0, a block at X 8 moving
            // by -16 would reach -8, so X becomes 0 and the block does not slide to the edge.
            if (!(db.BlockPosition.X + movement.X >= GlobalObjects.boundary.X))
            {
                fixedMovement.X = 0;
            }

            if (!(db.BlockPosition.X + movement.X + db.BlockSize.X <= GlobalObjects.boundary.X + GlobalObjects.boundary.Width))
            {
                fixedMovement.X = 0;
            }

            // A step that would end above the top edge is dropped; one that ends exactly on it is
            // kept.
            if (!(db.BlockPosition.Y + movement.Y >= GlobalObjects.boundary.Y))
            {
                fixedMovement.Y = 0;
            }

            // Repeats the top-edge test to choose a replacement for the zeroed Y. A block already
            // above the edge is snapped onto it by position. Otherwise the step is cut to reach
            // the edge exactly: at Y 10 with the edge at 0, a move of -15 becomes -10.
            if (db.BlockPosition.Y + movement.Y < GlobalObjects.boundary.Y)
            {
                if (db.BlockPosition.Y < GlobalObjects.boundary.Y)
                {
                    db.BlockPosition.Y = GlobalObjects.boundary.Y;
                }
                else
                {
                    fixedMovement.Y = GlobalObjects.boundary.Y - db.BlockPosition.Y;
                }
            }

            // This runs last, so the floor result overrides any top-edge change. With the boundary
            // at Y 0 and height 400, a 32-high block at Y 360 moving 16 would reach 408, so the
            // step becomes 400 - 392 = 8 and the block is reported Passive.
            if (!(db.BlockPosition.Y + movement.Y + db.BlockSize.Y <= GlobalObjects.boundary.Y + GlobalObjects.boundary.Height))
            {
                fixedMovement.Y = (GlobalObjects.boundary.Y + GlobalObjects.boundary.Height) - (db.BlockPosition.Y + db.BlockSize.Y);
                currentState = BlockBase.BlockState.Passive;
            }
            else
            {
                currentState = db.CurrentState;
            }
            return fixedMovement;
        }
        public static Vector2 Collision(DoubleBlock db, Vector2 movement, out BlockBase.BlockState currentState)
        {
            // The edges are truncated to int, and the tests below compare them with exact
            // equality. Blocks therefore only interact when their X positions line up precisely.
            int currentTop = (int)db.BlockPosition.Y;
            int currentBot = (int)(db.BlockPosition.Y + db.BlockSize.Y);
            int currentLeft = (int)db.BlockPosition.X;
            int currentRight = (int)(db.BlockPosition.X + db.BlockSize.X);

            currentState = db.CurrentState;

            // The list is copied first so that the tracker's collection is not iterated directly
            // while positions change and Collision recurses.
            List<object> blocks = GlobalObjects.CurrentObjectTracker.CurrentObjects.ToList();

            foreach (object o in blocks)
            {
                DoubleBlock temp = o as DoubleBlock;
                if (temp != null)
                {
                    if (temp.ID == db.ID)
                        continue;

                    if (currentLeft + movement.X == temp.BlockPosition.X || currentRight + movement.X == temp.BlockPosition.X)
                    {
                        // A block on exactly the same row counts as overlapping; one that only
                        // touches this one's top or bottom edge does not.
                        if ((temp.BlockPosition.Y >= db.BlockPosition.Y && temp.BlockPosition.Y < db.BlockPosition.Y + db.BlockSize.Y)
                            || (temp.BlockPosition.Y + temp.BlockSize.Y > db.BlockPosition.Y && temp.BlockPosition.Y + temp.BlockSize.Y < db.BlockPosition.Y + db.BlockSize.Y))
                        {
                            movement.X = 0;
                        }
                    }

                    // This matches another block in the same column whose top edge lies within
                    // this block's span after the move, meaning the move runs into it from above.
                    if (currentBot + movement.Y >= temp.BlockPosition.Y && currentTop + movement.Y <= temp.BlockPosition.Y && currentLeft + movement.X == temp.BlockPosition.X && currentLeft == temp.BlockPosition.X)
                    {
                        if (GlobalObjects.CurrentObjectTracker.ActiveBlocks.ContainsKey(temp.ID))
                        {
                            Vector2 hold = new Vector2();
                            BlockBase.BlockState tempState;
                            // If the other block could not move by the same vector inside the
                            // boundary, both stay still. This call can itself snap that block's
                            // position.
                            if (OutOfBounds(temp, movement, out tempState) == Vector2.Zero)
                            {
                                movement = Vector2.Zero;
                                hold = Vector2.Zero;
                            }
                            else
                            {
                                // A block already listed is not recursed into again, which stops
                                // two blocks from pushing each other endlessly. In that case hold
                                // stays zero and the other block is not moved.
                                if (!GlobalObjects.CollisionRecursionCompleteBlocks.Contains(temp))
                                {
                                    GlobalObjects.CollisionRecursionCompleteBlocks.Add(temp);
                                    hold = Collision(temp, movement, out tempState);
                                }

                                // After pushing, this block's own vertical step is replaced by one
                                // unit upward and clamped again.
                                movement.Y = -1;

                                movement = OutOfBounds(db, movement, out tempState);
                            }
                            temp.BlockPosition += hold;
                        }
                        else
                        {
                            // A resting block stops this one flush on top of it. With a bottom at
                            // 200, the other block's top at 208 and a step of 16, the step becomes
                            // 8.
                            movement.Y = temp.BlockPosition.Y - currentBot;
                            currentState = BlockBase.BlockState.Passive;
                        }
                        
                    }

                    // This matches a block in the same column whose bottom edge the move would
                    // cross from below, meaning an upward move runs into it.
                    if (currentTop + movement.Y < temp.BlockPosition.Y + temp.BlockSize.Y && currentBot > temp.BlockPosition.Y + temp.BlockSize.Y && currentLeft + movement.X == temp.BlockPosition.X)
                    {
                        if (GlobalObjects.CurrentObjectTracker.ActiveBlocks.ContainsKey(temp.ID))
                        {
                            Vector2 hold = new Vector2();
                            BlockBase.BlockState tempState;
                            if (OutOfBounds(temp, movement, out tempState) == Vector2.Zero)
                            {
                                movement = Vector2.Zero;
                                hold = Vector2.Zero;
                            }
                            else
                            {
                                if (!GlobalObjects.CollisionRecursionCompleteBlocks.Contains(temp))
                                {
                                    GlobalObjects.CollisionRecursionCompleteBlocks.Add(temp);
                                    hold = Collision(temp, movement, out tempState);
                                }

                                movement.Y = 1;

                                movement = OutOfBounds(db, movement, out tempState);
                            }
                            temp.BlockPosition += hold;
                        }
                        else 
                        {
                            // A resting block above cancels only the vertical part of the move,
                            // and the state is left unchanged.
                            movement.Y = 0; 
                        }
                    }
                }
            }

            return movement;
        }
    }
}
