using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SplashEngine
{
    /// <summary>
    /// A texture with its bounds, position and rotation. The texture may be null (pearls and
    /// gravity wells are made without one): the bounds are then 0 x 0.
    /// </summary>
    public class Sprite
    {
        public Texture2D texture;
        public Rectangle bounds;

        private Vector2 pos;
        private float rotation;

        public Vector2 Pos
        {
            get { return pos; }
            set { pos = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Sprite(Texture2D texture, Vector2 position)
        {
            this.texture = texture;
            if (texture != null)
            {
                bounds = texture.Bounds;
            }
            pos = position;
        }
    }
}
