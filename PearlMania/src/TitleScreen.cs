/*
 * Shows the title screen: a background drawn through a half-zoom camera, a title and "press start"
 * prompt that fade in over one second, and five pearls that fade in one after another with sounds.
 * Initialize builds the pearls, one input per gamepad and the trial-mode component, and
 * LoadContent loads the screen's textures. Update advances the fades and refreshes every pad once
 * the screen's transition has finished. Confirm on any pad binds player one to that pad and starts
 * loading its save data on a thread, and a later Update opens the main menu once that data reports
 * loaded; cancel opens the credits instead.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SplashEngine;

namespace PearlMania
{
    /// <summary>
    /// Leaves itself through the loading screen, either to the credits or to the main menu.
    /// </summary>
    public class TitleScreen : GameScreen
    {
        /// <summary>
        /// Created lazily on the first LoadContent and released in UnloadContent.
        /// </summary>
        ContentManager content;
        Texture2D returnToDash;

        PerlMania perlMania;

        Texture2D titleImage;


        /// <summary>
        /// One input per PlayerIndex, so any of the four pads can claim player one.
        /// </summary>
        Input[] input = new Input[4];
        /// <summary>
        /// timer counts up to time seconds and drives titleAlpha, the 0–255 alpha shared by the
        /// title and both prompt sprites.
        /// </summary>
        float timer, time, titleAlpha;
        public TitleScreen()
        {
            // The one-second transition also gates input: Update refreshes controllers only once
            // TransitionPosition reaches zero, and Draw fades from black until then.
            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(0);
        }
        public override void Initialize()
        {
            ProfileSignIn.Players[0] = new Player(PlayerIndex.One);
            // The credits, opened from here with B, read the trial component too; confirm makes a
            // fresh one.
            Globals.trialMode = new TrialMode(ScreenManager.Game, ProfileSignIn.Players[0].Input);
            Globals.trialMode.Initialize();

            for (int i = 0; i < 4; i++)
            {
                input[i] = new Input((PlayerIndex)i, ScreenManager.Game);
            }
            Globals.soundManager.PlaySound(AudioNames.MenuMusic);
            index = 0;
            timer = 0;
            time = 1;
            // Zoom 0.5 applies only to the background pass in Draw; the title, prompts and pearls
            // are drawn without this camera.
            myCam = new XNA2dCamera();
            myCam.Zoom = new Vector2(0.5f);
            for (int i = 0; i < 4; i++)
            {
                perlAlpha[i] = 0;
            }



            // Five pearls are laid out 130 pixels apart, from x 380 to 900 at mid-height; a
            // pearl's place in titlePerls is its index into perlAlpha and sets when it fades in
            // and which sound it plays.
            Pearl tempPerl = new Pearl();
            tempPerl.Color = Color.TransparentWhite;
            tempPerl.ObjType = (int)ObjectType.greenPearl;
            tempPerl.SpriteAnimation = GameData.GetAnimationTexture(ObjectType.greenPearl);
            tempPerl.ExpressionAnimation = GameData.perl_face_Green;
            tempPerl.Position = new Vector2(380, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2);
            titlePerls.Add(tempPerl);

            tempPerl = new Pearl();
            tempPerl.Color = Color.TransparentWhite;
            tempPerl.ObjType = (int)ObjectType.bluePearl;
            tempPerl.SpriteAnimation = GameData.GetAnimationTexture(ObjectType.bluePearl);
            tempPerl.ExpressionAnimation = GameData.perl_face_Blue;
            tempPerl.Position = new Vector2(510, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2);
            titlePerls.Add(tempPerl);


            tempPerl = new Pearl();
            tempPerl.Color = Color.TransparentWhite;
            tempPerl.ObjType = (int)ObjectType.yellowPearl;
            tempPerl.SpriteAnimation = GameData.GetAnimationTexture(ObjectType.yellowPearl);
            tempPerl.ExpressionAnimation = GameData.perl_face_Yellow;
            tempPerl.Position = new Vector2(640, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2);
            titlePerls.Add(tempPerl);

            tempPerl = new Pearl();
            tempPerl.ObjType = (int)ObjectType.purplePearl;
            tempPerl.SpriteAnimation = GameData.GetAnimationTexture(ObjectType.purplePearl);
            tempPerl.ExpressionAnimation = GameData.perl_face_Purple;
            tempPerl.Position = new Vector2(770, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2);
            titlePerls.Add(tempPerl);


            tempPerl = new Pearl();
            tempPerl.Color = Color.TransparentWhite;
            tempPerl.ObjType = (int)ObjectType.reversePearl;
            tempPerl.SpriteAnimation = GameData.GetAnimationTexture(ObjectType.reversePearl);
            tempPerl.ExpressionAnimation = GameData.metal_expression;
            tempPerl.Position = new Vector2(900, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2);
            titlePerls.Add(tempPerl);

            singleTime = perltime / 5;
        }
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            titleImage = content.Load<Texture2D>("Textures\\Menus\\MainMenu\\title");
            returnToDash = content.Load<Texture2D>("Textures\\Menus\\MainMenu\\returntodash");
            // The shared prompt animation is restarted so it plays from its first frame each time
            // this screen loads.
            GameData.pressStart.Reset();
            GameData.pressStart.PlayLoop();
        }
        public override void UnloadContent()
        {
            // Releases the textures loaded here; the pearls' animations come from GameData and are
            // only dropped from the list, not disposed.
            content.Unload();
            content.Dispose();
            titlePerls.Clear();
            titlePerls = null;
            GC.Collect();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (IsActive)
            {
                // Controller state is not refreshed while the screen is still transitioning on.
                if (TransitionPosition <= 0)
                {
                    for (int i = 0; i < input.Length; i++)
                    {
                        input[i].controllerUpdate();
                    }
                }

                // ElapsedGameTime.Milliseconds is the whole-millisecond part of the frame time, so
                // perltimer advances in seconds at millisecond resolution.
                perltimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                for (int i = 0; i < titlePerls.Count; i++)
                {
                    // Pearl i starts once perltimer reaches 0.4*i + 1 seconds (perltime/5 is 0.4):
                    // pearl 0 at 1.0 s, pearl 4 at 2.6 s. Alpha then rises 5 per frame and reaches
                    // 255 after 51 frames, where the first test stops further steps.
                    if (perlAlpha[i] < 255 && perltimer >= perltime / 5 * i + 1)
                    {
                        perlAlpha[i] += 5;
                        // Called after the increment, so the check sees the new alpha and fires on
                        // the tenth frame of that pearl's fade.
                        PlaySound(i);
                        perlAlpha[i] = MathHelper.Clamp(perlAlpha[i], 0, 255);
                    }
                }

                if (timer < time)
                {
                    timer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }

                // The title fades over `time` seconds. With time 1 and timer 0.5, fade is 0.5 and
                // titleAlpha is 127.5, which becomes 127 when cast to byte in Draw.
                float fade = timer / time;
                fade = MathHelper.Clamp(fade, 0, 1);
                titleAlpha = MathHelper.Lerp(0, 255, fade);
                for (int i = 0; i < input.Length; i++)
                {

                    if (input[i].isButtonPressed(Buttons.A) || input[i].isButtonPressed(Buttons.Start) || input[i].isKeyPressed(Keys.A) || input[i].isKeyPressed(Keys.Enter))
                    {

                        // Whichever pad pressed confirm becomes player one's pad before its save
                        // data is loaded.
                        ProfileSignIn.Players[0].Input.SetPlayerIndex((PlayerIndex)i);
                        MemoryCard.storageDevice = null;
                        // The load runs on a thread; this screen does not wait but checks
                        // saveData.loaded on each later frame.
                        Globals.memoryCard.StartLoadPlayerDataThread(ProfileSignIn.Players[0], "PerlMania", "SaveData.sav");
                        // Rebuilt with player one's input now bound to the chosen pad; it is added
                        // as a game component only when the Guide reports trial mode.
                        Globals.trialMode = new TrialMode(ScreenManager.Game, ProfileSignIn.Players[0].Input);
                        Globals.trialMode.Initialize();
                        Globals.soundManager.PlaySoundWithOverlay("menu - menu 1 dry");
                        if (Guide.IsTrialMode)
                        {
                            ScreenManager.Game.Components.Add(Globals.trialMode);
                        }

                    }
                    // Checked after confirm in the same pass, so a pad pressing both in one frame
                    // starts the save load and also opens the credits.
                    if (input[i].isButtonPressed(Buttons.B) || input[i].isButtonPressed(Buttons.Back) || input[i].isKeyPressed(Keys.B))
                    {
                        ProfileSignIn.Players[0].Input.SetPlayerIndex((PlayerIndex)i);
                        LoadingStateScreen.Load(ScreenManager, false, true, null, GameData.mainMenuBackGround, new Vector2(-642, -362), new Credits());
                    }
                }
                // Polled every frame after the inputs; once the load thread flags the data, the
                // main menu is loaded with the same background and offset this screen draws.
                if (ProfileSignIn.Players[0].saveData.loaded)
                {
                    LoadingStateScreen.Load(ScreenManager, false, true, null, GameData.mainMenuBackGround, new Vector2(-642, -362), new MainMenu());
                }
                // Runs after all button checks for this frame, including frames where controllers
                // were not refreshed.
                for (int j = 0; j < input.Length; j++)
                {
                    input[j].SetPreviousState();
                }
            }
        }
        void PlaySound(int i)
        {
            // The exact comparison holds because alpha starts at 0 and moves in steps of 5, so
            // each pearl passes 50 once; pearls 1 and 3 stay silent.
            if (perlAlpha[i] == 50)
            {
                switch (i)
                {
                    case 0:
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bing1);
                        break;
                    case 2:
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bang1);
                        break;
                    case 4:
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bong1);
                        break;
                    case 1:
                    case 3:
                        break;
                }

            }
        }
        /// <summary>
        /// perltime is the 2-second span over which the five pearl starts are spread, 0.4 s apart
        /// after a 1-second delay.
        /// </summary>
        float perltimer, perltime = 2, singleTime;
        List<Pearl> titlePerls = new List<Pearl>();
        int index;
        /// <summary>
        /// Per-pearl alpha, parallel to titlePerls by index; its five slots match the five pearls
        /// built in Initialize.
        /// </summary>
        float[] perlAlpha = new float[5];
        XNA2dCamera myCam;
        public override void Draw(GameTime gameTime)
        {
            EngineResources.graphicsManager.GraphicsDevice.Clear(new Color(179, 198, 277, 255));
            // Only the background pass uses the camera, which applies the 0.5 zoom to it; the same
            // texture and -642,-362 offset are handed to the loading screens.
            EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, myCam.ViewTransformationMatrix());
            EngineResources.spriteBatch.Draw(GameData.mainMenuBackGround, new Vector2(-642, -362), Color.White);
            EngineResources.spriteBatch.End();
            EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // titleAlpha is cast to byte, dropping its fraction.
            EngineResources.spriteBatch.Draw(titleImage, new Vector2(180, 0), new Color((byte)255, (byte)255, (byte)255, (byte)titleAlpha));
            // The prompt is centred on its own middle at half width and five-sixths of the height;
            // with a 720-pixel viewport that is y 240 + 360 = 600.
            GameData.pressStart.Draw(new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 3 + EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), new Color((byte)255, (byte)255, (byte)255, (byte)titleAlpha), 0, new Vector2(GameData.pressStart.Dimentions.X / 2, GameData.pressStart.Dimentions.Y / 2), 1, SpriteEffects.None, 1);
            // A second, mirrored copy of the prompt sits at the lower left, beside the half-scale
            // returnToDash image at x 220.
            GameData.pressStart.Draw(new Vector2(150, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - 50), new Color((byte)255, (byte)255, (byte)255, (byte)titleAlpha), 0, new Vector2(GameData.pressStart.Dimentions.X / 2, GameData.pressStart.Dimentions.Y / 2), 1, SpriteEffects.FlipHorizontally, 1);
            EngineResources.spriteBatch.Draw(returnToDash, new Vector2(220, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - 50), null, Color.White, 0, new Vector2(returnToDash.Width / 2, returnToDash.Height / 2), .5f, SpriteEffects.None, 1);
            for (int i = 0; i < titlePerls.Count; i++)
            {
                // Body and face are drawn at the same position and alpha, each centred on its own
                // dimensions.
                titlePerls[i].SpriteAnimation.Draw(titlePerls[i].Position, new Color((byte)255, (byte)255, (byte)255, (byte)perlAlpha[i]), 0, new Vector2(titlePerls[i].SpriteAnimation.Dimentions.X / 2, titlePerls[i].SpriteAnimation.Dimentions.Y / 2), 1, SpriteEffects.None, 1);
                titlePerls[i].ExpressionAnimation.Draw(titlePerls[i].Position, new Color((byte)255, (byte)255, (byte)255, (byte)perlAlpha[i]), 0, new Vector2(titlePerls[i].ExpressionAnimation.Dimentions.X / 2, titlePerls[i].ExpressionAnimation.Dimentions.Y / 2), 1, SpriteEffects.None, 1);
            }
            EngineResources.spriteBatch.End();
            // While transitioning the screen is darkened by 255 minus TransitionAlpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeToBlack(255 - TransitionAlpha, GameData.blankTexture, this);
        }
    }
}
