/*
 * Runs the stage and round picker: five columns of ten round plates, each with a header, a footer
 * of score totals and a preview of the highlighted round. Initialize builds the plate lists from
 * the XML record table and the signed-in player's save data. It needs menu1 from LoadContent to
 * size the grid, so LoadContent must run first. Update reads input, moves the selection only onto
 * unlocked rounds, and starts a slide that UpdateMenus plays out over the next frames. Each
 * selection change reloads the preview level, and Draw first renders that level into an off-screen
 * target, then draws the menu and the target's texture on the back buffer.
 */
#region Using Statements
using System;
using System.Xml;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Storage;
using SplashEngine;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using SaveDataExtension;
#endregion

namespace PearlMania
{
    /// <summary>
    /// The level select screen for pearl mania
    /// handles the movment of the stage/round menus and the preview of the selected level
    /// </summary>
    public class LevelSelect : GameScreen
    {
        #region Fields

        /// <summary>
        /// Plates indexed [stage][round], filled by Initialize as 5 lists of 10; every other
        /// per-stage list below uses the same stage index.
        /// </summary>
        List<List<levelMenu>> stages = new List<List<levelMenu>>();
        /// <summary>
        /// Header and footer positions per stage; UpdateMenus copies each column's current X into
        /// them every frame so they slide with the plates.
        /// </summary>
        List<Vector2> stageHeaders = new List<Vector2>();
        List<Vector2> stageFooters = new List<Vector2>();
        /// <summary>
        /// Per-stage totals as display strings: the sum of the ten XML record scores, and the sum
        /// of the player's own ten scores.
        /// </summary>
        List<string> stageTargetScores = new List<string>();
        List<string> stageCurrentScores = new List<string>();
        /// <summary>
        /// Player's own score per [stage][round] as text, shown only on rounds where the player has
        /// met the record.
        /// </summary>
        List<List<string>> playerScores = new List<List<string>>();

        Texture2D menu1;
        Texture2D menu2;
        Texture2D menu3;
        Texture2D menu4;
        Texture2D menu5;
        Texture2D menu6;
        Texture2D menu7;
        Texture2D menu8;
        Texture2D menu9;
        Texture2D menu10;


        Texture2D footer;
        Texture2D stage1;
        Texture2D stage2;
        Texture2D stage3;
        Texture2D stage4;
        Texture2D stage5;

        Texture2D backTex;


        Texture2D LevelTextureBorder;
        RenderTarget2D levelRenderTarget;
        Texture2D levelTexture;

        LevelManager levelManager;

        ContentManager content;

        /// <summary>
        /// Plate draw scale; also used in every column-spacing calculation, so the spacing, the
        /// slide distance and the drawn size stay in step.
        /// </summary>
        float Scale = 1.0f;
        int activeStage = 0;
        int activeRound = 0;
        /// <summary>
        /// Pixels to shift every plate, set by a horizontal move and consumed by the next
        /// UpdateMenus call, which then clears it.
        /// </summary>
        int menuOffset = 0;
        /// <summary>
        /// Slide progress for the lerp in UpdateMenus: 1 keeps plates at their start, 0 puts them
        /// at their target; drops by 0.04 a frame, so a slide lasts 25 frames.
        /// </summary>
        float menuOffsetPercent = 0;
         
        Thread thread;
        /// <summary>
        /// Set at the end of each preview load; Update sees it, drops the thread reference and
        /// clears it.
        /// </summary>
        bool ThreadFinished = false;
        /// <summary>
        /// Set when a preview load ends; while true Update raises levelTextureAlpha each frame, and
        /// StartLoadlevelthread clears it again.
        /// </summary>
        bool LoadedTexture = false;

        /// <summary>
        /// Fade of the preview image from 0 to 255; the loading animation is drawn with the inverse
        /// alpha, so one fades out as the other fades in.
        /// </summary>
        float levelTextureAlpha = 0;
        XNA2dCamera myCam;
        ThreadStart threadStart;

        #endregion

        int numberOfStars = 0;

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public LevelSelect()
        {
            // Screen transitions take one second each way; Draw fades the back buffer while
            // TransitionPosition is above zero.
            this.TransitionOnTime = TimeSpan.FromSeconds(1.0);
            this.TransitionOffTime = TimeSpan.FromSeconds(1.0);
            // The selection starts from the global stage and round, used here directly as indices
            // into the plate lists.
            activeStage = Globals.currentStage;
            activeRound = Globals.currentRound;
            menuOffset = 0;
            menuOffsetPercent = 0;
            Scale = 1;

            // The camera's view matrix transforms the preview pass in Draw, and the camera is also
            // handed to the loading screen when going back.
            myCam = new XNA2dCamera();
            // Half zoom makes the preview pass draw the level at half size into the render target.
            myCam.Zoom = new Vector2(.5f,.5f);
            threadStart = new ThreadStart(LoadNewLevelThreadStart);
            ThreadFinished = false;
            LoadedTexture = false;
            levelTextureAlpha = 0;


            

        }

