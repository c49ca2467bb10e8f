// Stand-in for line-shape drawing: it draws nothing; only DrawPrimitives, which nothing calls, reaches it.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SplashEngine
{
    /// <summary>
    /// Draws line shapes on a graphics device. It is made in the field initialisers of every pearl
    /// and wall, on loader threads too, so the constructor only keeps the device.
    /// </summary>
    public class PrimitiveBatch
    {
        private GraphicsDevice graphicsDevice;

        public PrimitiveBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }
    }

    /// <summary>
    /// A line shape drawn through a PrimitiveBatch. The game makes its shapes empty and never
    /// gives one points, so a shape has nothing to draw.
    /// </summary>
    public class PrimitiveShape
    {
        public void Draw(PrimitiveBatch primitiveBatch, Matrix transform)
        {
        }
    }
}
