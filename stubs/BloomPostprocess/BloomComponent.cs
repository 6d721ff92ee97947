// Stand-in for the bloom post-processing renderer, whose shaders can't be compiled here.
// It draws no bloom; it only dims the scene by Settings.BaseIntensity (1 leaves it as it is,
// 0 is black), which is how a blackout game darkens.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BloomPostprocess
{
    public class BloomComponent : DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        private Texture2D blankTexture;

        public BloomComponent(Game game)
            : base(game)
        {
        }

        public BloomSettings Settings { get; set; }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new[] { Color.White });
        }

        public override void Draw(GameTime gameTime)
        {
            float darkness = 1f - MathHelper.Clamp(Settings.BaseIntensity, 0f, 1f);
            if (darkness <= 0f)
            {
                return;
            }
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(blankTexture, GraphicsDevice.Viewport.Bounds, new Color(0f, 0f, 0f, darkness));
            spriteBatch.End();
        }
    }
}
