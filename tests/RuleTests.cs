/*
 * Places hand-built resting pairs on the board of a running game and checks the rules over the
 * next frames: a power block clearing its colour with a score multiplier, the chainsaw clearing
 * its column, and collision blocking a sideways move and pushing the pair below. Pairs are built
 * at grid positions from the current level's block definitions, so all geometry comes from
 * ActiveLevel and boundary. Each test starts a new continuous game before placing its pairs.
 */
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Collision;
using AldaTec.resistanceBlocks.Static;
using Xunit;

namespace resistanceBlocks.Tests
{
    [Collection("Game")]
    public class RuleTests
    {
        private readonly GameDriver driver;

        public RuleTests(GameDriver driver)
        {
            this.driver = driver;
        }

        /// <summary>
        /// A resting pair built from the current level's block definitions, row 0 being the floor.
        /// </summary>
        private static DoubleBlock RestingPair(int topNumber, int bottomNumber, int column, int row)
        {
            // The board's left border is a line wide and starts at the boundary.
            float x = GlobalObjects.boundary.X + 2 * GlobalObjects.ActiveLevel.LineWidth
                + column * (GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth) - 1;
            // Each pair is two blocks tall, so row r starts 2(r + 1) block heights above the
            // bottom. With 30-pixel blocks, row 0 spans Bottom−60 to Bottom and row 1 spans
            // Bottom−120 to Bottom−60.
            float y = GlobalObjects.boundary.Bottom - (row + 1) * 2 * GlobalObjects.ActiveLevel.BlockSize.Y;
            DoubleBlock pair = new DoubleBlock(Resting(topNumber, new Vector2(x, y)), Resting(bottomNumber, new Vector2(x, y + GlobalObjects.ActiveLevel.BlockSize.Y)));
            // Passive and kept out of ActiveBlocks, so the pair rests and is never the controlled
            // pair. Adding it to CurrentObjects lets the game's updates see it.
            pair.CurrentState = BlockBase.BlockState.Passive;
            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(pair);
            return pair;
        }

        private static Block Resting(int number, Vector2 position)
        {
            // Both currentLevel and block numbers count from 1, so each is lowered by one to index
            // the definitions.
            LevelDefinitionsLevelPossibleBlocksBlock definition = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[number - 1];
            // PointValue is parsed with the invariant culture, and a value that is not an integer
            // throws before any block exists.
            Block block = new Block(definition.ImagePath, definition.ImagePathRight, definition.ImagePathLeft, definition.ImagePathActive,
                GlobalObjects.ActiveLevel.BlockSize, position, GlobalObjects.ActiveLevel.DropRate, definition.Type, definition.Name, position, number,
                int.Parse(definition.PointValue, CultureInfo.InvariantCulture), 3, 1);
            block.CurrentState = BlockBase.BlockState.Passive;
            return block;
        }

        [Fact]
        public void PowerBlockClearsItsColourAndScoresWithItsMultiplier()
        {
            driver.StartContinuousGame();
            // 5 is the red power block, 1 red, 2 blue.
            DoubleBlock powerPair = RestingPair(5, 1, 10, 0);
            // The two pairs stand side by side on the floor. The power block's red neighbours are
            // the red block under it and the red top of the pair beside it.
            DoubleBlock beside = RestingPair(1, 2, 11, 0);

            driver.Frames(2);

            // Red 20 + red 10 + red 10 = 40, times 3 blocks + 1 power + 1 power combo = 200.
            Assert.Equal("3 BLOCKS FOR 200 POINTS", GlobalObjects.Message);
            Assert.Equal(BlockBase.BlockState.Disposing, powerPair.TopBlock.CurrentState);
            Assert.Equal(BlockBase.BlockState.Disposing, beside.TopBlock.CurrentState);
            // Only red is cleared, so the blue block under the beside pair's red top stays.
            Assert.Equal(BlockBase.BlockState.Passive, beside.BottomBlock.CurrentState);

            // The lowest block is destroyed first.
            float[] destroyed = GlobalObjects.CurrentAnimationEngine.CurrentAnimations
                .Where(a => a.currentAnimationType == AldaTec.resistanceBlocks.Engine.Animation.Animation.AnimationType.BlockDestroy)
                .Select(a => a.AnimationBlock.BlockPosition.Y).ToArray();
            // Y grows downward, so sorting by Y descending lists the lowest block first. The
            // animations must already be in that order.
            Assert.Equal(destroyed.OrderByDescending(y => y), destroyed);
        }

        [Fact]
        public void ChainsawClearsItsWholeColumn()
        {
            driver.StartContinuousGame();
            // 9 is the chainsaw, 2 blue, 3 green, 4 yellow.
            DoubleBlock floor = RestingPair(2, 3, 20, 0);
            DoubleBlock chainsaw = RestingPair(9, 4, 20, 1);
            DoubleBlock neighbour = RestingPair(2, 3, 21, 0);

            driver.Frames(2);

            Assert.Equal(BlockBase.BlockState.Disposing, floor.BottomBlock.CurrentState);
            Assert.Equal(BlockBase.BlockState.Disposing, chainsaw.BottomBlock.CurrentState);
            // The neighbour's blue top stays, even though it matches the blue top of the floor
            // pair right beside it, because the chainsaw clears only its own column.
            Assert.Equal(BlockBase.BlockState.Passive, neighbour.TopBlock.CurrentState);
        }

        [Fact]
        public void CollisionBlocksTheSameRowAndPushesThePairBelowOnce()
        {
            driver.StartContinuousGame();
            BlockBase.BlockState state;

            // A pair on exactly the same row keeps a sideways move out of its column.
            DoubleBlock moving = RestingPair(1, 2, 5, 0);
            RestingPair(3, 4, 6, 0);
            float column = GlobalObjects.ActiveLevel.BlockSize.X + GlobalObjects.ActiveLevel.LineWidth;
            // A step of one full column into a cell taken on the same row comes back with an X of
            // 0.
            Assert.Equal(0, Collision_Detection.Collision(moving, new Vector2(column, 0), out state).X);

            // A falling pair right below is pushed by the step, once.
            DoubleBlock upper = RestingPair(1, 2, 8, 2);
            // The upper pair at row 2 sits exactly on the lower pair at row 1. With 30-pixel
            // blocks, upper's bottom edge and lower's top are both at Bottom−120.
            DoubleBlock lower = RestingPair(3, 4, 8, 1);
            // The lower pair is made active and registered like a falling pair, so the step can
            // push it.
            lower.CurrentState = BlockBase.BlockState.Active;
            GlobalObjects.CurrentObjectTracker.ActiveBlocks.Add(lower.ID, lower);
            // Emptied first, so no block is counted as handled from an earlier Collision call.
            GlobalObjects.CollisionRecursionCompleteBlocks.Clear();
            float lowerY = lower.BlockPosition.Y;
            Collision_Detection.Collision(upper, new Vector2(0, 4), out state);
            // Exactly 4 means the 4-pixel step pushed the lower pair once.
            Assert.Equal(lowerY + 4, lower.BlockPosition.Y);
        }
    }
}
