#region File Description
//-----------------------------------------------------------------------------
// LoadingStateScreen.cs
//-----------------------------------------------------------------------------
#endregion
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using SplashEngine;
using System.Diagnostics;
using Microsoft.Xna.Framework.Input;

namespace PearlMania
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself. Normally one screen will transition off at the same time as
    /// the next screen is transitioning on, but for larger transitions that can
    /// take a longer amount of time we instead transition off the old screen, show
    /// a loading screen for a while, and then transition on to the new screen.
    /// </summary>
    public class LoadingStateScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// loadingIsSlow also decides whether a network session is looked up and whether the
        /// Loading text is drawn. fadeToBlack skips both slide graphics, so only that text can
        /// appear.
        /// </summary>
        bool loadingIsSlow;
        bool fadeToBlack;
        /// <summary>
        /// Set in Draw and read in Update, so the load starts on the first update after a draw that
        /// finds this screen alone.
        /// </summary>
        bool otherScreensAreGone;

        /// <summary>
        /// May hold null entries; those are skipped when the screens are added.
        /// </summary>
        GameScreen[] screensToLoad;
        Texture2D TransitionTexture;
        float TransitionAmount=0;

        /// <summary>
        /// The worker would draw and present frames during the load. It is not started: only the
        /// game thread may draw and present, so the last frame stays on screen meanwhile.
        /// </summary>
        Thread backgroundThread;
        EventWaitHandle backgroundThreadExit;
        GraphicsDevice graphicsDevice;
        NetworkSession networkSession;
        /// <summary>
        /// Base time for the GameTime values the worker would build; captured when the load is
        /// performed.
        /// </summary>
        GameTime loadStartTime;
        TimeSpan loadAnimationTimer;

        Vector2 slidePosition;
        Vector2 ControllingScreenPosition;
        Vector2 StartPosition;

        XNA2dCamera camera;
        #endregion

        #region Initialization
        /// <summary>
        /// The constructor is private: loading screens should
        /// be activated via the static Load method instead.
        /// </summary>
        private LoadingStateScreen(ScreenManager screenManager, bool loadingIsSlow,
                                   GameScreen[] screensToLoad, Texture2D transitionTexture,
                                   Vector2 controllingScreenPosition)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(.5);

            TransitionTexture = transitionTexture;
            ControllingScreenPosition = controllingScreenPosition;

            // Create our background worker thread. It is not started: only the game thread may
            // draw, so the load screen animation stops while the other game screens load.
            backgroundThread = new Thread(BackgroundWorkerThread);
            backgroundThreadExit = new ManualResetEvent(false);
            // The slide graphic starts one full width left of the screen, so it is hidden at the
            // start of the lerp. For a 400-pixel-wide graphic that is x = -400.
            StartPosition = new Vector2(-GameData.transition.Width, 0);
            TransitionAmount = 0;
            graphicsDevice = screenManager.GraphicsDevice;

            // Without a registered NetworkSession service the lookup gives null, and
            // networkSession stays null.
            if (loadingIsSlow)
            {
                IServiceProvider serviceProvider = screenManager.Game.Services;
                networkSession = (NetworkSession)serviceProvider.GetService(
                                                            typeof(NetworkSession));
            }
        }

        /// <summary>
        /// Same as the first constructor, plus the fadeToBlack choice.
        /// </summary>
        private LoadingStateScreen(ScreenManager screenManager, bool loadingIsSlow, bool FadeToBlack,
                                   GameScreen[] screensToLoad, Texture2D transitionTexture,
                                   Vector2 controllingScreenPosition)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(.5);
            fadeToBlack = FadeToBlack;

            TransitionTexture = transitionTexture;
            ControllingScreenPosition = controllingScreenPosition;

            // Create our background worker thread. It is not started: only the game thread may
            // draw, so the load screen animation stops while the other game screens load.
            backgroundThread = new Thread(BackgroundWorkerThread);
            backgroundThreadExit = new ManualResetEvent(false);
            StartPosition = new Vector2(-GameData.transition.Width, 0);
            TransitionAmount = 0;
            graphicsDevice = screenManager.GraphicsDevice;

            if (loadingIsSlow)
            {
                IServiceProvider serviceProvider = screenManager.Game.Services;
                networkSession = (NetworkSession)serviceProvider.GetService(
                                                            typeof(NetworkSession));
            }
        }

        /// <summary>
        /// Adds a camera whose view matrix applies to the backdrop only.
        /// </summary>
        private LoadingStateScreen(ScreenManager screenManager, bool loadingIsSlow, bool FadeToBlack,
                                   GameScreen[] screensToLoad, Texture2D transitionTexture,
                                   Vector2 controllingScreenPosition, XNA2dCamera Camera)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(.5);
            fadeToBlack = FadeToBlack;
            camera = Camera;
            TransitionTexture = transitionTexture;
            ControllingScreenPosition = controllingScreenPosition;

            // Create our background worker thread. It is not started: only the game thread may
            // draw, so the load screen animation stops while the other game screens load.
            backgroundThread = new Thread(BackgroundWorkerThread);
            backgroundThreadExit = new ManualResetEvent(false);
            StartPosition = new Vector2(-GameData.transition.Width, 0);
            TransitionAmount = 0;
            graphicsDevice = screenManager.GraphicsDevice;

            if (loadingIsSlow)
            {
                IServiceProvider serviceProvider = screenManager.Game.Services;
                networkSession = (NetworkSession)serviceProvider.GetService(
                                                            typeof(NetworkSession));
            }
        }

        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, 
                                PlayerIndex? controllingPlayer,Texture2D TransitionTexture,Vector2 controllingScreenPosition, 
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingStateScreen loadingScreen = new LoadingStateScreen(screenManager,
                                                                       loadingIsSlow,
                                                                       screensToLoad, TransitionTexture,
                                                                       controllingScreenPosition);
            // The loading screen goes in after the others are told to exit. The one-screen test in
            // Draw is met only once they have left the screen list.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow, bool fadeToBlack,
                                PlayerIndex? controllingPlayer, Texture2D TransitionTexture, Vector2 controllingScreenPosition,
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingStateScreen loadingScreen = new LoadingStateScreen(screenManager,
                                                                       loadingIsSlow,
                                                                       fadeToBlack,
                                                                       screensToLoad, TransitionTexture,
                                                                       controllingScreenPosition);
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow, bool fadeToBlack,
                                PlayerIndex? controllingPlayer, Texture2D TransitionTexture, Vector2 controllingScreenPosition,
                                XNA2dCamera Camera, params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingStateScreen loadingScreen = new LoadingStateScreen(screenManager,
                                                                       loadingIsSlow,
                                                                       fadeToBlack,
                                                                       screensToLoad, TransitionTexture,
                                                                       controllingScreenPosition, Camera);
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }
        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (otherScreensAreGone)
            {
                // backgroundThread is never cleared, so this always holds here.
                if (backgroundThread != null)
                {
                    loadStartTime = gameTime;
                }

                // Remove the loading screen.
                ScreenManager.RemoveScreen(this);

                // Activate the screens that we just loaded.
                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                if (backgroundThread != null)
                {
                    // Shut down the background thread.
                    backgroundThreadExit.Set();
                }

                // Some games use the frame time immediately after loading,
                // so make sure it is not excessively long.
                ScreenManager.Game.ResetElapsedTime();
            }
        }


        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough to just test
            // ScreenState == TransitionState.OnScreen: we only want to load when
            // the UI is fully transitioned off, not when it is only partway gone.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                otherScreensAreGone = true;
            }
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Index 0 is the bottom of the screen list; once this screen is alone it is this
            // screen's own value. 0 puts the graphic at StartPosition and 1 at x = 1280, whatever
            // the viewport width. With a 400-pixel graphic, 0.25 gives -400 + 1680 × 0.25 = 20.
            slidePosition = Vector2.Lerp(StartPosition,new Vector2(1280,StartPosition.Y), ScreenManager.GetScreens()[0].TransitionPosition);


            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            if (!fadeToBlack)
            {
                // With a camera, the backdrop goes through its view matrix. The slide graphic
                // below uses a separate batch without it, so it stays fixed to the screen.
                if (camera != null)
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, camera.ViewTransformationMatrix());
                else
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend); 
                // Without a texture, a black rectangle spans X - 1400 to X + viewport.Width - 400;
                // a 1280-wide viewport and X = 440 give -960 to 1320. With a texture, it sits
                // viewport.Width - 70 pixels left of X, shifted by ControllingScreenPosition.
                if (TransitionTexture == null)
                    spriteBatch.Draw(ScreenManager.blankTexture, new Rectangle((int)(slidePosition.X - 1400), 0, viewport.Width + 1000, viewport.Height), new Color(0, 0, 0, 255));
                else
                    spriteBatch.Draw(TransitionTexture,new Vector2((int)(slidePosition.X - viewport.Width + 70), 0) + ControllingScreenPosition, new Color(255, 255, 255, 255));
                spriteBatch.End();
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                // Drawn 10 pixels right of the lerped position and after the backdrop, so it lies
                // on top of it.
                spriteBatch.Draw(GameData.transition, new Vector2(slidePosition.X + 10, slidePosition.Y), Color.White);
                spriteBatch.End();
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load basically
            // instantly.
            if (loadingIsSlow)
            {
                string message = "Loading";
                // Center the text in the viewport.
               
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                // Measured before the dots are appended, so the text does not shift as they grow.
                Vector2 textSize = GameData.perlFont.MeasureString(message);

                Vector2 textPosition = (viewportSize - textSize) / 2;

                // Fades with this screen's own transition alpha.
                Color color = new Color(255, 255, 255, TransitionAlpha);

                // Animate the loading message.
                loadAnimationTimer += gameTime.ElapsedGameTime;

                // Five dots a second, wrapping to none every two seconds, so 0 to 9 dots. At 1.3
                // s, 1.3 × 5 = 6.5 gives 6 dots; at 2.1 s, 10.5 % 10 gives 0.
                int steps = (int)((loadAnimationTimer.TotalSeconds * 5) % 10);
                message += new string('.', steps);

                // Draw the text.
                spriteBatch.Begin();
                spriteBatch.DrawString(GameData.perlFont, message, textPosition, color);
                spriteBatch.End();
            }
        }


        /// <summary>
        /// Worker thread procedure for loading and animating the loading screen.
        /// </summary>
        void BackgroundWorkerThread()
        {
            long lastTime = Stopwatch.GetTimestamp();

            // WaitOne returns true only once backgroundThreadExit is set. Otherwise it times out
            // after 10 ms, so a frame is drawn about every 10 ms plus drawing time.
            while (!backgroundThreadExit.WaitOne(10, false))
            {
                GameTime gameTime = GetGameTime(ref lastTime);

                DrawLoadAnimation(gameTime);
            }
        }


        /// <summary>
        /// Fake up a GameTime object using the system stopwatch,
        /// so we can continue to use the same animation code during loading.
        /// </summary>
        GameTime GetGameTime(ref long lastTime)
        {
            long currentTime = Stopwatch.GetTimestamp();

            long elapsedTimestamps = currentTime - lastTime;

            lastTime = currentTime;

            // Converts Stopwatch units to TimeSpan ticks (10,000,000 a second), multiplying first
            // to keep precision. With a 3,000,000 Hz stopwatch, 30,000 units give 30,000 ×
            // 10,000,000 / 3,000,000 = 100,000 ticks, or 10 ms.
            TimeSpan elapsedRealTime = TimeSpan.FromTicks(elapsedTimestamps * TimeSpan.TicksPerSecond /
                                                              Stopwatch.Frequency);

            // Real and game totals both take the load start plus this frame's elapsed time.
            return new GameTime(loadStartTime.TotalRealTime + elapsedRealTime,
                                elapsedRealTime);
        }


        /// <summary>
        /// Updates the busy indicator animation while the background thread is doing the load.
        /// </summary>
        void DrawLoadAnimation(GameTime gameTime)
        {
            // Don't try to draw if the graphics device is lost or disposed.
            if ((graphicsDevice == null) || graphicsDevice.IsDisposed)
                return;

            // Present is called here because frames drawn on the worker bypass the game's own draw
            // and present cycle. On any failure the device reference is dropped, so every later
            // call returns at the check above and the animation stops for the rest of the load.
            try
            {
                // Draw the animation.
                Draw(gameTime);

                // Present the animation frame.
                graphicsDevice.Present();
            }
            catch
            {
                // If anything went wrong drawing the animation, there is nothing
                // much sensible we can do. Lets just avoid throwing another
                // exception which could mask whatever the original problem was.
                graphicsDevice = null;
            }
        }


        /// <summary>
        /// Updates the network session while loading.
        /// </summary>
        void UpdateNetworkSession()
        {
            // Don't try to update if there is no network session.
            if ((networkSession == null) ||
                (networkSession.SessionState == NetworkSessionState.Ended))
                return;

            try
            {
                networkSession.Update();
            }
            catch
            {
                // If anything went wrong updating the session, there is nothing
                // much sensible we can do. Lets just avoid throwing another
                // exception which could mask whatever the original problem was.
                networkSession = null;
            }
        }
        #endregion
    }
}
