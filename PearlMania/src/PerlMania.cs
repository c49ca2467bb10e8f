/*
 * Plays a one-off bonus celebration. Activate works only once per instance: it initializes state,
 * adds Globals.perlManiaScore to the score and plays the sound. Update then fades in, grows and
 * spins the logo for three seconds while saving trail snapshots. Next it shakes the logo for one
 * second, spawning a sparkle each frame, and one second after that it sets the finished flag. Draw
 * calls SpriteBatch.Draw without Begin or End, so the caller must already have a batch open.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SplashEngine;
using Microsoft.Xna.Framework.Graphics;

namespace PearlMania
{
    public class PerlMania
    {
        bool active;

        float StartTime;
        float FlashTime;
        float EndTime;

        List<ManiaData> maniaData = new List<ManiaData>();
        float timer;

        float trailTimer;

        int rotationAmount;

        float shakeTimer;
        float shakeTime;
        bool shakeActive;


        Vector2 titlePosition;

        bool shakeDone;
        bool finished;

        float SparkleTimer;
        float sparkleTime;

        List<Sparkle> sparkles = new List<Sparkle>();

        /// <summary>
        /// Nothing in this class clears this flag, so a second Activate call on the same instance
        /// does nothing.
        /// </summary>
        bool Activated;
     

        /// <summary>
        /// <see langword="true"/> if PerlMania is still animating.
        /// </summary>
        public bool IsActive
        {
            get { return active; }
        }

        public bool isFinished
        {
            get { return finished; }
        }

        /// <summary>
        /// Creates a new PerlMania
        /// </summary>
        public PerlMania()
        {
        }

        /// <summary>
        /// Entry 0 holds the logo's live state, and every entry added later is a frozen trail copy.
        /// </summary>
        public void Initialize()
        {
            ManiaData data = new ManiaData();

            data.alpha = 0;
            data.scale = 0;
            data.rotation = 0;
            data.lifeTime = 0f;

            maniaData.Add(data);

            shakeTime = 1;
            StartTime = 3;
            rotationAmount = 3;

            shakeActive = false;
            shakeDone = false;
            finished = false;
            active = false;

            SparkleTimer = 0;
            // maniaData is not cleared here, unlike sparkles, so each Initialize adds another
            // entry after any existing ones.
            sparkles.Clear();
            sparkleTime = 1;

            titlePosition = new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2);
        }

        public void Activate()
        {
            if (!Activated)
            {
                Initialize();
                Globals.Score += Globals.perlManiaScore;
                Globals.ScoreString = Globals.Score.ToString();
                Activated = true;
                active = true;
                Globals.soundManager.PlaySoundWithOverlay(AudioNames.PerlMania);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (active)
            {
                timer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                trailTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                if (timer < StartTime)
                {
                    maniaData[0].alpha = (timer / StartTime) * 255;
                    maniaData[0].scale = (timer / StartTime);
                    // Progress goes linearly from 0 to 1. At a timer of 1.5 the alpha is 127.5,
                    // the scale 0.5 and the rotation about 9.42 radians, half of three full turns.
                    // The last frame before 3 seconds sets the final values.
                    maniaData[0].rotation = (timer / StartTime) * (6.28f * rotationAmount);

                    // A copy of entry 0 is appended about every 32 ms. At 60 frames per second
                    // that is every other frame, so roughly 90 trail images build up.
                    if (trailTimer > 0.032f)
                    {
                        ManiaData maniaDataNew = new ManiaData();

                        maniaDataNew.alpha = maniaData[0].alpha;
                        maniaDataNew.scale = maniaData[0].scale;
                        maniaDataNew.rotation = maniaData[0].rotation;

                        maniaData.Add(maniaDataNew);
                        trailTimer = 0;
                    }
                }
                else if (!shakeDone)
                {
                    // This runs once: on the first frame at or after StartTime it switches to the
                    // shake phase.
                    shakeDone = true;
                    shakeActive = true;
                }

                // The sparkle countdown starts only after Shake has cleared shakeActive.
                if (shakeDone && !shakeActive)
                {
                    SparkleTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                    if (SparkleTimer > sparkleTime)
                    {
                        // This flag only reports completion. The active flag stays true, so Update
                        // and Draw keep running.
                        finished = true;
                    }
                }

                // Each shake offset is added to titlePosition and never undone, so the logo ends
                // wherever its random walk left it. Only Initialize recentres it.
                Shake(ref titlePosition);

                for (int i = 1; i < maniaData.Count; i++)
                {
                    maniaData[i].lifeTime += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                }

            }
        }

        /// <summary>
        /// While the shake phase lasts, each call moves the position by up to 2.5 pixels
        /// horizontally and 1 pixel vertically, and adds one sparkle. At 60 frames per second,
        /// about 60 sparkles accumulate.
        /// </summary>
        void Shake(ref Vector2 MovePosition)
        {
            if (shakeActive)
            {
                shakeTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                if (shakeTimer <= shakeTime)
                {
                    Vector2 shakeDirection = Vector2.Zero;
                    shakeDirection.X = (float)(EngineResources.random.NextDouble() - 0.5f) * 5.0f;
                    shakeDirection.Y = (float)(EngineResources.random.NextDouble() - 0.5f) * 2.0f;

                    MovePosition += shakeDirection;

                    Sparkle sparkle = new Sparkle();
                    sparkle.spriteAnimation = new SpriteAnimation(GameData.Sparkle);
                    sparkle.spriteAnimation.Reset();
                    sparkle.spriteAnimation.Play = true;
                    sparkle.position = MathUtils.RandomPosition(new Vector2(119, 232), new Vector2(1169, 513));
                    sparkles.Add(sparkle);

                   
                }
                else
                {
                    // shakeTimer is zeroed here because Initialize does not reset it.
                    shakeTimer = 0;
                    shakeActive = false;
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (active)
            {
                // Index 0 is skipped. Trail copies are drawn at the viewport centre rather than at
                // titlePosition, so they do not follow the shake.
                for (int i = 1; i < maniaData.Count; i++)
                {
                    EngineResources.spriteBatch.Draw(GameData.maniaTrail, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null,
                        new Color((byte)255, (byte)255, (byte)255, (byte)maniaData[i].alpha), maniaData[i].rotation, new Vector2(GameData.maniaTrail.Width / 2, GameData.maniaTrail.Height / 2),
                        maniaData[i].scale, SpriteEffects.None, 1);
                }

                EngineResources.spriteBatch.Draw(GameData.maniaLogo, titlePosition, null,
                        new Color((byte)255, (byte)255, (byte)255, (byte)maniaData[0].alpha), maniaData[0].rotation, new Vector2(GameData.maniaTrail.Width / 2, GameData.maniaTrail.Height / 2),
                        maniaData[0].scale, SpriteEffects.None, 1);

                for (int i = 0; i < sparkles.Count; i++)
                {
                    sparkles[i].spriteAnimation.Draw(sparkles[i].position, Color.White, 0,
                    new Vector2(sparkles[i].spriteAnimation.Dimentions.X / 2f, sparkles[i].spriteAnimation.Dimentions.Y / 2f), 1, SpriteEffects.None, 1);
                }
            }
        }
    }
}
