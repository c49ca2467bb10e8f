/*
 * Handles one player on the pearl board. It reads gamepad and keyboard input through an Input
 * object, moves either the selected pearl or the bomb, drives the camera zoom and HUD fade, and
 * draws the selection marker, HUD and end-of-round screens. Each frame the caller runs
 * UpdateMainMenu or Update for the board, UpdateMenus for the pause, win and game-over overlays,
 * and then the Draw methods. Round state is shared through static Globals flags such as gameOver,
 * winner, the bomb count, the score and bloom, which Initialize resets and the overlays read. A
 * camera must be set before Initialize, because Initialize builds the Bomb from it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using SplashEngine;
using SaveDataExtension;

namespace PearlMania
{
    public class Player
    {
        /// <summary>
        /// Where the selection marker is drawn; it follows the selected pearl as it moves.
        /// </summary>
        Vector2 position = Vector2.Zero;
        /// <summary>
        /// Movement for the current frame in pixels per second, summed from stick and arrow-key
        /// input by CalculateVelocity and cleared to zero at the end of each Update or
        /// UpdateMainMenu, so input never carries into the next frame.
        /// </summary>
        Vector2 velocity = Vector2.Zero;
        /// <summary>
        /// Set only by the constructors or the write-only Camera property; Initialize hands it to
        /// the Bomb, so it has to be set before Initialize runs.
        /// </summary>
        XNA2dCamera camera;
        Input input;
        PearlManager pearlManager;
        public Bomb bomb;
        /// <summary>
        /// Null when nothing is being moved; otherwise either a pearl taken from pearlManager or
        /// the bomb.
        /// </summary>
        Obj selectedObject;
        /// <summary>
        /// Camera scale that the update methods keep between 0.5 and 1.0; UpdateCamera also derives
        /// the HUD transparency from it.
        /// </summary>
        float zoomAmount;
        /// <summary>
        /// resetTimer counts the seconds since a reset began, and once it passes resetTime (1.5
        /// seconds, set in Initialize) the board is restored.
        /// </summary>
        float resetTimer, resetTime;
        /// <summary>
        /// True from the X press that follows an explosion until resetTime has elapsed; while true,
        /// the zoom eases back toward 1.0.
        /// </summary>
        public bool reset;
        bool paused;
        /// <summary>
        /// HUD transparency from 0 to 255, cast to byte when drawing, so every change is clamped to
        /// that range.
        /// </summary>
        float HUDAlpha;
        ComfirmationBox comBox;
        public WinScreen winScreen;
        public GameOverScreen gameOverScreen;
        PauseMenu pauseMenu;
        public bool endGame;
        /// <summary>
        /// Seconds since the round was won or lost; the end overlay opens once it passes 1 second.
        /// </summary>
        float endTimer;
        public PlayerSaveData saveData;
        /// <summary>
        /// Round clock shown on the end screens; it is stopped while paused and once the round
        /// ends.
        /// </summary>
        Timer timer;
        bool restartGame;
        public Gamer Gamer;
        public GamerProfile Profile;
        ScreenManager screenManager;

        /// <summary>
        /// zoomOut is the direction toggled by RightShoulder or Z, and the two sound flags are each
        /// armed by the opposite direction, so each zoom sound starts once per change of direction.
        /// </summary>
        bool zoomOutSound, zoomInSound, zoomOut;

        #region Properties
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }
        public XNA2dCamera Camera
        {
            set { camera = value; }
        }
        public Input Input
        {
            get { return input; }
            set { input = value; }
        }
        public Obj SelectedObject
        {
            get { return selectedObject; }
            set { selectedObject = value; }
        }
        public float ZoomAmount
        {
            get { return zoomAmount; }
            set { zoomAmount = value; }
        }
        public bool Paused
        {
            get { return paused; }
        }
        TutorialMode tutorialMode;
        public TutorialMode TutorMode
        {
            get { return tutorialMode; }
            set { tutorialMode = value; }
        }
        public bool RestartGame
        {
            get { return restartGame; }
            set { restartGame = value; }
        }
        #endregion

        /// <summary>
        /// This constructor sets neither camera nor zoomAmount, so zoomAmount starts at 0 and
        /// Camera must be assigned before Initialize.
        /// </summary>
        public Player(PlayerIndex index)
        {
            input = new Input(index, EngineResources.game);
            saveData = new PlayerSaveData();
            InitSaveData();

            zoomOutSound = false;
            zoomInSound = false;
            zoomOut = true;
        }
        /// <summary>
        /// Initializes the saveData with default level data
        /// </summary>
        void InitSaveData()
        {

            EngineResources.content.Load<List<LevelData>>("Xml\\SaveData");
            // Fills every cell of the two-dimensional StageData grid (GetLength(0) rows by
            // GetLength(1) columns) with a fresh LevelData.
            for (int i = 0; i < saveData.StageData.GetLength(0); i++)
            {
                for (int j = 0; j < saveData.StageData.GetLength(1); j++)
                {
                    saveData.StageData[i, j] = new LevelData();
                }
            }
        }
        /// <summary>
        /// Starts at a zoom of 1.0, the top of the range the update methods keep.
        /// </summary>
        public Player(XNA2dCamera Camera, PlayerIndex index)
        {
            camera = Camera;
            input = new Input(index, EngineResources.game);
            saveData = new PlayerSaveData();
            zoomAmount = 1.0f;
            zoomOutSound = false;
            zoomInSound = false;
            zoomOut = true;
        }
        public Player(XNA2dCamera Camera, PlayerIndex index, float ZoomAmount)
        {
            camera = Camera;
            input = new Input(index, EngineResources.game);
            saveData = new PlayerSaveData();
            zoomAmount = ZoomAmount;
            zoomOutSound = false;
            zoomInSound = false;
            zoomOut = true;
        }
        /// <summary>
        /// Must be called before any Update or Draw, because the bomb, menus, end screens and timer
        /// are all created here; it also resets the shared round Globals.
        /// </summary>
        public void Initialize(PearlManager PearlManager, ScreenManager ScreenManager)
        {
            screenManager = ScreenManager;
            // Integer division centres the marker on the viewport, so a 1280x720 viewport gives
            // (640, 360).
            position = new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2);
            bomb = new Bomb(camera);
            bomb.Initialize(input, PearlManager);
            pearlManager = PearlManager;
            resetTimer = 0.0f;
            HUDAlpha = 255;
            // A reset restores the board after 1.5 seconds.
            resetTime = 1.5f;
            reset = false;
            comBox = new ComfirmationBox(input);
            pauseMenu = new PauseMenu(input);
            gameOverScreen = new GameOverScreen(this, input, new Vector2(270, 230),
                new Vector2(1023, 230), screenManager);
            // Each round starts with 10 bombs and a score of 0, and the string copies are
            // refreshed at the same time so the HUD shows matching values.
            Globals.NumberOfBombs = 10;
            Globals.NumberOfBombsString = Globals.NumberOfBombs.ToString();
            Globals.gameFinished = false;
            Globals.winner = false;
            Globals.gameOver = false;
            Globals.Score = 0;
            Globals.ScoreString = Globals.Score.ToString();
            endGame = false;
            winScreen = new WinScreen(input, new Vector2(270, 230), new Vector2(1023, 230), screenManager);
            timer = new Timer();
            endTimer = 0.0f;
            // The round clock counts from Initialize, not from the first Update.
            timer.Start();

            //main menu is active!!!
            if (Globals.MainMenuActive)
            {
                // In the main menu the bomb starts selected instead of a pearl.
                selectedObject = bomb;
            }
        }
        public void LoadContent()
        {
        }
        /// <summary>
        /// Updates for the main menu.
        /// </summary>
        public void UpdateMainMenu()
        {
            float dt = (float)EngineResources.gameTime.ElapsedGameTime.TotalSeconds;

            bomb.Update();
            // PlaceBombMenu runs before ActivateBombMenu, and it needs the bomb to be Active
            // already, so one B press on an inactive bomb only activates it and does not also
            // place it in the same frame.
            PlaceBombMenu();
            ChangeSelection();
            ResetPerl();
            ActivateBombMenu();
            // While the explosion plays, the selection is dropped and the zoom eases down at 0.5
            // per second, clamped at 0.5; from 1.0 at 60 fps (dt ≈ 0.0167) this takes about one
            // second.
            if (bomb.ExplosionActive == true && reset == false)
            {
                selectedObject = null;
                if (zoomAmount > 0.5f)
                {
                    zoomAmount -= 0.5f * dt;
                }
                if (zoomAmount < 0.5f)
                {
                    zoomAmount = 0.5f;
                }
            }
            if (reset == true)
            {
                // Uses the frame's whole milliseconds, so a 16.67 ms frame adds 0.016 seconds.
                resetTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                if (resetTimer > resetTime)
                {
                    bomb.Reset();
                    // Unlike Update, the menu reactivates the bomb right after resetting it, so
                    // the demo can go on without a B press.
                    bomb.ActivateBomb();
                    pearlManager.Reset();
                    if (TutorMode != null)
                    {
                        TutorMode.Reset();
                    }
                    resetTimer = 0.0f;
                    reset = false;
                    Globals.TempMainMenuType = MainMenuType.None;
                }
                // Zoom eases back up at 1.0 per second, so going from 0.5 to 1.0 takes half a
                // second.
                if (zoomAmount < 1.0f)
                {
                    zoomAmount += 1.0f * dt;
                }
                if (zoomAmount >= 1.0f)
                {
                    zoomAmount = 1.0f;
                }
            }
            // Applied before UpdateCamera changes zoomAmount again; UpdateCamera only re-applies
            // the zoom at its own start, so a zoom change made there reaches the camera on the
            // next frame.
            camera.Zoom = new Vector2(zoomAmount, zoomAmount);
            UpdateSelectedMenuObject(dt);
            // Cleared after the selected object has moved and before UpdateCamera, which does not
            // use velocity.
            velocity = Vector2.Zero;
            UpdateCamera(dt);
        }
        void ResetPerl()
        {
            // The reset guard makes one X press count once per explosion, and X has no effect
            // until an explosion is active.
            if ((input.isButtonPressed(Buttons.X) || input.isKeyPressed(Keys.X)) && reset == false && bomb.ExplosionActive == true)
            {
                reset = true;
                for (int i = 0; i < pearlManager.Pearls.Count; i++)
                {
                    // Each pearl is exploded before pearlManager.Reset runs when resetTime has
                    // elapsed.
                    pearlManager.Pearls[i].ExplodePearl();
                }

                // Having no bombs left when the board resets ends the round as a loss.
                if (Globals.NumberOfBombs == 0)
                {
                    Globals.gameOver = true;
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Pirate);
                }
            }
        }
        void ActivateBomb()
        {
            // Gameplay version of activation: it needs at least one bomb remaining, which
            // ActivateBombMenu does not check.
            if ((input.isButtonPressed(Buttons.B) || input.isKeyPressed(Keys.B)))
            {           
                if (bomb.Active == false && Globals.NumberOfBombs > 0)
                {
                    bomb.ActivateBomb();
                    selectedObject = bomb;
                    bomb.Moveable = true;
                    // The selection sound loop starts together with the bomb becoming the moveable
                    // selection.
                    GameData.Selection.PlayLoop();
                }
            }
        }
        void ActivateBombMenu()
        {
            if ((input.isButtonPressed(Buttons.B) || input.isKeyPressed(Keys.B)))
            {
                if (bomb.Active == false)
                {
                    bomb.ActivateBomb();
                    selectedObject = bomb;
                    bomb.Moveable = true;
                }
            }
        }
        void ChangeSelection()
        {
            // A cycles to the pearl at the index from GetNextPearl, so Pearls must not be empty;
            // it is ignored while an explosion plays.
            if (input.isButtonPressed(Buttons.A) || input.isKeyPressed(Keys.A))
            {
                if (bomb.ExplosionActive == false)
                {
                    if (selectedObject != null)
                    {
                        // Stops the previous object's drift before the selection changes.
                        selectedObject.velocity = Vector2.Zero;
                    }
                    Pearl nextPearl = pearlManager.Pearls[pearlManager.GetNextPearl()];
                    // Choosing the pearl that is already selected changes nothing apart from
                    // zeroing its velocity.
                    if (nextPearl != selectedObject)
                    {
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.BallSelect);
                        selectedObject = nextPearl;
                        GameData.Selection.PlayLoop();
                        pearlManager.SelectedPearl = selectedObject;
                        position = selectedObject.Position;
                        // Marking the bomb as not moveable lets a later B press reselect it
                        // through SelectBomb instead of placing it through PlaceBomb.
                        bomb.Moveable = false;
                    }
                }
            }
        }
        void PlaceBombMenu()
        {
            if (input.isButtonPressed(Buttons.B) || input.isKeyPressed(Keys.B))
            {
                // The menu version places the bomb whether or not it is the moveable selection.
                if (bomb.Active == true && bomb.Placed == false && bomb.ExplosionActive == false)
                {
                    bomb.PlaceBomb();
                    if ( selectedObject != null )
                    {
                        // The object that was being moved stops, and nothing stays selected after
                        // placing.
                        selectedObject.velocity = Vector2.Zero;
                        selectedObject = null;
                    }
                }
            }
        }
        void PlaceBomb()
        {
            if ((input.isButtonPressed(Buttons.B) || input.isKeyPressed(Keys.B)))
            {
                // The gameplay version also requires Moveable, so the bomb can only be placed
                // while it is the object under control.
                if (bomb.Active == true && bomb.Moveable == true && bomb.Placed == false && bomb.ExplosionActive == false)
                {
                    bomb.PlaceBomb();
                    if (selectedObject != null)
                    {
                        selectedObject.velocity = Vector2.Zero;
                        selectedObject = null;
                    }
                }
            }
        }
        void SelectBomb()
        {
            if (input.isButtonPressed(Buttons.B) || input.isKeyPressed(Keys.B))
            {
                // Update runs PlaceBomb before SelectBomb, so the B press that reselects an
                // unmoveable bomb does not place it in the same frame.
                if (bomb.Active == true && bomb.Moveable == false && bomb.ExplosionActive == false)
                {
                    bomb.Moveable = true;
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.BallSelect);
                    selectedObject = bomb;
                    GameData.Selection.PlayLoop();
                }
            }
        }
        /// <summary>
        /// Updates for the game
        /// </summary>
        public void Update()
        {
            float dt = (float)EngineResources.gameTime.ElapsedGameTime.TotalSeconds;

            if (Globals.winner == false && Globals.gameOver == false)
            {
                bomb.Update();
                PlaceBomb();
                SelectBomb();
                ChangeSelection();
                ResetPerl();
                ActivateBomb();
            }
            // Same zoom-down as in UpdateMainMenu: 0.5 per second with a floor of 0.5.
            if (bomb.ExplosionActive == true && reset == false)
            {
                selectedObject = null;
                if (zoomAmount > 0.5f)
                {
                    zoomAmount -= 0.5f * dt;
                }
                if (zoomAmount < 0.5f)
                {
                    zoomAmount = 0.5f;
                }
            }
            if (reset == true)
            {
                resetTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                if (resetTimer > resetTime)
                {
                    // Unlike the menu path, the bomb is not reactivated here; the player has to
                    // press B.
                    bomb.Reset();
                    pearlManager.Reset();
                    if (TutorMode != null)
                    {
                        TutorMode.Reset();
                    }
                    resetTimer = 0.0f;
                    reset = false;
                }
                if (zoomAmount < 1.0f)
                {
                    zoomAmount += 1.0f * dt;
                }

                if (zoomAmount >= 1.0f)
                {
                    zoomAmount = 1.0f;
                }
            }

            camera.Zoom = new Vector2(zoomAmount, zoomAmount);

            // Movement comes before CheckCollisions, which clamps the object to the board using
            // the same velocity and dt.
            UpdateSelectedObject(dt);
            CheckCollisions(dt);
            velocity = Vector2.Zero;
            UpdateCamera(dt);
        }
        void UpdatePauseState()
        {
            // Pausing is turned off once the round is decided, so the end screens cannot be
            // covered by the pause menu.
            if (Globals.gameOver || Globals.winner)
            {
                return;
            }
            // Forward pause state to Tutorial mode if this is what we are playing.
            if (TutorMode != null)
            {
                // Forwarded before the toggle below, so the tutorial sees the pause state from the
                // previous frame.
                TutorMode.Paused = Paused;
            }
            comBox.Update();
            pauseMenu.Update();
            if (input.isButtonPressed(Buttons.Start) || input.isKeyPressed(Keys.Enter))
            {
                // Unpausing with Start is refused while the confirmation box is open.
                if (paused && !comBox.Active)
                {
                    pauseMenu.Active = false;
                    paused = false;
                    Globals.bloom.Visible = false;
                    timer.Start();
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1); 
                }
                else if (!paused)
                {
                    paused = true;
                    // Stopping the clock keeps paused time out of the round time shown on the end
                    // screens.
                    timer.Stop();
                    pauseMenu.Active = true;
                    // Loads preset 4 into the bloom settings, and the bloom is then made visible
                    // as the pause background.
                    ApplyPauseBlur();
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1); 
                    GameData.starCursor.Reset();
                    GameData.starCursor.PlayLoop();
                    Globals.bloom.Visible = true;
                }
            }

            if (paused)
            {
                // The HUD fades in by 10 per frame while paused and is clamped at 255 so the byte
                // cast stays valid.
                HUDAlpha += 10;
                if (HUDAlpha > 255)
                {
                    HUDAlpha = 255;
                }
            }
        }
        /// <summary>
        /// Runs the win, game-over and pause checks in that order; the pause check returns early
        /// once the round is decided.
        /// </summary>
        public void UpdateMenus()
        {
            UpdateWinState();
            UpdateGameOverState();
            UpdatePauseState();

            if (endGame == true)
            {
                // After the round ends the HUD fades out by 10 per frame, so it goes from 255 to 0
                // in about 26 frames.
                HUDAlpha -= 10;
                if (HUDAlpha < 0)
                {
                    HUDAlpha = 0;
                }
            }

            if (comBox.Active == false)
            {
                // A confirms in the pause menu: a true response resumes and restarts the clock,
                // and a false one opens the confirmation box in place of the menu.
                if ((input.isButtonPressed(Buttons.A) || input.isKeyPressed(Keys.A)) && paused == true)
                {
                    if (pauseMenu.GetResponce())
                    {
                        paused = false;
                        Globals.bloom.Visible = false;
                        timer.Start();
                        
                    }
                    else
                    {
                        
                        comBox.Active = true;
                        pauseMenu.Active = false;
                    }
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1); 
                }
            }
            else
            {
                if (input.isButtonPressed(Buttons.A) || input.isKeyPressed(Keys.A))
                {
                    // In the confirmation box, a true response goes back to the pause menu; a
                    // false one loads LevelSelect after decrementing the round and stage counters.
                    if (comBox.GetResponce())
                    {
                        pauseMenu.Active = true;
                    }
                    else
                    {
                        Globals.currentRound--;
                        Globals.currentStage--;
                        LoadingStateScreen.Load(screenManager, false, null, GameData.menuFloor, Vector2.Zero, new LevelSelect());
                        
                    }
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                }
            }
        }
        void UpdateGameOverState()
        {
            // The game-over screen is updated only while trialContinue is set.
            if (Globals.trialMode.trialContinue)
            {
                gameOverScreen.Update();
            }
            if (Globals.gameOver && !endGame)
            {
                // endTimer stops counting once endGame is set, so it measures only the delay
                // before the overlay opens.
                endTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                timer.Stop();
            }
            if (Globals.gameOver)
            {
                 // The overlay opens once more than 1 second has passed since the loss, and only
                 // while trialContinue is set; endGame makes this happen just once.
                 if (!endGame && endTimer > 1.0f && Globals.trialMode.trialContinue)
                 {
                     timer.Stop();
                     gameOverScreen.Active = true;
                     endGame = true;
                     ApplyPauseBlur();
                     GameData.starCursor.Reset();
                     GameData.starCursor.PlayLoop();
                     Globals.bloom.Visible = true;
                 }
                 // In trial mode an A press sets trialContinue, which lets the overlay open on a
                 // later frame.
                 if (Guide.IsTrialMode && (input.isButtonPressed(Buttons.A) || input.isKeyPressed(Keys.A)))
                 {
                     Globals.trialMode.trialContinue = true;
                 }
            }
        }
        void UpdateWinState()
        {
            // Unlike the game-over screen, the win screen is updated every frame.
            winScreen.Update();
            if (Globals.winner && !endGame)
            {
                // Win and loss share endTimer, using the same one-second delay.
                endTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                timer.Stop();
            }
            if (Globals.winner)
            {
                if (!endGame && endTimer > 1.0f && Globals.trialMode.trialContinue)
                {
                    timer.Stop();
                    winScreen.Active = true;
                    endGame = true;
                    ApplyPauseBlur();
                    GameData.starCursor.Reset();
                    GameData.starCursor.PlayLoop();
                    Globals.bloom.Visible = true;
                }
                if (Guide.IsTrialMode && (input.isButtonPressed(Buttons.A) || input.isKeyPressed(Keys.A)))
                {
                    Globals.trialMode.trialContinue = true;
                }
            }
        }
        /// <summary>
        /// Updates the camera zoom and the HUD transparency
        /// </summary>
        /// <param name="time"></param>
        void UpdateCamera(float time)
        {
            if (bomb.ExplosionActive == false)
            {
                camera.Zoom = new Vector2(zoomAmount, zoomAmount);
                // RightShoulder or Z flips the zoom direction, which then persists across frames.
                if (input.isButtonPressed(Buttons.RightShoulder) || input.isKeyPressed(Keys.Z))
                {
                    if (zoomOut)
                    {
                        zoomOut = false;
                    }
                    else
                    {
                        zoomOut = true;
                    }
                }

                if (zoomOut)
                {
                    zoomOutSound = true;
                    // The opposite sound is stopped every frame; the new one plays only if
                    // zoomInSound was armed by the other branch, so on the very first frame
                    // neither sound plays.
                    Globals.soundManager.StopSound(AudioNames.ZoomIn, AudioStopOptions.Immediate);
                    if (zoomInSound)
	                {
	                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.ZoomOut);
                        zoomInSound = false;
	                }
                    if (zoomAmount < 1.0)
                    {
                        // Moves at 2.0 per second, so a full sweep from 0.5 to 1.0 takes 0.25
                        // seconds, clamped at 1.0.
                        zoomAmount += 2.0f * time;
                    }
                    if (zoomAmount >= 1.0f)
                    {
                        zoomAmount = 1.0f;
                    }
                }
                else
                {
                    // Zooming the other way uses the same rate with a floor of 0.5.
                    if (zoomAmount > 0.5f)
                    {
                        zoomAmount -= 2.0f * time;
                    }
                    if (zoomAmount < 0.5f)
                    {
                        zoomAmount = 0.5f;
                    }
                    zoomInSound = true;
                    Globals.soundManager.StopSound(AudioNames.ZoomOut, AudioStopOptions.Immediate);
                    if (zoomOutSound)
                    {
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.ZoomIn);
                        zoomOutSound = false;
	                }
                }
            }
            if (bomb.ExplosionActive == false)
            {
                // Maps the zoom linearly onto the alpha: 1.0 gives 255, 0.75 gives 127.5 and 0.5
                // gives 0, so the HUD is hidden at the lowest zoom.
                HUDAlpha = ((zoomAmount * 2.0f) - 1.0f) * 255.0f;
            }
            else
            {
                // During an explosion the HUD fades back in by 10 per frame, up to 255.
                if (HUDAlpha < 255)
                {
                    HUDAlpha += 10;
                    if (HUDAlpha > 255)
                    {
                        HUDAlpha = 255;
                    }
                }
            }
        }
        /// <summary>
        /// Updates a selected menu object
        /// </summary>
        /// <param name="time"></param>
        void UpdateSelectedMenuObject(float time)
        {
            // The bomb is left out here, so in the menu only pearls can be steered.
            if (selectedObject != null && selectedObject.ObjType != (int)ObjectType.bomb)
            {
                // The left stick takes priority over the right, and the speed is 250 times half
                // the stick length, so full deflection (length 1) gives 125 pixels per second.
                if (input.ThumbSticks.Left.Length() > 0)
                {
                    float length = input.ThumbSticks.Left.Length() / 2;
                    CalculateVelocity(input.UpdateThumbStickAngle(input.ThumbSticks.Left), 250.0f * length);
                }
                else
                    if (input.ThumbSticks.Right.Length() > 0)
                {
                    float rightLength = input.ThumbSticks.Right.Length() / 2;
                    CalculateVelocity(input.UpdateThumbStickAngle(input.ThumbSticks.Right), 250.0f * rightLength);
                }
                // Arrow keys build a direction vector with Up as +Y; their velocity is added on
                // top of any stick velocity from this frame.
                Vector2 pcInput = Vector2.Zero;
                if (input.isKeyboardButtonHeld(Keys.Up))
                {
                    pcInput += new Vector2(0, 1);
                }
                if (input.isKeyboardButtonHeld(Keys.Down))
                {
                    pcInput += new Vector2(0, -1);
                }
                if (input.isKeyboardButtonHeld(Keys.Left))
                {
                    pcInput += new Vector2(-1, 0);
                }
                if (input.isKeyboardButtonHeld(Keys.Right))
                {
                    pcInput += new Vector2(1, 0);
                }
                if (pcInput.Length() > 0)
                {
                    // One arrow gives length 1 and so 125 pixels per second; two arrows held
                    // together give length √2 ≈ 1.414 and about 176.8 pixels per second.
                    float length = pcInput.Length() / 2;
                    CalculateVelocity(input.UpdateThumbStickAngle(pcInput), 250.0f * length);
                }
                selectedObject.Position += time * velocity;

                if (selectedObject.ObjType == (int)ObjectType.bluePearl || selectedObject.ObjType == (int)ObjectType.greenPearl ||
                    selectedObject.ObjType == (int)ObjectType.purplePearl || selectedObject.ObjType == (int)ObjectType.yellowPearl ||
                    selectedObject.ObjType == (int)ObjectType.reversePearl)
                {
                    // Pearls are moved through their physics body, and the marker position follows
                    // the object.
                    Pearl pearl = (Pearl)selectedObject;
                    pearl._circleBody.Position += time * velocity;
                    position = selectedObject.Position;
                }
                else
                {
                    selectedObject.Position += time * velocity;
                }
            }
        }
        /// <summary>
        /// Updates a selected object
        /// </summary>
        /// <param name="time"></param>
        void UpdateSelectedObject(float time)
        {
            if (selectedObject != null && bomb.ExplosionActive == false)
            {
                // Same stick rule as in the menu: left over right, with 125 pixels per second at
                // full deflection.
                if (input.ThumbSticks.Left.Length() > 0)
                {
                    float length = input.ThumbSticks.Left.Length() / 2;
                    CalculateVelocity(input.UpdateThumbStickAngle(input.ThumbSticks.Left), 250.0f * length);
                }
                else
                    if (input.ThumbSticks.Right.Length() > 0)
                {
                    float rightLength = input.ThumbSticks.Right.Length() / 2;
                    CalculateVelocity(input.UpdateThumbStickAngle(input.ThumbSticks.Right), 250.0f * rightLength);
                }
                    // Keyboard input adds to the stick velocity in the same way as in the menu
                    // variant.
                    Vector2 pcInput = Vector2.Zero;
                    if (input.isKeyboardButtonHeld(Keys.Up))
                    {
                        pcInput += new Vector2(0, 1);
                    }
                    if (input.isKeyboardButtonHeld(Keys.Down))
                    {
                        pcInput += new Vector2(0, -1);
                    }
                    if (input.isKeyboardButtonHeld(Keys.Left))
                    {
                        pcInput += new Vector2(-1, 0);
                    }
                    if (input.isKeyboardButtonHeld(Keys.Right))
                    {
                        pcInput += new Vector2(1, 0);
                    }
                    if (pcInput.Length() > 0)
                    {
                        float length = pcInput.Length() / 2;
                        CalculateVelocity(input.UpdateThumbStickAngle(pcInput), 250.0f * length);
                    }
                if (selectedObject.ObjType == (int)ObjectType.bluePearl || selectedObject.ObjType == (int)ObjectType.greenPearl ||
                    selectedObject.ObjType == (int)ObjectType.purplePearl || selectedObject.ObjType == (int)ObjectType.yellowPearl ||
                    selectedObject.ObjType == (int)ObjectType.reversePearl)
                {
                    Pearl pearl = (Pearl)selectedObject;
                    // A pearl only moves while InsideFloor holds. Its Position is then copied from
                    // the body so the drawn object, the physics body and the marker stay together.
                    if (pearl.InsideFloor())
                    {
                        pearl._circleBody.Position += time * velocity;
                        selectedObject.Position = pearl._circleBody.Position;
                        position = selectedObject.Position;
                    }
                }
                else
                {
                    // Any object that is not a pearl, such as the bomb, is moved directly by its
                    // Position.
                    selectedObject.Position += time * velocity;
                }
            }
        }
        /// <summary>
        /// A helper function to calculate the velocity
        /// </summary>
        /// <param name="rotation"></param>
        /// <param name="speed"></param>
        void CalculateVelocity(float rotation, float speed)
        {
            Vector2 direction = Vector2.Zero;
            // A NaN angle leaves the direction at zero, so that input adds no velocity.
            if ( !float.IsNaN(rotation) )
	        {
                // An angle of 0 gives (0, -1), pointing up on screen, and π/2 gives (1, 0); the
                // result is added to velocity, so several inputs in one frame add up.
                direction.X = (float)Math.Sin(rotation);
                direction.Y = -(float)Math.Cos(rotation);
	        }
            velocity += direction * speed;
        }
        void CheckAllAwardsWon()
        {
            // ConseptUnlocked is set only when all five award flags are set.
            if (saveData.mexicanUnlocked && saveData.inOffPerlUnlocked && saveData.hundredBouncesUnlocked &&
                saveData.fiveBouncesInGoalUnlocked && saveData.tenBouncesInGoalUnlocked)
            {
                saveData.ConseptUnlocked = true;
            }
        }
        /// <summary>
        /// Keeps the selected object within the board bounds
        /// </summary>
        /// <param name="time"></param>
        void CheckCollisions(float time)
        {
            if (selectedObject != null )
            {
                Vector2 clampedPosition = selectedObject.Position;
                // Example: width 40, x = 390, velocity.x = -300, dt = 0.0167 gives a predicted x
                // of 385, and 385 − 20 = 365 is below 374, so x becomes 374 + 20 = 394.
                if ((clampedPosition + time * velocity).X - selectedObject.Dimentions.X / 2 < 374)
                {
                    clampedPosition.X = 374 + selectedObject.Dimentions.X / 2;
                    selectedObject.Position = clampedPosition;
                    position = clampedPosition;
                }
                if ((clampedPosition + time * velocity).X + selectedObject.Dimentions.X / 2 > 930)
                {
                    clampedPosition.X = 930 - selectedObject.Dimentions.X / 2;
                    selectedObject.Position = clampedPosition;
                    position = clampedPosition;
                }
                // Each test uses clampedPosition as already changed by the earlier tests, so a
                // corner is clamped on both axes in one call.
                if ((clampedPosition + time * velocity).Y - selectedObject.Dimentions.Y / 2 < 60)
                {
                    clampedPosition.Y = 60 + selectedObject.Dimentions.Y / 2;
                    selectedObject.Position = clampedPosition;
                    position = clampedPosition;
                }
                if ((clampedPosition + time * velocity).Y + selectedObject.Dimentions.Y / 2 > 665)
                {
                    clampedPosition.Y = 665 - selectedObject.Dimentions.Y / 2;
                    selectedObject.Position = clampedPosition;
                    position = clampedPosition;
                }
                if ( selectedObject.ObjType == (int)ObjectType.bluePearl || selectedObject.ObjType == (int)ObjectType.greenPearl ||
                         selectedObject.ObjType == (int)ObjectType.purplePearl || selectedObject.ObjType == (int)ObjectType.yellowPearl||
                         selectedObject.ObjType == (int)ObjectType.reversePearl)
                {
                    Pearl pearl = (Pearl)selectedObject;
                    // The pearl's body is always set to clampedPosition, which is its current
                    // Position when no edge was hit.
                    pearl._circleBody.Position = clampedPosition;
                }
            }
        }
        /// <summary>
        /// Draws the screen
        /// </summary>
        public void Draw()
        {
            // A white marker goes at the player position for a pearl, and a red one at the bomb
            // for the bomb outside the main menu; no marker is drawn during an explosion.
            if (selectedObject != null && selectedObject.ObjType != (int)ObjectType.bomb && bomb.ExplosionActive == false)
            {
                GameData.Selection.Draw(Position, Color.White, 0, new Vector2(GameData.Selection.Dimentions.X / 2,
                     GameData.Selection.Dimentions.Y / 2), 1.0f, SpriteEffects.None, 1.0f);
            }
            else if (selectedObject != null && selectedObject.ObjType == (int)ObjectType.bomb && 
                bomb.ExplosionActive == false && Globals.MainMenuActive == false)
            {
                GameData.Selection.Draw(bomb.Position, Color.Red, 0, new Vector2(GameData.Selection.Dimentions.X / 2,
                    GameData.Selection.Dimentions.Y / 2), 1.0f, SpriteEffects.None, 1.0f);
            }
            // The bomb itself is drawn every frame.
            bomb.Draw();
        }
        /// <summary>
        /// Like the other draw methods, it must be called between SpriteBatch Begin and End;
        /// HUDAlpha is cast to byte here, which is why it is clamped to 0 to 255.
        /// </summary>
        public void DrawHUD()
        {
            EngineResources.spriteBatch.Draw(GameData.scoreHolder, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                75), null, new Color((byte)255, (byte)255, (byte)255, (byte)HUDAlpha), 0, new Vector2(GameData.scoreHolder.Width / 2,
                GameData.scoreHolder.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
            EngineResources.spriteBatch.Draw(GameData.scoreStars, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                75), null, new Color((byte)255, (byte)255, (byte)255, (byte)HUDAlpha), 0, new Vector2(GameData.scoreStars.Width / 2,
                GameData.scoreStars.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
            EngineResources.spriteBatch.Draw(GameData.bombs_quantity, new Vector2(120, 70), null, new Color((byte)255, (byte)255, (byte)255, (byte)HUDAlpha), 0, new Vector2(GameData.bombs_quantity.Width / 2,
                GameData.bombs_quantity.Height / 2), 1.0f, SpriteEffects.None, 1.0f);

            // Text is centred by using half of the measured string size as the origin, and then
            // drawn at a scale of 0.2.
            Vector2 length = GameData.perlFont.MeasureString(Globals.NumberOfBombsString);
            EngineResources.spriteBatch.DrawString(GameData.perlFont, Globals.NumberOfBombsString, new Vector2(120, 70), new Color((byte)255, (byte)255, (byte)255, (byte)HUDAlpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.2f, SpriteEffects.None, 1.0f);
            
            length = GameData.perlFont.MeasureString(Globals.ScoreString);
            EngineResources.spriteBatch.DrawString(GameData.perlFont, Globals.ScoreString, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, 45), new Color((byte)255, (byte)128, (byte)128, (byte)HUDAlpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.32f, SpriteEffects.None, 1.0f);
        }
        void ApplyPauseBlur()
        {
            // Copies six fields of bloom preset 4 into the live bloom settings; making the bloom
            // visible is left to the callers.
            Globals.bloom.Settings.BaseIntensity = BloomSettings.PresetSettings[4].BaseIntensity;
            Globals.bloom.Settings.BaseSaturation = BloomSettings.PresetSettings[4].BaseSaturation;
            Globals.bloom.Settings.BloomIntensity = BloomSettings.PresetSettings[4].BloomIntensity;
            Globals.bloom.Settings.BloomSaturation = BloomSettings.PresetSettings[4].BloomSaturation;
            Globals.bloom.Settings.BloomThreshold = BloomSettings.PresetSettings[4].BloomThreshold;
            Globals.bloom.Settings.BlurAmount = BloomSettings.PresetSettings[4].BlurAmount;
         }
        public void DrawPause()
        {
            // The pause menu is drawn before the confirmation box, so the box appears on top.
            pauseMenu.Draw();
            comBox.Draw();
        }
        public void DrawGameOverState()
        {
            // Everything on this screen fades with gameOverScreen.Alpha.
            if (Globals.gameOver)
            {
                gameOverScreen.Draw(GameData.gameOverScreen, 0.5f, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                    EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2 - 44));
                EngineResources.spriteBatch.Draw(GameData.endScreen_bad, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                    EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null, new Color(255, 255, 255, gameOverScreen.Alpha), 0, new Vector2(GameData.endScreen_bad.Width / 2,
                    GameData.endScreen_bad.Height / 2), 0.25f, SpriteEffects.None, 1.0f);

                // The round time is written as minutes, a colon and seconds from the round clock,
                // centred over the clock icon at (520, 570).
                Vector2 length = GameData.perlFont.MeasureString(timer.GetMinutes().ToString() + ":" + timer.GetSeconds().ToString());
                EngineResources.spriteBatch.DrawString(GameData.perlFont, timer.GetMinutes().ToString() + ":" + timer.GetSeconds().ToString()
                                            , new Vector2(520, 570), new Color(255, 128, 128, gameOverScreen.Alpha), 0, new Vector2(length.X / 2, length.Y / 2),
                                            0.32f, SpriteEffects.None, 1.0f);
                EngineResources.spriteBatch.Draw(GameData.clock, new Vector2(520, 570), null, new Color(255, 255, 255, gameOverScreen.Alpha),
                    0, new Vector2(GameData.clock.Width / 2, GameData.clock.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                EngineResources.spriteBatch.Draw(GameData.scoreStars, new Vector2(646, 218), null, new Color(255, 255, 255, gameOverScreen.Alpha), 0, new Vector2(GameData.scoreStars.Width / 2,
                    GameData.scoreStars.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                EngineResources.spriteBatch.Draw(GameData.bombs_quantity, new Vector2(775, 571), null, new Color(255, 255, 255, gameOverScreen.Alpha),
                    0, new Vector2(GameData.bombs_quantity.Width / 2, GameData.bombs_quantity.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                length = GameData.perlFont.MeasureString("0");
                EngineResources.spriteBatch.DrawString(GameData.perlFont, "0", new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2 + 8, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2 + 35), new Color(255, 255, 255, gameOverScreen.Alpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.8f, SpriteEffects.None, 1.0f);
                // The measured and drawn strings both come from the same bomb count, so the
                // centring matches the text.
                length = GameData.perlFont.MeasureString(Globals.NumberOfBombsString);
                EngineResources.spriteBatch.DrawString(GameData.perlFont, Globals.NumberOfBombs.ToString(), new Vector2(775, 571), new Color(255, 255, 255, gameOverScreen.Alpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.2f, SpriteEffects.None, 1.0f);
                length = GameData.perlFont.MeasureString(Globals.ScoreString);
                EngineResources.spriteBatch.DrawString(GameData.perlFont, Globals.Score.ToString(), new Vector2(646, 188), new Color(255, 128, 128, gameOverScreen.Alpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.32f, SpriteEffects.None, 1.0f);
                // The top score is drawn below the round score at the same x.
                length = GameData.perlFont.MeasureString(Globals.topScore.ToString());
                EngineResources.spriteBatch.DrawString(GameData.perlFont, Globals.topScore.ToString(), new Vector2(646, 246), new Color(255, 128, 128, gameOverScreen.Alpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.32f, SpriteEffects.None, 1.0f);
            }
        }
        public void DrawWinState()
        {
            if (Globals.winner)
            {
                // Same layout as the game-over screen, but with the win background, a −31 offset
                // and the fade taken from winScreen.Alpha.
                winScreen.Draw(GameData.winScreen, 0.5f, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                    EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2 - 31));

                EngineResources.spriteBatch.Draw(GameData.endGameBackground, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                    EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null, new Color(255, 255, 255, winScreen.Alpha), 0, new Vector2(GameData.endGameBackground.Width / 2,
                    GameData.endGameBackground.Height / 2), 0.25f, SpriteEffects.None, 1.0f);

                // The round time is drawn from the round clock that UpdateWinState stopped when
                // the round was won.
                Vector2 length = GameData.perlFont.MeasureString(timer.GetMinutes().ToString() + ":" + timer.GetSeconds().ToString());
                EngineResources.spriteBatch.DrawString(GameData.perlFont, timer.GetMinutes().ToString() + ":" + timer.GetSeconds().ToString()
                                            , new Vector2(520, 570), new Color(255, 128, 128, winScreen.Alpha), 0, new Vector2(length.X / 2, length.Y / 2), 
                                            0.32f, SpriteEffects.None, 1.0f);
                EngineResources.spriteBatch.Draw(GameData.clock, new Vector2(520, 570), null, new Color(255, 255, 255, winScreen.Alpha),
                    0, new Vector2(GameData.clock.Width / 2, GameData.clock.Height / 2), 1.0f, SpriteEffects.None, 1.0f);

                EngineResources.spriteBatch.Draw(GameData.scoreStars, new Vector2(646, 218), null, new Color(255, 255, 255, winScreen.Alpha), 0, new Vector2(GameData.scoreStars.Width / 2,
                    GameData.scoreStars.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                EngineResources.spriteBatch.Draw(GameData.bombs_quantity, new Vector2(775, 571), null, new Color(255, 255, 255, winScreen.Alpha),
                    0, new Vector2(GameData.bombs_quantity.Width / 2, GameData.bombs_quantity.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                length = GameData.perlFont.MeasureString(Globals.NumberOfBombsString);
                EngineResources.spriteBatch.DrawString(GameData.perlFont, Globals.NumberOfBombs.ToString(), new Vector2(775, 571), new Color(255, 255, 255, winScreen.Alpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.2f, SpriteEffects.None, 1.0f);
                length = GameData.perlFont.MeasureString(Globals.ScoreString);
                EngineResources.spriteBatch.DrawString(GameData.perlFont, Globals.Score.ToString(), new Vector2(646, 188), new Color(255, 128, 128, winScreen.Alpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.32f, SpriteEffects.None, 1.0f);
                length = GameData.perlFont.MeasureString(Globals.topScore.ToString());
                EngineResources.spriteBatch.DrawString(GameData.perlFont, Globals.topScore.ToString(), new Vector2(646, 246), new Color(255, 128, 128, winScreen.Alpha), 0,
                                                new Vector2(length.X / 2, length.Y / 2), 0.32f, SpriteEffects.None, 1.0f);

            }
        }
    }
}
