/*
 * Holds game-wide state as static fields that every screen reads and writes directly. These cover
 * the XNA graphics, sprite batch and content handles, the current level and blocks, and the
 * object, animation, audio and storage trackers. They also hold player settings such as volumes,
 * control bindings and picture adjustments, plus the sprite sheets. The options menu, for example,
 * writes GameInProgress, watches CurrentGameState to learn it has been left and swaps tracks in
 * CurrentAudioTracker. Most reference-type fields have no initializer and stay null until other
 * code assigns them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Animation;
using AldaTec.resistanceBlocks.Engine.LevelBuilder;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Engine;
using Microsoft.Xna.Framework.GamerServices;
using AldaTec.resistanceBlocks.Engine.Audio;
using Microsoft.Xna.Framework.Storage;
using AldaTec.resistanceBlocks.Engine.Menus;
using SpriteSheetRuntime;
using Microsoft.Xna.Framework.Input;
using AldaTec.resistanceBlocks.Engine.Storage;
using BloomPostprocess;

namespace AldaTec.resistanceBlocks.Static
{
    public static class GlobalObjects
    {
        //======================Advanced Features==============================//
        #region Advanced Features
        //object handlers
        public static GraphicsDeviceManager graphicsObject;
        /// <summary>
        /// OptionsMenu.Draw calls Draw on this batch without calling Begin, so the caller must
        /// already have begun it.
        /// </summary>
        public static SpriteBatch spriteBatchObject;
        public static GameTime gameTimeObject;
        public static ContentManager contentManagerObject;

        //misc objects
        public static Random randomNumber;
        public static Rectangle boundary;
        public static string controlType;//can be keyboard or controller... please keep track manually
        /// <summary>
        /// Level numbering starts at 1.
        /// </summary>
        public static int currentLevel = 1;
        public static int CurrentMaxBlock;

        public static Level ActiveLevel;
        public static resistanceBlocks GameInstance;
        public static XmlDocument LevelDefinitionDocument;
        public static XmlDocument StaticDefinitionDocument;

        public static int Points;

        //animhandler
        public static List<AnimationObject> AnimationObjects;
        /// <summary>
        /// Its currentStorageState, and that state's Device, may be null; the options menu checks
        /// both before saving.
        /// </summary>
        public static StorageBuilder CurrentStorageBuilder;

        public static DoubleBlock ActiveBlock, PreviousBlock, NextBlock;
        public static AnimationEngine CurrentAnimationEngine;
        /// <summary>
        /// The options menu removes itself from CurrentObjects once the game state leaves
        /// OptionsMenu.
        /// </summary>
        public static ObjectTracker CurrentObjectTracker;
        public static BloomComponent CurrentBloomComponent;
        public static GameComponentCollection CurrentComponents;

        /// <summary>
        /// Declared without an initializer, so it is null until assigned.
        /// </summary>
        public static Dictionary<int, double> BlockProbabilities;
        public static LevelDefinitions CurrentLevelDefinitions;

        public static List<int> PossibleLevels;
        public static int MaxLevels = 1;
        public static List<DoubleBlock> CollisionRecursionCompleteBlocks;
        public static string CurrentLevelName = "";
        public static int activeBlockID = 0;
        public static string Message = "";
        public static string SpecialMessage = "";
        public static Color MessageColor = Color.Red;
        public static float MessageScale = 1.5f;
        public static float MessageRotation = 0f;
        public static string TestString = "";
        public static string BlockSwitchControl;
        public static string NextBlockControl;
        public static string PreviousBlockControl;
        public static string QuickDropControl;
        public static string PauseControl;
        /// <summary>
        /// Set by the options menu constructor; true gives that menu's last button ReturnToPause,
        /// false gives it ReturnToTitle.
        /// </summary>
        public static bool GameInProgress;
        public static bool Paused = false;
        public static bool EndlessLevel = false;
        /// <summary>
        /// Music and effects volumes both start at 8.
        /// </summary>
        public static int MusicVolume = 8;
        public static int SFXVolume = 8;
        public static List<FontDraw> FontsToDraw;
        public static Effect SaturationEffect;
        public static List<string> BlockTypes;
        public static List<SparkleTrail> DisposeSparkles;
        public static bool IsBlackout = false;
        public static int StateDecay = 8;
        public static Dictionary<string, Color> LevelPointColor;
     
        //pause menu interval
        public static double StartPauseMenu;
        public static double EndPauseMenu;

        //public enumerator for audio types played
        public enum AudioType { MolotovBreak, BackgroundMusic, ChainsawBreak, PowerBreak }

        //Identification button events
        public enum ButtonEvent { LoadGame, SaveGame, ReturnToTitle, ResumeGame, Options, NewGame, NewBlackoutGame, ExitGame, ReturnToPause, VideoOptions, SoundOptions, ControlOptions, GameplayOptions, 
        /// <summary>
        /// The options menu uses GameplayOptions, GraphicsOptions, SoundOptions, ControlOptions,
        /// ReturnToPause and ReturnToTitle; its VIDEO button is bound to GraphicsOptions, not
        /// VideoOptions.
        /// </summary>
        GraphicsOptions, RestartGame, CustomGame, SelectLevel, ChangeMusicVolume, ChangeSFXVolume, ChangeMovementSpeed, ChangeBlockSwitch, ChangeNextBlock, ChangePreviousBlock,
        ChangeQuickDrop, ChangePause, ChangeSaturation, ChangeBrightness, ChangeContrast, ChangeDifficulty, Marketplace, ChangeColorBlindMode, ChangeBlockSize, ChangeVerticleMovementSpeed  };

        //sprite sheet repository here
        public static SpriteSheet Intro;
        public static SpriteSheet HowToPlay;
        public static SpriteSheet TitleMenu;
        /// <summary>
        /// This sprite sheet shares its name with the OptionsMenu class; inside that class,
        /// GlobalObjects.OptionsMenu resolves to this field.
        /// </summary>
        public static SpriteSheet OptionsMenu;
        public static SpriteSheet GraphicsMenu, GameplayMenu, ControllerMenu;
        public static SpriteSheet GameOverMenu, PauseMenu, SoundMenu, Button, TheDarkFlame, TheGarden, TheGlowRoom, TheNeonFlamingo, TheBronzeEye, TheFirstFrost, TheColorSpire, TheRedPlanet;
        //storage
        public static Dictionary<string, SpriteSheet> AvailableLevelSpriteSheets;

        //check for existing profile
        [XmlIgnore]
        public static GamerProfile Profile;//do not include in save data
        [XmlIgnore]
        public static Texture2D GamerPicture;//do not include in save data
        /// <summary>
        /// The options menu clears CurrentAudioObjects when it loads and calls PlayAll every frame,
        /// so the screen that loaded last decides which tracks remain.
        /// </summary>
        public static AudioTracker CurrentAudioTracker;

        public static int VMovement = 5;
        public static int CustomSelectedCount = 0;

        public static int CurrentBlockSize = 30;

        public enum GameState { Intro, HowToPlay, TitleMenu, Playing, PauseMenu, GameOverMenu, OptionsMenu, VideoMenu, SoundMenu, GameplayMenu, GraphicsMenu, ControllerMenu, GuideActive }

        /// <summary>
        /// The options menu polls this every frame; any value other than OptionsMenu makes it save
        /// options and remove itself.
        /// </summary>
        public static GameState CurrentGameState;

        public static PlayerIndex CurrentPlayerIndex = PlayerIndex.One;
        public static bool DeterminePlayerIndex = true; //check for the current storage device

        public static State CurrentState;

        /// <summary>
        /// The picture adjustments start at 10, 0 and 10; their scale is whatever the code applying
        /// them expects.
        /// </summary>
        public static float Saturation = 10;
        public static float Brightness = 0;
        public static float Contrast = 10;

        public enum Difficulty { Easy, Normal, Hard, Impossible, Increasing };
        /// <summary>
        /// The difficulty starts on Increasing rather than on one of the fixed levels.
        /// </summary>
        public static Difficulty CurrentDifficulty = Difficulty.Increasing;
        public static bool BlockBrokenThisUpdate = false; //used for the animation of blocks that go away in limit/pileup modes

        /// <summary>
        /// Colour-blind mode starts off.
        /// </summary>
        public static bool ColorBlindMode = false;

        //for MP GOD MODE
        public static Block tempB1, tempB2;
        public static Rectangle tempRectB1, tempRectB2;

        public static int MaxChain = 0;

        //for highscores
        public static int HighScore = 0;

        public static int CurrentThread = 3;

         #endregion
        //=====================================================================//
    }
}
