/*
 * Shows a yes/no prompt that fades in while active and out while inactive, and moves a star cursor
 * between two screen positions with the left stick or arrow keys. Update must run each frame to
 * drive both the fade and the selection index. GetResponce reads the choice and clears the active
 * flag, which starts the fade-out on later updates. Both Draw overloads use the current alpha, so
 * everything drawn follows the same fade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SplashEngine;

namespace PearlMania
{
    public class ComfirmationBox
    {
        /// <summary>
        /// Selected button as a MenuButtonIndex value; it starts at 0 and Update wraps it at both
        /// ends.
        /// </summary>
        protected int index;
        private Vector2 yesPosition;
        private Vector2 noPosition;
        protected Input input;
        private bool active;
        /// <summary>
        /// Fade level from 0 (invisible) to 255 (opaque); Update clamps it to that range, so the
        /// byte casts in Draw don't wrap.
        /// </summary>
        protected float alpha;

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        /// <summary>
        /// Uses fixed default cursor positions; the box starts inactive with alpha 0, so nothing
        /// shows until Active is set and Update fades it in.
        /// </summary>
        public ComfirmationBox(Input Input)
        {
            index = 0;
            input = Input;
            yesPosition = new Vector2(442, 150);
            noPosition = new Vector2(824, 150);
            alpha = 0;
        }

        public ComfirmationBox(Input Input, Vector2 YesPosition, Vector2 NoPosition)
        {
            yesPosition = YesPosition;
            noPosition = NoPosition;
            index = 0;
            input = Input;
            alpha = 0;
        }

        public virtual void Update()
        {
            if (active)
            {
                //Fade In control
                if (alpha < 255)
                {
                    // Steps of 10 reach full opacity in 26 updates: 250 after 25 updates, then
                    // 260, which is clamped to 255.
                    alpha += 10;
                    if (alpha > 255)
                    {
                        alpha = 255;
                    }
                }
                // && binds tighter than ||, so this fires when the stick returns to zero after
                // being pushed left on the previous frame, or when Left is pressed; acting on
                // release gives one move per push.
                if (input.ThumbSticks.Left.X == 0 && input.PreviousState.ThumbSticks.Left.X < 0 || input.isKeyPressed(Microsoft.Xna.Framework.Input.Keys.Left))
                {
                    index--;
                    // Moving left below the lowest index wraps around to Yes.
                    if(index < 0)
                    {
                        index = (int)MenuButtonIndex.Yes;
                    }
                    Globals.soundManager.PlaySoundWithOverlay("menu - menu 1 dry");
                }
                if (input.ThumbSticks.Left.X == 0 && input.PreviousState.ThumbSticks.Left.X > 0 || input.isKeyPressed(Microsoft.Xna.Framework.Input.Keys.Right))
                {
                    index++;
                    // Moving right past Yes wraps around to No.
                    if (index > (int)MenuButtonIndex.Yes)
                    {
                        index = (int)MenuButtonIndex.No;
                    }
                    Globals.soundManager.PlaySoundWithOverlay("menu - menu 1 dry");
                }

            }
            else
            {
                // Once inactive, fades out in the same steps of 10 per update, clamped at 0.
                if (alpha > 0)
                {
                    alpha -= 10;
                    if (alpha < 0)
                    {
                        alpha = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for Yes; Yes and No both close the box, while any other index returns
        /// false and leaves it active.
        /// </summary>
        public bool GetResponce()
        {
            switch (index)
            {
                case (int)MenuButtonIndex.No:
                    active = false;
                    return false;
                case (int)MenuButtonIndex.Yes:
                    active = false;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Cursor location for the selected button; an index that matches neither button gives the
        /// origin.
        /// </summary>
        protected Vector2 GetPosition()
        {
            switch (index)
            {
                case (int)MenuButtonIndex.No:
                    return noPosition;
                case (int)MenuButtonIndex.Yes:
                    return yesPosition;
                default:
                    return Vector2.Zero;
            }
        }

        public void Draw()
        {
            // Draws the backdrop texture at half size with its centre as origin, placed at the
            // centre of the viewport.
            EngineResources.spriteBatch.Draw(GameData.reasure, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null, new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0, new Vector2(GameData.reasure.Width / 2, GameData.reasure.Height / 2), 0.5f, SpriteEffects.None, 1);
            // Draws the star cursor centred on the selected button's position at 0.66 scale.
            GameData.starCursor.Draw(GetPosition(), new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0, new Vector2(GameData.starCursor.Dimentions.X / 2, GameData.starCursor.Dimentions.Y / 2), 0.66f, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Draws any texture centred on the given point with the box's current fade; it is virtual,
        /// so subclasses can replace it.
        /// </summary>
        public virtual void Draw(Texture2D texture, float scale, Vector2 position)
        {
            EngineResources.spriteBatch.Draw(texture, position , null, new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 1);
        }
    }
}
