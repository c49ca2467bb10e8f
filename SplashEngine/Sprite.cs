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

        public Vector2 Pos { get; set; }
        public float Rotation { get; set; }

        public Sprite(Texture2D texture, Vector2 position)
        {
            this.texture = texture;
            if (texture != null)
            {
                bounds = texture.Bounds;
            }
            Pos = position;
        }
    }
}
