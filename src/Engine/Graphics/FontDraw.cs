/*
 * Renders queued text through the shared sprite batch: DrawAllFonts draws every FontDraw held in
 * GlobalObjects.FontsToDraw and then empties that list, so each queued entry is drawn once per
 * call. Since SpriteBatch.DrawString needs an open batch, DrawAllFonts must run between Begin and
 * End.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Graphics
{
    public class FontDraw
    {
        //Variables needed
        SpriteFont SF;
        string Text;
        Vector2 Position;
        Vector2 Origin = Vector2.Zero;
        Color FontColor;
        float Rotation;

        //Default Variables
        float Scale = 1;
        SpriteEffects Effects;
        float Layer;
        
        
        
        public FontDraw()
        {
        }
        public FontDraw(SpriteFont sf,string text,Vector2 position,Color color)
        {
            SF = sf;
            Text = text;
            Position = position;
            FontColor = color;
        }

        public FontDraw(SpriteFont sf,string text,Vector2 position,Color color,float rotation, Vector2 origin, float scale,SpriteEffects effects,float layer)
        {
            SF = sf;
            Text = text;
            Position = position;
            FontColor = color;

            Rotation = rotation;
            Origin = origin;
            Scale = scale;
            Effects = effects;
            Layer = layer;

        }
        /// <summary>
        /// Draws all populated fonts.
        /// </summary>
        public static void DrawAllFonts()
        {
            foreach (FontDraw FD in GlobalObjects.FontsToDraw)
            {
                FD.Draw();
            }

            // The list is cleared only after the loop, because changing it inside the foreach
            // would throw.
            GlobalObjects.FontsToDraw.Clear();

        }
        
        public void Draw()
        {
            GlobalObjects.spriteBatchObject.DrawString(SF, Text, Position, FontColor, Rotation, Origin, Scale, Effects, Layer);
        }
    }
}
