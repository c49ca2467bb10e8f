using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics;

using SplashEngine;

namespace PearlMania
{
    public class GravityParticle : ParticleSystem
    {
        //Note the call to the constructor of ParticleSystem - this must be called in the constructor of all derived classes.
        public GravityParticle(int howManyEffects):
            base(howManyEffects) {}


        //This is used to describe how the particles will look.
        protected override void InitializeConstants()
        {
            minInitialSpeed = 40;
            maxInitialSpeed = 600;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 1.5f;
            maxLifetime = 3.0f;

            minScale = 0.02f;
            maxScale = 2f;

            // Each call to AddParticles passes its own count, so these per-effect limits do not
            // cap the particles the gravity wall sprays.
            minNumParticles = 30;
            maxNumParticles = 100;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            spriteBlendMode = Microsoft.Xna.Framework.Graphics.SpriteBlendMode.AlphaBlend;

            DrawOrder = 200;
        }


        //This method will be used to add particles to the system.
        public override void AddParticles(Vector2 where, Vector2 endPoint, int numParticles)
        {
            // Stops early once the free queue is empty, so a burst can yield fewer particles than
            // requested and a full pool silently drops new ones.
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                //grab a particle from the freeParticles queue, and Initialize it.
                Particle p = freeParticles.Dequeue();
                InitParticle(p, where, endPoint);
            }
        }
        /// <summary>
        /// endPoint is the point the particle heads toward, which the gravity wall sets to its own
        /// position.
        /// </summary>
        protected void InitParticle(Particle p, Vector2 where,Vector2 endPoint)
        {
            // The end point is set before base initialization so the base sees HasEndPoint already
            // true when it sets up the particle.
            p.EndPoint = endPoint;
            p.HasEndPoint = true;

            base.InitializeParticle(p, where);
        }



    }
}
