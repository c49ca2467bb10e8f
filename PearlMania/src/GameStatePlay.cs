/*
 * Runs one play session as a screen. Initialize builds the camera and player, an optional
 * tutorial, then the pearl and level managers that are handed the player, and it starts the stage
 * music. Each Update reads input once the fade-in has ended. It then steps the player, level,
 * pearls and physics unless paused or at game end, drives the menus, rebuilds everything on a
 * restart request, and saves input as last frame's state. Draw layers the warped background, the
 * camera-space world, bloom, the screen-space HUD, the tutorial hint, the trial overlay and the
 * fade. UnloadContent stops the music, clears shared end-of-game flags and releases what
 * Initialize and LoadContent made.
 */
namespace PearlMania
{
    #region Using Statements
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Net;
    using Microsoft.Xna.Framework.Storage;
    using SplashEngine;
    using System.Diagnostics;


    #endregion
    class GameStatePlay : GameScreen
    {

        /// <summary>
        /// Created in LoadContent and passed to LevelManager by Initialize; it stays null until
        /// LoadContent has run.
        /// </summary>
        private ContentManager content;
        XNA2dCamera myCam;
        private Player player;
        PearlManager pearlManager;
        LevelManager levelManager;
        TutorialMode tutorialMode;

        /// <summary>
        /// Stage whose music was started. StopBackingMusic reads this copy rather than
        /// Globals.currentStage, so it stops that same track even if the global changes before
        /// unload.
        /// </summary>
        int currentStage;
        RenderTarget2D renderTarget;

        Stopwatch timer = new Stopwatch();
        long time;
        private bool debug = true;

        public GameStatePlay()
        {
            // One-second fade in and out. Update holds back input reading, and Draw keeps fading
            // to black, while TransitionPosition is above zero.
            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(1);

        }

        public override void Initialize()
        {

            // A restart runs this again: the last run's camera is let go and its tutorial dropped.
            if (myCam != null)
            {
                myCam.Dispose();
            }
            myCam = new XNA2dCamera();
            player = new Player(myCam, ProfileSignIn.Players[0].Input.GetPlayerIndex());
            tutorialMode = null;
            // A tutorial is made when StageData[0, 0] has a zero score and neither [0, 1] nor [0,
            // 2] is unlocked, or when Globals.tutorialOn is set. Otherwise tutorialMode stays
            // null, and Update and Draw skip it.
            if((ProfileSignIn.Players[0].saveData.StageData[0, 0].Score == 0 &&
                !ProfileSignIn.Players[0].saveData.StageData[0, 1].Unlocked &&
                !ProfileSignIn.Players[0].saveData.StageData[0, 2].Unlocked) ||
                Globals.tutorialOn)
            {
                tutorialMode = new TutorialMode(player);
                tutorialMode.Initialize();
            }


            // Built after the player because both managers take it. The level manager also takes
            // this pearl manager and the content manager, so this order has to hold.
            pearlManager = new PearlManager(player);
            pearlManager.initialize();

            levelManager = new LevelManager(player, pearlManager, content);
            levelManager.initialize();
            levelManager.LoadContent();

            // The player gets the pearl manager only now that it exists. Its tutorial link is set
            // after this and is null when no tutorial was made.
            player.Initialize(pearlManager, ScreenManager);
            player.TutorMode = tutorialMode;

            Globals.bloom.Visible = false;

            // Trial mode is switched on here when the guide reports a trial; nothing in this
            // screen switches it off.
            if (Guide.IsTrialMode)
            {
                Globals.trialMode.Active = true;
            }
            PlayBackingMusic();
            // Copied after the music starts, from the same global that PlayBackingMusic used.
            currentStage = Globals.currentStage;
        }

        void PlayBackingMusic()
        {
            // Stages 1 to 5 each have a track; any other value plays nothing.
            switch (Globals.currentStage)
            {
                case (1):
                    Globals.soundManager.PlaySound(AudioNames.Stage1);
                    break;
                case (2):
                    Globals.soundManager.PlaySound(AudioNames.Stage2);
                    break;
                case (3):
                   Globals.soundManager.PlaySound(AudioNames.Stage3);
                    break;
                case (4):
                    Globals.soundManager.PlaySound(AudioNames.Stage4);
                    break;
                case (5):
                  Globals.soundManager.PlaySound(AudioNames.Stage5);
                    break;
            }
        }

        void StopBackingMusic()
        {
            // Mirrors PlayBackingMusic but keys on the saved currentStage. AsAuthored lets the cue
            // stop with its authored release rather than cutting off at once.
            switch (currentStage)
            {
                case (1):
                    Globals.soundManager.StopSound(AudioNames.Stage1, AudioStopOptions.AsAuthored);
                    break;
                case (2):
                    Globals.soundManager.StopSound(AudioNames.Stage2, AudioStopOptions.AsAuthored);
                    break;
                case (3):
                    Globals.soundManager.StopSound(AudioNames.Stage3, AudioStopOptions.AsAuthored);
                    break;
                case (4):
                    Globals.soundManager.StopSound(AudioNames.Stage4, AudioStopOptions.AsAuthored);
                    break;
                case (5):
                    Globals.soundManager.StopSound(AudioNames.Stage5, AudioStopOptions.AsAuthored);
                    break;
            }
 
        }

