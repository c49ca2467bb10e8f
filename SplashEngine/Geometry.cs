using System;
using Microsoft.Xna.Framework;

namespace SplashEngine
{
    public static class Geometry
    {
        /// <summary>
        /// The direction from one point to another, in radians, measured from straight down the
        /// screen (+Y) towards +X and given as a negative angle, from 0 down to (not including)
        /// -2 Pi: a target below is 0, to the right -Pi/2, above -Pi, to the left -3Pi/2.
        /// So (Sin(-angle), Cos(-angle)) is the unit step from 'from' towards 'to', and
        /// -ToDegrees(angle) falls in 0..360.
        /// </summary>
        public static float GetAngleBetweenVectors(Vector2 from, Vector2 to)
        {
            Vector2 direction = to - from;
            float angle = (float)Math.Atan2(direction.X, direction.Y);

            if (angle < 0)
            {
                angle += MathHelper.TwoPi;
            }

            return -angle;
        }
    }
}
