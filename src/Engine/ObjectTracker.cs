/*
 * Keeps the game's list of live objects (levels, falling block pairs, sparkle trails and menu
 * screens) and drives them once per frame. Update and Draw each walk a copy of CurrentObjects and
 * dispatch on each entry's runtime type. They run only the objects that match
 * GlobalObjects.CurrentGameState and drop menu screens that no longer match it. The Load methods
 * open a screen by adding its object and switching to its state, and InitializeLevel starts play
 * by building a level from the XML level definitions. Initialize must run before Update or Draw,
 * because both use the saturation effect it loads; Update also decays the shared bloom settings
 * and moves queued sparkle trails into the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.LevelBuilder;
using AldaTec.resistanceBlocks.Engine.Menus;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Animation;
using AldaTec.resistanceBlocks.Engine.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using SpriteSheetRuntime;

namespace AldaTec.resistanceBlocks.Engine
{
    /// <summary>
    /// Instances are XML-serializable through their public fields: CurrentObjects and
    /// CurrentHUDParameters are included, while ActiveBlocks is excluded.
    /// </summary>
    [Serializable]
    public class ObjectTracker
    {
        /// <summary>
        /// Entries are told apart only by runtime type, so an object of a kind not tested in Update
        /// or Draw stays in the list without being run or drawn. List order is also the order in
        /// which objects are updated and drawn.
        /// </summary>
        public List<object> CurrentObjects;

        /// <summary>
        /// XmlSerializer cannot write a Dictionary, so this field is skipped. InitializeLevel
        /// replaces it with an empty one and LoadTitleMenu empties it. Update matches entries to
        /// the active block by the value's ID, not by the int key.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, DoubleBlock> ActiveBlocks;

        /// <summary>
        /// Starts as an empty list in Initialize.
        /// </summary>
        public List<HUD.HUDParameters> CurrentHUDParameters;

        /// <summary>
        /// Call this before the first Update or Draw: both read parameters from
        /// GlobalObjects.SaturationEffect, which is loaded here from the content asset
        /// Graphics/SaturationSetting.
        /// </summary>
        public void Initialize()
        {
            CurrentHUDParameters = new List<HUD.HUDParameters>();
            GlobalObjects.SaturationEffect = GlobalObjects.contentManagerObject.Load<Effect>("Graphics/SaturationSetting");
        }

        /// <summary>
        /// Rereads Content/LevelDefinitions.xml from disk on every call, publishes the document on
        /// GlobalObjects and runs LoadGame.LoadLevelDefinition before reading
        /// GlobalObjects.CurrentLevelDefinitions. The returned Level is not added to
        /// CurrentObjects; the caller does that.
        /// </summary>
        public static Level BuildLevel(int levelNumber, int currentBlockShoot, bool firstLevel, Queue<DoubleBlock> nextBlocks, BlockLauncher mainBlockLauncher)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load("Content/LevelDefinitions.xml");

            GlobalObjects.LevelDefinitionDocument = xml;
            Storage.LoadGame.LoadLevelDefinition();

            // The entry is chosen by GlobalObjects.currentLevel, which counts from 1: a current
            // level of 3 reads Level[2], and 0 or a value past the end throws. The piece timing is
            // converted with the invariant culture, so the number parsed does not depend on the
            // machine's locale.
            return new Level(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].Background, GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].GameBoard,
                Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].NewPieceTimingInMilliseconds, System.Globalization.CultureInfo.InvariantCulture),
                    GlobalObjects.CurrentLevelDefinitions.Level[GlobalObjects.currentLevel - 1].Name, currentBlockShoot, firstLevel, nextBlocks, mainBlockLauncher);
        }

        /// <summary>
        /// Only DoubleBlock, Level, PauseMenu and GameOverMenu entries load content here, and any
        /// other entry is passed over. InitializeLevel calls this last, after the new level has
        /// been added.
        /// </summary>
        public void LoadContent()
        {
            foreach (object o in CurrentObjects)
            {
                Level level = o as Level;
                DoubleBlock dBlock = o as DoubleBlock;
                PauseMenu pauseMenu = o as PauseMenu;
                GameOverMenu gameOverMenu = o as GameOverMenu;
                if (dBlock != null)
                {
                    dBlock.LoadContent();
                }

                else if (level != null)
                {
                    level.LoadContent();
                }
                else if (pauseMenu != null)
                {
                    pauseMenu.LoadContent();
                }
                else if (gameOverMenu != null)
                {
                    gameOverMenu.LoadContent();
                }
            }
        }

        /// <summary>
        /// Iterates a copy, so CurrentObjects may change during the Unload calls without breaking
        /// the enumeration. Only DoubleBlock entries are unloaded, and they stay in the list.
        /// </summary>
        public void UnloadContent()
        {
            List<object> objectList = CurrentObjects.ToList();
            foreach (object o in objectList)
            {
                DoubleBlock dBlock = o as DoubleBlock;
                if (dBlock != null)
                {
                    dBlock.Unload();
                }
            }
        }

        /// <summary>
        /// Resets the session and starts play at the lowest available level. Order matters here:
        /// BuildLevel loads the definitions, so NumberOfLevels is read only after that call, and
        /// LoadContent runs last so the freshly added level gets its content.
        /// </summary>
        public void InitializeLevel(bool newLevel)
        {
            ActiveBlocks = new Dictionary<int, DoubleBlock>();

            // An ascending sort makes PossibleLevels[0] the smallest level number; an empty list
            // makes the next line throw.
            GlobalObjects.PossibleLevels.Sort((i1, i2) => i1.CompareTo(i2));

            GlobalObjects.currentLevel = GlobalObjects.PossibleLevels[0];

            // Everything from before, menus included, is dropped, so the new level becomes the
            // first and only entry.
            GlobalObjects.CurrentObjectTracker.CurrentObjects.Clear();
            GlobalObjects.Points = 0;
            GlobalObjects.Message = "";
            GlobalObjects.SpecialMessage = "";

            // The level starts with zero blocks shot, the first-level flag set, an empty
            // next-block queue and no launcher passed in.
            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(BuildLevel(
                GlobalObjects.currentLevel, 0, true, new Queue<DoubleBlock>(), null));

            // A new generator, created with the default seed, for each level start.
            GlobalObjects.randomNumber = new Random();

            // MaxLevels becomes the smaller of the available level count and the defined
            // NumberOfLevels. With 5 possible levels and 10 defined it is 5; with 12 possible and
            // 10 defined it is 10.
            if (GlobalObjects.PossibleLevels.Count <
                Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.NumberOfLevels,
                System.Globalization.CultureInfo.InvariantCulture))
            {
                GlobalObjects.MaxLevels = GlobalObjects.PossibleLevels.Count;
            }
            else
            {
                GlobalObjects.MaxLevels = Convert.ToInt32(GlobalObjects.CurrentLevelDefinitions.NumberOfLevels,
                    System.Globalization.CultureInfo.InvariantCulture);
            }

            // A fresh engine with an empty list discards any animations still running from before.
            GlobalObjects.CurrentAnimationEngine = new AnimationEngine();
            GlobalObjects.CurrentAnimationEngine.CurrentAnimations = new List<Animation.Animation>();
            GlobalObjects.CurrentGameState = GlobalObjects.GameState.Playing;
            LoadContent();
        }

        /// <summary>
        /// Unlike LoadTitleMenu, this keeps existing objects. Switching the state is what makes
        /// Update and Draw remove screens of other kinds on their next pass.
        /// </summary>
        public void LoadIntro()
        {
            Intro introMenu = new Intro(Vector2.Zero, HelperFunctions.ObserveNonTitleSafeArea());

            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(introMenu);
            GlobalObjects.CurrentGameState = GlobalObjects.GameState.Intro;
        }

        /// <summary>
        /// isBlackout goes straight to the HowToPlay screen. As in LoadIntro, existing objects stay
        /// and are pruned by state in Update and Draw.
        /// </summary>
        public void LoadHowToPlay(bool isBlackout)
        {
            HowToPlay howToPlay = new HowToPlay(Vector2.Zero, HelperFunctions.ObserveNonTitleSafeArea(), isBlackout);

            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(howToPlay);
            GlobalObjects.CurrentGameState = GlobalObjects.GameState.HowToPlay;
        }

        /// <summary>
        /// Clears the objects, the active blocks and the audio tracker's objects before adding the
        /// title screen. Each clear is guarded, so a collection that does not exist yet is skipped
        /// rather than dereferenced.
        /// </summary>
        public void LoadTitleMenu()
        {
            if (CurrentObjects != null)
            {
                CurrentObjects.Clear();
            }

            if (ActiveBlocks != null)
            {
                ActiveBlocks.Clear();
            }

            if (GlobalObjects.CurrentAudioTracker.CurrentAudioObjects != null)
            {
                GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Clear();
            }

            TitleMenu titleMenu = new TitleMenu(Vector2.Zero, HelperFunctions.ObserveNonTitleSafeArea());

            GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(titleMenu);
            GlobalObjects.CurrentGameState = GlobalObjects.GameState.TitleMenu;
        }

        /// <summary>
        /// Each frame runs in this order: destroy eligible blocks, snapshot the objects, reset
        /// per-frame shared values, pause on focus loss, update objects by state, play audio,
        /// advance animations, decay bloom, award clear points, take in queued sparkle trails, and
        /// finally reset the block-broken flag.
        /// </summary>
        public void Update()
        {
            // Runs before the snapshot on the next line, so any change it makes to CurrentObjects
            // is already reflected in this frame's loop.
            BlockDestroyer.DestoryBlocks.DestroyEligibleBlocks();
            
            // The loop walks this copy because it removes menus from the live list and pause
            // handling adds to it. An object added after this point is first updated on the next
            // frame.
            List<object> objectList = CurrentObjects.ToList();

            // Replaced with an empty list every frame, so nothing recorded in it carries over from
            // one frame to the next.
            GlobalObjects.CollisionRecursionCompleteBlocks = new List<DoubleBlock>();

            // Display settings are kept at ten times the shader's scale: a Brightness of 7 becomes
            // 0.7 in the effect. They are pushed every frame, so a changed setting reaches the
            // effect by the next Draw.
            GlobalObjects.SaturationEffect.Parameters["Saturation"].SetValue(GlobalObjects.Saturation / 10f);
            GlobalObjects.SaturationEffect.Parameters["Brightness"].SetValue(GlobalObjects.Brightness / 10f);
            GlobalObjects.SaturationEffect.Parameters["Contrast"].SetValue(GlobalObjects.Contrast / 10f);

            // Rebuilt during the loop from passive block halves, and emptied first so names no
            // longer on the board drop out. Outside the Playing state it stays empty for the
            // frame.
            GlobalObjects.BlockTypes.Clear();
           
            // Losing window focus during play switches to the pause state and adds a pause menu
            // whose content is already loaded. Because the snapshot was taken earlier, that menu
            // is first updated next frame. The state change, though, already stops gameplay
            // updates for every object this frame.
            if (!GlobalObjects.GameInstance.IsActive && GlobalObjects.CurrentGameState
                == GlobalObjects.GameState.Playing)
            {
                GlobalObjects.CurrentGameState = GlobalObjects.GameState.PauseMenu;
                PauseMenu pauseMenu = new PauseMenu(Vector2.Zero, HelperFunctions.ObserveNonTitleSafeArea());
                pauseMenu.LoadContent();

                GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(pauseMenu);
            }

            foreach (object o in objectList)
            {
                // The state is reread for each object. If an object's Update changes
                // CurrentGameState, the remaining objects in this frame follow the new state.
                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.Playing)
                {
                    Level level = o as Level;
                    DoubleBlock dBlock = o as DoubleBlock;
                    SparkleTrail sparkleTrail = o as SparkleTrail;

                    if (level != null)
                    {
                        // Only the active level updates; any other Level entry stays in the list
                        // untouched.
                        if (GlobalObjects.ActiveLevel == level)
                        {
                            level.Update();
                        }
                    }
                    else if (dBlock != null)
                    {
                        dBlock.Update();
                        // Row snapping applies only while the pair's position lies between the
                        // board top and the bottom plus the title-safe offset.
                        if (dBlock.BlockPosition.Y <= GlobalObjects.boundary.Bottom + HelperFunctions.ObserveTitleSafeY()
                            && dBlock.BlockPosition.Y >= GlobalObjects.boundary.Top)
                        {
                            //Make sure vertical block positions are correctly aligned when stop moving
                            if ((dBlock.TopBlock.BlockPosition.Y - GlobalObjects.boundary.Top) % GlobalObjects.ActiveLevel.BlockSize.Y != 0
                                    && dBlock.TopBlock.CurrentState == BlockBase.BlockState.Passive)
                            {
                                // Rounds a passive half's Y down to a row boundary measured from
                                // boundary.Top. With Top 40 and BlockSize.Y 32, a Y of 110 gives
                                // (110 - 40) % 32 = 6 and becomes 104, which is 40 + 2 * 32.
                                // Halves not in the Passive state keep their position.
                                dBlock.TopBlock.BlockPosition.Y -= (dBlock.TopBlock.BlockPosition.Y - GlobalObjects.boundary.Top) %
                                    GlobalObjects.ActiveLevel.BlockSize.Y;
                            }
                            if ((dBlock.BottomBlock.BlockPosition.Y - GlobalObjects.boundary.Top) % GlobalObjects.ActiveLevel.BlockSize.Y != 0
                                    && dBlock.BottomBlock.CurrentState == BlockBase.BlockState.Passive)
                            {
                                dBlock.BottomBlock.BlockPosition.Y -= (dBlock.BottomBlock.BlockPosition.Y - GlobalObjects.boundary.Top) %
                                    GlobalObjects.ActiveLevel.BlockSize.Y;
                            }
                            
                        }
                        // A pair past the limit is pulled back to Bottom plus the title-safe
                        // offset. Each half past that limit is set to boundary.Bottom itself,
                        // without the offset.
                        if (dBlock.BlockPosition.Y > GlobalObjects.boundary.Bottom + HelperFunctions.ObserveTitleSafeY())
                        {
                            dBlock.BlockPosition.Y = GlobalObjects.boundary.Bottom + HelperFunctions.ObserveTitleSafeY();
                            if (dBlock.TopBlock.BlockPosition.Y > GlobalObjects.boundary.Bottom + HelperFunctions.ObserveTitleSafeY())
                            {
                                dBlock.TopBlock.BlockPosition.Y = GlobalObjects.boundary.Bottom;
                            }
                            if (dBlock.BottomBlock.BlockPosition.Y > GlobalObjects.boundary.Bottom + HelperFunctions.ObserveTitleSafeY())
                            {
                                dBlock.BottomBlock.BlockPosition.Y = GlobalObjects.boundary.Bottom;
                            }
                        }
                        // Collects each distinct name of a passive half, skipping the names 6 and
                        // 7, so by the end of the loop BlockTypes lists the names of the passive
                        // halves on the board.
                        if (!GlobalObjects.BlockTypes.Contains(dBlock.TopBlock.Name) && dBlock.TopBlock.Name != "6" && dBlock.TopBlock.Name != "7"
                            && dBlock.TopBlock.CurrentState == BlockBase.BlockState.Passive)
                        {
                            GlobalObjects.BlockTypes.Add(dBlock.TopBlock.Name);
                        }
                        if (!GlobalObjects.BlockTypes.Contains(dBlock.BottomBlock.Name) && dBlock.BottomBlock.Name != "6" && dBlock.BottomBlock.Name != "7"
                            && dBlock.BottomBlock.CurrentState == BlockBase.BlockState.Passive)
                        {
                            GlobalObjects.BlockTypes.Add(dBlock.BottomBlock.Name);
                        }
                    }
                    else if (sparkleTrail != null)
                    {
                        sparkleTrail.Update();
                    }

                    // Every pair in ActiveBlocks gets a drop speed. The pair whose ID matches the
                    // active block falls at the level's full DropRate and every other pair at a
                    // quarter of it, so a DropRate of 8 gives the others 2.
                    if (GlobalObjects.ActiveBlock != null)
                    {
                        foreach (KeyValuePair<int, DoubleBlock> pair in GlobalObjects.CurrentObjectTracker.ActiveBlocks)
                        {
                            if (pair.Value.ID == GlobalObjects.ActiveBlock.ID)
                            {
                                pair.Value.DropSpeed = GlobalObjects.ActiveLevel.DropRate;
                            }
                            else
                            {
                                pair.Value.DropSpeed = GlobalObjects.ActiveLevel.DropRate / 4;
                            }
                        }
                    }
                }

                // Each menu kind below follows one pattern: it is updated only while the game is
                // in its own state, and any instance met in another state is removed from the live
                // list. A state change alone is therefore enough to close a screen. Removal during
                // the loop is safe because the loop walks the snapshot.
                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.PauseMenu)
                {
                    PauseMenu pauseMenu = o as PauseMenu;
                    if (pauseMenu != null)
                    {
                        pauseMenu.Update();
                        // Stamped with total game time in milliseconds on each paused frame, so
                        // after resuming it holds the moment the pause menu last updated.
                        GlobalObjects.EndPauseMenu = GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds;
                    }
                }
                else
                {
                    PauseMenu pauseMenu = o as PauseMenu;
                    if (pauseMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.TitleMenu)
                {
                    TitleMenu titleMenu = o as TitleMenu;
                    if (titleMenu != null)
                    {
                        titleMenu.Update();
                    }
                }
                else
                {
                    TitleMenu titleMenu = o as TitleMenu;
                    if (titleMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.OptionsMenu)
                {
                    OptionsMenu optionsMenu = o as OptionsMenu;
                    if (optionsMenu != null)
                    {
                        optionsMenu.Update();
                    }
                }
                else
                {
                    OptionsMenu optionsMenu = o as OptionsMenu;
                    if (optionsMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.Intro)
                {
                    Intro introMenu = o as Intro;

                    if (introMenu != null)
                    {
                        introMenu.Update();
                    }
                }
                else
                {
                    Intro introMenu = o as Intro;
                    if (introMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.GameOverMenu)
                {
                    GameOverMenu gameOverMenu = o as GameOverMenu;
                    if (gameOverMenu != null)
                    {
                        gameOverMenu.Update();
                    }
                }
                else
                {
                    GameOverMenu gameOverMenu = o as GameOverMenu;
                    if (gameOverMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.SoundMenu)
                {
                    SoundMenu soundMenu = o as SoundMenu;
                    if (soundMenu != null)
                    {
                        soundMenu.Update();
                    }
                }
                else
                {
                    SoundMenu soundMenu = o as SoundMenu;
                    if (soundMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.GameplayMenu)
                {
                    GameplayMenu gameplayMenu = o as GameplayMenu;
                    if (gameplayMenu != null)
                    {
                        gameplayMenu.Update();
                    }
                }
                else
                {
                    GameplayMenu gameplayMenu = o as GameplayMenu;
                    if (gameplayMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.ControllerMenu)
                {
                    ControllerMenu controllerMenu = o as ControllerMenu;
                    if (controllerMenu != null)
                    {
                        controllerMenu.Update();
                    }
                }
                else
                {
                    ControllerMenu controllerMenu = o as ControllerMenu;
                    if (controllerMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.GraphicsMenu)
                {
                    GraphicsMenu graphicsMenu = o as GraphicsMenu;
                    if (graphicsMenu != null)
                    {
                        graphicsMenu.Update();
                    }
                }
                else
                {
                    GraphicsMenu graphicsMenu = o as GraphicsMenu;
                    if (graphicsMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.HowToPlay)
                {
                    HowToPlay howToPlay = o as HowToPlay;
                    if (howToPlay != null)
                    {
                        howToPlay.Update();
                    }
                }
                else
                {
                    HowToPlay howToPlay = o as HowToPlay;
                    if (howToPlay != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }
            }

            // Audio playback is driven once per frame, after all object updates.
            GlobalObjects.CurrentAudioTracker.PlayAll();

            // The check lets this step run before any engine has been created.
            if (GlobalObjects.CurrentAnimationEngine != null)
            {
                // A finished animation is removed at the index where it ran, and the next one,
                // which moves into that index, still runs this frame.
                for (int i = 0; i < GlobalObjects.CurrentAnimationEngine.CurrentAnimations.Count; i++)
                {
                    bool animationComplete = GlobalObjects.CurrentAnimationEngine.CurrentAnimations[i].RunAnimation();
                    if (animationComplete)
                    {
                        GlobalObjects.CurrentAnimationEngine.CurrentAnimations.RemoveAt(i);
                        i--;
                    }
                }
            }

            // The blackout variant uses larger steps and also decays the base values. A frame in
            // which a block broke passes delay 0, which decays without the time test; other frames
            // pass delay 1 to the time-gated path.
            if (!GlobalObjects.IsBlackout)
            {
                if (GlobalObjects.BlockBrokenThisUpdate)
                {
                    SetBloom(0);
                }
                else
                {
                    SetBloom(1);
                }
            }
            else
            {
                if (GlobalObjects.BlockBrokenThisUpdate)
                {
                    SetBloomBlackout(0);
                }
                else
                {
                    SetBloomBlackout(1);
                }
            }

            // Bonus points are added once per frame that had any broken block, however many blocks
            // broke.
            if (GlobalObjects.BlockBrokenThisUpdate)
            {
                PointTracker.Points.AddSpecialClearPoints();
            }

            // Copying and clearing under the same lock means an entry added by another holder of
            // this lock cannot land between the copy and the Clear and be lost. New trails miss
            // this frame's update snapshot, but a following Draw takes its own copy and includes
            // them.
            lock (GlobalObjects.DisposeSparkles)
            {
                try
                {
                    List<SparkleTrail> currentSparkleTrails = GlobalObjects.DisposeSparkles.ToList();
                    GlobalObjects.DisposeSparkles.Clear();

                    foreach (SparkleTrail sparkleTrail in currentSparkleTrails)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Add(sparkleTrail);
                    }

                }
                catch (Exception) { }
                
            }
           

            // Cleared last, so the bloom and bonus checks above see this frame's value and the
            // next frame starts unflagged.
            GlobalObjects.BlockBrokenThisUpdate = false;

        }

        /// <summary>
        /// Decays bloom intensity, bloom saturation and blur on the shared bloom component by one
        /// step, keeps the threshold, and resets base intensity and saturation to 1. With a
        /// positive delay, a step happens only when the millisecond part of total game time (0 to
        /// 999) is a multiple of delay: delay 4 steps at 508 ms but not at 510 ms. Zero or a
        /// negative delay skips that test, which also keeps the modulus from ever dividing by zero.
        /// </summary>
        public static void SetBloom(int delay)
        {
            float bloomIntensity = GlobalObjects.CurrentBloomComponent.Settings.BloomIntensity;
            float bloomSaturation = GlobalObjects.CurrentBloomComponent.Settings.BloomSaturation;
            float bloomThreshold = GlobalObjects.CurrentBloomComponent.Settings.BloomThreshold;
            float blurAmount = GlobalObjects.CurrentBloomComponent.Settings.BlurAmount;

            // A value is decremented only while it is still at least 0, so it settles just below
            // zero: an intensity of 0.02 goes to 0.005, then to -0.01, and then stays there.
            if (bloomIntensity >= 0)
            {
                if (delay > 0)
                {
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds % delay == 0)
                    {
                        bloomIntensity -= 0.015f;
                    }
                }
                else
                {
                    bloomIntensity -= 0.015f;
                }
            }
            if (bloomSaturation >= 0)
            {
                if (delay > 0)
                {
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds % delay == 0)
                    {
                        bloomSaturation -= 0.015f;
                    }
                }
                else
                {
                    bloomSaturation -= 0.015f;
                }
            }
            if (blurAmount >= 0)
            {
                if (delay > 0)
                {
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds % delay == 0)
                    {
                        blurAmount -= 0.01f;
                    }
                }
                else
                {
                    blurAmount -= 0.01f;
                }
            }

            // A new BloomSettings object replaces the old one. Its arguments are name, threshold,
            // blur, bloom intensity, base intensity, bloom saturation and base saturation.
            GlobalObjects.CurrentBloomComponent.Settings = new BloomPostprocess.BloomSettings("resistanceBlocks",
                bloomThreshold, blurAmount, bloomIntensity, 1f, bloomSaturation, 1f);
        }

        /// <summary>
        /// Uses the same gated decay as SetBloom with larger steps: 0.075 for bloom intensity and
        /// saturation and 0.025 for blur. It also decays base intensity and saturation instead of
        /// resetting them to 1, so the whole image fades, not just the glow.
        /// </summary>
        public static void SetBloomBlackout(int delay)
        {
            float bloomIntensity = GlobalObjects.CurrentBloomComponent.Settings.BloomIntensity;
            float bloomSaturation = GlobalObjects.CurrentBloomComponent.Settings.BloomSaturation;
            float bloomThreshold = GlobalObjects.CurrentBloomComponent.Settings.BloomThreshold;
            float blurAmount = GlobalObjects.CurrentBloomComponent.Settings.BlurAmount;
            float baseIntensity = GlobalObjects.CurrentBloomComponent.Settings.BaseIntensity;
            float baseSaturation = GlobalObjects.CurrentBloomComponent.Settings.BaseSaturation;

            if (bloomIntensity >= 0)
            {
                if (delay > 0)
                {
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds % delay == 0)
                    {
                        bloomIntensity -= 0.075f;
                    }
                }
                else
                {
                    bloomIntensity -= 0.075f;
                }
            }
            if (bloomSaturation >= 0)
            {
                if (delay > 0)
                {
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds % delay == 0)
                    {
                        bloomSaturation -= 0.075f;
                    }
                }
                else
                {
                    bloomSaturation -= 0.075f;
                }
            }
            if (blurAmount >= 0)
            {
                if (delay > 0)
                {
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds % delay == 0)
                    {
                        blurAmount -= 0.025f;
                    }
                }
                else
                {
                    blurAmount -= 0.025f;
                }
            }
            // Base values drop by 0.005 per step, so starting from 1 it takes about 200 steps for
            // them to fall below zero and stop.
            if (baseIntensity >= 0)
            {
                if (delay > 0)
                {
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds % delay == 0)
                    {
                        baseIntensity -= 0.005f;
                    }
                }
                else
                {
                    baseIntensity -= 0.005f;
                }
            }
            if (baseSaturation >= 0)
            {
                if (delay > 0)
                {
                    if (GlobalObjects.gameTimeObject.TotalGameTime.Milliseconds % delay == 0)
                    {
                        baseSaturation -= 0.005f;
                    }
                }
                else
                {
                    baseSaturation -= 0.005f;
                }
            }

            GlobalObjects.CurrentBloomComponent.Settings = new BloomPostprocess.BloomSettings("resistanceBlocks",
                bloomThreshold, blurAmount, bloomIntensity, baseIntensity, bloomSaturation, baseSaturation);
        }

        /// <summary>
        /// Mirrors Update's state dispatch: an object is drawn only if its kind matches
        /// CurrentGameState, and menus of other kinds are removed from the live list while a copy
        /// is iterated. Most branches bracket drawing with the first pass of SaturationEffect, so
        /// the saturation, brightness and contrast set in Update apply to what is drawn.
        /// </summary>
        public void Draw()
        {
            List<object> objectList = CurrentObjects.ToList();

            foreach (object o in objectList)
            {
                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.Playing)
                {

                    // During play the effect is begun and ended around every object, including
                    // objects this branch does not draw.
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    Level level = o as Level;
                    DoubleBlock dBlock = o as DoubleBlock;
                    SparkleTrail sparkleTrail = o as SparkleTrail;

                    // A Level entry draws itself, then its queued next blocks through Draw(true),
                    // then its launcher, in that order.
                    if (level != null)
                    {
                        level.Draw();
                        foreach (DoubleBlock block in level.NextBlocks)
                        {
                            block.Draw(true);
                        }
                        level.MainBlockLauncher.Draw();
                    }
                    else if (dBlock != null)
                    {
                        dBlock.Draw();
                    }
                    else if (sparkleTrail != null)
                    {
                        sparkleTrail.Draw();
                    }

                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.PauseMenu)
                {
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    PauseMenu pauseMenu = o as PauseMenu;
                    if (pauseMenu != null)
                    {
                        pauseMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    // Draw prunes as well, so an out-of-state menu that Update's snapshot did not
                    // contain is still removed here.
                    PauseMenu pauseMenu = o as PauseMenu;
                    if (pauseMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.TitleMenu)
                {
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    TitleMenu titleMenu = o as TitleMenu;
                    if (titleMenu != null)
                    {
                        titleMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    TitleMenu titleMenu = o as TitleMenu;
                    if (titleMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.OptionsMenu)
                {
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    OptionsMenu optionsMenu = o as OptionsMenu;
                    if (optionsMenu != null)
                    {
                        optionsMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    OptionsMenu optionsMenu = o as OptionsMenu;
                    if (optionsMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.Intro)
                {
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    Intro introMenu = o as Intro;
                    if (introMenu != null)
                    {
                        introMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    Intro introMenu = o as Intro;
                    if (introMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.GameOverMenu)
                {
                    // Game over keeps the board visible. Levels and blocks are drawn in one effect
                    // pass and the GameOverMenu in a second, and each entry is drawn in whichever
                    // pass matches its type. Sparkle trails are not drawn in this state.
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();

                    Level level = o as Level;
                    DoubleBlock dBlock = o as DoubleBlock;
                    if (level != null)
                    {
                        level.Draw();
                        foreach (DoubleBlock block in level.NextBlocks)
                        {
                            block.Draw(true);
                        }
                        level.MainBlockLauncher.Draw();
                    }
                    else if (dBlock != null)
                    {
                        dBlock.Draw();
                    }

                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    GameOverMenu gameOverMenu = o as GameOverMenu;
                    if (gameOverMenu != null)
                    {
                        gameOverMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    GameOverMenu gameOverMenu = o as GameOverMenu;
                    if (gameOverMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.SoundMenu)
                {
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    SoundMenu soundMenu = o as SoundMenu;
                    if (soundMenu != null)
                    {
                        soundMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    SoundMenu soundMenu = o as SoundMenu;
                    if (soundMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.GameplayMenu)
                {
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    GameplayMenu gameplayMenu = o as GameplayMenu;
                    if (gameplayMenu != null)
                    {
                        gameplayMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    GameplayMenu gameplayMenu = o as GameplayMenu;
                    if (gameplayMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.ControllerMenu)
                {
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    ControllerMenu controllerMenu = o as ControllerMenu;
                    if (controllerMenu != null)
                    {
                        controllerMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    ControllerMenu controllerMenu = o as ControllerMenu;
                    if (controllerMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.GraphicsMenu)
                {
                    GlobalObjects.SaturationEffect.Begin();
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].Begin();
                    GraphicsMenu graphicsMenu = o as GraphicsMenu;
                    if (graphicsMenu != null)
                    {
                        graphicsMenu.Draw();
                    }
                    GlobalObjects.SaturationEffect.CurrentTechnique.Passes[0].End();
                    GlobalObjects.SaturationEffect.End();
                }
                else
                {
                    GraphicsMenu graphicsMenu = o as GraphicsMenu;
                    if (graphicsMenu != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }

                // HowToPlay is drawn without the saturation effect, so the display settings do not
                // change how it looks.
                if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.HowToPlay)
                {
                    HowToPlay howToPlay = o as HowToPlay;
                    if (howToPlay != null)
                    {
                        howToPlay.Draw();
                    }
                }
                else
                {
                    HowToPlay howToPlay = o as HowToPlay;
                    if (howToPlay != null)
                    {
                        GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(o);
                    }
                }
            }
        }
    }
}
