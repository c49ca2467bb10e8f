/*
 * Holds a position and an alpha that fades down toward a target given by setTarget; each Update
 * call lowers Alpha by 3 while it is still at or above that target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SplashEngine;

namespace PearlMania
{
    class ExplosionMark
    {
        public Vector2 Position;
        public float Alpha;
        float targetAlpha;

        public void setTarget(float target)
        {
            targetAlpha = target;
        }

        public void Update()
        {
            // From Alpha 10 and target 5 this gives 7, then 4, then stops, so Alpha ends below the
            // target by up to 3.
            if (Alpha >= targetAlpha)
            {
                Alpha -= 3;
            }
        }
    }
}
