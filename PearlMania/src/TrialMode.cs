/*
 * A game component for trial mode. While the game is a trial it shows a buy-now logo, opens the
 * marketplace on Back or Delete, and fades in a full-screen buy overlay after a win or game over.
 * A sign-in notice fades out over three seconds when the marketplace can't open. Once the game is
 * no longer a trial, it turns itself off and fades everything out. Update runs each frame and sets
 * the alpha values that Draw uses; Draw renders nothing unless active is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using SplashEngine;

namespace PearlMania
{
    public class TrialMode : GameComponent
    {
        Vector2 logoPosition;
        bool active;
        public bool Active
        {
            get { return active; }
            // Setting Active to either value clears trialContinue, so the large overlay fades in
            // at the next win or game over instead of fading out.
            set { active = value; trialContinue = false; }
        }

        /// <summary>
        /// Opacities on a 0 to 255 byte scale: alpha is for the logo, largeAlpha for the backdrop,
        /// the white band and the buy animation.
        /// </summary>
        float alpha, largeAlpha;

        /// <summary>
        /// Seconds since the marketplace failed; it drives noLiveAlpha and is reset after three
        /// seconds.
        /// </summary>
        float noLiveAccountTimer;
        bool noLiveAccount;
        float noLiveAlpha;

        Input input;

        /// <summary>
        /// While this is true the large overlay fades out by 10 per update; while it is false and a
        /// round has ended, the overlay fades in.
        /// </summary>
        public bool trialContinue;

        public TrialMode(Game game, Input Input)
            : base(game)
        {
            alpha = 255f;
            input = Input;
        }
        

        public override void Initialize()
        {
            // 720 - 260 puts the logo's centre at (200, 460), since Draw uses half the texture
            // size as its origin.
            logoPosition = new Vector2(200, 720 - 260);
            active = false;
            
            // Restarts the buy animation from its first frame and loops it; it only becomes
            // visible as largeAlpha rises.
            GameData.buyMOFO.Reset();
            GameData.buyMOFO.PlayLoop();

            trialContinue = true;

            noLiveAlpha = 255f;

            base.Initialize();
            
        }

        public void Update(Input input)
        {
            // Once the game is bought, the logo fades by 5 per update, so from 255 it is gone
            // after 51 updates.
            if (!Guide.IsTrialMode)
            {
                active = false;

                if (alpha > 0)
                {
                    alpha -= 5f;
                    alpha = MathHelper.Clamp(alpha, 0f, 255f);
                }

                if (largeAlpha > 0)
                {
                    largeAlpha -= 10f;
                }
                // The clamp keeps the 10-step from going negative; for example 5 - 10 becomes 0.
                largeAlpha = MathHelper.Clamp(largeAlpha, 0f, 255f);

                trialContinue = true;
                return;
            }

            // Opens the marketplace only while no sign-in notice is showing and the guide is
            // closed.
            if (!noLiveAccount && (input.isButtonPressed(Buttons.Back) || input.isKeyPressed(Keys.Delete)) && Guide.IsTrialMode && !Guide.IsVisible)
            {
                try
                {
                    Guide.ShowMarketplace(input.GetPlayerIndex());
                }
                catch (Exception)
                {
                    // A throw from ShowMarketplace shows the notice and plays a sound; until the
                    // notice clears, the button is ignored.
                    noLiveAccount = true;
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Pirate);
                }
            }

            if (noLiveAccount)
            {
                // Example: after 1.5 s, noLiveAlpha = (1 - 0.5) * 255 = 127.5.
                noLiveAccountTimer += (float)EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;
                noLiveAlpha = (1 - noLiveAccountTimer / 3f) * 255f;
                noLiveAlpha = MathHelper.Clamp(noLiveAlpha, 0f, 255f);
                // After three seconds the notice ends and the timer resets, so the button works
                // again.
                if (noLiveAccountTimer >= 3f)
                {
                    noLiveAccount = false;
                    noLiveAccountTimer = 0;
                }
            }

            if (Globals.winner || Globals.gameOver)
            {
                // The overlay rises by 5 per update, so it goes from 0 to 255 in 51 updates.
                if (!trialContinue)
                {
                    if (largeAlpha < 255f)
                    {
                        largeAlpha += 5;
                    }
                    largeAlpha = MathHelper.Clamp(largeAlpha, 0f, 255f);
                }

                
            }

            if (trialContinue)
            {
                if (largeAlpha > 0)
                {
                    largeAlpha -= 10f;
                }
                largeAlpha = MathHelper.Clamp(largeAlpha, 0f, 255f);
            }

        }

        public void Draw()
        {
            if (active)
            {
                EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

                // A black backdrop covers the whole viewport at half of largeAlpha, so it is never
                // more than 127 opaque.
                EngineResources.spriteBatch.Draw(
                    GameData.blankTexture, new Rectangle(0, 0,
                    EngineResources.graphicsManager.GraphicsDevice.Viewport.Width, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height),
                    new Color((byte)0, (byte)0, (byte)0, (byte)(((float)largeAlpha) * .5f)));

                // A white band 329 pixels high starts at y = 202, also at half of largeAlpha.
                EngineResources.spriteBatch.Draw(
                    GameData.blankTexture, new Rectangle(0, 202,
                    EngineResources.graphicsManager.GraphicsDevice.Viewport.Width, 329),
                    new Color((byte)255, (byte)255, (byte)255, (byte)(((float)largeAlpha) * .5f)));

                EngineResources.spriteBatch.Draw(GameData.buynow,
                   logoPosition, null, new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0.0f,
                   new Vector2(GameData.buynow.Width / 2, GameData.buynow.Height / 2), 1f,
                    SpriteEffects.None, 1);

                // The animation is centred on the viewport with full largeAlpha.
                GameData.buyMOFO.Draw(new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), new Color((byte)255, (byte)255, (byte)255, (byte)largeAlpha), 0f, new Vector2(GameData.buyMOFO.Dimentions.X / 2, GameData.buyMOFO.Dimentions.Y / 2), 1f, SpriteEffects.None, 1f);

                if (noLiveAccount)
                {
                    // The notice is left-aligned and centred vertically, with its origin at half
                    // its height.
                    EngineResources.spriteBatch.Draw(GameData.goldSignIn,
                  new Vector2(0, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null, new Color((byte)255, (byte)255, (byte)255, (byte)noLiveAlpha), 0.0f,
                  new Vector2(0, GameData.goldSignIn.Height / 2), 1f,
                   SpriteEffects.None, 1);
                }
                EngineResources.spriteBatch.End();
            }
        }
    }
}
