// Stand-in for the warp (displacement) post-process (a shader renderer). Shader effects cannot be
// compiled on this machine (MGCB needs Wine for .fx files), so this component keeps its calls and
// leaves the picture unchanged: it makes no render target, adds no displacement and Draw does
// nothing. It does no graphics work, so it may be made on a loader thread.
using Microsoft.Xna.Framework;

namespace SplashEngine
{
    public class WarpPostProcessComponent : DrawableGameComponent
    {
        public WarpPostProcessComponent(Game game)
            : base(game)
        {
        }

        /// <summary>Size of the picture to be warped (the background texture).</summary>
        public void SetUpRenderTarget(Vector2 size)
        {
        }

        /// <summary>A ripple at position (0..1 across the background) with the given strength.</summary>
        public void AddWarpBubble(Vector2 position, float strength)
        {
        }

        /// <summary>Draws the ripples into the displacement map, before the background batch.</summary>
        public void RenderDisplacement()
        {
        }

        /// <summary>Called inside the background batch, before the background is drawn.</summary>
        public void WarpEffectBegin()
        {
        }

        /// <summary>Called inside the background batch, after the background is drawn.</summary>
        public void WarpEffectEnd()
        {
        }
    }
}
