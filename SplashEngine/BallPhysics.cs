using Microsoft.Xna.Framework;

namespace SplashEngine
{
    /// <summary>
    /// Circle bounces worked on Obj records: the callers copy a physics body's position and
    /// velocity into the Obj, call these, and copy the result back.
    /// </summary>
    public static class BallPhysics
    {
        /// <summary>
        /// If the circles overlap (radius Dimentions.X / 2 * Scale of each), moves a out of b along
        /// the line between their centres and, if a was moving into b, bounces a's velocity off
        /// that line. The bounce strength is a.dampeningFactor * b.dampeningFactor: 1 keeps the
        /// speed along the line, above 1 adds to it (a wall of 1.8 sends a pearl back faster).
        /// Masses share the push: against a far heavier b, a takes all of it. Only a is changed.
        /// </summary>
        /// <returns>Whether the circles overlapped.</returns>
        public static bool CirleToCirclePhysics(Obj a, Obj b)
        {
            Vector2 between = a.Position - b.Position;
            float distance = between.Length();
            float radii = a.Dimentions.X / 2 * a.Scale + b.Dimentions.X / 2 * b.Scale;

            // Equal centres give no direction to push along.
            if (distance >= radii || distance == 0)
            {
                return false;
            }

            Vector2 normal = between / distance;
            a.Position = b.Position + normal * radii;

            float approach = Vector2.Dot(a.velocity - b.velocity, normal);
            if (approach < 0)
            {
                float bounce = a.dampeningFactor * b.dampeningFactor;
                a.velocity -= (1 + bounce) * approach * b.mass / (a.mass + b.mass) * normal;
            }

            return true;
        }

        /// <summary>
        /// The position for a that keeps a gap of at least minimumDistance between the edges of a
        /// and b: a's own position if it already does, else pushed straight away from b.
        /// </summary>
        public static Vector2 maintainMinimumDistanceVector2(Obj a, Obj b, float minimumDistance)
        {
            Vector2 between = a.Position - b.Position;
            float distance = between.Length();
            float required = a.Dimentions.X / 2 * a.Scale + b.Dimentions.X / 2 * b.Scale + minimumDistance;

            if (distance >= required || distance == 0)
            {
                return a.Position;
            }

            return b.Position + between / distance * required;
        }

        /// <summary>
        /// Bounces a velocity off a surface with the given unit normal: the part along the normal
        /// is turned back and scaled by dampeningFactor (1 is a mirror bounce).
        /// </summary>
        public static Vector2 ProcessBounce(Vector2 velocity, float dampeningFactor, Vector2 normal)
        {
            return velocity - (1 + dampeningFactor) * Vector2.Dot(velocity, normal) * normal;
        }
    }
}
