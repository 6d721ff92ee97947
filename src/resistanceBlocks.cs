#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Engine.Controls;
using SpriteSheetRuntime;
using System.Xml;
using BloomPostprocess;
#endregion

namespace AldaTec.resistanceBlocks
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class resistanceBlocks : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics; // Graphics device manager object (manages the screen)
        SpriteBatch spriteBatch; // Sprite batch, to use the content pipeline's spritebatch
        Effect spriteEffect; // For the color overlays to allow black and white sprite sheets.

        public resistanceBlocks()
        {
            graphics = new GraphicsDeviceManager(this); // Create a new graphics device manager

            // GRAPHICS SETTINGS. VERY IMPORTANT.

            graphics.SynchronizeWithVerticalRetrace = false; // This allows our game to run faster than 60 FPS

            // Look-up important graphical settings
            graphics.IsFullScreen = true;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            // The back buffer settings are applied here in the constructor, so the device starts
            // at 1280x720 full screen.
            graphics.ApplyChanges(); // Apply any setting changes

            // Every Content.Load name below resolves under this folder.
            Content.RootDirectory = "Content";

            // Hydrate GlobalObjects
            GlobalObjects.graphicsObject = graphics; // Graphics manager
            GlobalObjects.GameInstance = this; // Game instance
            GlobalObjects.contentManagerObject = Content; // Content manager
            GlobalObjects.StaticDefinitionDocument = new XmlDocument(); // The settings document, to be loaded
            // The path is relative to the working directory, not to Content. A missing file throws
            // inside the constructor, before any window opens.
            GlobalObjects.StaticDefinitionDocument.Load("Engine/LevelBuilder/StaticDefinitions.xml");
            GlobalObjects.CurrentObjectTracker = new ObjectTracker(); // The current object tracker (start-up)
            // The tracker's object list is created here so later start-up steps can add to it.
            GlobalObjects.CurrentObjectTracker.CurrentObjects = new List<object>(); // Make a new object list
            GlobalObjects.CurrentState = new AldaTec.resistanceBlocks.Engine.Storage.State();
            GlobalObjects.CurrentBloomComponent = new BloomComponent(this);
            GlobalObjects.CurrentComponents = Components;
            // Components update and draw in the order they are added, so bloom comes before gamer
            // services.
            GlobalObjects.CurrentComponents.Add(GlobalObjects.CurrentBloomComponent);
            GlobalObjects.CurrentComponents.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            // Bloom settings are given right after the component is created, before Initialize or
            // any draw uses them.
            GlobalObjects.CurrentBloomComponent.Settings = new BloomSettings("resistanceBlocks", 0.0f, 0.0f, 0.0f, 1.0f, 0.0f, 1.0f);
            GlobalObjects.PossibleLevels = new List<int>();
            // PossibleLevels must exist before it is reset, since the reset fills that list.
            HelperFunctions.ResetPossibleLevels();
            GlobalObjects.BlockTypes = new List<string>();
            GlobalObjects.DisposeSparkles = new List<SparkleTrail>();
            GlobalObjects.controlType = "controller";

            // Initiliaze dictionaries of controls
            ControlBase.InitializeControls();
            HelperFunctions.ResetPossibleLevelColors();
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // base.Initialize runs first so the registered components (bloom and gamer services)
            // start up and LoadContent runs before the tracker resets its objects.
            base.Initialize();
            GlobalObjects.CurrentObjectTracker.Initialize(); // Initialize the objects to their default values
            GlobalObjects.FontsToDraw = new List<FontDraw>();

        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // The effect must load before Draw, which sets its ViewportSize on every frame.
            spriteEffect = Content.Load<Effect>("Graphics\\SpriteBatch");

            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Other objects draw through this shared batch, so it has to be set before the tracker
            // loads or draws.
            GlobalObjects.spriteBatchObject = spriteBatch;


            GlobalObjects.Intro = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Logo");
            GlobalObjects.HowToPlay = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-HowToPlay");
            GlobalObjects.TitleMenu = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Title");
            GlobalObjects.OptionsMenu = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Options");
            GlobalObjects.GraphicsMenu = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Graphics");
            GlobalObjects.GameplayMenu = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Gameplay");
            GlobalObjects.ControllerMenu = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Controller");
            GlobalObjects.GameOverMenu = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-GameOver");
            GlobalObjects.PauseMenu = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Pause");
            GlobalObjects.SoundMenu = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Sound");


            // Level sprite sheets

            GlobalObjects.TheDarkFlame = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-TDF");
            GlobalObjects.TheGarden = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-TG");
            GlobalObjects.TheGlowRoom = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-TGR");
            GlobalObjects.TheNeonFlamingo = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-TNF");
            GlobalObjects.TheBronzeEye = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-TBE");
            GlobalObjects.TheFirstFrost = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-TFF");
            GlobalObjects.TheColorSpire = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-TCS");
            GlobalObjects.TheRedPlanet = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-TRP");
            GlobalObjects.Button = GlobalObjects.contentManagerObject.Load<SpriteSheet>("SSS-Button");

            //create a collection that stores all sprite sheets for levels
            GlobalObjects.AvailableLevelSpriteSheets = new Dictionary<String, SpriteSheet>();
            // Keys are the display names of the levels, and Add throws on a duplicate key, so each
            // name may appear only once.
            GlobalObjects.AvailableLevelSpriteSheets.Add("The Dark Flame", GlobalObjects.TheDarkFlame);
            GlobalObjects.AvailableLevelSpriteSheets.Add("The Garden", GlobalObjects.TheGarden);
            GlobalObjects.AvailableLevelSpriteSheets.Add("The Glow Room", GlobalObjects.TheGlowRoom);
            GlobalObjects.AvailableLevelSpriteSheets.Add("The Neon Flamingo", GlobalObjects.TheNeonFlamingo);
            GlobalObjects.AvailableLevelSpriteSheets.Add("The Bronze Eye", GlobalObjects.TheBronzeEye);
            GlobalObjects.AvailableLevelSpriteSheets.Add("The First Frost", GlobalObjects.TheFirstFrost);
            GlobalObjects.AvailableLevelSpriteSheets.Add("The Red Planet", GlobalObjects.TheRedPlanet);
            GlobalObjects.AvailableLevelSpriteSheets.Add("The Color Spire", GlobalObjects.TheColorSpire);

            // Validate Spritesheet for technical errors in terms of pixel count and sheet handling.
            ValidateSpriteSheets();

            // The intro objects load before the main game objects; both calls need the sprite
            // sheets above, which is why they come after validation.
            GlobalObjects.CurrentObjectTracker.LoadIntro(); // Load individual objects into memory, one at a time, for the intro
            GlobalObjects.CurrentObjectTracker.LoadContent(); // Load individual objects into memory, one at a time, for the main game

        }


        /// <summary>
        /// Method for validating the spritesheets for the instantiation of the game
        /// </summary>
        public static void ValidateSpriteSheets()
        {
            // Each sheet's texture must be at most 2048 pixels in each dimension; one over the
            // limit in either width or height fails start-up. The sheets must all be loaded before
            // this runs, or the property reads throw.
            if (GlobalObjects.Intro.Texture.Height > 2048 || GlobalObjects.Intro.Texture.Width > 2048
                || GlobalObjects.HowToPlay.Texture.Height > 2048 || GlobalObjects.HowToPlay.Texture.Width > 2048
                || GlobalObjects.TitleMenu.Texture.Height > 2048 || GlobalObjects.TitleMenu.Texture.Width > 2048
                || GlobalObjects.OptionsMenu.Texture.Height > 2048 || GlobalObjects.OptionsMenu.Texture.Width > 2048
                || GlobalObjects.GraphicsMenu.Texture.Height > 2048 || GlobalObjects.GraphicsMenu.Texture.Width > 2048
                || GlobalObjects.GameplayMenu.Texture.Height > 2048 || GlobalObjects.GameplayMenu.Texture.Width > 2048
                || GlobalObjects.ControllerMenu.Texture.Height > 2048 || GlobalObjects.ControllerMenu.Texture.Width > 2048
                || GlobalObjects.GameOverMenu.Texture.Height > 2048 || GlobalObjects.GameOverMenu.Texture.Width > 2048
                || GlobalObjects.PauseMenu.Texture.Height > 2048 || GlobalObjects.PauseMenu.Texture.Width > 2048
                || GlobalObjects.SoundMenu.Texture.Height > 2048 || GlobalObjects.SoundMenu.Texture.Width > 2048
                || GlobalObjects.TheDarkFlame.Texture.Height > 2048 || GlobalObjects.TheDarkFlame.Texture.Width > 2048
                || GlobalObjects.TheGarden.Texture.Height > 2048 || GlobalObjects.TheGarden.Texture.Width > 2048
                || GlobalObjects.TheGlowRoom.Texture.Height > 2048 || GlobalObjects.TheGlowRoom.Texture.Width > 2048
                || GlobalObjects.TheNeonFlamingo.Texture.Height > 2048 || GlobalObjects.TheNeonFlamingo.Texture.Width > 2048
                || GlobalObjects.TheBronzeEye.Texture.Height > 2048 || GlobalObjects.TheBronzeEye.Texture.Width > 2048
                || GlobalObjects.TheFirstFrost.Texture.Height > 2048 || GlobalObjects.TheFirstFrost.Texture.Width > 2048
                || GlobalObjects.TheColorSpire.Texture.Height > 2048 || GlobalObjects.TheColorSpire.Texture.Width > 2048
                || GlobalObjects.TheRedPlanet.Texture.Height > 2048 || GlobalObjects.TheRedPlanet.Texture.Width > 2048
                )
            {
                // This throw escapes LoadContent, so an oversized sheet stops the game before the
                // intro loads.
                throw new Exception("Spritesheets beyond minimum systemr requirements.)");
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            GlobalObjects.CurrentObjectTracker.UnloadContent(); // Unload objects to free up memory
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Stored first so that the components and the tracker read this frame's time during
            // the same update.
            GlobalObjects.gameTimeObject = gameTime;

            base.Update(GlobalObjects.gameTimeObject); // Update required components (Compononents also update)
            // Objects update after the components, so they see the input and services as they
            // stand for this frame.
            GlobalObjects.CurrentObjectTracker.Update(); // Run through all objects and update them
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            spriteBatch.GraphicsDevice.Clear(Color.Black);

            // Pass the current viewport size to the effect.

            Viewport viewport = this.GraphicsDevice.Viewport;
            Vector2 viewportVect = new Vector2(viewport.Width, viewport.Height);
            // The shader needs the viewport size; taking it each frame keeps it right if the
            // viewport changes.
            spriteEffect.Parameters["ViewportSize"].SetValue(viewportVect);


            // DRAW THE SHADERS, using spriteEffect
            // Use an alpha blend state.


            //This allows for shader draws to happen togeigher.

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            //the effect is started outside of the pass loop and then the pass is started. the pass is ended and the effect is ended right after.
            spriteEffect.Begin();

            // Only the first pass is used, and the tracker's sprites all draw inside it. Begin and
            // End must pair in the order effect, pass, pass, effect.
            spriteEffect.CurrentTechnique.Passes[0].Begin();

            GlobalObjects.CurrentObjectTracker.Draw();

            spriteEffect.CurrentTechnique.Passes[0].End();

            spriteEffect.End();

            spriteBatch.End();

            // Components such as bloom draw only while playing. In menus they are skipped, so
            // post-processing is left off.
            if (GlobalObjects.CurrentGameState == GlobalObjects.GameState.Playing)
            {
                base.Draw(GlobalObjects.gameTimeObject); // Call components
            }


            //  DRAW HUDs (Begin/End sequence is important. Draw all composite sprites)
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // HUD text is offset by the title-safe margins, so Position is relative to the safe
            // area rather than to the screen corner.
            foreach (Engine.HUD.HUDParameters hud in GlobalObjects.CurrentObjectTracker.CurrentHUDParameters)
            { // Draw the interface
                spriteBatch.DrawString(hud.Font,
                    hud.Text,
                    new Vector2(hud.Position.X + HelperFunctions.ObserveTitleSafeX(), hud.Position.Y + HelperFunctions.ObserveTitleSafeY()),
                    hud.Color,
                    hud.Rotation,
                    hud.Origin,
                    hud.Scale,
                    hud.Effects,
                    hud.Depth);
            }
            spriteBatch.End();
            // The list is cleared after every frame, so HUD entries must be queued again on each
            // update or they vanish.
            GlobalObjects.CurrentObjectTracker.CurrentHUDParameters.Clear();

            //  DRAW FONTS
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // Call actual drawing of the fonts that need to be drawn.
            //  The font draw list is managed as a static collection, and fonts
            //  can ONLY be drawn between a batch.Begin() and a batch.End().

            FontDraw.DrawAllFonts(); // DO NOT CALL THIS MORE THAN ONCE.
            // The fonts draw last and on top of the HUD, in their own batch.
            spriteBatch.End();

        }
    }
}
