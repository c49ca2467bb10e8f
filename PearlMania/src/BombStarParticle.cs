/*
 * Sets up a particle burst for bomb stars: each effect releases 40 to 60 particles that fly out
 * fast, do not accelerate, spin slowly, shrink or grow within a small scale range and last a few
 * seconds, with all motion and drawing handled by ParticleSystem.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SplashEngine;

namespace PearlMania
{
    public class BombStarParticle : ParticleSystem
    {
        public BombStarParticle(int howManyEffects)
            : base(howManyEffects)
        {
        }

        protected override void InitializeConstants()
        {
            // Particles start between 40 and 400 units per second and keep that speed, since both
            // acceleration bounds are zero.
            minInitialSpeed = 40;
            maxInitialSpeed = 400;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 1.5f;
            maxLifetime = 4.0f;

            minScale = 0.05f;
            maxScale = 0.4f;

            minNumParticles = 40;
            maxNumParticles = 60;

            // Spin rate lies between minus and plus a quarter turn of pi per second.
            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            spriteBlendMode = SpriteBlendMode.AlphaBlend;

            DrawOrder = 200;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
        }
    }
}
