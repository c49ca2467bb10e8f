using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SplashEngine
{
    /// <summary>
    /// A 2D camera that zooms about the centre of the viewport. Its matrix goes to SpriteBatch.Begin.
    /// </summary>
    public class XNA2dCamera
    {
        private Vector2 zoom = Vector2.One;

        public Vector2 Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }

        public XNA2dCamera()
        {
        }

        /// <summary>
        /// Moves the viewport centre to the origin, scales by Zoom and moves it back.
        /// </summary>
        public Matrix ViewTransformationMatrix()
        {
            Viewport viewport = EngineResources.graphicsManager.GraphicsDevice.Viewport;
            Vector3 centre = new Vector3(viewport.Width / 2f, viewport.Height / 2f, 0);

            return Matrix.CreateTranslation(-centre) *
                   Matrix.CreateScale(Zoom.X, Zoom.Y, 1) *
                   Matrix.CreateTranslation(centre);
        }

        /// <summary>
        /// The camera holds nothing to free; it stays usable after this.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
