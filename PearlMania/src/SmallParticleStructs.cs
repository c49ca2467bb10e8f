using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using SplashEngine;

namespace PearlMania
{
    /// <summary>
    /// Per-frame state for the bonus logo or one of its trail copies. The alpha is cast to a byte
    /// when drawn, so it is kept between 0 and 255.
    /// </summary>
    public class ManiaData
    {
        public float alpha;
        public float rotation;
        public float scale;
        public float lifeTime;

        /// <summary>
        /// Creates a new ManiaData
        /// </summary>
        public ManiaData()
        {
        }
    }

    /// <summary>
    /// One sparkle animation together with its screen position.
    /// </summary>
    public class Sparkle
    {
        public SpriteAnimation spriteAnimation;
        public Vector2 position;

        /// <summary>
        /// Creates a new Sparkle
        /// </summary>
        public Sparkle()
        {
        }
    }
}