        public override void Initialize()
        {
            // Hides the bloom component while this screen is up.
            Globals.bloom.Visible = false;
            // The global target list is created on first use and cleared on later visits, then
            // refilled below with one total per stage, in stage order.
            if (Globals.TargetScores == null)

                Globals.TargetScores = new List<float>();

            Globals.TargetScores.Clear();

            #region load Save data list
            // Record table ordered stage by stage, ten rounds each; GetLevelIndex maps (stage,
            // round) into it, so the table needs at least 50 entries.
            List<LevelData> saveDataList = EngineResources.content.Load<List<LevelData>>(@"Xml\SaveData");
            #endregion


            // Places the column of the current stage at x = 840; with a plate width of 200 and
            // activeStage 2, x starts at 840 - 205 * 2 = 430, and after two steps of 205 stage 2
            // lands on 840.
            int x = 840 - ((int)(menu1.Width * Scale) + 5) * activeStage;
            int y = 200;
            #region loop to init values
            // Five stages of ten rounds each; these counts must match the save data grid and the
            // record table.
            for (int i = 0; i < 5; i++)
            {
                

                stageHeaders.Add(new Vector2(x, 135));
                stageFooters.Add(new Vector2(x, 643));
                    List<levelMenu> stage = new List<levelMenu>();
                    List<string> stageScores = new List<string>();
                    int ScoreTotalCurrent = 0;
                    int ScoreTotalTarget = 0;

                    // Each plate starts fully opaque with its target equal to its own X, so
                    // nothing slides until a horizontal move sets menuOffset; InitMenus then sets
                    // the real starting alphas.
                    for (int j = 0; j < 10; j++)
                    {
                        
                        levelMenu myLevel = new levelMenu();
                        myLevel.alpha = 255;
                        myLevel.offsetPercentage = 0;
                        myLevel.position = new Vector2(x, y);
                        myLevel.targetPosition = x;
                        // Plates hold the record holder's name and score; ScoreWidth is measured
                        // once here so Draw can centre the score text without measuring each
                        // frame.
                        myLevel.Name = saveDataList[GetLevelIndex(i, j)].playerName;
                        myLevel.Score = saveDataList[GetLevelIndex(i, j)].Score;
                        myLevel.TextScore = saveDataList[GetLevelIndex(i, j)].Score.ToString();
                        myLevel.ScoreWidth = (int)GameData.perlFont.MeasureString(saveDataList[GetLevelIndex(i, j)].Score.ToString()).X;
                        myLevel.active = true;

                        stage.Add(myLevel);
                        // The player's own score for this round goes into both the display list
                        // and the stage total.
                        stageScores.Add(ProfileSignIn.Players[0].saveData.StageData[i, j].Score.ToString());
                        ScoreTotalCurrent += ProfileSignIn.Players[0].saveData.StageData[i, j].Score;
                        ScoreTotalTarget +=  saveDataList[GetLevelIndex(i, j)].Score;
                        // Rounds stack downward; with a plate height of 40 the step is (int)(40 *
                        // 1.5) + 5 = 65, so rows sit at 200, 265, 330 and so on.
                        y += (int)(menu1.Height * 1.5f) + 5;

                    }
                    // Stage totals are kept as strings for drawing, and the target total also goes
                    // into Globals.TargetScores as a number.
                    stageCurrentScores.Add(ScoreTotalCurrent.ToString());
                    stageTargetScores.Add(ScoreTotalTarget.ToString());
                    Globals.TargetScores.Add(ScoreTotalTarget);
                    playerScores.Add(stageScores);


                    stages.Add(stage);




                y = 200;
                x += (int)(menu1.Width * Scale) + 5;
            }

            // The first round of the first stage is always unlocked, so some plate can always be
            // selected.
            ProfileSignIn.Players[0].saveData.StageData[0, 0].Unlocked = true;
#endregion
            // Sets the starting alphas at once so the first frame already shows the fade pattern
            // around the active stage.
            InitMenus();


            // Tutorial mode is on only while round 1 of stage 1 still has a score of zero and
            // rounds 2 and 3 of that stage are locked.
            if (ProfileSignIn.Players[0].saveData.StageData[0, 0].Score == 0 && !ProfileSignIn.Players[0].saveData.StageData[0, 1].Unlocked && !ProfileSignIn.Players[0].saveData.StageData[0, 2].Unlocked)
            {
                Globals.tutorialMode = true;
            }
            else
            {
                Globals.tutorialMode = false;
            }

            // Only switches trial handling on here; it is never switched off by this screen.
            if (Guide.IsTrialMode)
            {
                Globals.trialMode.Active = true;
            }

            Globals.soundManager.PlaySound(AudioNames.MenuMusic);

            // The loading animation is restarted so it plays from its first frame behind the
            // preview until the level image fades in.
            GameData.loadingLevelSelect.Reset();
            GameData.loadingLevelSelect.PlayLoop();
        }

