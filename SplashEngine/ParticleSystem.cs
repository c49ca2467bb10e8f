using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SplashEngine
{
    /// <summary>
    /// A pool of particles shot from a point. A subclass sets the ranges in InitializeConstants;
    /// each new particle takes a random value from each range. The pool holds
    /// howManyEffects * maxNumParticles particles; when it is empty, new ones are dropped.
    ///
    /// The owner draws it inside its own open EngineResources.spriteBatch batch (so that batch's
    /// blend mode applies, not spriteBlendMode); Visible is false so the framework never draws it
    /// outside a batch. The game adds every system to Game.Components (some from loader threads,
    /// so the constructor does no graphics work) but calls Update itself only for some of them
    /// (the goals' and the bomb's first star system, not the pearls' trails, the gravity wells'
    /// or the bomb's second system), so the framework keeps updating them and Update steps the
    /// particles once per game frame, whoever calls it first.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        protected float minInitialSpeed;
        protected float maxInitialSpeed;
        protected float minAcceleration;
        protected float maxAcceleration;
        protected float minLifetime;
        protected float maxLifetime;
        protected float minScale;
        protected float maxScale;
        // Each AddParticles call passes its own count; maxNumParticles only sizes the pool.
        protected int minNumParticles;
        protected int maxNumParticles;
        protected float minRotationSpeed;
        protected float maxRotationSpeed;
        protected SpriteBlendMode spriteBlendMode;

        protected Queue<Particle> freeParticles;

        private Particle[] particles;
        private Texture2D texture;
        private Vector2 origin;
        private TimeSpan lastUpdate = TimeSpan.MinValue;

        protected ParticleSystem(int howManyEffects)
            : base(EngineResources.game)
        {
            Visible = false;

            InitializeConstants();

            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(particles.Length);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }
        }

        /// <summary>Sets the min*/max* ranges, spriteBlendMode and DrawOrder.</summary>
        protected abstract void InitializeConstants();

        /// <summary>The game always passes 1: the system draws every particle with this one texture.</summary>
        public void SetTexture(Texture2D texture, int howManyTextures)
        {
            this.texture = texture;
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
        }

        /// <summary>Shoots numParticles particles (as many as the pool has free) from where, in random directions.</summary>
        public void AddParticles(Vector2 where, int numParticles)
        {
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                Particle p = freeParticles.Dequeue();
                p.HasEndPoint = false;
                InitializeParticle(p, where);
            }
        }

        /// <summary>
        /// Shoots numParticles particles (as many as the pool has free) from where towards
        /// endPoint; each ends when it gets there.
        /// </summary>
        public virtual void AddParticles(Vector2 where, Vector2 endPoint, int numParticles)
        {
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                Particle p = freeParticles.Dequeue();
                p.EndPoint = endPoint;
                p.HasEndPoint = true;
                InitializeParticle(p, where);
            }
        }

        /// <summary>
        /// Starts a particle at where with random values from the ranges, heading towards its
        /// EndPoint if it has one, else in a random direction.
        /// </summary>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            Vector2 direction;
            if (p.HasEndPoint && p.EndPoint != where)
            {
                direction = Vector2.Normalize(p.EndPoint - where);
            }
            else
            {
                float angle = RandomBetween(0, MathHelper.TwoPi);
                direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
            }

            p.Position = where;
            p.Velocity = direction * RandomBetween(minInitialSpeed, maxInitialSpeed);
            p.Acceleration = direction * RandomBetween(minAcceleration, maxAcceleration);
            p.Lifetime = RandomBetween(minLifetime, maxLifetime);
            p.TimeSinceStart = 0;
            p.Scale = RandomBetween(minScale, maxScale);
            p.Rotation = RandomBetween(0, MathHelper.TwoPi);
            p.RotationSpeed = RandomBetween(minRotationSpeed, maxRotationSpeed);
        }

        /// <summary>Moves the live particles on and returns finished ones to the pool, once per game frame.</summary>
        public override void Update(GameTime gameTime)
        {
            if (gameTime.TotalGameTime == lastUpdate)
            {
                return;
            }
            lastUpdate = gameTime.TotalGameTime;

            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = 0; i < particles.Length; i++)
            {
                Particle p = particles[i];
                if (p.Active)
                {
                    p.Update(dt);
                    if (!p.Active)
                    {
                        freeParticles.Enqueue(p);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the live particles in the caller's open batch: each fades in and out over its
        /// life and grows by a third.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                Particle p = particles[i];
                if (p.Active)
                {
                    float life = p.TimeSinceStart / p.Lifetime;
                    float alpha = 4 * life * (1 - life);
                    float scale = p.Scale * (0.75f + 0.25f * life);

                    EngineResources.spriteBatch.Draw(texture, p.Position, null, new Color(Color.White, alpha),
                        p.Rotation, origin, scale, SpriteEffects.None, 1f);
                }
            }
        }

        private static float RandomBetween(float min, float max)
        {
            return min + (float)EngineResources.random.NextDouble() * (max - min);
        }
    }

    /// <summary>One particle of a ParticleSystem; it is live while TimeSinceStart is below Lifetime.</summary>
    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        public float Lifetime;
        public float TimeSinceStart;
        public float Scale;
        public float Rotation;
        public float RotationSpeed;

        /// <summary>Where the particle flies to; it ends on reaching it.</summary>
        public Vector2 EndPoint;
        public bool HasEndPoint;

        internal bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }

        internal void Update(float dt)
        {
            Velocity += Acceleration * dt;
            Vector2 step = Velocity * dt;

            if (HasEndPoint && Vector2.Distance(Position, EndPoint) <= step.Length())
            {
                Position = EndPoint;
                TimeSinceStart = Lifetime;
                return;
            }

            Position += step;
            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }
    }
}
