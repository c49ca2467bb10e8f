using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SplashEngine
{
    /// <summary>
    /// An animation cut from a sprite sheet. Frames are cut row-major: frame i is at column
    /// i % columns and row i / columns, with columns = sheet width / frame width. The declared
    /// frame count is the range Reset and PlayLoop() play; SetFrame may go beyond it to any frame
    /// the sheet holds.
    ///
    /// Nothing updates an animation on its own: it moves on when it is drawn, by the time of
    /// EngineResources.gameTime, once per game frame however often it is drawn in that frame.
    /// It plays at 30 frames a second unless SetFrameTime gives another rate; a rate of 0 holds it
    /// still. A new animation stands still on frame 0 until Play or PlayLoop starts it.
    /// </summary>
    public class SpriteAnimation
    {
        private Texture2D texture;
        private Vector2 frameSize;
        private int frameCount;
        private int columns;

        private int currentFrame;
        private int firstFrame;
        private int endFrame;
        private int framesPerSecond = 30;
        private float frameTimer;
        private TimeSpan lastAdvanced;
        private bool active;

        /// <summary>True while the animation moves on; a one-shot play sets it false on its last frame.</summary>
        public bool play;

        /// <summary>True to go back to the first frame of the range after the last one.</summary>
        public bool loop;

        /// <summary>Loads the sheet through EngineResources.content.</summary>
        public SpriteAnimation(string assetName, Vector2 frameSize, int frameCount)
        {
            texture = EngineResources.content.Load<Texture2D>(assetName);
            this.frameSize = frameSize;
            this.frameCount = frameCount;
            columns = texture.Width / (int)frameSize.X;
            endFrame = frameCount;
            active = true;
        }

        /// <summary>
        /// A copy on the same sheet with its own playhead, so each object can play it on its own.
        /// </summary>
        public SpriteAnimation(SpriteAnimation other)
        {
            texture = other.texture;
            frameSize = other.frameSize;
            frameCount = other.frameCount;
            columns = other.columns;
            currentFrame = other.currentFrame;
            firstFrame = other.firstFrame;
            endFrame = other.endFrame;
            framesPerSecond = other.framesPerSecond;
            frameTimer = other.frameTimer;
            lastAdvanced = other.lastAdvanced;
            play = other.play;
            loop = other.loop;
            active = other.active;
        }

        /// <summary>The size of one frame.</summary>
        public Vector2 Dimentions
        {
            get { return frameSize; }
        }

        public bool Play
        {
            get { return play; }
            set { play = value; }
        }

        /// <summary>An inactive animation is not drawn.</summary>
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        /// <summary>Back to frame 0, stopped, not looping, over the declared frames.</summary>
        public void Reset()
        {
            currentFrame = 0;
            firstFrame = 0;
            endFrame = frameCount;
            frameTimer = 0;
            play = false;
            loop = false;
        }

        /// <summary>Loops over the declared frames, going on from the current frame.</summary>
        public void PlayLoop()
        {
            firstFrame = 0;
            endFrame = frameCount;
            play = true;
            loop = true;
        }

        /// <summary>
        /// Loops over count frames from startFrame, given as (column, row) on the sheet.
        /// </summary>
        public void PlayLoop(Vector2 startFrame, int count)
        {
            firstFrame = (int)startFrame.Y * columns + (int)startFrame.X;
            endFrame = firstFrame + count;
            currentFrame = firstFrame;
            frameTimer = 0;
            play = true;
            loop = true;
        }

        public void SetFrame(int frame)
        {
            currentFrame = frame;
        }

        /// <summary>Frames a second; 0 holds the animation on its current frame.</summary>
        public void SetFrameTime(int framesPerSecond)
        {
            this.framesPerSecond = framesPerSecond;
        }

        /// <summary>
        /// Draws the current frame inside the caller's open EngineResources.spriteBatch batch.
        /// </summary>
        public void Draw(Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            if (!active)
            {
                return;
            }

            Advance();

            Rectangle source = new Rectangle(
                currentFrame % columns * (int)frameSize.X,
                currentFrame / columns * (int)frameSize.Y,
                (int)frameSize.X,
                (int)frameSize.Y);

            EngineResources.spriteBatch.Draw(texture, position, source, color, rotation, origin, scale, effects, layerDepth);
        }

        private void Advance()
        {
            GameTime gameTime = EngineResources.gameTime;

            // Shared animations are drawn several times in one frame; they move on once.
            if (gameTime.TotalGameTime == lastAdvanced)
            {
                return;
            }
            lastAdvanced = gameTime.TotalGameTime;

            if (!play || framesPerSecond <= 0)
            {
                return;
            }

            frameTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            float frameLength = 1f / framesPerSecond;

            while (play && frameTimer >= frameLength)
            {
                frameTimer -= frameLength;

                if (currentFrame + 1 < endFrame)
                {
                    currentFrame++;
                }
                else if (loop)
                {
                    currentFrame = firstFrame;
                }
                else
                {
                    play = false;
                    frameTimer = 0;
                }
            }
        }
    }
}
