/*
 * Shows the intro screen for about two seconds: construction installs a new global audio tracker,
 * Update hands control to the title menu and removes this object from the tracked objects, and
 * Draw stretches one texture region over the stored area.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
    [Serializable]
    public class Intro
    {
        private Vector2 MenuPosition;
        private Vector2 MenuSize;

        private List<Button> CurrentButtons = new List<Button>();

        public Intro(Vector2 menuPosition, Vector2 menuSize)
        {
            MenuPosition = menuPosition;
            MenuSize = menuSize;

            // The button list is still empty here, so this call only replaces the global audio
            // tracker.
            LoadContent();
        }

        public void LoadContent()
        {
            foreach (Button b in CurrentButtons)
            {
                b.LoadContent();
            }

            GlobalObjects.CurrentAudioTracker = new Audio.AudioTracker();
        }

        public void Update()
        {
            if (GlobalObjects.gameTimeObject.TotalGameTime.Seconds >= 2)
            {
                GlobalObjects.CurrentGameState = GlobalObjects.GameState.TitleMenu;
                GlobalObjects.CurrentObjectTracker.LoadTitleMenu();
            }

            // Runs after the switch above, so the frame that loads the title menu also drops this
            // intro from the tracked objects.
            if (GlobalObjects.CurrentGameState != GlobalObjects.GameState.Intro)
            {
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
            }

            GlobalObjects.CurrentAudioTracker.PlayAll();
        }

        public void Draw()
        {
            // Position and size are truncated to whole pixels.
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.Intro.Texture, new Rectangle((int)MenuPosition.X, (int)MenuPosition.Y, (int)MenuSize.X, (int)MenuSize.Y), GlobalObjects.Intro.SourceRectangle("ThePOR"), Color.White);
        }
    }
}
