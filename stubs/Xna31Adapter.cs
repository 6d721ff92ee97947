// Adapter: the few XNA 3.1 members the game calls that MonoGame (XNA 4 API) lacks,
// mapped onto their XNA 4 counterparts. Not part of the game itself.
using System.Threading;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// XNA 3.1 blend modes. AlphaBlend is the non-premultiplied blend, None is opaque.
    /// </summary>
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive
    }

    /// <summary>
    /// XNA 3.1 render state saving; XNA 4 batches leave device state as they find it.
    /// </summary>
    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public static class Xna31Adapter
    {
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, ToBlendState(blendMode));
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            spriteBatch.Begin(sortMode, ToBlendState(blendMode));
        }

        private static BlendState ToBlendState(SpriteBlendMode blendMode)
        {
            switch (blendMode)
            {
                case SpriteBlendMode.Additive:
                    return BlendState.Additive;
                case SpriteBlendMode.None:
                    return BlendState.Opaque;
                default:
                    return BlendState.NonPremultiplied;
            }
        }

        // XNA 4 effects have no begin/end pair; applying a pass is what its Begin did.
        public static void Begin(this Effect effect)
        {
        }

        public static void End(this Effect effect)
        {
        }

        public static void Begin(this EffectPass pass)
        {
            pass.Apply();
        }

        public static void End(this EffectPass pass)
        {
        }
    }
}

namespace System.Threading
{
    public static class ThreadAffinityAdapter
    {
        /// <summary>
        /// Xbox 360 only; on a desktop the system places threads.
        /// </summary>
        public static void SetProcessorAffinity(this Thread thread, params int[] hardwareThreads)
        {
        }
    }
}
