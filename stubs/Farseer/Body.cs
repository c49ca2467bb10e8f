// Stand-in for Farseer Physics 2.x: a body (position, velocity, mass, drag, the force gathered
// for the next step). No angular motion: Rotation only turns a box geom.
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class Body
    {
        public Vector2 Position;
        public float Rotation;    // radians
        public float Mass = 1;
        public bool IsStatic;
        public bool IgnoreGravity;
        public bool IsQuadraticDragEnabled;
        public float LinearDragCoefficient;
        public Vector2 LinearVelocity;

        internal Vector2 force;

        public void ApplyForce(Vector2 amount)
        {
            force += amount;
        }

        public void ResetDynamics()
        {
            LinearVelocity = Vector2.Zero;
            force = Vector2.Zero;
        }

        // The same as ResetDynamics, as there is no spin to keep.
        public void ResetMotionDynamics()
        {
            ResetDynamics();
        }
    }
}