        /// <summary>
        /// Flattens (stage, round) into the record table index: stage 2, round 3 gives 2 * 10 + 3 =
        /// 23.
        /// </summary>
        private int GetLevelIndex(int stage, int round)
        {
            return stage * 10 + round;
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // The content manager is created once and reused if LoadContent runs again;
            // UnloadContent unloads and disposes it.
            if (content == null)
                content = new ContentManager(
                        ScreenManager.Game.Services, "Content");

            // 1280x720 colour target with no depth buffer, filled by DrawCurrentLevel each frame
            // and read back as the preview texture.
            levelRenderTarget = new RenderTarget2D(EngineResources.graphicsManager.GraphicsDevice, 1280, 720, false, SurfaceFormat.Color, DepthFormat.None);

            // menu1 to menu10 are the round plates returned by GetTexture for rounds 0 to 9; menu1
            // also sets the column spacing and row height.
            menu1 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_10");
            menu2 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_09");
            menu3 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_08");
            menu4 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_07");
            menu5 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_06");
            menu6 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_05");
            menu7 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_04");
            menu8 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_03");
            menu9 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_02");
            menu10 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\submenu_01");


            footer = content.Load<Texture2D>(@"Textures\Menus\Levelselect\footer_total");
            stage1 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\stage1");
            stage2 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\stage2");
            stage3 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\stage3");
            stage4 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\stage4");
            stage5 = content.Load<Texture2D>(@"Textures\Menus\Levelselect\stage5");

            LevelTextureBorder = content.Load<Texture2D>(@"Textures\Menus\Levelselect\LevelTextureBorder");
            backTex = content.Load<Texture2D>(@"Textures\Helpers\bback");

            GameData.starCursor.Reset();
            GameData.starCursor.PlayLoop();

            // A first level manager exists so StartLoadlevelthread always has one to unload before
            // it builds the next.
            levelManager = new LevelManager(null, new PearlManager(null));

            // Loads the preview for the starting selection, so the preview is ready before the
            // first Update.
            StartLoadlevelthread();
        }


        /// <summary>
        /// Unload graphics content for the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases the camera and every texture this screen loaded through its own content
            // manager, then forces a collection.
            myCam.Dispose();
            myCam = null;
            content.Unload();
            content.Dispose();
            GC.Collect();
        }


