// Stand-in for the SpriteSheet runtime the game was built against: one texture holding many
// named sprites. Built by SpriteSheetReader from the .xnb files of tools/ContentGenerator.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteSheetRuntime
{
    public class SpriteSheet
    {
        private readonly Dictionary<string, Rectangle> spriteRectangles;

        public SpriteSheet(Texture2D texture, Dictionary<string, Rectangle> spriteRectangles)
        {
            Texture = texture;
            this.spriteRectangles = spriteRectangles;
        }

        public Texture2D Texture { get; private set; }

        /// <summary>
        /// Where the named sprite lies on the texture.
        /// </summary>
        public Rectangle SourceRectangle(string spriteName)
        {
            Rectangle rectangle;
            if (spriteName == null || !spriteRectangles.TryGetValue(spriteName, out rectangle))
            {
                throw new KeyNotFoundException("Sprite sheet has no sprite named '" + spriteName + "'.");
            }
            return rectangle;
        }
    }

    /// <summary>
    /// Reads a sprite sheet: the texture, then a count of named rectangles (name, x, y, width, height).
    /// </summary>
    public class SpriteSheetReader : ContentTypeReader<SpriteSheet>
    {
        protected override SpriteSheet Read(ContentReader input, SpriteSheet existingInstance)
        {
            Texture2D texture = input.ReadObject<Texture2D>();
            int count = input.ReadInt32();
            Dictionary<string, Rectangle> spriteRectangles = new Dictionary<string, Rectangle>(count);
            for (int i = 0; i < count; i++)
            {
                string name = input.ReadString();
                spriteRectangles[name] = new Rectangle(input.ReadInt32(), input.ReadInt32(), input.ReadInt32(), input.ReadInt32());
            }
            return new SpriteSheet(texture, spriteRectangles);
        }
    }
}
