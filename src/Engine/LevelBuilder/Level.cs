/*
 * Runs one playing level of a falling-block game: it reads the current level's definition from
 * GlobalObjects, lays out the board, borders and HUD from the title-safe screen area, and keeps a
 * queue of upcoming block pairs. The constructor or SetNextLevel must run before LoadContent,
 * which loads fonts and animation frames and fills or re-skins the queue; only after that does
 * Update start releasing pairs. Each Update drops the next queued pair when its timer runs out or
 * no block is active, checks whether stacked blocks reached the top, refills the queue and fades
 * the background out and in when the point target is reached. Draw only queues sprite draws and
 * HUD text records. Nearly all state is shared through GlobalObjects, so the current level number,
 * level name and active level must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AldaTec.resistanceBlocks.Engine.Animation;
using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Controls;
using AldaTec.resistanceBlocks.Engine.HUD;
using AldaTec.resistanceBlocks.Engine.Menus;
using AldaTec.resistanceBlocks.Static;
using System.Globalization;

namespace AldaTec.resistanceBlocks.Engine.LevelBuilder
{

    /// <summary>
    /// One level's layout, timing, block queue and fade state; the board geometry, borders, queue
    /// and timing values live in LevelBase and are filled here from the level definition indexed by
    /// GlobalObjects.currentLevel - 1, so level numbers are treated as 1-based.
    /// </summary>
    [Serializable]
    public class Level : LevelBase
    {

        /// <summary>
        /// Height in pixels of the HUD progress bar frame; the inner fill is drawn 16 pixels high
        /// inside it.
        /// </summary>
        private const int LevelProgressBarHeight = 20;

        /// <summary>
        /// Share of the title-safe width and height taken by the board; with 0.75 the board's
        /// top-left corner is pushed in by the remaining 0.25 of its own size.
        /// </summary>
        private float GameBoardFactor = 0.75f;
        /// <summary>
        /// Milliseconds added once to the spawn timer on the next Update and then reset to zero, so
        /// setting it delays only the next pair.
        /// </summary>
        public int NewPieceTimingOffset; 
        /// <summary>
        /// Set at the end of LoadContent; until then Update skips spawning, fading and launcher
        /// updates.
        /// </summary>
        private bool LevelLoaded;
        /// <summary>
        /// Set to 1 - GameBoardFactor in the constructor and used to place the board away from the
        /// top-left corner.
        /// </summary>
        private float BlockFactor;
        /// <summary>
        /// Alpha of the full-screen background; Update fades it out to 0 when the point target is
        /// reached and back up to 255 on the new level.
        /// </summary>
        private int mAlphaValue = 255;
        /// <summary>
        /// Alpha of the special message; Update lowers it by 2 each frame, so after it is set to
        /// 255 the text fades out in about 128 frames.
        /// </summary>
        public int mAlphaValueSpecial = 255;

        /// <summary>
        /// Looping music object for the current level, added to the shared audio tracker.
        /// </summary>
        private AudioObject Music;
        /// <summary>
        /// True while the background alpha is climbing back towards 255; cleared once it reaches
        /// 255.
        /// </summary>
        private bool fadeIn = true;
        /// <summary>
        /// Step added to mAlphaValue during the level-change fade; its sign flips each time alpha
        /// is at or above 255, so it becomes -1 for fading out.
        /// </summary>
        private int mFadeIncrement = 1;

        /// <summary>
        /// Leaves every field at its default; none of the layout, timing or level data is set by
        /// this constructor.
        /// </summary>
        public Level()
        {
        }

        /// <summary>
        /// Builds a level from the current level definition and the title-safe screen size;
        /// newPieceTiming is the spawn interval in milliseconds, nextBlocks the queue to use, and
        /// mainBlockLauncher, if given, supplies the launcher position to keep.
        /// </summary>
        public Level(string background, string backgroundBoard, int newPieceTiming, string name, int currentBlockShoot, bool firstLevel, Queue<DoubleBlock> nextBlocks, BlockLauncher mainBlockLauncher)
        {
            Background = background;
            BackgroundPosition = new Vector2(0.0f, 0.0f);
            BackgroundBoard = backgroundBoard;
            BlockFactor = 1 - GameBoardFactor;
            // The level name is stored globally because Draw and the music reload in Update look
            // up the sprite sheet, point colour and audio by it.
            GlobalObjects.CurrentLevelName = name;
            // Existing sounds are cleared first so only this level's music is tracked; the audio
            // name is the level name with spaces removed, e.g. "Level One" becomes "LevelOne".
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
            Music = new AudioObject(GlobalObjects.CurrentLevelName.Replace(" ", ""), true);
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
            NewPieceTiming = newPieceTiming;
            // count keeps the starting interval and is passed to the launcher on every Update; it
            // is not changed again in this class.
            count = NewPieceTiming;
            CurrentBlockShoot = currentBlockShoot;
            // Number of block kinds this level may produce; definition values are strings and are
            // parsed with the invariant culture so decimal points read the same on any system
            // locale.
            RangeOfBlocks = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].RangeOfBlocks, CultureInfo.InvariantCulture);
            BlockSize = new Vector2(GlobalObjects.CurrentBlockSize, GlobalObjects.CurrentBlockSize);
            // Columns that fit on the board: board width divided by block width, rounded down.
            // With a title-safe width of 1000 and 32-pixel blocks this gives 750 / 32 = 23.
            MaxBlockShoot = (int)(HelperFunctions.ObserveTitleSafeArea().X * GameBoardFactor / BlockSize.X);
            // Takes columns away to make room for the lines between them; the BlockSize.X factors
            // cancel, so the cut is ceil(MaxBlockShoot * LineWidth / 30). With 23 columns and a
            // LineWidth of 2 that is ceil(1.53) = 2, leaving 21.
            MaxBlockShoot -= Convert.ToInt32(Math.Ceiling(MaxBlockShoot * (BlockSize.X / 30) * LineWidth / BlockSize.X));
            // Pixels left over after MaxBlockShoot + 1 columns and their lines; continuing the
            // example, 750 - (22 * 32 + 22 * 2) = 2. Draw subtracts this from the widths of the
            // black cover strips.
            LeftoverBlockShootSize = Convert.ToInt32(HelperFunctions.ObserveTitleSafeArea().X * GameBoardFactor) - Convert.ToInt32((MaxBlockShoot + 1) * BlockSize.X + (MaxBlockShoot + 1) * LineWidth);
            NextBlocks = nextBlocks;
            FirstLevel = firstLevel;
            // Fall speed handed to every block created for this level; CreateNextLevel reads it
            // again for each new level.
            DropRate = (float)Convert.ToDouble(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].DropSpeed, CultureInfo.InvariantCulture);
            GlobalObjects.AnimationObjects = new List<AnimationObject>();
            // In endless mode the point target is int.MaxValue, so the points check in Update does
            // not trigger a level change.
            if (GlobalObjects.EndlessLevel)
            {
                PointToNextLevel = int.MaxValue;    
            }
            else
            {
                PointToNextLevel = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PointsToNextLevel, CultureInfo.InvariantCulture);
            }
            // Spawn chances keyed 1..RangeOfBlocks, matching the 1-based block numbers used to
            // index PossibleBlocks; all are read from the first RangeOfBlocks entries of the
            // definition.
            GlobalObjects.BlockProbabilities = new Dictionary<int, double>();
            for (int i = 1; i <= RangeOfBlocks; i++)
                GlobalObjects.BlockProbabilities.Add(i, (float)Convert.ToDouble(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[i - 1].Probability, CultureInfo.InvariantCulture));

            // Only the first PowerBlockTypes group is read; its count decides how many power block
            // type names are collected for the pairing rule in CreateBlock.
            int NumberOfPowerBlockTypes = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PowerBlockTypes[0].NumberOfPowerBlocks, CultureInfo.InvariantCulture);
            PowerBlockTypes = new List<string>();
            for (int i = 1; i <= NumberOfPowerBlockTypes; i++)
                PowerBlockTypes.Add(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PowerBlockTypes[0].PowerBlock[i - 1].Value);

            // Runs after BlockProbabilities and RangeOfBlocks are set; later calls to
            // GenerateRandomNumber return block numbers that index PossibleBlocks after
            // subtracting 1.
            RandomNumberGenerator.CreateNumberList();
            // Registered as the active level before LoadContent, which falls back to the active
            // level's queue when this one has none.
            GlobalObjects.ActiveLevel = this;

            BackgroundSize = HelperFunctions.ObserveNonTitleSafeArea();
            // The board width is rounded down to a multiple of 32 pixels: 750 becomes 750 - 750 %
            // 32 = 736. The height is 0.75 of the title-safe height without rounding.
            BackgroundBoardSize = new Vector2((int)(HelperFunctions.ObserveTitleSafeArea().X * GameBoardFactor - (HelperFunctions.ObserveTitleSafeArea().X * GameBoardFactor) % 32), HelperFunctions.ObserveTitleSafeArea().Y * GameBoardFactor);
            // The board is offset by a quarter of its own size; a 736 by 450 board starts at (184,
            // 112.5).
            BackgroundBoardPosition = new Vector2(BackgroundBoardSize.X * BlockFactor, BackgroundBoardSize.Y * BlockFactor);
            // The left border sits one pixel left of the board and the right border one pixel past
            // its right edge, each LineWidth wide and as tall as the board.
            LeftBorder = new Rectangle((int)BackgroundBoardPosition.X - 1, (int)BackgroundBoardPosition.Y, LineWidth, (int)BackgroundBoardSize.Y);
            RightBorder = new Rectangle((int)(BackgroundBoardPosition.X + BackgroundBoardSize.X + 1), (int)BackgroundBoardPosition.Y, LineWidth, (int)BackgroundBoardSize.Y);
            // The bottom and top lines span from the left border to the right border, so their
            // width includes the board plus the two one-pixel gaps.
            BottomUpper = new Rectangle(LeftBorder.X, LeftBorder.Y + LeftBorder.Height, RightBorder.X - LeftBorder.X, LineWidth);
            TopCeiling = new Rectangle(LeftBorder.X, LeftBorder.Y, RightBorder.X - LeftBorder.X, LineWidth);
            // The launcher starts at the board's top-left corner with the current block
            // dimensions.
            MainBlockLauncher = new BlockLauncher(BackgroundBoardPosition, LineWidth, (int)BlockSize.Y, (int)BlockSize.X);
            HUDPointTitlePosition = new Vector2(10, 60);
            HUDPointPosition = new Vector2(10, 60 + 14);
            // Shared play area used by block creation and the game-over check: it starts at the
            // left border and the ceiling's top and is as tall as the board.
            GlobalObjects.boundary = new Rectangle(LeftBorder.X, TopCeiling.Y, TopCeiling.Width, (int)BackgroundBoardSize.Y);

            // When a previous launcher is passed in, its position and size replace the new
            // launcher's, so the launcher keeps its place across levels.
            if (mainBlockLauncher != null)
            {
                MainBlockLauncher.BlockPosition = mainBlockLauncher.BlockPosition;
                MainBlockLauncher.BlockSize = mainBlockLauncher.BlockSize;
            }
            // The spawn timer starts from the game clock; Update compares StartCount +
            // NewPieceTiming with the total elapsed milliseconds.
            StartCount = GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds;
        }

        /// <summary>
        /// Resets the spawn interval in milliseconds for the fixed difficulties: 8000, 4000, 2000
        /// or 1000. Update calls it every frame, so for these difficulties any other value is
        /// overwritten; other difficulties leave NewPieceTiming as it is.
        /// </summary>
        public void SetTiming()
        {
            switch (GlobalObjects.CurrentDifficulty)
            {
                case GlobalObjects.Difficulty.Easy:
                    NewPieceTiming = 8000;
                    break;
                case GlobalObjects.Difficulty.Normal:
                    NewPieceTiming = 4000;
                    break;
                case GlobalObjects.Difficulty.Hard:
                    NewPieceTiming = 2000;
                    break;
                case GlobalObjects.Difficulty.Impossible:
                    NewPieceTiming = 1000;
                    break;
            }
        }

        /// <summary>
        /// Chooses the spawn interval when moving to a new level: the fixed difficulties use the
        /// same values as SetTiming, and Increasing speeds up each level.
        /// </summary>
        public void SetTimingNextLevel()
        {
            switch (GlobalObjects.CurrentDifficulty)
            {
                case GlobalObjects.Difficulty.Easy:
                    NewPieceTiming = 8000;
                    break;
                case GlobalObjects.Difficulty.Normal:
                    NewPieceTiming = 4000;
                    break;
                case GlobalObjects.Difficulty.Hard:
                    NewPieceTiming = 2000;
                    break;
                case GlobalObjects.Difficulty.Impossible:
                    NewPieceTiming = 1000;
                    break;
                case GlobalObjects.Difficulty.Increasing:
                    // Increasing lowers the interval by 50 ms per level until it reaches 500: from
                    // 1000 it goes 950, 900 and so on to 550 and then 500, and stays at 500 from
                    // then on.
                    if(NewPieceTiming > 500)
                    {
                        NewPieceTiming -= 50;
                    }
                    else
                    {
                        NewPieceTiming = 500;
                    }
                    break;
            }
        }

        /// <summary>
        /// Switches the running level object to the definition now in GlobalObjects.currentLevel,
        /// without rebuilding the board layout or the queue; SetNextLevel must update currentLevel
        /// before calling this.
        /// </summary>
        public void CreateNextLevel()
        {
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
            // The music name is read from the definition here because
            // GlobalObjects.CurrentLevelName still holds the previous level's name until
            // SetNextLevel updates it at the end.
            Music = new AudioObject(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].Name.Replace(" ", ""), true);
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
            SetTimingNextLevel();
            FirstLevel = false;
            DropRate = (float)Convert.ToDouble(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].DropSpeed, CultureInfo.InvariantCulture);
            GlobalObjects.AnimationObjects = new List<AnimationObject>();
            // FirstLevel was just cleared, so LoadContent keeps the existing queue and only swaps
            // its images to the new level's blocks.
            LoadContent();
        }

        /// <summary>
        /// Fills the queue with MaxBlockShoot + 1 pairs, one for each column index from 0 to
        /// MaxBlockShoot in order.
        /// </summary>
        public void CreateBlocks()
        {
            for (int i = 0; i <= MaxBlockShoot; i++)
            {
                NextBlocks.Enqueue(CreateBlock(i));
            }
        }

        /// <summary>
        /// Builds one pair of blocks for column counter from random block numbers. The x position
        /// is the left border's right edge plus LineWidth plus counter columns of BlockSize.X +
        /// LineWidth, minus 1; with a border at x 183, LineWidth 2 and 32-pixel blocks, column 3 is
        /// at 183 + 2 + 2 + 96 + 5 = 288.
        /// </summary>
        public DoubleBlock CreateBlock(int counter)
        {
            bool bNoPowerBlock = false;
            // Block numbers are 1-based, hence every PossibleBlocks lookup uses iValue - 1. The
            // top block starts one pixel below the play area's top, and its second position is two
            // block heights plus LineWidth above that.
            int iValue = RandomNumberGenerator.GenerateRandomNumber();
            Block firstBlock = new Block(
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].ImagePath,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].ImagePathRight,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].ImagePathLeft,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].ImagePathActive,
                new Vector2(BlockSize.X, BlockSize.Y),
                new Vector2(LeftBorder.X + LeftBorder.Width + LineWidth + (BlockSize.X * counter + (counter * LineWidth - 1)),
                GlobalObjects.boundary.Y + 1),
                DropRate,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Type,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Name,
                new Vector2(LeftBorder.X + LeftBorder.Width + LineWidth + (BlockSize.X * counter + (counter * LineWidth - 1)),
                GlobalObjects.boundary.Y + 1 - LineWidth - BlockSize.Y * 2),
                iValue,
                Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].PointValue, CultureInfo.InvariantCulture),
                Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Animation[1].MaxFrames, CultureInfo.InvariantCulture),
                Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Animation[0].MaxFrames, CultureInfo.InvariantCulture));

            // If the top block has a power type, the bottom block is drawn again until it is not a
            // power type, so a pair never holds two power blocks; otherwise the bottom block gets
            // one draw, which may itself be a power block.
            if (PowerBlockTypes.Contains(firstBlock.BlockType))
            {
                bNoPowerBlock = true;
            }
            String type = "";
            if (bNoPowerBlock)
            {
                while (bNoPowerBlock)
                {
                    iValue = RandomNumberGenerator.GenerateRandomNumber();
                    type = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Type;
                    if (!PowerBlockTypes.Contains(type))
                    {
                        bNoPowerBlock = false;
                    }
                }
            }
            else
            {
                // A single fresh draw is taken even when the top block is not a power block, so
                // the two blocks of a pair are chosen independently.
                iValue = RandomNumberGenerator.GenerateRandomNumber();
                type = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Type;
            }
            // The bottom block sits half a block height lower than the top block, and its second
            // position is one block height plus LineWidth above the play area; the pair shares the
            // same x.
            Block secondBlock = new Block(
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].ImagePath,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].ImagePathRight,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].ImagePathLeft,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].ImagePathActive,
                new Vector2(BlockSize.X, BlockSize.Y),
                new Vector2(LeftBorder.X + LeftBorder.Width + LineWidth + (BlockSize.X * counter + (counter * LineWidth - 1)),
                GlobalObjects.boundary.Y + 1 + BlockSize.Y / 2),
                DropRate,
                type,
                GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Name,
                new Vector2(LeftBorder.X + LeftBorder.Width + LineWidth + (BlockSize.X * counter + (counter * LineWidth - 1)),
                GlobalObjects.boundary.Y + 1 - LineWidth - BlockSize.Y),
                iValue,
                Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].PointValue, CultureInfo.InvariantCulture),
                Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Animation[1].MaxFrames, CultureInfo.InvariantCulture),
                Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[iValue - 1].Animation[0].MaxFrames, CultureInfo.InvariantCulture));

            // Both halves and the pair start as OnDeck; Update switches all three to Active when
            // the pair leaves the queue.
            firstBlock.CurrentState = BlockBase.BlockState.OnDeck;
            secondBlock.CurrentState = BlockBase.BlockState.OnDeck;
            DoubleBlock dbNewBlock = new DoubleBlock(firstBlock, secondBlock);
            dbNewBlock.CurrentState = BlockBase.BlockState.OnDeck;
            // Each pair loads its own content as soon as it is built, because Update enqueues new
            // pairs during play, after LoadContent has already run.
            dbNewBlock.LoadContent();

            return dbNewBlock;
        }

        /// <summary>
        /// Loads the HUD font, progress bar image names and animation frames for the current level,
        /// then either creates the first queue or re-skins the existing queue to the current
        /// level's images. Must run before Update starts spawning pairs.
        /// </summary>
        public void LoadContent()
        {
            MainBlockLauncher.LoadContent();
            HUDFont = GlobalObjects.contentManagerObject.Load<SpriteFont>(@"Fonts\HUD");
            LevelProgressBar = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].LevelProgressBar;
            LevelProgress = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].LevelProgress;
            CreateAnimationList();
            // On the first level the queue is filled from scratch and FirstLevel is cleared, so a
            // later call takes the re-skin path instead of adding more pairs.
            if (FirstLevel)
            {
                CreateBlocks();
                FirstLevel = false;
            }
            else
            {
                // Without a queue of its own the level takes the active level's queue; if that is
                // also missing it throws.
                if (NextBlocks == null)
                {
                    if (GlobalObjects.ActiveLevel.NextBlocks != null)
                    {
                        NextBlocks = GlobalObjects.ActiveLevel.NextBlocks;
                    }
                    else
                    {
                        throw new Exception("Um, thoughts?");
                    }
                }
                // Each queued block keeps its block number and is given the new level's images for
                // that number, so the number must still be valid in the new level's
                // PossibleBlocks.
                foreach (DoubleBlock b in NextBlocks)
                {
                    b.TopBlock.BlockImageName = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[b.TopBlock.Number - 1].ImagePath;
                    b.TopBlock.BlockImageNameNext = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[b.TopBlock.Number - 1].ImagePathRight;
                    b.TopBlock.BlockImageNamePrevious = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[b.TopBlock.Number - 1].ImagePathLeft;
                    b.TopBlock.BlockImageNameActive = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[b.TopBlock.Number - 1].ImagePathActive;
                    b.BottomBlock.BlockImageName = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[b.BottomBlock.Number - 1].ImagePath;
                    b.BottomBlock.BlockImageNameNext = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[b.BottomBlock.Number - 1].ImagePathRight;
                    b.BottomBlock.BlockImageNamePrevious = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[b.BottomBlock.Number - 1].ImagePathLeft;
                    b.BottomBlock.BlockImageNameActive = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[b.BottomBlock.Number - 1].ImagePathActive;
                    b.LoadContent();
                    // Background and board image names are set inside the loop, so they change
                    // only when the queue holds at least one pair.
                    Background = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].Background;
                    BackgroundBoard = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].GameBoard;
                }
            }
            // Only from here on does Update release pairs from the queue.
            LevelLoaded = true;
        }

        /// <summary>
        /// Adds two animation lists per block number to the shared animation list, which
        /// CreateNextLevel and the constructor replace with an empty list beforehand. Animation[0]
        /// frames are stored as the BlockDestroy type and Animation[1] frames as Continuous, both
        /// keyed by the block number as a string.
        /// </summary>
        public void CreateAnimationList()
        {
            // Frames are numbered from 1 and read from Frame[j - 1]; MaxFrames decides how many
            // are taken, so a MaxFrames of 0 gives a list with no frames.
            for (int i = 1; i <= RangeOfBlocks; i++)
            {
                int iMaxFrame = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[i - 1].Animation[0].MaxFrames, CultureInfo.InvariantCulture);
                AnimationObject aoAnimationList = new AnimationObject(i.ToString(CultureInfo.InvariantCulture), Animation.Animation.AnimationType.BlockDestroy.ToString());
                GlobalObjects.AnimationObjects.Add(aoAnimationList);
                for (int j = 1; j <= iMaxFrame; j++)
                {
                    string szValue = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[i - 1].Animation[0].Frame[j - 1].Value;
                    aoAnimationList.AddFrame(j, szValue);
                }
            }
            // Same loop for the looping animation; all destroy lists come first, then all
            // continuous lists.
            for (int i = 1; i <= RangeOfBlocks; i++)
            {
                string szAnimationType = Animation.Animation.AnimationType.Continuous.ToString();
                int iMaxFrame = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[i - 1].Animation[1].MaxFrames, CultureInfo.InvariantCulture);
                AnimationObject aoAnimationList = new AnimationObject(i.ToString(CultureInfo.InvariantCulture), szAnimationType);
                GlobalObjects.AnimationObjects.Add(aoAnimationList);
                for (int j = 1; j <= iMaxFrame; j++)
                {
                    string szValue = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[i - 1].Animation[1].Frame[j - 1].Value;
                    aoAnimationList.AddFrame(j, szValue);
                }
            }
        }

        /// <summary>
        /// Queues one frame of the level: background, board, HUD panel, black cover strips, the two
        /// messages and the progress bar. Sprites go to the shared sprite batch, text goes to the
        /// HUD parameter list, and the sprite sheet is looked up by the current level name.
        /// </summary>
        public void Draw()
        {
            // The background fills the whole non-title-safe area; its alpha is clamped because
            // mAlphaValue can briefly go past 255 or below 0 during the fade.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)BackgroundPosition.X, (int)BackgroundPosition.Y, (int)BackgroundSize.X, (int)BackgroundSize.Y),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(Background),
                        new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

            // The board and the later strips are shifted by the title-safe offset, while
            // BackgroundBoardPosition itself is kept without it.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)BackgroundBoardPosition.X + HelperFunctions.ObserveTitleSafeX(), (int)BackgroundBoardPosition.Y + HelperFunctions.ObserveTitleSafeY(), (int)BackgroundBoardSize.X, (int)BackgroundBoardSize.Y),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(BackgroundBoard),
                        Color.White);

            // A fixed 200 by 120 panel using the board image sits behind the LEVEL and POINTS
            // text.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)HUDPointTitlePosition.X + HelperFunctions.ObserveTitleSafeX(), (int)HUDPointTitlePosition.Y + HelperFunctions.ObserveTitleSafeY(), 200, 120),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(BackgroundBoard),
                        Color.White);
            // HUD text is positioned without the title-safe offset; the value lines are 14 pixels
            // below their titles and the POINTS block is 40 pixels below the LEVEL block.
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont, "LEVEL", HUDPointTitlePosition, Color.White));
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont, GlobalObjects.CurrentLevelName, HUDPointPosition, Color.White));
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont, "POINTS", HUDPointTitlePosition + new Vector2(0, 40), Color.White));
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont, GlobalObjects.Points.ToString(CultureInfo.InvariantCulture), HUDPointPosition + new Vector2(0, 40), Color.White));
            
            //cover the parts of the blocks that move above the board

            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)BackgroundBoardPosition.X + HelperFunctions.ObserveTitleSafeX() - 2, (int)(BackgroundBoardPosition.Y + HelperFunctions.ObserveTitleSafeY() + BackgroundBoardSize.Y - (HelperFunctions.ObserveTitleSafeY() % BlockSize.Y)), (int)BackgroundBoardSize.X + 6 - LeftoverBlockShootSize, 2 + (int)(HelperFunctions.ObserveTitleSafeY() % BlockSize.Y)),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("Text-Background"),
                        Color.Black);

            // Two-pixel black strip along the board's left edge.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)BackgroundBoardPosition.X + HelperFunctions.ObserveTitleSafeX() - 2, (int)BackgroundBoardPosition.Y + HelperFunctions.ObserveTitleSafeY(), 2, (int)BackgroundBoardSize.Y),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("Text-Background"),
                        Color.Black);

            // Matching strip on the right; it is moved left by LeftoverBlockShootSize so it meets
            // the last block column instead of the board's full width.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)(BackgroundBoardPosition.X + HelperFunctions.ObserveTitleSafeX() + BackgroundBoardSize.X + 2 - LeftoverBlockShootSize), (int)BackgroundBoardPosition.Y + HelperFunctions.ObserveTitleSafeY(), 2, (int)BackgroundBoardSize.Y),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("Text-Background"),
                        Color.Black);

            // Two-pixel black strip along the top edge of the board.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)BackgroundBoardPosition.X + HelperFunctions.ObserveTitleSafeX() - 2, (int)BackgroundBoardPosition.Y + HelperFunctions.ObserveTitleSafeY() - 2, (int)BackgroundBoardSize.X + 6 - LeftoverBlockShootSize, 2),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("Text-Background"),
                        Color.Black);

            // Black line two block heights above the board, marking the top of the area where the
            // next pair waits.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)BackgroundBoardPosition.X + HelperFunctions.ObserveTitleSafeX() - 2, (int)(BackgroundBoardPosition.Y + HelperFunctions.ObserveTitleSafeY() - BlockSize.Y * 2 - 2), (int)BackgroundBoardSize.X - LeftoverBlockShootSize + 4, 2),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("Text-Background"),
                        Color.Black);

            // Left and right strips starting at that upper line, as tall as the board, so the
            // waiting area is framed on both sides.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)BackgroundBoardPosition.X + HelperFunctions.ObserveTitleSafeX() - 2, (int)(BackgroundBoardPosition.Y + HelperFunctions.ObserveTitleSafeY() - BlockSize.Y * 2 - 2), 2, (int)BackgroundBoardSize.Y),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("Text-Background"),
                        Color.Black);

            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)(BackgroundBoardPosition.X + HelperFunctions.ObserveTitleSafeX() + BackgroundBoardSize.X + 2 - LeftoverBlockShootSize), (int)(BackgroundBoardPosition.Y + HelperFunctions.ObserveTitleSafeY() - BlockSize.Y * 2 - 2), 2, (int)BackgroundBoardSize.Y),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("Text-Background"),
                        Color.Black);

            // The points message is drawn five times, stepping from a 4-pixel offset down to none:
            // three black layers, one white and finally the level's point colour on top, giving a
            // stepped shadow. The text is centred on the left quarter of the board just below its
            // bottom edge.
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.Message,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 4) - (HUDFont.MeasureString(GlobalObjects.Message).X / 2) + 4,
                                                                                                      BackgroundBoardPosition.Y + BackgroundBoardSize.Y - 5 + 4),
                                                                                          new Color(Color.Black, (byte)MathHelper.Clamp(GlobalObjects.MessageScale * 100, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.Message,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 4) - (HUDFont.MeasureString(GlobalObjects.Message).X / 2) + 3,
                                                                                                      BackgroundBoardPosition.Y + BackgroundBoardSize.Y - 5 + 3),
                                                                                          new Color(Color.Black, (byte)MathHelper.Clamp(GlobalObjects.MessageScale * 100, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.Message,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 4) - (HUDFont.MeasureString(GlobalObjects.Message).X / 2) + 2,
                                                                                                      BackgroundBoardPosition.Y + BackgroundBoardSize.Y - 5 + 2),
                                                                                          new Color(Color.Black, (byte)MathHelper.Clamp(GlobalObjects.MessageScale * 100, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.Message,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 4) - (HUDFont.MeasureString(GlobalObjects.Message).X / 2) + 1,
                                                                                                      BackgroundBoardPosition.Y + BackgroundBoardSize.Y - 5 + 1),
                                                                                          new Color(Color.White, (byte)MathHelper.Clamp(GlobalObjects.MessageScale * 100, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));
            // Top layer uses the level's point colour. Alpha is MessageScale * 100 clamped to 255,
            // so at scale 1 the text is at alpha 100 and it is fully opaque only from scale 2.55
            // upwards.
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.Message,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 4) - (HUDFont.MeasureString(GlobalObjects.Message).X / 2),
                                                                                                      BackgroundBoardPosition.Y + BackgroundBoardSize.Y - 5),
                                                                                          new Color(GlobalObjects.LevelPointColor[GlobalObjects.CurrentLevelName], (byte)MathHelper.Clamp(GlobalObjects.MessageScale * 100, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));

            //Special

            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.SpecialMessage,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 2) - (HUDFont.MeasureString(GlobalObjects.SpecialMessage).X / 2) + 4,
                                                                                                      (BackgroundBoardPosition.Y + BackgroundBoardSize.Y / 2) - 5 + 4),
                                                                                          new Color(Color.Black, (byte)MathHelper.Clamp(mAlphaValueSpecial, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale * .8f,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));

            // The special message uses the same layering, centred on the middle of the board at
            // 0.8 of the message scale, with its alpha taken from mAlphaValueSpecial so it fades
            // as Update lowers that value.
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.SpecialMessage,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 2) - (HUDFont.MeasureString(GlobalObjects.SpecialMessage).X / 2) + 3,
                                                                                                      (BackgroundBoardPosition.Y + BackgroundBoardSize.Y / 2) - 5 + 3),
                                                                                          new Color(Color.Black, (byte)MathHelper.Clamp(mAlphaValueSpecial, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale * .8f,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));

            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.SpecialMessage,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 2) - (HUDFont.MeasureString(GlobalObjects.SpecialMessage).X / 2) + 2,
                                                                                                      (BackgroundBoardPosition.Y + BackgroundBoardSize.Y / 2) - 5 + 2),
                                                                                          new Color(Color.Black, (byte)MathHelper.Clamp(mAlphaValueSpecial, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale * .8f,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));

            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.SpecialMessage,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 2) - (HUDFont.MeasureString(GlobalObjects.SpecialMessage).X / 2) + 1,
                                                                                                      (BackgroundBoardPosition.Y + BackgroundBoardSize.Y / 2) - 5 + 1),
                                                                                          new Color(Color.White, (byte)MathHelper.Clamp(mAlphaValueSpecial, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale * .8f,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));

            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Add(new HUDParameters(HUDFont,
                                                                                          GlobalObjects.SpecialMessage,
                                                                                          new Vector2(BackgroundBoardPosition.X + (BackgroundBoardSize.X / 2) - (HUDFont.MeasureString(GlobalObjects.SpecialMessage).X / 2),
                                                                                                      (BackgroundBoardPosition.Y + BackgroundBoardSize.Y / 2) - 5),
                                                                                          new Color(Color.White, (byte)MathHelper.Clamp(mAlphaValueSpecial, 0, 255)),
                                                                                          0.0f,
                                                                                          Vector2.Zero,
                                                                                          GlobalObjects.MessageScale * .8f,
                                                                                          SpriteEffects.None,
                                                                                          0.0f));
            // PROGRESS BAR
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)HUDPointPosition.X + HelperFunctions.ObserveTitleSafeX(), (int)HUDPointPosition.Y + LevelProgressBarHeight + 40 + HelperFunctions.ObserveTitleSafeY(), 100, LevelProgressBarHeight),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(LevelProgress),
                        Color.White);

            // Fill of the progress bar: width is (Points % PointToNextLevel) / (PointToNextLevel /
            // 96) - 2 using integer division. With a target of 960 and 480 points this is 480 / 10
            // - 2 = 46 pixels, drawn 2 pixels inside the 100 by 20 frame.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture,
                        new Rectangle((int)HUDPointPosition.X + 2 + HelperFunctions.ObserveTitleSafeX(), (int)HUDPointPosition.Y + 2 + LevelProgressBarHeight + 40 + HelperFunctions.ObserveTitleSafeY(), ((GlobalObjects.Points % PointToNextLevel) / (PointToNextLevel / 96)) - 2, 16),
                        GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(LevelProgressBar),
                        Color.White);
        }

        /// <summary>
        /// Game time in milliseconds at which the current spawn interval started.
        /// </summary>
        private int StartCount;
        /// <summary>
        /// Starting spawn interval passed unchanged to the launcher each frame.
        /// </summary>
        private int count;
        /// <summary>
        /// Advances the level by one frame: applies any spawn delay, releases the next pair when
        /// due, checks for game over, runs the level-change fade, and updates the message scale,
        /// special-message alpha and music.
        /// </summary>
        public void Update()
        {
            // The one-time delay is added to the timer and cleared so it is not applied again.
            StartCount += NewPieceTimingOffset;
            NewPieceTimingOffset = 0;
            // Block outlines and control selection are updated every frame, even before
            // LevelLoaded is set.
            HelperFunctions.SetBlockOutlines();
            ControlBase.GetBlockSelection();
            if (LevelLoaded)
            {
                // A pair is released when the interval has passed or when no block is active
                // (activeBlockID 0), so the first pair and any pair after the active one ends come
                // at once.
                if((StartCount + NewPieceTiming) <= (int)GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds || GlobalObjects.activeBlockID == 0)
                {
                    // Nothing is released while the game clock reads zero.
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Ticks != 0)
                    {
                        // The timer restarts one millisecond after the current time, so the next
                        // pair is due NewPieceTiming milliseconds from now.
                        StartCount = (int)GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds + 1;
                        // The pair taken off the front of the queue is the one that was filled
                        // first; its column was chosen when it was created.
                        DoubleBlock dbBlock = NextBlocks.Dequeue();
                        bool bGameOver = false;
                        //First do a check to see if the game is over
                        //We should be safe to cast these generically as a double block since we're checking the block state as well.
                        foreach (object o in GlobalObjects.CurrentObjectTracker.CurrentObjects)
                        {
                            // Game-over test one: a resting pair in the same column as the new
                            // pair whose top is within 2 pixels of the play area's top, or above
                            // it.
                            DoubleBlock db = o as DoubleBlock;
                            if (db != null && db.CurrentState == BlockBase.BlockState.Passive)
                            {
                                if (db.BlockPosition.X == dbBlock.BlockPosition.X)
                                {
                                    if (db.BlockPosition.Y - 2 <= GlobalObjects.boundary.Y)
                                    {
                                        bGameOver = true;
                                    }
                                }
                            }
                        }
                        // Game-over test two: any resting pair whose top is more than 2 pixels
                        // above the play area's top, in any column.
                        foreach (object o in GlobalObjects.CurrentObjectTracker.CurrentObjects)
                        {
                            DoubleBlock db = o as DoubleBlock;
                            if (db != null && db.CurrentState == BlockBase.BlockState.Passive)
                            {
                                if (db.BlockPosition.Y + 2 <= GlobalObjects.boundary.Y)
                                {
                                    bGameOver = true;
                                }
                            }
                        }
                        // Showing the game-over menu does not stop this method; the new pair is
                        // still added and the queue refilled below.
                        if (bGameOver)
                        {
                            CallGameOverMenu();
                        }
                        // The pair is registered under its ID and all three state fields become
                        // Active so the pair and both halves start moving.
                        GlobalObjects.CurrentObjectTracker.ActiveBlocks.Add(dbBlock.ID, dbBlock);
                        dbBlock.CurrentState = BlockBase.BlockState.Active;
                        dbBlock.TopBlock.CurrentState = BlockBase.BlockState.Active;
                        dbBlock.BottomBlock.CurrentState = BlockBase.BlockState.Active;
                        // One pair is created for every pair released, so the queue length stays
                        // the same as after CreateBlocks.
                        NextBlocks.Enqueue(CreateBlock(CurrentBlockShoot));
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(dbBlock);
                        // The released pair becomes the controlled block only when no block is
                        // active at the moment.
                        if (GlobalObjects.activeBlockID == 0)
                        {
                            GlobalObjects.activeBlockID = dbBlock.ID;
                        }
                        // Runs after the new queued pair has taken the current CurrentBlockShoot
                        // column, so the change affects the following pair.
                        ChangeCurrentBlockShoot(MaxBlockShoot);
                    }
                }
                // Whenever alpha is at or above 255 the step's sign flips and alpha is pinned to
                // 255, which ends a fade-in. While alpha stays at 255 the sign alternates each
                // frame, so a fade-out may begin one frame later.
                if (mAlphaValue >= 255)
                {
                    mFadeIncrement *= -1;
                    mAlphaValue = 255;
                    fadeIn = false;
                }
                // During a fade-in the step is forced positive and alpha climbs by one per frame,
                // from 1 to 255 in 254 frames.
                if (fadeIn)
                {
                    mFadeIncrement = Math.Abs(mFadeIncrement);
                    mAlphaValue += 1;
                }
                // After the point target is reached, alpha moves by the step each frame, normally
                // -1; at 0 the next level is set up, so the switch happens while the screen is
                // dark.
                if (GlobalObjects.Points >= PointToNextLevel)
                {
                    mAlphaValue += mFadeIncrement;
                    if (mAlphaValue <= 0)
                    {
                        SetNextLevel();
                    }
                }
                // Called every frame after the fade logic, so the fixed difficulties always get
                // their standard interval back.
                SetTiming();
                MainBlockLauncher.Update(CurrentBlockShoot, count, NewPieceTiming);
            }
            // If the message would extend past the screen's right edge at its current scale, the
            // scale is set straight back to 1.
            if (BackgroundBoardPosition.X + BackgroundBoardSize.X / 4 + HUDFont.MeasureString(GlobalObjects.Message).X > BackgroundSize.X)
            {
                GlobalObjects.MessageScale = 1;
            }
            // A larger scale shrinks by 0.0005 per frame, so a message set to scale 2 takes 2000
            // frames to return to 1 and fades from alpha 200 to 100 on the way.
            if (GlobalObjects.MessageScale > 1)
            {
                GlobalObjects.MessageScale -= 0.0005f;
            }
            // Stops after dropping to -1 when starting from 255, since the check is for values
            // above 0; Draw clamps the value to 0.
            if (mAlphaValueSpecial > 0)
            {
                mAlphaValueSpecial -= 2;
            }
            // If anything emptied the audio list, the current level's music is created and added
            // again on the next frame.
            if (GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Count == 0)
            {
                Music = new AudioObject(GlobalObjects.CurrentLevelName.Replace(" ", ""), true);
                GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(Music);
            }
        }

        /// <summary>
        /// Moves the game into the game-over state, stops all tracked audio and adds a full-screen
        /// game-over menu to the shared object list.
        /// </summary>
        private static void CallGameOverMenu()
        {
            GlobalObjects.CurrentGameState = GlobalObjects.GameState.GameOverMenu;
            GameOverMenu gameOverMenu = new GameOverMenu(Vector2.Zero, HelperFunctions.ObserveNonTitleSafeArea());
            GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
            gameOverMenu.LoadContent();
            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(gameOverMenu);
        }

        /// <summary>
        /// Moves to the next entry in PossibleLevels and reloads the running level for it; after
        /// the last entry it wraps to the first. If the current level is not in the list, FindIndex
        /// gives -1 and the first entry is used as well.
        /// </summary>
        public void SetNextLevel()
        {
            int index = GlobalObjects.PossibleLevels.FindIndex(item => item == GlobalObjects.currentLevel);
            if (index < GlobalObjects.PossibleLevels.Count - 1)
            {
                GlobalObjects.currentLevel = GlobalObjects.PossibleLevels[index + 1];
            }
            else
            {
                GlobalObjects.currentLevel = GlobalObjects.PossibleLevels[0];

            }
            // Runs after currentLevel changes so the music, timing, drop rate, animations and
            // queue images come from the new level.
            CreateNextLevel();
            // The point target adds up rather than resetting, because Points is not reset: a first
            // target of 1000 and a next-level value of 1500 make the next change happen at 2500
            // points.
            int difference = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PointsToNextLevel, CultureInfo.InvariantCulture);
            PointToNextLevel += difference;
            // Restarts the background at alpha 1 and turns on the fade-in that Update carries back
            // up to 255.
            mAlphaValue = 1;
            fadeIn = true;
            // Every pair already on the board has its blocks reset and their animations set again
            // from the new animation list.
            foreach (object o in GlobalObjects.CurrentObjectTracker.CurrentObjects)
            {
                DoubleBlock d = o as DoubleBlock;
                if (d != null)
                {
                    d.TopBlock.ResetBlock();
                    d.BottomBlock.ResetBlock();
                    d.TopBlock.SetBlockAnimations();
                    d.BottomBlock.SetBlockAnimations();
                }
            }
            // Queued pairs of the active level are reset the same way, so blocks waiting to drop
            // also use the new level's animations.
            foreach (object o in GlobalObjects.ActiveLevel.NextBlocks)
            {
                DoubleBlock d = o as DoubleBlock;
                if (d != null)
                {
                    d.TopBlock.ResetBlock();
                    d.BottomBlock.ResetBlock();
                    d.TopBlock.SetBlockAnimations();
                    d.BottomBlock.SetBlockAnimations();
                }
            }
            // The level name is updated last; from the next Draw the sprite sheet, point colour
            // and music reload use the new level.
            GlobalObjects.CurrentLevelName = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].Name;
        }
    }

}
