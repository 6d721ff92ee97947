using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AldaTec.resistanceBlocks.Static;
using System.Threading;

namespace AldaTec.resistanceBlocks.Engine.BlockBuilder
{
    /// <summary>
    /// Single block class, used to build the double blocks for dst.
    /// </summary>
    [Serializable]
    public class Block : BlockBase
    {
        //parent
        public int ParentBlockID;
        /// <summary>
        /// Not serialized; only ParentBlockID survives a round trip, so this reference must be
        /// relinked after deserializing or DestroyFinal will throw.
        /// </summary>
        [XmlIgnore]
        public DoubleBlock ParentBlock;

        //Alpha value for the block, lowered while the destroy animation runs
        int mAlphaValue = 255;
        /// <summary>
        /// Guards Update so the sparkle thread starts only once per block, even though Update keeps
        /// running while the block stays in Disposing.
        /// </summary>
        bool DestroyAnimationRun = false;
        /// <summary>
        /// Kept so RunDestructionThread can set its own processor affinity; it is assigned before
        /// Start, so the thread always sees it set.
        /// </summary>
        System.Threading.Thread DisposeThread;
        
        /// <summary>
        /// Deserialization constructor, used to rebuild a serialized block.
        /// </summary>
        public Block()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the Block class.
        /// </summary>
        /// <param name="blockPath">Path to on the deck image for the block.</param>
        /// <param name="blockPathNext">Path to on the right side of the deck image for the block.</param>
        /// <param name="blockPathPrevious">Path to on the left side of the deck image for the block.</param>
        /// <param name="blockPathActive">Path to the moving image for the block.</param>
        /// <param name="size">Size of the block.</param>
        /// <param name="position">Position of the block</param>
        /// <param name="dropSpeed">Speed at which the block falls.</param>
        /// <param name="blockType">Block type that denotes additional functionality.</param>
        /// <param name="name">Name of the block</param>
        /// <param name="positionOnDeck">Where to display the image on the deck.</param>
        /// <param name="number">Background number for the block.</param>
        /// <param name="pointValue">Value of 1 unit of the block. (Double blocks would be twice this number)</param>
        public Block(string blockPath, 
            string blockPathNext, 
            string blockPathPrevious,
            string blockPathActive,
            Vector2 size, 
            Vector2 position, 
            float dropSpeed, 
            string blockType,
            string name,
            Vector2 positionOnDeck,
            int number,
            int pointValue,
            int maxContinuousFrames,
            int maxDestroyFrames
            ) 
        {
            //Determine image name from path &chop of full path
            BlockImageName = blockPath.Substring(blockPath.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
            // Each path keeps only the text after the last backslash, minus ".png", e.g.
            // "Blocks\Red\red_next.png" becomes "red_next". A path with no backslash gives
            // LastIndexOf -1, so the whole string is kept.
            BlockImageNameNext = blockPathNext.Substring(blockPathNext.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
            BlockImageNamePrevious = blockPathPrevious.Substring(blockPathPrevious.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
            BlockImageNameActive = blockPathActive.Substring(blockPathActive.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
            
            //Set the position, and size
            BlockPosition = position;
            BlockSize = size;
            BlockType = blockType;
            DropSpeed = dropSpeed;
            BlockPositionOnDeck = positionOnDeck;
            Name = name;
            Number = number;
            PointValue = pointValue;
            IsRunningContinuousAnimation = false;

            // Must be set before SetBlockAnimations, which reads both counts to size the frame
            // dictionaries.
            MaxContinuousFrames = maxContinuousFrames;
            MaxDestroyFrames = maxDestroyFrames;
            
            //Set up animations
            SetBlockAnimations();

            //Give the block an ID
            GlobalObjects.CurrentMaxBlock++;
            // IDs come from a shared counter that is bumped first, so the first block built gets
            // CurrentMaxBlock + 1 and IDs only grow. The parameterless constructor does not touch
            // it.
            ID = GlobalObjects.CurrentMaxBlock;
            
        }

        /// <summary>
        /// Reloads images, name, number, points and type from the current level's definition for
        /// this block's Number. Number must be between 1 and the count of PossibleBlocks, and
        /// currentLevel must be 1 or more, or the index throws.
        /// </summary>
        public void ResetBlock()
        {
            //Block changes in color, sound, name, and number
            
            //only one block, use the next one
            BlockImageName = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].ImagePath;
            
            // Same path trimming as the constructor, so the stored names match sprite sheet keys.
            BlockImageName = BlockImageName.Substring(BlockImageName.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
            
            BlockImageNameNext = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].ImagePathRight;
            BlockImageNameNext = BlockImageNameNext.Substring(BlockImageNameNext.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
           
            BlockImageNamePrevious = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].ImagePathLeft;
            BlockImageNamePrevious = BlockImageNamePrevious.Substring(BlockImageNamePrevious.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
            
            BlockImageNameActive = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].ImagePathActive;
            BlockImageNameActive = BlockImageNameActive.Substring(BlockImageNameActive.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
            
            //Set Ouput Names
            BlockImageNameCurrent = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].ImagePath;
            // Derived from the already trimmed BlockImageName, so the value assigned on the line
            // above is overwritten.
            BlockImageNameCurrent = BlockImageName.Substring(BlockImageName.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");

            // Number is still the old value here and in the lines below until it is reassigned.
            // Later lookups use the new Number, so they index the same entry only when the
            // definition's Number equals its position plus one.
            Name = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].Name;
            
            //numbers and points
            Number = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].Number, System.Globalization.CultureInfo.InvariantCulture);
            //ouput point value
            PointValue = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].PointValue, System.Globalization.CultureInfo.InvariantCulture);
            // Reads the definition at the new Number minus one, which can differ from the entry
            // used above if the stored numbers are not sequential.
            BlockType = GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].Type;
            //reset the animation frame
            AnimationFrame = 1;
        }

        /// <summary>
        /// Rebuilds the name drawn from BlockImageName. Throws if BlockImageName is null.
        /// </summary>
        public void LoadContent()
        {
            BlockImageNameCurrent = BlockImageName.Substring(BlockImageName.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
        }
        /// <summary>
        /// Sets up block animations for continuous animation and for the destroy animations.
        /// </summary>
        public void SetBlockAnimations()
        {
            //set up the sparkle dictionary for the block
            ContinuousAnimationImages = new Dictionary<int, string>();
            // Frame keys run from 1 to Max; the definition's frames are 0-based, hence j - 1.
            // Animation[1] holds continuous frames and Animation[0] holds destroy frames. A max of
            // 0 leaves the dictionary empty. A max above the defined frame count throws.
            DestroyAnimationImages = new Dictionary<int, string>();
            for (int j = 1; j <= MaxContinuousFrames; j++)
            {
                ContinuousAnimationImages.Add(j, GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].Animation[1].Frame[j-1].Value);
                
            }

            //set up the destroy animation dictionary for the block
            for (int j = 1; j <= MaxDestroyFrames; j++)
            {
                DestroyAnimationImages.Add(j, GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].PossibleBlocks[Number - 1].Animation[0].Frame[j - 1].Value);
                
            }
        }
        /// <summary>
        /// Draws the block in the case of game play.
        /// </summary>
        public void Draw()
        {
            // A deserialized block may arrive without a current image name, so it is rebuilt
            // lazily before the first draw.
            if (BlockImageNameCurrent == null)
            {
                BlockImageNameCurrent = BlockImageName.Substring(BlockImageName.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
            }

            // The alpha below only drops in the animating branch, so a block that is not animating
            // keeps whatever alpha it last reached.
            if (!IsRunningAnimation)
            {
                //draw regular            
                GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Vector2(BlockPosition.X + HelperFunctions.ObserveTitleSafeX(), BlockPosition.Y + HelperFunctions.ObserveTitleSafeY()), GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(BlockImageNameCurrent), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)), 0.0f, Vector2.Zero, (BlockSize.X / 30), SpriteEffects.None, 0);
            }
            else
                {
                //decrease alpha
                mAlphaValue -= 4;
                // Alpha falls by 4 per draw and is clamped to 0, so the fade from 255 ends after
                // about 64 frames. The stored value keeps going negative.
                GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Vector2(BlockPosition.X + HelperFunctions.ObserveTitleSafeX(), BlockPosition.Y + HelperFunctions.ObserveTitleSafeY()), GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(BlockImageNameCurrent), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)), 0.0f, Vector2.Zero, (BlockSize.X / 30), SpriteEffects.None, 0);
                
                //draw slammer
                GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Rectangle((int)BlockPosition.X + HelperFunctions.ObserveTitleSafeX(), (int)BlockPosition.Y + HelperFunctions.ObserveTitleSafeY(), (int)BlockSize.X, (int)BlockSize.Y), GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("BlockLauncher"), Color.White);
            }

            // The overlay uses the block's Name as a sprite key, "ColorBlind-" + Name, and shares
            // the block's alpha so it fades along with it.
            if (GlobalObjects.ColorBlindMode)
            {
                GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Vector2(BlockPosition.X + HelperFunctions.ObserveTitleSafeX(), BlockPosition.Y + HelperFunctions.ObserveTitleSafeY()), GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("ColorBlind-"+Name), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)), 0.0f, Vector2.Zero, (BlockSize.X / 30), SpriteEffects.None, 0);
            
            }
        }
        /// <summary>
        /// Draws the block in the case of the deck. Requires a bool with whether it is on the deck.
        /// </summary>
        /// <param name="IsOnDeck">Is the block on the deck o not.</param>
        public void Draw(bool IsOnDeck)
        {
            // In this branch only the Molotov block with a gamer picture skips setting
            // BlockImageNameCurrent, so it goes through this path again on every draw.
            if (BlockImageNameCurrent == null)
            {
                if (BlockImageName != null)
                {
                    // The player's gamer picture replaces the Molotov image on the deck and is
                    // drawn at its native size, not scaled by BlockSize.
                    if (GlobalObjects.GamerPicture != null && this.Name == "Molotov")
                    {
                        GlobalObjects.spriteBatchObject.Draw(GlobalObjects.GamerPicture, new Vector2(BlockPositionOnDeck.X + HelperFunctions.ObserveTitleSafeX(), BlockPositionOnDeck.Y + HelperFunctions.ObserveTitleSafeY()), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    }
                    else
                    {
                        BlockImageNameCurrent = BlockImageName.Substring(BlockImageName.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", "");
                        GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Vector2(BlockPositionOnDeck.X + HelperFunctions.ObserveTitleSafeX(), BlockPositionOnDeck.Y + HelperFunctions.ObserveTitleSafeY()), GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(BlockImageNameCurrent), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)), 0.0f, Vector2.Zero, (BlockSize.X / 30), SpriteEffects.None, 0);
                    }
                }
                else
                {
                    // BlockImageName is null here, so LoadContent dereferences null.
                    LoadContent();
                    GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Vector2(BlockPositionOnDeck.X + HelperFunctions.ObserveTitleSafeX(), BlockPositionOnDeck.Y + HelperFunctions.ObserveTitleSafeY()), GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(BlockImageNameCurrent), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)), 0.0f, Vector2.Zero, (BlockSize.X / 30), SpriteEffects.None, 0);
                }
                
            }
            else
            {                
                GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Vector2(BlockPositionOnDeck.X + HelperFunctions.ObserveTitleSafeX(), BlockPositionOnDeck.Y + HelperFunctions.ObserveTitleSafeY()), GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle(BlockImageNameCurrent), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)), 0.0f, Vector2.Zero, (BlockSize.X / 30), SpriteEffects.None, 0);
            }

            if (GlobalObjects.ColorBlindMode)
            {
                GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Vector2(BlockPositionOnDeck.X + HelperFunctions.ObserveTitleSafeX(), BlockPositionOnDeck.Y + HelperFunctions.ObserveTitleSafeY()), GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("ColorBlind-" + Name), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)), 0.0f, Vector2.Zero, (BlockSize.X / 30), SpriteEffects.None, 0);

            }
        }
        /// <summary>
        /// Block Update method. When it is disposing, it will enter the desctrution sparkles, and the destruction sequence.
        /// </summary>
        public void Update()
        {
            //If the block is in the disposing state...do a few things
            if (CurrentState == BlockState.Disposing)
            {
                // The flag is set after the check rather than inside it, which is equivalent: once
                // Disposing is seen, a thread starts exactly once.
                if (!DestroyAnimationRun)
                {

                    //Create the sparkles!
                    DisposeThread = new Thread(new ThreadStart(RunDestructionThread));
                    // A background thread does not keep the process alive at exit.
                    DisposeThread.IsBackground = true;
                    DisposeThread.Start();


                }
                // Set after any thread start, so later Updates in Disposing do nothing.
                DestroyAnimationRun = true;
            }

            
        }
        /// <summary>
        /// Method for creating destruction sparkles in a thread safe manner.
        /// </summary>
        public void RunDestructionThread()
        {
            //Thread Safe Updates
            try
            {
                // SetProcessorAffinity exists only on the Xbox 360 Compact Framework. The shared
                // CurrentThread then alternates between hardware threads 3 and 5 for the next
                // block.
                DisposeThread.SetProcessorAffinity(GlobalObjects.CurrentThread);

                //Update Processor Number
                if (GlobalObjects.CurrentThread == 3)
                {
                    // This read and write is not synchronized, so two blocks breaking at once may
                    // land on the same hardware thread.
                    GlobalObjects.CurrentThread = 5;
                }
                else
                {
                    GlobalObjects.CurrentThread = 3;
                }

                //Regular Action
                // Built here first, so the game loop never waits on the lock while sparkles load.
                List<Engine.Graphics.SparkleTrail> sparkles = new List<Engine.Graphics.SparkleTrail>();
                sparkles.Add(new Engine.Graphics.SparkleTrail(new Vector2(BlockPosition.X, BlockPosition.Y), 1, 1000, BlockImageNameCurrent, BlockSize.X / 3 / BlockSize.X, new Vector2(-1, -1)));
                // Eight sparkle trails start on a 3x3 grid of the block's area, skipping the
                // centre, each moving outward from it. For a 30x30 block at (0,0), the top-middle
                // trail starts at (10,0) heading (0,-1). The scale BlockSize.X/3/BlockSize.X is
                // always 1/3, or NaN when the width is 0.
                sparkles.Add(new Engine.Graphics.SparkleTrail(new Vector2(BlockPosition.X + BlockSize.X / 3, BlockPosition.Y), 1, 1000, BlockImageNameCurrent, BlockSize.X / 3 / BlockSize.X, new Vector2(0, -1)));
                sparkles.Add(new Engine.Graphics.SparkleTrail(new Vector2(BlockPosition.X + (2 * BlockSize.X / 3), BlockPosition.Y), 1, 1000, BlockImageNameCurrent, BlockSize.X / 3 / BlockSize.X, new Vector2(1, -1)));
                sparkles.Add(new Engine.Graphics.SparkleTrail(new Vector2(BlockPosition.X, BlockPosition.Y + BlockSize.Y / 3), 1, 1000, BlockImageNameCurrent, BlockSize.X / 3 / BlockSize.X, new Vector2(-1, 0)));
                sparkles.Add(new Engine.Graphics.SparkleTrail(new Vector2(BlockPosition.X + (2 * BlockSize.X / 3), BlockPosition.Y + BlockSize.Y / 3), 1, 1000, BlockImageNameCurrent, BlockSize.X / 3 / BlockSize.X, new Vector2(1, 0)));
                sparkles.Add(new Engine.Graphics.SparkleTrail(new Vector2(BlockPosition.X, BlockPosition.Y + (2 * BlockSize.Y / 3)), 1, 1000, BlockImageNameCurrent, BlockSize.X / 3 / BlockSize.X, new Vector2(-1, 1)));
                sparkles.Add(new Engine.Graphics.SparkleTrail(new Vector2(BlockPosition.X + BlockSize.X / 3, BlockPosition.Y + (2 * BlockSize.Y / 3)), 1, 1000, BlockImageNameCurrent, BlockSize.X / 3 / BlockSize.X, new Vector2(0, 1)));
                sparkles.Add(new Engine.Graphics.SparkleTrail(new Vector2(BlockPosition.X + (2 * BlockSize.X / 3), BlockPosition.Y + (2 * BlockSize.Y / 3)), 1, 1000, BlockImageNameCurrent, BlockSize.X / 3 / BlockSize.X, new Vector2(1, 1)));
                // The game loop copies and empties DisposeSparkles under the same lock.
                lock (GlobalObjects.DisposeSparkles)
                {
                    GlobalObjects.DisposeSparkles.AddRange(sparkles);
                }
            }
            catch (Exception)
            {
                
            }
         }
        /// <summary>
        /// Calls before the block leaves the state manager.
        /// </summary>
        public void Unload()
        {
        }
        /// <summary>
        /// Method for destruction.
        /// </summary>
        public void Destroy()
        {
            //change the current state of the block
            CurrentState = BlockState.Disposing;

            //Flag Block is broken for analysis
            GlobalObjects.BlockBrokenThisUpdate = true;

            //Block Break Sound
            List<string> SoundEffectList = GetSounds();
            // GetSounds always returns exactly one name. Each one is queued as a non-looping audio
            // object.
            foreach (string s in SoundEffectList)
            {
                GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Add(new Engine.Audio.AudioObject(s, false));
            }
            

            //Animation
            GlobalObjects.CurrentAnimationEngine.CurrentAnimations.Add(new Engine.Animation.Animation(Engine.Animation.Animation.AnimationType.BlockDestroy, this));
            
        }
        /// <summary>
        /// Determines the sound effects to run.
        /// </summary>
        /// <returns>List of strings of audio objects</returns>
        public List<string> GetSounds()
        {
            List<string> SoundEffectList = new List<string>();

            //determine the sound effect for destroying the block
            if (this.BlockType == "Molotov")
            {
                // With a threshold of 1 out of GenerateRandomNumber(3), the first break sound's
                // odds depend on that generator's range.
                if (RandomNumberGenerator.GenerateRandomNumber(3) <= 1)
                {
                    SoundEffectList.Add("molotov_break");
                }
                else
                {
                    SoundEffectList.Add("molotov_break2");
                }


            }
            else if (this.BlockType == "Chainsaw")
            {
                SoundEffectList.Add("chainsaw_break");
            }
            else
            {
                // Level sound names are the level name with spaces removed plus "Block", e.g. "Old
                // Town" gives "OldTownBlock".
                SoundEffectList.Add(GlobalObjects.CurrentLevelName.Replace(" ", "") + "Block");
            }
            // Never empty; Destroy plays every entry.
            return SoundEffectList;
        }
        /// <summary>
        /// Method for changing the block state to Off or diposed.
        /// </summary>
        public void DestroyFinal()
        {
            //change the current state
            CurrentState = BlockState.Disposed;

            //flag the block for deletion
            Name = ID.ToString(System.Globalization.CultureInfo.InvariantCulture);

            //strech the parent block                    
            float MyHeight = BlockSize.Y;
            // The Y position is captured before the shift below. The drop pass compares other
            // blocks against the original position.
            float MyPosition = BlockPosition.Y;


            // Removing the top half moves the parent's top edge down by the removed height and
            // shrinks it. The removed block collapses to zero size at the new edge.
            if (this == ParentBlock.TopBlock)
            {
                // Throws if ParentBlock was never relinked, e.g. after deserialization.
                ParentBlock.BlockPosition.Y += MyHeight;
                ParentBlock.BlockSize.Y -= MyHeight;

                BlockSize = new Vector2(0, 0);

                BlockPosition.Y += MyHeight;
            }
            else if (this == ParentBlock.BottomBlock)
            {
                // Removing the bottom half also moves the parent down and pulls the remaining top
                // half down by the same height, so it falls into the vacated cell.
                ParentBlock.BlockPosition.Y += MyHeight;
                ParentBlock.BlockSize.Y -= MyHeight;

                ParentBlock.TopBlock.BlockPosition.Y += MyHeight;

                BlockSize = new Vector2(0, 0);

                BlockPosition.Y += MyHeight;
            }


            //potentially need to drop blocks above this block
            List<object> BlocksToLoopPotentially = GlobalObjects.CurrentObjectTracker.CurrentObjects.ToList<object>();
            // Iterates over a snapshot because t.Update may change the tracker's list.
            foreach (object o in BlocksToLoopPotentially)
            {
                DoubleBlock t = o as DoubleBlock;
                if (t != null)
                {
                    //if x are the same and we are above the block, and not the one we just deleted
                    if ((t.BlockPosition.X == this.BlockPosition.X) && (t.BlockPosition.Y <= MyPosition) && (t.CurrentState == BlockState.Passive) && (t.TopBlock.ID != this.ID) && (t.ID != this.ParentBlockID))
                    {

                        // Every qualifying block drops by the removed height, e.g. a 30-high half
                        // moves each stacked block down 30.
                        t.BlockPosition.Y += MyHeight;
                        t.TopBlock.BlockPosition.Y += MyHeight;
                        t.BottomBlock.BlockPosition.Y += MyHeight;


                        // Flooring the halves' coordinates stops fractional drift from breaking
                        // the exact X match in later drop passes. The parent itself is not
                        // floored.
                        t.TopBlock.BlockPosition = new Vector2((float)Math.Floor(t.TopBlock.BlockPosition.X), (float)Math.Floor(t.TopBlock.BlockPosition.Y));
                        t.BottomBlock.BlockPosition = new Vector2((float)Math.Floor(t.BottomBlock.BlockPosition.X), (float)Math.Floor(t.BottomBlock.BlockPosition.Y));

                        t.Update();
                    }

                }

            }
        }

    }
}
