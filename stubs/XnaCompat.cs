// Stand-in for the XNA 3.1 framework members MonoGame 3.8.6 lacks: each one is handed on to MonoGame,
// but SetProcessorAffinity (Xbox 360 only), which does nothing.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        AlphaBlend,
        Additive
    }

    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public static class XnaCompat
    {
        /// <summary>
        /// XNA 3.1 alpha blending was non-premultiplied.
        /// </summary>
        public static BlendState ToBlendState(this SpriteBlendMode blendMode)
        {
            if (blendMode == SpriteBlendMode.Additive)
                return BlendState.Additive;
            return BlendState.NonPremultiplied;
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, blendMode.ToBlendState());
        }

        /// <summary>
        /// MonoGame does not save and restore device state, so stateMode has nothing to do.
        /// </summary>
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
        {
            spriteBatch.Begin(sortMode, blendMode.ToBlendState(), null, null, null, null, transformMatrix);
        }

        /// <summary>
        /// Only render-target index 0 is used; null goes back to the back buffer.
        /// </summary>
        public static void SetRenderTarget(this GraphicsDevice graphicsDevice, int renderTargetIndex, RenderTarget2D renderTarget)
        {
            graphicsDevice.SetRenderTarget(renderTarget);
        }

        /// <summary>
        /// A MonoGame render target is itself a texture.
        /// </summary>
        public static Texture2D GetTexture(this RenderTarget2D renderTarget)
        {
            return renderTarget;
        }

        extension(GameTime gameTime)
        {
            /// <summary>
            /// MonoGame keeps no separate real-time clock.
            /// </summary>
            public TimeSpan TotalRealTime
            {
                get { return gameTime.TotalGameTime; }
            }
        }

        extension(Color)
        {
            /// <summary>
            /// White with alpha 0 (MonoGame's Color.Transparent is black with alpha 0).
            /// </summary>
            public static Color TransparentWhite
            {
                get { return new Color(255, 255, 255, 0); }
            }
        }
    }
}

namespace System.Threading
{
    public static class ThreadCompat
    {
        /// <summary>
        /// Xbox 360 hardware-thread pinning; nothing to do on a PC.
        /// </summary>
        public static void SetProcessorAffinity(this Thread thread, params int[] hardwareThreads)
        {
        }
    }
}
