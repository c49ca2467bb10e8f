/*
 * Drives the startup sequence as a screen. For the first three seconds the splash logo fades in
 * over a white clear. From three to four seconds it fades out while the loading scene shows
 * beneath it. After three seconds, every active Update calls into Loading to advance asset loading
 * and turns Globals.amountLoaded over Globals.amountToLoad into a fraction. That fraction moves
 * the bouncing pearl toward the matching point between two fixed positions, and once it reaches 1
 * the screen hands over to the title screen through LoadingStateScreen.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>
    /// The loading screen first fades the splash logo in and out, then loads
    /// the game assets while a bouncing pearl moves towards the goal to show
    /// the progress. When everything is loaded it moves on to the title screen.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Fields

        ContentManager content;

        Texture2D LoadingBackground;
        Texture2D LoadingPosts;

        Texture2D LoadingBar;
        Texture2D LoadingFill;
        Texture2D splashLogo;

        Vector2 LoadingPosition;

        SpriteAnimation loadingBounce;

        Vector2 backgroundPosition;

        /// <summary>
        /// Stays in the range 0 to 1 while amountLoaded stays within amountToLoad. It sets both the
        /// pearl's target and the percent text.
        /// </summary>
        float loadedFraction = 0;

        float tempSize = 0;

        string LoadingText = "Loading: ";

        private float loadingTimer;

        private float loadingTime;

        Vector2 perlPosition;
        Vector2 targetPosition;

        Vector2 perlStartPosition;
        Vector2 perlEndPosition;

        float loadAlpha;
        float splashLogoAlpha;

        float splashTimer;
        /// <summary>
        /// The splash logo stops being drawn once splashTimer reaches this value, and its fade-out
        /// runs from 3 seconds up to it.
        /// </summary>
        float splashTime;

        #endregion

        #region Initialization


        /// <summary>
        /// Creates the loading screen with one second transitions.
        /// </summary>
        public LoadingScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(1);
        }

        /// <summary>
        /// Resets all loading state and builds shared resources: the font, star cursor and
        /// transition texture go into GameData, and the sound manager goes into Globals. It calls
        /// loadingBounce.PlayLoop, but loadingBounce is only created in LoadContent, so LoadContent
        /// has to run first.
        /// </summary>
        public override void Initialize()
        {
            backgroundPosition = new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2 + 50);
            LoadingPosition = new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2 + 200);

            GameData.perlFont = EngineResources.content.Load<SpriteFont>("Fonts\\PerlFont");
            GameData.starCursor = new SpriteAnimation("Textures\\Menus\\star", new Vector2(200, 200), 40);
            splashLogo = EngineResources.content.Load<Texture2D>("Textures\\Menus\\Loading\\studiologo");
            GameData.transition = EngineResources.content.Load<Texture2D>("Textures\\Menus\\transition");

            GameData.starCursor.Reset();
            GameData.starCursor.PlayLoop();

            // The sound manager is kept in Globals and in the game's components rather than in
            // this screen's content manager, so unloading this screen leaves it in place.
            Globals.soundManager = new SoundManager(
                new AudioEngine("Content\\Audio\\PMXACT.xgs"),
                "Content\\Audio\\Sound Bank.xsb",
                "Content\\Audio\\Wave Bank.xwb");

            EngineResources.game.Components.Add(Globals.soundManager);

            Globals.soundManager.AddSound("pulse 1");
            Globals.soundManager.AddSound("zoom out b");
            Globals.soundManager.AddSound("zoom in b");
            Globals.soundManager.AddSound("correct 1");
            Globals.soundManager.AddSound("one and two 1");
            Globals.soundManager.AddSound("three 1");
            Globals.soundManager.AddSound("menu - submenu 1 dry");
            Globals.soundManager.AddSound("menu - menu 1 dry");

            Globals.soundManager.AddSound("bing 1", 4);
            Globals.soundManager.AddSound("bing 2", 4);
            Globals.soundManager.AddSound("bing 3", 4);
            Globals.soundManager.AddSound("bong 1", 4);
            Globals.soundManager.AddSound("bong 2", 4);
            Globals.soundManager.AddSound("bong 3", 4);
            Globals.soundManager.AddSound("yay 1", 4);
            Globals.soundManager.AddSound("yay 2", 4);
            Globals.soundManager.AddSound("yay 3", 4);
            Globals.soundManager.AddSound("aah 1", 4);
            Globals.soundManager.AddSound("aah 2", 4);
            Globals.soundManager.AddSound("bang 1", 4);
            Globals.soundManager.AddSound("bang 2", 4);
            Globals.soundManager.AddSound("bang 3", 4);

            Globals.soundManager.AddSound("ugly face bounce 04-06-2009");
            Globals.soundManager.AddSound("22 fresh fish 03-06-2009");
            Globals.soundManager.AddSound("2se 05-06-2009");
            Globals.soundManager.AddSound("downstairs nose 20-06-09");
            Globals.soundManager.AddSound("swimming in a river 20-06");
            Globals.soundManager.AddSound("mortified 14-07-2009");
            Globals.soundManager.AddSound("hissing SID 20-06-2009");
            Globals.soundManager.AddSound("EXPLOSION 1");
            Globals.soundManager.AddSound("complete 1");
            Globals.soundManager.AddSound("ball select 1");
            Globals.soundManager.AddSound("shatter 2");
            Globals.soundManager.AddSound("guitar 2");
            Globals.soundManager.AddSound("pirate 3");
            Globals.soundManager.AddSound("page turn 1 dry");
            Globals.soundManager.AddSound("perlmania 1");

            // Both ends of the pearl's path are fixed pixel coordinates, unlike the background and
            // text positions, which are derived from the viewport.
            perlPosition = perlStartPosition = new Vector2(438, 330);
            perlEndPosition = new Vector2(838, 496);

            loadedFraction = 0;
            tempSize = 0;
            loadingTime = 0;
            loadingTimer = 0;
            LoadingText = "Loading: ";

            splashTimer = 0;
            splashTime = 4;
            loadingBounce.PlayLoop();

            for (int i = 0; i < Globals.playerName.Length; i++)
            {
                Globals.playerName[i] = -1;
            }
        }

        /// <summary>
        /// Load Content for the loading screen
        /// </summary>
        public override void LoadContent()
        {
            // The content manager is created once and reused. Textures loaded through it can then
            // be released by UnloadContent without touching EngineResources.content.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            
            LoadingBar = content.Load<Texture2D>("Textures\\Menus\\Loading\\LoadingBar");
            LoadingFill = content.Load<Texture2D>("Textures\\Menus\\Loading\\LoadingFill");
            LoadingBackground = content.Load<Texture2D>("Textures\\Menus\\Loading\\load");
            LoadingPosts = content.Load<Texture2D>("Textures\\Menus\\Loading\\load_goal");

            loadingBounce = new SpriteAnimation("Textures\\Menus\\Loading\\Loading_bounce", new Vector2(120, 200), 48);
        }

        public override void UnloadContent()
        {
            // This releases only assets loaded through this screen's own manager. The font, splash
            // logo and transition texture came from EngineResources.content and stay loaded.
            content.Unload();
            content.Dispose();
            GC.Collect();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                // Adds the millisecond part of the frame's elapsed time, in seconds; for example,
                // a 16 ms frame adds 0.016.
                splashTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                // A timer of exactly 3 matches neither this branch nor the fade-in branch below,
                // so the alpha keeps its previous value for that frame.
                if (splashTimer > 3)
                {

                    if (splashTimer < splashTime)
                    {
                        // The fade-out runs from 255 at 3 seconds to 0 at 4 seconds; at 3.5
                        // seconds the alpha is 127.5.
                        splashLogoAlpha = (1 - (splashTimer - 3)) * 255;
                    }


                    // Loading starts while the logo is still fading out, and these calls are made
                    // on every active frame after 3 seconds.
                    Loading.LoadGameAssets();

                    Loading.UpdateLoad();
                    // The float cast stops integer division from truncating: 30 of 60 gives 0.5,
                    // not 0.
                    loadedFraction = (float)Globals.amountLoaded / Globals.amountToLoad;


                    tempSize = 0;

                    // At a fraction of 0.5 the target is halfway along the path, at (638, 413).
                    targetPosition = Vector2.Lerp(perlStartPosition, perlEndPosition, loadedFraction);
                    float angleTo = MathHelper.ToDegrees(Geometry.GetAngleBetweenVectors(perlPosition, targetPosition));
                    float distanceTo = (targetPosition - perlPosition).Length();

                    // The pearl steps at most 1.25 pixels per frame toward the target, so it
                    // trails behind the real progress and catches up once loading stops advancing.
                    if (distanceTo > 0)
                    {
                        Vector2 dir;

                        dir = Vector2.Zero;
                        // The sine and cosine of the same angle form a vector of length 1, so the
                        // step below moves exactly min(1.25, distance) pixels.
                        dir.X = (float)Math.Sin(MathHelper.ToRadians(-angleTo));
                        dir.Y = (float)Math.Cos(MathHelper.ToRadians(-angleTo));
                        perlPosition += (dir * Math.Min(1.25f, distanceTo));

                    }

                    // Because loadingTime is 0, the title screen load is requested on the first
                    // frame after full load whose elapsed time adds any milliseconds.
                    if (loadedFraction >= 1)
                    {
                        loadingTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                        if (loadingTimer > loadingTime)
                        {

                            LoadingStateScreen.Load(ScreenManager, false, true, null, GameData.mainMenuBackGround, new Vector2(-642, -362), new TitleScreen());


                        }
                    }
                }
                else if (splashTimer < 3)
                {
                    // The fade-in runs from 0 to 255 over the first three seconds; at 1.5 seconds
                    // the alpha is 127.5.
                    splashLogoAlpha = (splashTimer / 3) * 255;
                }


                

            }
            

        }
        #endregion

        /// <summary>
        /// Draws in two layers: first the loading scene after 3 seconds, then the splash logo on
        /// top until splashTime. Between 3 and 4 seconds the logo therefore fades out over the
        /// visible loading scene.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            //This is only so it doesnt show backbuffer image haphazardly
            if (splashTimer < 3)
            {
                EngineResources.graphicsManager.GraphicsDevice.Clear(Color.White);
            }
            else
            {
                EngineResources.graphicsManager.GraphicsDevice.Clear(Color.Black);
            }

            if (splashTimer > 3)
            {

                EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

                EngineResources.spriteBatch.Draw(LoadingBackground, backgroundPosition, null, Color.White, 0f,
                    new Vector2(LoadingBackground.Width / 2 , LoadingBackground.Height / 2), 
                    1, SpriteEffects.None, 1);

                // The origin is the bottom centre of the frame, so perlPosition marks the point
                // where the bouncing pearl meets the ground.
                loadingBounce.Draw(perlPosition, Color.White, 0f, new Vector2(loadingBounce.Dimentions.X / 2f, loadingBounce.Dimentions.Y), 1, SpriteEffects.None, 1);
                
                // The posts are drawn after the pearl in the same deferred batch, so they cover it
                // wherever the two overlap.
                EngineResources.spriteBatch.Draw(LoadingPosts, backgroundPosition, null, Color.White, 0f,
                    new Vector2(LoadingBackground.Width / 2, LoadingBackground.Height / 2), 
                    1, SpriteEffects.None, 1);
                
                // The percentage is truncated rather than rounded, so 0.999 shows as 99%. Half the
                // measured width is used as the origin to centre the text horizontally.
                int textWidth = (int)GameData.perlFont.MeasureString((int)(loadedFraction * 100) + "%").X;
                // LoadingPosition.Y minus 500 puts the text 300 pixels above the vertical centre
                // of the viewport.
                EngineResources.spriteBatch.DrawString(GameData.perlFont, (int)(loadedFraction * 100) + "%", new Vector2(LoadingPosition.X, LoadingPosition.Y - 500),
                    Color.White, 0f, new Vector2(textWidth/2, 75), 1, SpriteEffects.None, 1);

                EngineResources.spriteBatch.End();

                //Fade it down
                if (TransitionPosition > 0)
                    ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha, GameData.transition, this);

            }

            if (splashTimer < splashTime)
            {
                EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

                // The byte cast holds because both fade formulas keep splashLogoAlpha between 0
                // and 255 while the logo is being drawn.
                EngineResources.spriteBatch.Draw(splashLogo, Vector2.Zero, null, new Color((byte)255, (byte)255, (byte)255, (byte)splashLogoAlpha), 0,
                Vector2.Zero, 1, SpriteEffects.None, 1);

                EngineResources.spriteBatch.End();
            }
        }
    }
}
