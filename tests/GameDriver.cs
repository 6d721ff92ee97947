/*
 * Drives one shared game instance frame by frame for the tests. Reflection reaches MonoGame's
 * platform event loop, its queued-work runner and the keyboard's key list, so Frames and Press act
 * like real updates and key presses. The helpers chain from ToTitle through StartGameFromTitle to
 * StartContinuousGame, asserting the game state at each step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using AldaTec.resistanceBlocks;
using AldaTec.resistanceBlocks.Engine.Menus;
using AldaTec.resistanceBlocks.Static;
using Xunit;

namespace resistanceBlocks.Tests
{
    /// <summary>
    /// Runs the one game instance that every test shares, frame by frame as MonoGame's own loop
    /// does, and presses keys through the SDL platform's key list.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        public readonly AldaTec.resistanceBlocks.resistanceBlocks Game;
        /// <summary>
        /// A fresh folder per driver; Dispose deletes it.
        /// </summary>
        public readonly string StorageFolder = Path.Combine(Path.GetTempPath(), "resistanceBlocks-tests-" + Guid.NewGuid().ToString("N"));
        private readonly object platform;
        private readonly MethodInfo pumpEvents;
        private readonly MethodInfo runQueuedWork;
        private readonly List<Keys> keys;

        public GameDriver()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            // On Unix, .NET resolves LocalApplicationData through XDG_DATA_HOME, so the storage
            // containers land in StorageFolder instead of the user's data folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", StorageFolder);
            Game = new AldaTec.resistanceBlocks.resistanceBlocks();
            // Runs the game's first frame to initialise it, before the platform and threading
            // internals are looked up.
            Game.RunOneFrame();

            platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            runQueuedWork = typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            // Keyboard.GetState reads this list, so adding a key makes it appear held.
            keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Lets the game settle for ten frames before any test presses a key.
            Frames(10);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The order is: pump platform events, tick the game, then run work queued for the
                // main thread.
                pumpEvents.Invoke(platform, null);
                Game.Tick();
                runQueuedWork.Invoke(null, null);
            }
        }

        /// <summary>
        /// Holds the key down for the given number of frames, then lets it go.
        /// </summary>
        public void Press(Keys key, int framesHeld = 2)
        {
            keys.Add(key);
            Frames(framesHeld);
            keys.Remove(key);
            // Two released frames let the key read as up, so the next Press of the same key is a
            // new press.
            Frames(2);
        }

        public void ToTitle()
        {
            Button.ReturnToTitle();
            Frames(3);
            Assert.Equal(GlobalObjects.GameState.TitleMenu, GlobalObjects.CurrentGameState);
        }

        /// <summary>
        /// From the title, clicks the highlighted game button and continues past how-to-play.
        /// </summary>
        public void StartGameFromTitle()
        {
            Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.HowToPlay, GlobalObjects.CurrentGameState);
            // Waits 150 frames on how-to-play before the second Enter.
            Frames(150);
            Press(Keys.Enter);
            Assert.Equal(GlobalObjects.GameState.Playing, GlobalObjects.CurrentGameState);
        }

        public void StartContinuousGame()
        {
            ToTitle();
            StartGameFromTitle();
            Frames(3);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static T Tracked<T>()
        {
            // Single throws unless exactly one object of type T is tracked.
            return GlobalObjects.CurrentObjectTracker.CurrentObjects.OfType<T>().Single();
        }

        public void Dispose()
        {
            Game.Dispose();
            if (Directory.Exists(StorageFolder))
            {
                Directory.Delete(StorageFolder, true);
            }
        }
    }

    /// <summary>
    /// xUnit creates this fixture once for every class marked [Collection("Game")], runs those
    /// classes one after another, and disposes the driver after the last of them.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameDriver>
    {
    }
}
