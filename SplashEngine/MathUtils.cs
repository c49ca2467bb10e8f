using Microsoft.Xna.Framework;

namespace SplashEngine
{
    public static class MathUtils
    {
        /// <summary>A random point in the box from min to max (EngineResources.random).</summary>
        public static Vector2 RandomPosition(Vector2 min, Vector2 max)
        {
            return new Vector2(
                min.X + (float)EngineResources.random.NextDouble() * (max.X - min.X),
                min.Y + (float)EngineResources.random.NextDouble() * (max.Y - min.Y));
        }
    }
}
