/*
 * Configures an engine ParticleSystem subclass with fixed ranges. Each burst emits 40 to 50
 * particles at speeds of 40 to 60 with no acceleration; they live 1.5 to 3 seconds, are scaled
 * from 0.05 to 1.5, and spin at up to a quarter pi either way. howManyEffects goes unchanged to
 * the base constructor, and InitializeParticle adds nothing to the base behaviour.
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
    public class PerlMoveParticle : ParticleSystem
    {
        public PerlMoveParticle(int howManyEffects)
            : base(howManyEffects)
        {

        }
        protected override void InitializeConstants()
        {
            minInitialSpeed = 40.0f;
            maxInitialSpeed = 60.0f;

            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 1.5f;
            maxLifetime = 3.0f;

            minScale = 0.05f;
            maxScale = 1.5f;

            minNumParticles = 40;
            maxNumParticles = 50;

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