        /// <summary>
        /// Sets alphas outright, with no fade: 255 for the active stage, 100 for the stages
        /// directly beside it, 0 for all others. With activeStage 2, stages 1 and 3 get 100 and
        /// stages 0 and 4 get 0.
        /// </summary>
        private void InitMenus()
        {
            for (int i = 0; i < stages.Count; i++)
            {
                for (int j = 0; j < stages[i].Count; j++)
                {
                    if (i == activeStage)
                    {
                        stages[i][j].alpha = 255;
                    }
                    else
                    {
                        // Distance is signed, so only the stages directly left and right of the
                        // active one count as neighbours.
                        int distanceFromActive = i - activeStage;
                        if (distanceFromActive == -1 || distanceFromActive == 1)
                        {
                            stages[i][j].alpha = 100;
                        }
                        else
                        {
                            stages[i][j].alpha = 0;

                        }
                    }
                }

            }
        }
        /// <summary>
        /// Runs once a frame: moves plates along the slide and eases alphas 5 a frame toward the
        /// pattern InitMenus sets at once.
        /// </summary>
        private void UpdateMenus()
        {
            for (int i = 0; i < stages.Count; i++)
            {
                for (int j = 0; j < stages[i].Count; j++)
                {
                    // On the frame after a horizontal move, each plate records where it is now as
                    // the slide's start and that spot plus the offset as its end.
                    if (menuOffset != 0)
                    {
                        stages[i][j].targetPosition = stages[i][j].position.X + menuOffset;
                        stages[i][j].sourcePosition = stages[i][j].position;
                    }
                    // Lerp from target to source by menuOffsetPercent, so at 1 a plate stays at
                    // its start and as the percent falls to 0 it reaches the target; only X
                    // changes.
                    stages[i][j].position = Vector2.Lerp(new Vector2(stages[i][j].targetPosition, stages[i][j].position.Y), stages[i][j].sourcePosition, menuOffsetPercent);

                    // Every plate in a column shares one X, so writing it for each round leaves
                    // the header and footer on that column.
                    stageHeaders[i] = new Vector2(stages[i][j].position.X, stageHeaders[i].Y);
                    stageFooters[i] = new Vector2(stages[i][j].position.X, stageFooters[i].Y);
                    // The active stage fades up to 255; from 0 that takes 51 frames.
                    if (i == activeStage)
                    {
                        stages[i][j].alpha += 5;
                        if (stages[i][j].alpha > 255)
                        {
                            stages[i][j].alpha = 255;
                        }
                    }
                    else
                    {
                        // Neighbour columns move 5 a frame toward 100 from either side and are
                        // clamped there, so a column leaving the centre at 255 reaches 100 after
                        // 31 frames.
                        int distanceFromActive = i - activeStage;
                        if (distanceFromActive == -1 || distanceFromActive == 1)
                        {
                            if (stages[i][j].alpha > 100)
                            {
                                stages[i][j].alpha -= 5;
                                if (stages[i][j].alpha < 100)
                                {
                                    stages[i][j].alpha = 100;
                                }
                            }
                            else
                            {
                                stages[i][j].alpha += 5;
                                if (stages[i][j].alpha > 100)
                                {
                                    stages[i][j].alpha = 100;
                                }
                            }
                        }
                        else
                        {
                            // Columns two or more away fade to 0 and stay clamped there.
                            stages[i][j].alpha -= 5;
                            if (stages[i][j].alpha < 0)
                            {
                                stages[i][j].alpha = 0;
                            }
                        }
                    }

                }

            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the level select screen
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base class advances the transition values that the input gate and Draw's fade
            // read.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The loader sets this flag when it ends. The thread reference is released here.
            if (ThreadFinished)
            {
                if (thread != null)
                {
                    thread = null;
                    ThreadFinished = false;
                }
            }

            // Once a preview load has ended, the image fades in by 5 a frame, reaching 255 after
            // 51 frames; the clamp keeps it in the byte range used for drawing.
            if (LoadedTexture == true)
            {
                levelTextureAlpha += 5;
            }
            levelTextureAlpha = MathHelper.Clamp(levelTextureAlpha, 0, 255);



            if (IsActive)
            {
                // Controller state is refreshed only after the transition in has finished.
                if (TransitionPosition <= 0)
                {
                    ProfileSignIn.Players[0].Input.controllerUpdate();
                }
                // UpdateMenus runs before menuOffset is cleared, so an offset set by input on one
                // frame is used by the next frame's call.
                UpdateMenus();
                menuOffset = 0;
                // Counts the slide down toward 0, where the else branch sets it to exactly 0,
                // which the horizontal moves below test for.
                if (menuOffsetPercent > 0)
                    menuOffsetPercent -= .04f;
                else
                    menuOffsetPercent = 0;
                #region move selected level up
                // Up is accepted when the stick helper reports it held up, when the stick returns
                // to zero this frame after being above 0.1 last frame, or when the Up key is
                // pressed.
                if (ProfileSignIn.Players[0].Input.isThumstickHeldUp(ProfileSignIn.Players[0].Input.CurrentState.ThumbSticks.Left, Buttons.LeftThumbstickUp, 0.2f) ||
                    ProfileSignIn.Players[0].Input.currentState.ThumbSticks.Left.Y == 0 && ProfileSignIn.Players[0].Input.PreviousState.ThumbSticks.Left.Y > .1f ||
                        (ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Up)))
                {
                    if (activeRound > 0)
                    {
                        activeRound--;
                        // Stepping onto a locked round is undone, so the selection stays put and
                        // no preview load or sound happens.
                        if (!ProfileSignIn.Players[0].saveData.StageData[activeStage, activeRound].Unlocked)
                        {
                            activeRound++;
                        }
                        else
                        {
                            StartLoadlevelthread();

                            Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                        }
                    }//move up menu
                }
                #endregion
                #region move selected level down
                else if (ProfileSignIn.Players[0].Input.isThumstickHeldDown(ProfileSignIn.Players[0].Input.CurrentState.ThumbSticks.Left, Buttons.LeftThumbstickDown, 0.2f) ||
                    ProfileSignIn.Players[0].Input.currentState.ThumbSticks.Left.Y == 0 && ProfileSignIn.Players[0].Input.PreviousState.ThumbSticks.Left.Y < -.1f ||
                    (ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Down)))
                {
                    // Down moves to the next round, at most to the last of the stage's ten, with
                    // the same undo for locked rounds.
                    if (activeRound < stages[activeStage].Count - 1)
                    {
                        activeRound++;
                        if (!ProfileSignIn.Players[0].saveData.StageData[activeStage, activeRound].Unlocked)
                        {
                            activeRound--;
                        }
                        else
                        {
                            StartLoadlevelthread();
                            Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                        }
                    }
                } 
                #endregion
                #region go back
                // Back, the B key or the B button returns to the main menu; the random setting
                // chooses which background the loading screen shows.
                if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.Back) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.B) || ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.B))
                {
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                    thread = null;
                    if (Globals.randomOn)
                    {
                        LoadingStateScreen.Load(ScreenManager, false, false,null, GameData.floor_xtra_copy, new Vector2(-642, -362), myCam, new MainMenu());
                    }
                    else
                    {
                        LoadingStateScreen.Load(ScreenManager, false, false, null, GameData.mainMenuBackGround, new Vector2(-642, -362), myCam, new MainMenu());
                    }
                }
                #endregion
                #region move selected cluster of level right
                // The Left key, or the stick tests written here, step to the previous stage;
                // columns then shift right by one column width so that stage comes to the centre.
                if (ProfileSignIn.Players[0].Input.isThumstickHeldRight(ProfileSignIn.Players[0].Input.CurrentState.ThumbSticks.Left, Buttons.LeftThumbstickLeft, 0.2f) ||
                    ProfileSignIn.Players[0].Input.currentState.ThumbSticks.Left.X == 0 && ProfileSignIn.Players[0].Input.PreviousState.ThumbSticks.Left.X < -.1f ||
                    (ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Left)))
                {
                    // A new stage step is taken only once the previous slide has fully ended, so
                    // offsets never stack.
                    if (menuOffsetPercent == 0)
                    {

                        if (activeStage > 0)
                        {
                            activeStage--;
                            // The round index is kept across stages, so the step is allowed only
                            // if the same round in the new stage is unlocked.
                            if (!ProfileSignIn.Players[0].saveData.StageData[activeStage, activeRound].Unlocked)
                            {
                                activeStage++;
                            }
                            else
                            {
                                if (activeStage < 0)
                                {
                                    activeStage = 0;
                                }
                                else
                                {
                                    // One column step is the plate width times Scale plus a 5
                                    // pixel gap, the same spacing Initialize used to lay out the
                                    // columns.
                                    menuOffset += (int)(menu1.Width * Scale) + 5;
                                    menuOffsetPercent = 1;
                                }
                                Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                                StartLoadlevelthread();
                            }
                        }
                    }
                }
                #endregion
                #region move selected cluster of level left
                else if (ProfileSignIn.Players[0].Input.isThumstickHeldLeft(ProfileSignIn.Players[0].Input.CurrentState.ThumbSticks.Left, Buttons.LeftThumbstickRight, 0.2f) ||
                    ProfileSignIn.Players[0].Input.currentState.ThumbSticks.Left.X == 0 && ProfileSignIn.Players[0].Input.PreviousState.ThumbSticks.Left.X > .1f ||
                     (ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Right)))
                {
                    // Same gate as the other direction: no new move while a slide is still
                    // running.
                    if (menuOffsetPercent == 0)
                    {

                        // The Right key, or the stick tests written here, step to the next stage
                        // and shift the columns left, within the five stages.
                        if (activeStage < stages.Count - 1)
                        {
                            activeStage++;
                            if (!ProfileSignIn.Players[0].saveData.StageData[activeStage, activeRound].Unlocked)
                            {
                                activeStage--;
                            }
                            else
                            {
                                if (activeStage > stages.Count - 1)
                                {
                                    activeStage = stages.Count - 1;
                                }
                                else
                                {
                                    // The negative offset moves every column left by one column
                                    // step.
                                    menuOffset -= (int)(menu1.Width * Scale) + 5;
                                    menuOffsetPercent = 1;
                                }
                                Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                                StartLoadlevelthread();
                            }
                        }
                    }
                }
                #endregion

                #region select stage/level
                // A or the A key starts the highlighted round if it is unlocked.
                if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.A) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.A))
                {
                    if (ProfileSignIn.Players[0].saveData.StageData[activeStage, activeRound].Unlocked)
                    {
                        // Globals stores the chosen stage and round counting from 1, while this
                        // screen's indices count from 0.
                        Globals.currentStage = activeStage + 1;
                        Globals.currentRound = activeRound + 1;
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.GoalCorrect);
                        Globals.soundManager.StopSound(AudioNames.MenuMusic, AudioStopOptions.AsAuthored);
                        // The top score to beat is the higher of the player's score and the record
                        // score; on a tie the player's score is used.
                        if (ProfileSignIn.Players[0].saveData.StageData[activeStage, activeRound].Score >= stages[activeStage][activeRound].Score)
                            Globals.topScore = ProfileSignIn.Players[0].saveData.StageData[activeStage, activeRound].Score;
                        else
                            Globals.topScore = stages[activeStage][activeRound].Score;
                        // Runs after currentStage is set, so the background picked matches the
                        // chosen stage.
                        setBackgroundImage();

                        // The play screen is loaded through the loading screen with that stage's
                        // background.
                        thread = null;
                        LoadingStateScreen.Load(ScreenManager, false, null, Globals.backgroundPic, new Vector2(-642, -362), new GameStatePlay());
                    }//start game
                } 
                #endregion
            // The trial handler reads input before the previous state is saved.
            Globals.trialMode.Update(ProfileSignIn.Players[0].Input);
            // Saving the state last makes next frame's previous state this frame's input, which
            // the release checks above compare against.
            ProfileSignIn.Players[0].Input.SetPreviousState();
            }
        }
        /// <summary>
        /// Indices 0 to 9 give the round plates menu1 to menu10, 10 to 14 the headers of stages 1
        /// to 5, and anything else null.
        /// </summary>
        private Texture2D GetTexture(int index)
        {
            switch (index)
            {
                case 0: return menu1;
                case 1: return menu2;
                case 2: return menu3;
                case 3: return menu4;
                case 4: return menu5;
                case 5: return menu6;
                case 6: return menu7;
                case 7: return menu8;
                case 8: return menu9;
                case 9: return menu10;

                case 10: return stage1;
                case 11: return stage2;
                case 12: return stage3;
                case 13: return stage4;
                case 14: return stage5;
                default: return null;
            }
        }
        /// <summary>
        /// Maps stages 1 to 5 to their backgrounds; any other value leaves Globals.backgroundPic
        /// unchanged.
        /// </summary>
        private void setBackgroundImage()
        {
            switch (Globals.currentStage)
            {
                case 1:
                    Globals.backgroundPic = GameData.backGround;
                    break;
                case 2:
                    Globals.backgroundPic = GameData.backGround1;
                    break;
                case 3:
                    Globals.backgroundPic = GameData.backGround2;
                    break;
                case 4:
                    Globals.backgroundPic = GameData.backGround3;
                    break;
                case 5:
                    Globals.backgroundPic = GameData.backGround4;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws the level select screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The preview pass into the render target runs before the back buffer is cleared and
            // drawn. It draws immediately, so each sprite lands in the target while it is bound.
            EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState, myCam.ViewTransformationMatrix());
            // Any exception in the preview pass is caught and ignored, so the menu is still drawn
            // this frame.
            try
            {
                DrawCurrentLevel();
            }
            catch (Exception ex)
            {

            }
            EngineResources.spriteBatch.End();

            // Clearing after the preview pass matters: the preview has to be finished and the back
            // buffer bound again before this clear.
            EngineResources.graphicsManager.GraphicsDevice.Clear(new Color(152, 231, 227, 255));
             EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);





            // Menu pass, drawn without the camera transform in screen coordinates.
            EngineResources.spriteBatch.Draw(GameData.menuFloor, Vector2.Zero, Color.White);
            numberOfStars = 0;

            for (int i = 0; i < stages.Count; i++)
            {
                for (int j = 0; j < stages[i].Count; j++)
                {
                    // Locked plates are drawn at half their alpha, so a neighbour column at 100
                    // shows its locked rounds at 50.
                    if (!ProfileSignIn.Players[0].saveData.StageData[i, j].Unlocked)
                    {
                        float alpha = stages[i][j].alpha * .5f;
                        EngineResources.spriteBatch.Draw(GetTexture(j), stages[i][j].position, null,
                                     new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0, new Vector2(GetTexture(j).Width / 2, GetTexture(j).Height / 2), Scale, SpriteEffects.None, 1);

                    }
                    else
                        EngineResources.spriteBatch.Draw(GetTexture(j), stages[i][j].position, null,
                                     new Color((byte)255, (byte)255, (byte)255, (byte)stages[i][j].alpha), 0, new Vector2(GetTexture(j).Width / 2, GetTexture(j).Height / 2), Scale, SpriteEffects.None, 1);



                    // The star cursor sits left of the highlighted plate: its X is the plate
                    // centre minus half the scaled plate width minus 40.
                    if (j == activeRound && i == activeStage)
                    {
                        GameData.starCursor.Draw(
                                    new Vector2(stages[i][j].position.X - (GetTexture(j).Width * Scale / 2f) - 40, stages[i][j].position.Y), new Color(255, 255, 255, 255), 0,
                                    new Vector2(GameData.starCursor.Dimentions.X / 2, GameData.starCursor.Dimentions.Y / 2), .22f, SpriteEffects.None, 1);

                    }

                    Color textColor = Color.Black;
                    // Text appears only on unlocked rounds; locked ones show just the plate.
                    if (ProfileSignIn.Players[0].saveData.StageData[i, j].Unlocked)
                    {
                        // Where the player has a name and has met or beaten the record, the
                        // player's name and score are shown in black; otherwise the record
                        // holder's name and score are shown in white.
                        if (ProfileSignIn.Players[0].saveData.StageData[i, j].playerName != null && ProfileSignIn.Players[0].saveData.StageData[i, j].Score >= stages[i][j].Score)
                        {
                            if (ProfileSignIn.Players[0].saveData.StageData[i, j].Score >= stages[i][j].Score)
                            {
                                int measure = (int)GameData.perlFont.MeasureString(ProfileSignIn.Players[0].saveData.StageData[i, j].playerName).X;
                                EngineResources.spriteBatch.DrawString(GameData.perlFont,
                                                                          ProfileSignIn.Players[0].saveData.StageData[i, j].playerName,
                                                                          new Vector2(stages[i][j].position.X - 60, stages[i][j].position.Y - 5),//move up/down based on text height
                                                                          new Color(textColor.R, textColor.G, textColor.B, (byte)stages[i][j].alpha), 0,
                                                                          new Vector2(measure / 2, 75), .11f, SpriteEffects.None, 1);
                                measure = (int)GameData.perlFont.MeasureString(playerScores[i][j]).X;

                                EngineResources.spriteBatch.DrawString(GameData.perlFont,
                                                                         playerScores[i][j],
                                                                          new Vector2(stages[i][j].position.X + 60, stages[i][j].position.Y - 5),
                                                                           new Color(textColor.R, textColor.G, textColor.B, (byte)stages[i][j].alpha), 0,
                                                                          new Vector2(measure / 2, 75), .11f, SpriteEffects.None, 1);
                            }
                        }
                        else
                        {
                            // Record text reuses the stored ScoreWidth so the score is centred on
                            // the same point as the player's score would be.
                            textColor = new Color(255, 255, 255,255);

                            int measure = (int)GameData.perlFont.MeasureString(stages[i][j].Name).X;
                            EngineResources.spriteBatch.DrawString(GameData.perlFont,
                                                                     stages[i][j].Name,
                                                                      new Vector2(stages[i][j].position.X - 60, stages[i][j].position.Y - 5),
                                                                       new Color(textColor.R, textColor.G, textColor.B, (byte)stages[i][j].alpha), 0,
                                                                      new Vector2(measure / 2, 75), .11f, SpriteEffects.None, 1);

                            EngineResources.spriteBatch.DrawString(GameData.perlFont,
                                                              stages[i][j].TextScore,
                                                              new Vector2(stages[i][j].position.X + 60, stages[i][j].position.Y - 5),
                                                               new Color(textColor.R, textColor.G, textColor.B, (byte)stages[i][j].alpha), 0,
                                                              new Vector2(stages[i][j].ScoreWidth / 2, 75), .11f, SpriteEffects.None, 1);
                        }

                    }


                }
                // A stage header is full colour when round 1 of that stage is unlocked and drawn
                // grey at 127 otherwise, both with that column's alpha.
                if (ProfileSignIn.Players[0].saveData.StageData[i, 0].Unlocked)
                {
                    EngineResources.spriteBatch.Draw(GetTexture(10 + i), stageHeaders[i], null,
                                    new Color((byte)255, (byte)255, (byte)255, (byte)stages[i][0].alpha), 0, new Vector2(GetTexture(10 + i).Width / 2, GetTexture(10 + i).Height / 2), Scale, SpriteEffects.None, 1);
                }
                else
                    EngineResources.spriteBatch.Draw(GetTexture(10 + i), stageHeaders[i], null,
                                          new Color((byte)127, (byte)127, (byte)127, (byte)stages[i][0].alpha), 0, new Vector2(GetTexture(10 + i).Width / 2, GetTexture(10 + i).Height / 2), Scale, SpriteEffects.None, 1);

                // The pearl icon above the header uses the column's first-round alpha, so it fades
                // with the column.
                GameData.perl_blue.Draw(new Vector2(stageHeaders[i].X, stageHeaders[i].Y - 70),
                                    new Color((byte)255, (byte)255, (byte)255, (byte)stages[i][0].alpha), 0,
                                    new Vector2(GameData.perl_green.Dimentions.X / 2,
                                        GameData.perl_green.Dimentions.Y / 2), 1, SpriteEffects.None, 1);

                // Face frame i + 4 gives each stage its own face frame.
                GameData.perl_face_Green.SetFrame(i + 4);
                GameData.perl_face_Green.Draw(new Vector2(stageHeaders[i].X, stageHeaders[i].Y - 70),
                                                            new Color((byte)255, (byte)255, (byte)255, (byte)stages[i][0].alpha),
                                                            0,
                                                            new Vector2(GameData.perl_face_Green.Dimentions.X / 2,
                                                            GameData.perl_face_Green.Dimentions.Y / 2),
                                                            1f, SpriteEffects.None, 1f);



                // The footer sits at the fixed footer Y with the column's X and alpha.
                EngineResources.spriteBatch.Draw(footer, stageFooters[i], null,
                             new Color((byte)255, (byte)255, (byte)255, (byte)stages[i][0].alpha), 0,
                             new Vector2(footer.Width / 2, footer.Height / 2), Scale, SpriteEffects.None, 1);


                // Both totals are centred on the column: the player's total at y 613 and the
                // stage's target total at y 645.
                int totalWidth = (int)GameData.perlFont.MeasureString(stageCurrentScores[i]).X;

                EngineResources.spriteBatch.DrawString(GameData.perlFont, 
                                                        stageCurrentScores[i], 
                                                        
                                                        new Vector2(stages[i][0].position.X, 613),
                                                        new Color((byte)0,(byte)0,(byte)0, (byte)stages[i][0].alpha), 0, 
                                                        new Vector2(totalWidth / 2, 75), .2f, SpriteEffects.None, 1);

                totalWidth = (int)GameData.perlFont.MeasureString(stageTargetScores[i]).X;

                EngineResources.spriteBatch.DrawString(GameData.perlFont,
                                                        stageTargetScores[i],

                                                        new Vector2(stages[i][0].position.X, 645),
                                                        new Color((byte)0, (byte)0, (byte)0, (byte)stages[i][0].alpha), 0,
                                                        new Vector2(totalWidth / 2, 75), .2f, SpriteEffects.None, 1);
            }//Draw Level information
            #region Draw Background
            // The preview frame is centred at (250, 200).
            EngineResources.spriteBatch.Draw(LevelTextureBorder, new Vector2(250, 200), null,
                            new Color(255, 255, 255, 255), 0, new Vector2(LevelTextureBorder.Width / 2, LevelTextureBorder.Height / 2), 1, SpriteEffects.None, 1);

            // The loading animation's alpha is the inverse of the preview fade; with
            // levelTextureAlpha at 102 it is drawn at (1 - 0.4) * 255 = 153.
            GameData.loadingLevelSelect.Draw(new Vector2(250, 200), new Color((byte)255, (byte)255, (byte)255, (byte)((1f - (levelTextureAlpha / 255f)) * 255)), 0,
            new Vector2(GameData.loadingLevelSelect.Dimentions.X / 2,
            GameData.loadingLevelSelect.Dimentions.Y / 2),
            1, SpriteEffects.None, 1);

            if (levelTexture != null)
            {

                // The preview is the full 1280x720 target drawn at 0.30 scale, about 384x216, 3
                // pixels below the frame centre.
                EngineResources.spriteBatch.Draw(levelTexture, new Vector2(250, 200 + 3), null,
                                 new Color((byte)255, (byte)255, (byte)255, (byte)(levelTextureAlpha)), 0, new Vector2(levelTexture.Width / 2, levelTexture.Height / 2), .30f, SpriteEffects.None, 1);
            }
            #endregion
            #region Draw Buttons
            // The accept and back button icons sit side by side at y 650, the back icon one
            // accept-icon width plus 10 pixels to the right.
            EngineResources.spriteBatch.Draw(GameData.aaccept, new Vector2(150, 650), null,
                Color.White, 0, new Vector2(GameData.aaccept.Width / 2, GameData.aaccept.Height / 2), 0.75f, SpriteEffects.None, 1);

            EngineResources.spriteBatch.Draw(GameData.bback, new Vector2(150 + GameData.aaccept.Width + 10, 650), null,
                Color.White, 0, new Vector2(GameData.bback.Width / 2, GameData.bback.Height / 2), 0.75f, SpriteEffects.None, 1);
            #endregion
            // The trial overlay and the fade are drawn after the sprite batch has ended, on top of
            // the menu.
            EngineResources.spriteBatch.End();
            Globals.trialMode.Draw();
            // While the screen is transitioning, the back buffer is faded by 255 minus
            // TransitionAlpha.
            if (TransitionPosition > 0)
            {
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha, GameData.menuFloor, this);
            }
        }

        /// <summary>
        /// Resets the preview fade and builds a fresh LevelManager, then loads the round into it on
        /// the game thread: the load registers game components, which only that thread may do.
        /// </summary>
        private void StartLoadlevelthread()
        {
            // Exceptions in the reset or the load are caught and ignored; if one happens before
            // the load, LoadedTexture stays false and the loading animation keeps showing.
            try
            {
                levelTextureAlpha = 0;
                LoadedTexture = false;
                thread = null;
                // A new Thread object is stored in the field, but threadStart() below is called
                // directly, so the load runs synchronously in this call.
                thread = new Thread(threadStart);
                // The previous level manager's content is unloaded before the reference is dropped
                // and a new manager is built.
                levelManager.UnloadContent();
                levelManager = null;
                // The manager is replaced before the load, so it always loads into an empty
                // manager.
                levelManager = new LevelManager(new PearlManager(null));
                GC.Collect();
                // Runs LoadNewLevelThreadStart at once, so the new level is loaded before this
                // method returns.
                threadStart();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Called by StartLoadlevelthread. It reads activeStage and activeRound when it runs.
        /// </summary>
        private void LoadNewLevelThreadStart()
        {
            // Exceptions from the affinity call or the load are caught and ignored, and both flags
            // below are still set.
            try
            {
                // Asks for hardware thread 3 on the Thread object stored by StartLoadlevelthread.
                thread.SetProcessorAffinity(new[] { 3 });
                // The level manager takes stage and round counting from 1, so the indices are
                // shifted up by one.
                levelManager.LoadContent(activeStage + 1, activeRound + 1);
            }
            catch (Exception ex)
            {
            }
            // Both flags are set even when the load failed, so the preview fades in whatever the
            // manager then draws.
            ThreadFinished = true;
            LoadedTexture = true;
        }
        /// <summary>
        /// Must be called between Begin and End on the shared sprite batch; Draw calls it that way
        /// with the camera transform.
        /// </summary>
        public void DrawCurrentLevel()
        {
            try
            {


                // Sets the global stage to the highlighted one each time the preview draws, so the
                // preview background follows the selection.
                Globals.currentStage = activeStage + 1;
                setBackgroundImage();
                // Draws from here go into the 1280x720 target until the back buffer is bound again
                // below.
                EngineResources.graphicsManager.GraphicsDevice.SetRenderTarget(0, levelRenderTarget);

                // Background, then floor, then level, so the level is drawn on top.
                EngineResources.graphicsManager.GraphicsDevice.Clear(Color.Black);
                EngineResources.spriteBatch.Draw(Globals.backgroundPic, new Vector2(-642, -362), Color.White);
                EngineResources.spriteBatch.Draw(GameData.Floor, new Vector2(372, 80), Color.White);


                // Draws whatever the current level manager holds; just after StartLoadlevelthread
                // that is the round that was just loaded.
                levelManager.Draw();

                // Binding the back buffer again has to come before reading the target's texture.
                EngineResources.graphicsManager.GraphicsDevice.SetRenderTarget(0, null);

                // The texture is taken again each frame, so the preview shows the most recent
                // render.
                levelTexture = levelRenderTarget.GetTexture();
            }
            catch (Exception ex)
            {
                // A failed preview still hands the back buffer back to the main frame.
                EngineResources.graphicsManager.GraphicsDevice.SetRenderTarget(0, null);
            }
        }

        #endregion
    }
}