        public override void LoadContent()
        {

            // The content manager is made only the first time; later loads reuse it.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            // Viewport-sized colour target with no mipmaps and no depth buffer, disposed in
            // UnloadContent.
            renderTarget = new RenderTarget2D
                (
                    SplashEngine.EngineResources.graphicsManager.GraphicsDevice,
                    SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Width,
                    SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Height,
                    false,
                    SurfaceFormat.Color, DepthFormat.None
                );
        }

        public override void UnloadContent()
        {
            StopBackingMusic();
            // Shared end-of-game flags are cleared so the next session does not start as won, over
            // or finished.
            Globals.winner = false;
            Globals.gameOver = false;
            Globals.gameFinished = false;
            tutorialMode = null;
            renderTarget.Dispose();
            levelManager = null;
            pearlManager = null;
            player = null;
            // The camera is nulled after disposal, so the null check in Initialize does not
            // dispose it a second time.
            myCam.Dispose();
            myCam = null;
            content.Unload();
            content.Dispose();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Gameplay runs only while this screen is active; the physics wait and the base update
            // below run regardless.
            if (IsActive)
            {
                if (tutorialMode != null)
                {
                    tutorialMode.Update();
                }

                // Controller state is not read until the fade-in is complete, so presses made
                // during the transition are not picked up.
                if (TransitionPosition <= 0)
                {

                    player.Input.controllerUpdate();

                }

                if (!player.Paused && !player.endGame)//THIS CODE IS HERE TO PREVENT THE UPDATES FROM EXECUTING AFTER THE PITCH
                                                      // BLACK FADE IS APPLIED WHEN CHANGING BETWEEN THE GAMEPLAY AND THE MAIN MENU
                {
                    // Order matters: player, then level, then pearls, then one physics step.
                    player.Update();
                    levelManager.Update();
                    pearlManager.Update();

                    // Elapsed milliseconds become seconds, so a 16 ms frame steps 0.016 s.
                    // TimeSpan.Milliseconds is the whole-millisecond component, so a 16.7 ms frame
                    // also steps 0.016 s.
                    SplashEngine.EngineResources.physicSimulator.Update(SplashEngine.EngineResources.gameTime.ElapsedGameTime.Milliseconds * 0.001f);
                }

                // Menus update even while paused or at game end, so the pause, win and game-over
                // screens still respond.
                player.UpdateMenus();

                // A restart rebuilds the camera, player, tutorial and both managers in place
                // without reloading content.
                if (player.RestartGame)
                {
                    Initialize();
                }

                Globals.trialMode.Update(player.Input);

                // Saved last, so next frame's press checks compare against this frame's state.
                player.Input.SetPreviousState();
            }
            if (Globals.physicsProcessor != null)
            {
                // Waits for the physics processor to go idle before the frame goes on, whether the
                // screen is active or not.
                Globals.physicsProcessor.BlockUntilIdle();
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Clear(new Color(179, 198, 277, 255));

            // Displacement is rendered before any sprite batch starts; it feeds the warp effect
            // wrapped around the background next.
            Globals.WarpComponent.RenderDisplacement();

            // The background batch uses the camera matrix, so the picture at (-642, -362) scrolls
            // and zooms with the world.
            SplashEngine.EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState,
                                                               myCam.ViewTransformationMatrix());
            {
                Globals.WarpComponent.WarpEffectBegin();
                SplashEngine.EngineResources.spriteBatch.Draw(Globals.backgroundPic, new Vector2(-642, -362), Color.White);
                Globals.WarpComponent.WarpEffectEnd();
            }

            SplashEngine.EngineResources.spriteBatch.End();


            SplashEngine.EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState,
                                                             myCam.ViewTransformationMatrix());
            // With deferred sorting, sprites draw in call order. The floor therefore sits under
            // shadows, scorch marks, level objects and the player, with the pearls on top.
            SplashEngine.EngineResources.spriteBatch.Draw(GameData.Floor, new Vector2(372, 80), Color.White);
            {



                pearlManager.DrawShadow();
                pearlManager.DrawScorch();
                levelManager.Draw();
                player.Draw();
                pearlManager.Draw();

            }

            SplashEngine.EngineResources.spriteBatch.End();

            // Bloom runs between the world batch and the HUD batch.
            Globals.bloom.Draw(SplashEngine.EngineResources.gameTime);

            // No camera matrix here, so the HUD, pause, win and game-over panels are drawn in
            // screen space.
            SplashEngine.EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            timer.Start();
            player.DrawHUD();
            player.DrawPause();
            player.DrawWinState();
            player.DrawGameOverState();



            SplashEngine.EngineResources.spriteBatch.End();
            // The tutorial begins its own sprite batch, so it is called only after the HUD batch
            // has ended.
            if (tutorialMode != null)
            {
                tutorialMode.Draw();
            }

            Globals.trialMode.Draw();

            if (TransitionPosition > 0) 
                {
                    // While transitioning, the screen fades to black by 255 - TransitionAlpha; for
                    // example, a TransitionAlpha of 55 gives 200.
                    ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha, Globals.backgroundPic, new Vector2(-642, -362), this, false);

                }


        }

    }
}
