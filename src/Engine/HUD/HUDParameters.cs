/*
 * Holds the settings needed to draw one text string: font, text, position, color, rotation,
 * origin, scale, sprite effects and depth. It can be serialized to XML, but the font is left out.
 * The short constructor fills in neutral defaults.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Xml.Serialization;

namespace AldaTec.resistanceBlocks.Engine.HUD
{
    [Serializable()]
    public class HUDParameters
    {
        /// <summary>
        /// XmlSerializer skips the font, so after loading from XML Font is null until it is set
        /// again.
        /// </summary>
        [XmlIgnore]
        public SpriteFont Font;
        public String Text;
        public Vector2 Position;
        public Color Color;
        public float Rotation;
        public Vector2 Origin;
        public float Scale;
        public SpriteEffects Effects;
        public float Depth;

        /// <summary>
        /// XmlSerializer needs this constructor. It leaves every field at its default, so Scale is
        /// 0.
        /// </summary>
        public HUDParameters()
        {
            //needed for serialization
        }

        public HUDParameters(SpriteFont font, String text, Vector2 position, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects spriteEffects, float depth)
        {
            Font = font;
            Text = text;
            Position = position;
            Color = color;
            Rotation = rotation;
            Origin = origin;
            Scale = scale;
            Effects = spriteEffects;
            Depth = depth;
        }

        /// <summary>
        /// Defaults: no rotation, zero origin, scale 1, no effects, depth 0.
        /// </summary>
        public HUDParameters(SpriteFont font, String text, Vector2 position, Color color)
        {
            Font = font;
            Text = text;
            Position = position;
            Color = color;
            Rotation = 0.0f;
            Origin = Vector2.Zero;
            Scale = 1.0f;
            Effects = SpriteEffects.None;
            Depth = 0.0f;
        }
    } //class HUDParameters
}
