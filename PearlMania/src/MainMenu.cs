/*
 * Runs the game's main menu screen and a small static helper that tracks the signed-in gamer
 * profile for player slot 0. ProfileSignIn asks the guide for a sign-in when no gamer is present,
 * then starts one asynchronous profile read whose callback fills in the gamer picture. MainMenu
 * sets up the shared player, pearl and level managers from GameData, steps physics and input each
 * frame, and loads another screen when Globals.menuType changes. Globals.TempMainMenuType picks
 * which menu sign is dimmed. Draw layers the warped background, world objects, menu signs,
 * screen-space prompts, a bomb hint, the title and the transition fades.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using SplashEngine;

namespace PearlMania
{
    #region ProfileSignIn

    /// <summary>
    /// Holds one slot per supported player; every array here has length 1, so only index 0 is
    /// valid. The static index field carries the slot from ValidProfileSignedIn into the
    /// asynchronous callback, so only one profile read can be tracked at a time.
    /// </summary>
    public static class ProfileSignIn
    {
        static int index = 0;
        static Player[] players = new Player[1];

        public static Player[] Players
        {
            get { return players; }
        }

        /// <summary>
        /// Opens the sign-in panel for one pane, with online profiles not required, unless the
        /// guide is already showing. Clearing loaded makes the next ValidProfileSignedIn call start
        /// a fresh profile read once someone signs in.
        /// </summary>
        static void GetProfile()
        {
            if (!Guide.IsVisible)
            {
                Guide.ShowSignIn(1, false);
                loaded[index] = false;
            }
        }
        /// <summary>
        /// Returns false and asks for a sign-in when no gamer is signed in at this index; otherwise
        /// it binds the gamer to players[Index], which must already be non-null, and returns true.
        /// The profile read starts only once per sign-in, guarded by loaded, and is skipped while
        /// the guide is visible. Skipping it leaves loaded false, so a later call retries.
        /// </summary>
        public static bool ValidProfileSignedIn(int Index)
        {
            if (Gamer.SignedInGamers[(PlayerIndex)Index] == null)
            {
                GetProfile();
                return false;
            }
            else
                players[Index].Gamer = Gamer.SignedInGamers[(PlayerIndex)Index];


            if (!loaded[Index])
            {
                if (!Guide.IsVisible)
                {
                    // Stored before BeginGetProfile because the callback has no other way to know
                    // which slot it belongs to.
                    index = Index;
                    players[Index].Gamer.BeginGetProfile(GetProfile, null);
                    Gamertag[Index] = players[Index].Gamer.Gamertag;
                    loaded[Index] = true;
                }
            }
            return true;
        }
        /// <summary>
        /// Completion callback for BeginGetProfile. It stores the profile and copies its gamer
        /// picture into GamerPic for the slot saved in index. Any exception from EndGetProfile is
        /// caught and dropped, so GamerPic stays unchanged on failure.
        /// </summary>
        static void GetProfile(IAsyncResult result)
        {
            try
            {
                if (result != null)
                {
                    if (result.IsCompleted)
                    {
                        players[index].Profile = Players[index].Gamer.EndGetProfile(result);
                        GamerPic[index] = players[index].Profile.GamerPicture;
                    }

                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Empties the slot entirely and clears loaded, so a later ValidProfileSignedIn on this
        /// index would first need players[index] to be assigned again.
        /// </summary>
        public static void RemovePlayer(int index)
        {
            players[index] = null;
            GamerPic[index] = null;
            Gamertag[index] = null;
            loaded[index] = false;
        }

        /// <summary>
        /// Filled by the asynchronous profile callback, so it can be null for some frames after
        /// sign-in even though Gamertag is already set.
        /// </summary>
        public static Texture2D[] GamerPic = new Texture2D[1];
        public static string[] Gamertag = new string[1];
        static bool[] loaded = new bool[1];
    }



    #endregion 
    public class MainMenu : GameScreen
    {
        ContentManager content;
        XNA2dCamera myCam;
        Player player;
        PearlManager pearlManager;
        LevelManager levelManager;
        Texture2D menuFloor;
        Texture2D achievements;
        Texture2D playGame;
        Texture2D returnToDash;
        Texture2D HighScores;
        Texture2D helperDots;
        /// <summary>
        /// helperTimer counts seconds in Draw until helperTime passes, and then the bomb hint
        /// slides in. helperHeight is how many pixels of the hint texture rise above the bottom
        /// edge of the viewport.
        /// </summary>
        float helperTimer, helperTime;
        float helperHeight;
        /// <summary>
        /// Alpha per menu sign, in the 0..255 range and cast to byte when drawn. NSAlpha is never
        /// read or written in this class.
        /// </summary>
        float ACAlpha, RDAlpha, PGAlpha, HSAlpha, NSAlpha;
        /// <summary>
        /// False while the hint shows the bomb texture and true while it shows the boom texture.
        /// </summary>
        bool BombState;
        /// <summary>
        /// Picks which fade Draw uses once the transition starts moving again: FadeToBlack when
        /// leaving the menu, FadeBackBufferToBlack otherwise.
        /// </summary>
        bool Exiting;
        Texture2D titleImage;

        /// <summary>
        /// timer gathers seconds once the transition has finished. time is never assigned in this
        /// class, so it stays 0 and the title fade starts as soon as the screen is fully on.
        /// </summary>
        float timer, time;
        float titleAlpha;
        public MainMenu()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);

            #region reset stage and round
            Globals.currentRound = 0;
            Globals.currentStage = 0;
            #endregion


        }

    
        /// <summary>
        /// Order matters: physics and the pearl manager are set up before player.Initialize, which
        /// receives the pearl manager. Input is copied from ProfileSignIn.Players[0], so that slot
        /// must be filled before this screen starts. The shared player gets this screen's camera at
        /// half zoom, so world drawing happens at 0.5 scale.
        /// </summary>
        public override void Initialize()
        {
            GC.Collect();
            // LoadContent uses the same null check, so only one ContentManager is created
            // whichever of the two creates it.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            #region Globals
            Globals.MainMenuActive = true;
            Globals.menuType = MainMenuType.None;
            Globals.TempMainMenuType = MainMenuType.None;
            #endregion

            myCam = new XNA2dCamera();
            myCam.Zoom = new Vector2(.5f);

            GameData.player.Input.SetPlayerIndex(ProfileSignIn.Players[0].Input.GetPlayerIndex());

            GameData.player.Camera = myCam;
            GameData.player.ZoomAmount = .5f;
            player = GameData.player;
            pearlManager = GameData.pearlManager;
            levelManager = GameData.levelManager;
            levelManager.InitPhysics();
            pearlManager.initialize();
            pearlManager.InitPrevPerls();

            player.Initialize(pearlManager, ScreenManager);
            // Start values are 255, but the first Update overwrites every sign alpha: 225 when the
            // sign is not selected, or a value ramping down toward 112.5 when it is. RDAlpha
            // starts at 0 and, if Dash is already selected, stays 0 because the ramp only runs
            // above 112.5.
            ACAlpha = 255f;
            PGAlpha = 255f;
            HSAlpha = 255f;
            RDAlpha = 0f;
            helperTimer = 0f;
            helperTime = 5f;
            helperHeight = 0f;
            titleAlpha = 255;
            BombState = false;
            Exiting = false;
            Globals.backgroundPic = GameData.backGround2;

            if (Guide.IsTrialMode)
            {
                Globals.trialMode.Active = true;
            }

        }
        /// <summary>
        /// All menu textures come from this screen's own ContentManager, so UnloadContent frees
        /// them without touching GameData's shared textures.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            titleImage = content.Load<Texture2D>
                (@"Textures\Menus\MainMenu\title");

            menuFloor = content.Load<Texture2D>
                (@"Textures\Menus\Levelselect\menuFloor");
            achievements = content.Load<Texture2D>
                (@"Textures\Menus\MainMenu\achevements");
            playGame = content.Load<Texture2D>
                (@"Textures\Menus\MainMenu\play");
            HighScores = content.Load<Texture2D>
                (@"Textures\Menus\MainMenu\highscores");
            returnToDash = content.Load<Texture2D>
                (@"Textures\Menus\MainMenu\returntodash");

            helperDots = content.Load<Texture2D>(@"Textures\Helpers\helperDots");
        }
        public override void UnloadContent()
        {
            content.Unload();
            GC.Collect();
        }
        /// <summary>
        /// Waits for the physics processor to go idle first, so the pearl, level and simulator
        /// updates below do not overlap a physics step still running.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (Globals.physicsProcessor != null)
            {
                Globals.physicsProcessor.BlockUntilIdle();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive == true)
            {



                Globals.memoryCard.Update(gameTime);
                #region Player Update if transition is done
			
                    // Controller state is only refreshed once the transition has fully finished.
                    // Before that, the Back and Delete checks below read whatever state was stored
                    // last.
                    if (base.TransitionPosition <= 0.0f)
                        player.Input.controllerUpdate();
                    // Back on a pad or Delete on a keyboard plays the menu sound, marks the screen
                    // as exiting, and loads the title screen.
                    if (player.Input.isButtonPressed(Buttons.Back) || player.Input.isKeyPressed(Keys.Delete))
                    {
                        Globals.soundManager.PlaySoundWithOverlay("menu - menu 1 dry");
                        Exiting = true;
                        LoadingStateScreen.Load(ScreenManager, false, true, null, GameData.menuFloor, Vector2.Zero, new TitleScreen());
                    }

                    if (base.TransitionPosition <= 0.0f)
                    {
                        timer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;


                        // Fades the title over one second after timer passes time. For example,
                        // with time 0 and timer 0.5, Amount is 0.5 and titleAlpha is Lerp(255, 0,
                        // 0.5) = 127.5. Only after more than one second does player.UpdateMainMenu
                        // run, so the player cannot act until the title is gone.
                        if (timer > time)
                        {
                            float Amount = (timer - time) / (1f);
                            Amount = MathHelper.Clamp(Amount, 0, 1);
                            titleAlpha = MathHelper.Lerp(255f, 0, Amount);
                            if (timer - time > 1.0f)
                                player.UpdateMainMenu();
                        }
                    }
                   
                #endregion
                pearlManager.Update();
                levelManager.Update();
                // Converts elapsed milliseconds to seconds, so a 16 ms frame advances the
                // simulator by 0.016.
                EngineResources.physicSimulator.Update
                    (EngineResources.gameTime.ElapsedGameTime.Milliseconds * 0.001f);
                #region Trial Update
                Globals.trialMode.Update(player.Input);
                #endregion
                // Saved after every read of input this frame, so the next frame's pressed checks
                // compare against this frame.
                player.Input.SetPreviousState();


                #region menu changing code
                // PlayGame resets round and stage and clears both menu type globals before loading
                // LevelSelect. The Options and Awards branches only load their screen.
                if (Globals.menuType == MainMenuType.PlayGame)
                {
                    Globals.currentRound = 0;
                    Globals.currentStage = 0;
                    Globals.MainMenuActive = false;
                    Globals.menuType = MainMenuType.None;
                    Globals.TempMainMenuType = MainMenuType.None;
                    LoadingStateScreen.Load(ScreenManager, false, null, GameData.menuFloor, Vector2.Zero, new LevelSelect());
                }
                else if (Globals.menuType == MainMenuType.Dash)
                {
                    
                    // Switching to the credits screen stops the menu music with its authored fade
                    // and raises Globals.isCreditsOn before loading Credits over the main menu
                    // background.
                    base.TransitionOnTime=TimeSpan.FromSeconds(2.0f);
                    Exiting = true;
                    Globals.soundManager.StopSound(AudioNames.MenuMusic,Microsoft.Xna.Framework.Audio.AudioStopOptions.AsAuthored);
                    Globals.isCreditsOn = true;
                    LoadingStateScreen.Load(ScreenManager, false, true, null, GameData.mainMenuBackGround, new Vector2(-642, -362), new Credits());
                }
                else if (Globals.menuType == MainMenuType.Options)
                {
                    LoadingStateScreen.Load(ScreenManager, false, null, GameData.menuFloor, Vector2.Zero, new Options());
                }

                else if (Globals.menuType == MainMenuType.Awards)
                {
                    LoadingStateScreen.Load(ScreenManager, false, null, GameData.menuFloor, Vector2.Zero, new Awards());
                }
                #endregion

                #region Menu Change Alpha Values
                // The selected sign fades down by 5 per update and stops at 112.5, and every other
                // sign snaps back to 225. From 225 it takes 23 updates: after 22 it is 115, and
                // the 23rd gives 110, which is clamped to 112.5. When drawn, that is cast to byte
                // 112. HSAlpha follows the Options selection although it is applied to the
                // HighScores texture in Draw.
                if (Globals.TempMainMenuType == MainMenuType.PlayGame)
                {

                    if (PGAlpha > 112.5f)
                    {
                        PGAlpha -= 5f;
                        if (PGAlpha < 112.5f)
                            PGAlpha = 112.5f;
                    }

                }
                else
                {
                    PGAlpha = 225.0f;
                }

                if (Globals.TempMainMenuType == MainMenuType.Awards)
                {
                    if (ACAlpha > 112.5f)
                    {
                        ACAlpha -= 5f;
                        if (ACAlpha < 112.5f)
                            ACAlpha = 112.5f;
                    }

                }
                else
                {
                    ACAlpha = 225.0f;
                }

                if (Globals.TempMainMenuType == MainMenuType.Dash)
                {
                    if (RDAlpha > 112.5f)
                    {
                        RDAlpha -= 5f;
                        if (RDAlpha < 112.5f)
                            RDAlpha = 112.5f;
                    }
                }
                else
                {
                    RDAlpha = 225.0f;
                }

                if (Globals.TempMainMenuType == MainMenuType.Options)
                {
                    if (HSAlpha > 112.5f)
                    {
                        HSAlpha -= 5f;
                        if (HSAlpha < 112.5f)
                            HSAlpha = 112.5f;
                    }
                }
                else
                {
                    HSAlpha = 225.0f;
                    
                }
                #endregion

        }
        }

        /// <summary>
        /// Several SpriteBatch passes run in a fixed order, so later passes sit on top. First comes
        /// the warped background, then world objects and menu signs in camera space. Next come
        /// screen-space prompts and the bomb hint, then trial mode, then a background overlay that
        /// fades with the transition, then the title, and last the fade to black.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            EngineResources.graphicsManager.GraphicsDevice.Clear
                (new Color(179, 198, 277, 255));

            Globals.WarpComponent.RenderDisplacement();


            EngineResources.spriteBatch.Begin
                (SpriteBlendMode.AlphaBlend,
                SpriteSortMode.Deferred,
                SaveStateMode.SaveState,
                myCam.ViewTransformationMatrix());

            // Only the background is drawn inside the warp effect, and that batch is ended before
            // the world pass begins.
            Globals.WarpComponent.WarpEffectBegin();
            if (Globals.randomOn)
                EngineResources.spriteBatch.Draw(
                    GameData.floor_xtra_copy,
                    new Vector2(-642, -362),
                    Color.White); 
            else
                EngineResources.spriteBatch.Draw(
                    GameData.mainMenuBackGround,
                    new Vector2(-642,-362),
                    Color.White);
            Globals.WarpComponent.WarpEffectEnd();
            EngineResources.spriteBatch.End();
            EngineResources.spriteBatch.Begin
                (SpriteBlendMode.AlphaBlend,
                SpriteSortMode.Deferred,
                SaveStateMode.SaveState,
                myCam.ViewTransformationMatrix());
            EngineResources.spriteBatch.Draw(
                helperDots,
                Vector2.Zero,
                Color.White);

            pearlManager.DrawShadow();
            pearlManager.DrawScorch();
            levelManager.Draw();
            player.Draw();
            // Menu signs are drawn in world space through the camera, centred on their own
            // midpoints, with the alpha from Update.
            EngineResources.spriteBatch.Draw(
                achievements,
                new Vector2(1080+3f, 130f),
                null,
                new Color((byte)255, (byte)255, (byte)255, (byte)ACAlpha),
                0f,
                new Vector2(achievements.Width / 2, achievements.Height / 2), 
                1f, 
                SpriteEffects.None,
                1f);
            EngineResources.spriteBatch.Draw(
                playGame,
                new Vector2(1080+3f, 364f),
                null,
                new Color((byte)255, (byte)255, (byte)255, (byte)PGAlpha),
                0f,
                new Vector2(playGame.Width / 2, playGame.Height / 2),
                1f,
                SpriteEffects.None,
                1f);

            EngineResources.spriteBatch.Draw(
                HighScores,
                new Vector2(1080+3f, 599f),
                null,
                new Color((byte)255, (byte)255, (byte)255, (byte)HSAlpha),
                0f,
                new Vector2(HighScores.Width / 2, HighScores.Height / 2),
                1f,
                SpriteEffects.None,
                1f);
            EngineResources.spriteBatch.Draw(
                returnToDash,
                new Vector2(1080+280f, 364f),
                null,
                new Color((byte)255, (byte)255, (byte)255, (byte)RDAlpha),
                0f,
                new Vector2(returnToDash.Width / 2, returnToDash.Height / 2),
                1f,
                SpriteEffects.None,
                1f);


            pearlManager.Draw();
            EngineResources.spriteBatch.End();
            // Begin with no matrix draws in screen space, so these prompts stay fixed near the
            // bottom-left whatever the camera does.
            EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            GameData.pressStart.Draw
                (new Vector2(150f,
                EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - 50),
                Color.White,
                0f,
                new Vector2(GameData.pressStart.Dimentions.X / 2,
                GameData.pressStart.Dimentions.Y / 2),
                1f,
                SpriteEffects.FlipHorizontally,
                1f);
            EngineResources.spriteBatch.Draw
                (GameData.restart,
                new Vector2(220f,
                EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - 50),
                null,
                Color.White,
                0f,
                new Vector2(GameData.restart.Width / 2,
                GameData.restart.Height / 2),
                1f,
                SpriteEffects.None,
                1f);
            // The hint timer advances in Draw rather than Update, so it runs whenever the screen
            // draws. After 5 seconds it slides the bomb hint up 10 pixels per frame until it is
            // within 5 pixels of the texture height. When the player places a bomb it slides back
            // down, and at 0 it switches to the boom hint. That hint rises the same way and slides
            // down once the explosion is active. Reaching 0 again resets the timer, so the cycle
            // repeats after another 5 seconds.
            helperTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;
            if (helperTimer > helperTime)
            {
                if (BombState)
                {
                    if (player.bomb.ExplosionActive)
                    {
                        if (helperHeight > 0)
                            helperHeight -= 10;
                        if (helperHeight <= 0)
                        {
                            helperTimer = 0f;
                            helperHeight = 0f;
                            BombState = false;
                        }
                    }
                    else
                    {
                        if (helperHeight < GameData.bboom.Height - 5)
                            helperHeight += 10;
                    }

                    // The origin is at the top centre, so the y position of viewport height minus
                    // helperHeight shows exactly helperHeight pixels of the texture.
                    EngineResources.spriteBatch.Draw(
                    GameData.bboom,
                    new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                        EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - helperHeight),
                        null,
                        new Color((byte)255, (byte)255, (byte)255, (byte)ACAlpha),
                    0f,
                    new Vector2(GameData.bboom.Width / 2, 0),
                    1f,
                    SpriteEffects.None,
                    1f);
                }
                else
                {
                    if (player.bomb.Placed)
                    {
                        if (helperHeight > 0)
                            helperHeight -= 10;
                        if (helperHeight <= 0)
                        {
                            BombState = true;
                        }
                    }
                    else
                    {
                        if (helperHeight < GameData.bbomb.Height - 5)
                            helperHeight += 10;
                    }

                    EngineResources.spriteBatch.Draw(
                    GameData.bbomb,
                    new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                        EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - helperHeight),
                        null,
                        new Color((byte)255, (byte)255, (byte)255, (byte)ACAlpha),
                    0f,
                    new Vector2(GameData.bbomb.Width / 2, 0),
                    1f,
                    SpriteEffects.None,
                    1f);
                }
             
            }



            MemoryCard.DrawNoSaveScreen();


            EngineResources.spriteBatch.End();
            
            // Trial mode draws between the batches, so it must be free to open its own.
            Globals.trialMode.Draw();
            EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend,
                SpriteSortMode.Deferred, SaveStateMode.SaveState, myCam.ViewTransformationMatrix());
           
            // Redraws the background with alpha equal to TransitionPosition times 255. It fully
            // covers the scene at position 1 and vanishes at 0, so the menu fades in as the
            // transition completes.
            if (Globals.randomOn)
                EngineResources.spriteBatch.Draw(
                    GameData.floor_xtra_copy,
                    new Vector2(-642, -362),
                    new Color((byte)255, (byte)255, (byte)255, (byte)(base.TransitionPosition * 255f)));
            else
                EngineResources.spriteBatch.Draw(
                    GameData.mainMenuBackGround,
                    new Vector2(-642, -362),
                    new Color((byte)255, (byte)255, (byte)255, (byte)(base.TransitionPosition * 255f)));
            EngineResources.spriteBatch.End();

            EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            EngineResources.spriteBatch.Draw(titleImage, new Vector2(100 + 80, 0),
                new Color((byte)255, (byte)255, (byte)255, (byte)titleAlpha));
            EngineResources.spriteBatch.End();

            EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend,
                SpriteSortMode.Deferred, SaveStateMode.SaveState, myCam.ViewTransformationMatrix());

            // Fades only after the title has fully faded out. A screen that is not exiting uses
            // FadeBackBufferToBlack with the inverse of TransitionAlpha. An exiting screen uses
            // FadeToBlack outside any batch, scaled from TransitionPosition, for example 0.5 gives
            // 127.
            if (base.TransitionPosition > 0 && titleAlpha == 0 && !Exiting)
            {
                ScreenManager.FadeBackBufferToBlack(255 - base.TransitionAlpha,
                    GameData.mainMenuBackGround, new Vector2(-642, -362), this, true);
            }
            EngineResources.spriteBatch.End();
            if (base.TransitionPosition > 0 && titleAlpha == 0 && Exiting)
                ScreenManager.FadeToBlack((int)(base.TransitionPosition * 255), GameData.blankTexture, this);
        }
    }
}
