/*
 * Runs a two-choice dialog that the owner steers each frame: it sets Active to open or close it,
 * calls Update to move the cursor and advance the fade, and reads GetResponce to take the answer.
 * Draw only issues sprite draws, so it must run inside a sprite batch the caller has already
 * begun. Cursor moves compare the current stick with Input.PreviousState, which the caller
 * updates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SplashEngine;

namespace PearlMania
{
    /// <summary>
    /// Yes/no dialog: index 0 is No, 1 is Yes, and it fades in or out at 10 alpha per frame.
    /// </summary>
    public class PauseMenu
    {
        /// <summary>
        /// Only the constructor sets this to 0, so reopening the dialog keeps the last choice.
        /// </summary>
        int index;
        Vector2 yesPosition, noPosition;
        Input input;
        bool active;
        /// <summary>
        /// Kept between 0 and 255 because Draw casts it to a byte for the color alpha.
        /// </summary>
        float alpha;
        public bool Active { get { return active; } set { active = value; } }

        public PauseMenu(Input Input)
        {
            index = 0;
            input = Input;
            yesPosition = new Vector2(1023, 200);
            noPosition = new Vector2(266, 200);
            alpha = 0f;
        }

        public void Update()
        {
            if (active)
            {
                if (alpha < 255f)
                {
                    // Starting from 0, alpha reaches 250 after 25 frames; the 26th frame gives
                    // 260, which is clamped to 255.
                    alpha += 10f;
                    if (alpha > 255f)
                        alpha = 255f;
                }
                // The stick moves the cursor on release (back to 0 after being left); both
                // directions wrap between 0 and 1.
                if ((input.ThumbSticks.Left.X == 0) && (input.PreviousState.ThumbSticks.Left.X < 0) || input.isKeyPressed(Microsoft.Xna.Framework.Input.Keys.Left))
                {
                    // With only two entries, stepping left or right always toggles; from 0, Left
                    // gives -1 and wraps to Yes.
                    index--;
                    if (index < 0)
                        index = (int)MenuButtonIndex.Yes;
                }

                if ((input.ThumbSticks.Left.X == 0) && (input.PreviousState.ThumbSticks.Left.X > 0) ||input.isKeyPressed(Microsoft.Xna.Framework.Input.Keys.Right))
                {
                    index++;
                    if (index > (int)MenuButtonIndex.Yes)
                        index = (int)MenuButtonIndex.No;

                }
            }
            else
            {
                // The fade-out continues while inactive, and Draw ignores active, so the dialog
                // stays visible until alpha reaches 0.
                if (alpha > 0f)
                {
                    alpha -= 10f;
                    if (alpha < 0f)
                        alpha = 0f;

                }
            }
        }

        /// <summary>
        /// Closes the dialog and returns true only when Yes is selected.
        /// </summary>
        public bool GetResponce()
        {
            // Either valid answer closes the dialog; the caller acts on the returned bool.
            switch (index)
            {
                case (int)MenuButtonIndex.No: active = false;
                    return false;
                   
                case (int)MenuButtonIndex.Yes: active = false;
                    return true;

                default:
                    return false;


            }
        }

        Vector2 GetPosition()
        {
            switch (index)
            {
                case (int)MenuButtonIndex.No: return noPosition;

                case (int)MenuButtonIndex.Yes: return yesPosition;

                default: return Vector2.Zero;
            }
        }
        public void Draw()
        {
            // The pause image is centered in the viewport and drawn at a quarter of its size.
            EngineResources.spriteBatch.Draw(GameData.pauseScreen,new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width/2,EngineResources.graphicsManager.GraphicsDevice.Viewport.Height/2),null,new Color((byte)255,(byte)255,(byte)255,(byte)alpha),0,new Vector2(GameData.pauseScreen.Width/2,GameData.pauseScreen.Height/2),.25f,SpriteEffects.None,1.0f);
            GameData.starCursor.Draw(GetPosition(), new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0f, new Vector2(GameData.starCursor.Dimentions.X / 2, GameData.starCursor.Dimentions.Y / 2), .66f, SpriteEffects.None, 1f);
        }
    }
}
