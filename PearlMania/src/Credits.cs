/*
 * Shows the credits: three pearls sit in a physics scene around the screen centre, each with a
 * name label and a role image that fade in one after another, and the player moves among them
 * until Start or Enter returns to the title screen. Initialize builds the warp post-process, a
 * fresh physics simulator, the camera, the player and the pearl manager. LoadContent loads the
 * textures, Update advances the fade timers, input, player, pearls and physics each frame, and
 * Draw renders the result. Globals.isCreditsOn marks the credits as showing from Initialize until
 * UnloadContent clears it.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SplashEngine;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;

namespace PearlMania
{
    public class Credits : GameScreen
    {
        Microsoft.Xna.Framework.Content.ContentManager content;
        XNA2dCamera myCam;

        Player player;

        PearlManager pearlManager;

        LevelManager levelManager;

        Texture2D returnToDash;
        Texture2D prog;
        Texture2D art;
        Texture2D sound;
        Texture2D background;

        /// <summary>
        /// Per-name fade levels on a 0 to 255 scale, plus the seconds since the screen became
        /// active, which decide when each fade starts.
        /// </summary>
        float jayAlpha, oliAlpha, samAlpha, creditTimer;

        Thread _physicsThread;

        public Credits()
        {
            // The screen fades in from black over 1.5 seconds through FadeToBlack in Draw, and
            // leaves with no transition.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        public override void Initialize()
        {
            Globals.soundManager.PlaySound("hissing SID 20-06-2009");

            //warp effect          
            Globals.WarpComponent = new WarpPostProcessComponent(ScreenManager.Game);
            Globals.isCreditsOn = true;
            // The warp render target is sized from the backGround2 texture, so that texture has to
            // be loaded before Initialize runs.
            Globals.WarpComponent.SetUpRenderTarget(new Vector2(GameData.backGround2.Width, GameData.backGround2.Height));
            ScreenManager.Game.Components.Add(Globals.WarpComponent);

            //Create new physics simulator
            EngineResources.physicSimulator = new PhysicsSimulator();

            //create camera
            myCam = new XNA2dCamera();


            // Input comes from the first signed-in profile's controller.
            player = new Player(myCam, ProfileSignIn.Players[0].Input.GetPlayerIndex());

            //create pearl manager
            pearlManager = new PearlManager(player);
            pearlManager.initialize();
            // The pearls sit 180 pixels above the viewport centre, 220 pixels to its right and 180
            // pixels below it; on a 1280x720 viewport that is (640,180), (860,360) and (640,540).
            // DrawPerls and FadeOnNames read Pearls[0], [1] and [2] to place labels beside them.
            pearlManager.AddCustomPerl(new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2 - 180), GameData.jay_expression, ObjectType.greenPearl);
            pearlManager.AddCustomPerl(new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2 + 220, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), GameData.oli_expression, ObjectType.yellowPearl);
            pearlManager.AddCustomPerl(new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2 + 180), GameData.sam_expression, ObjectType.purplePearl);

            // Every fade restarts from invisible each time the screen is initialized.
            jayAlpha = 0;
            oliAlpha = 0;
            samAlpha = 0;
            creditTimer = 0;

            //initialize player
            player.Initialize(pearlManager, ScreenManager);

            if (Guide.IsTrialMode)
            {
                Globals.trialMode.Active = true;
            }
        }

        public override void LoadContent()
        {
            // The manager is created only when none exists yet.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            returnToDash = content.Load<Texture2D>(@"Textures\Menus\MainMenu\returntodash");

            prog = content.Load<Texture2D>(@"Textures\SpriteSheets\Credits\programcred");
            art = content.Load<Texture2D>(@"Textures\SpriteSheets\Credits\artcred");
            sound = content.Load<Texture2D>(@"Textures\SpriteSheets\Credits\musiccred");
            background = content.Load<Texture2D>(@"Textures\Menus\Credits\credits");

            // Publishes the credits background through Globals for other code that reads
            // backgroundPic.
            Globals.backgroundPic = background;
        }

        public override void UnloadContent()
        {
            content.Unload();
            content.Dispose();
            // Clearing the flag here pairs with setting it in Initialize.
            Globals.isCreditsOn = false;

            _physicsThread = null;
            // Forces a garbage collection after the content has been released.
            GC.Collect();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (IsActive)
            {
                // Elapsed time comes from EngineResources.gameTime, not the gameTime parameter, as
                // whole milliseconds converted to seconds.
                creditTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                // After 1, 2 and 3 seconds the three fades start, each gaining 2 per update; at 60
                // updates a second a fade goes from 0 to 255 in 128 updates, about 2.1 seconds, so
                // the last one finishes a little after 5 seconds.
                if (creditTimer > 1) jayAlpha += 2;
                if (creditTimer > 2) oliAlpha += 2;
                if (creditTimer > 3) samAlpha += 2;

                // Clamping keeps each value in byte range for the Color casts in the draw methods.
                jayAlpha = MathHelper.Clamp(jayAlpha, 0, 255);
                oliAlpha = MathHelper.Clamp(oliAlpha, 0, 255);
                samAlpha = MathHelper.Clamp(samAlpha, 0, 255);

                // Controller state is refreshed only once the fade-in transition is over, so
                // presses made during it are not read.
                if (TransitionPosition <= 0)
                {
                    player.Input.controllerUpdate();
                }
                player.Update();
                pearlManager.Update();
                // Physics steps by the frame time in seconds, after the player and pearls have
                // updated.
                EngineResources.physicSimulator.Update((EngineResources.gameTime.ElapsedGameTime.Milliseconds * 0.001f));

                if (player.Input.isButtonPressed(Buttons.Start) || player.Input.isKeyPressed(Keys.Enter))
                {
                    if (Globals.PlayCreditsWhenGameComplete)
                    {
                        // After the game is complete the credits return to the title through the
                        // loading screen; otherwise they fade to black into the title, since the
                        // screen that opened them has already left.
                        LoadingStateScreen.Load(ScreenManager, false, null, GameData.backGround2, new Vector2(-642, -362), new TitleScreen());
                    }
                    else
                    {
                        LoadingStateScreen.Load(ScreenManager, false, true, null, GameData.mainMenuBackGround, new Vector2(-642, -362), new TitleScreen());
                    }
                    // Stops every sound, including the one started in Initialize, after the title
                    // load has been queued.
                    Globals.soundManager.StopAllSounds();
                }
                // Saving this frame's input lets isButtonPressed and isKeyPressed detect new
                // presses on the next frame.
                player.Input.SetPreviousState();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            EngineResources.graphicsManager.GraphicsDevice.Clear(Color.Black);

            // Additive blending adds each sprite's colour to what is already drawn beneath it.
            EngineResources.spriteBatch.Begin(SpriteBlendMode.Additive);
            EngineResources.spriteBatch.Draw(background, Vector2.Zero, Color.White);
            pearlManager.DrawShadow();

            pearlManager.DrawScorch();
            player.Draw();
            
            // Names fade with their own alpha values until all three reach 255, then DrawPerls
            // switches to each pearl's ShadowAlpha. FadeOnNames ends this batch and begins
            // another, so the End below closes whichever batch is open.
            if(jayAlpha < 255 || oliAlpha < 255 || samAlpha < 255)
            {
              FadeOnNames();
            }
            else
            {
                DrawPerls();
            }
            EngineResources.spriteBatch.End();

            EngineResources.spriteBatch.Begin(SpriteBlendMode.Additive);
            // The prompt and the return image sit 100 pixels above the bottom edge, centred on
            // their origins; the image is drawn at half size.
            GameData.pressStart.Draw(new Vector2(100, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - 100), Color.White, 0f, new Vector2(GameData.pressStart.Dimentions.X / 2, GameData.pressStart.Dimentions.Y / 2), 1.0f, SpriteEffects.None, 1.0f);
            EngineResources.spriteBatch.Draw(returnToDash, new Vector2(160, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - 100), null, Color.White, 0f, new Vector2(returnToDash.Width/ 2, returnToDash.Height/ 2), 0.5f, SpriteEffects.None, 1.0f);
            EngineResources.spriteBatch.End();

            // While the screen is still transitioning in, a black overlay covers it at opacity 255
            // minus TransitionAlpha, so it thins as the screen appears.
            if (TransitionPosition > 0)
            {  ScreenManager.FadeToBlack(255 - TransitionAlpha, GameData.blankTexture, this); }
        }

        /// <summary>
        /// Each pearl gets its name to the right of its body and its role image to the left, both
        /// 80 pixels above the body's centre, tinted by the pearl's ShadowAlpha.
        /// </summary>
        void DrawPerls()
        {//Draw perls
            pearlManager.Draw();
            float strWidth = GameData.perlFont.MeasureString(CreditNames.JayName).X;
            // The origin centres the text horizontally and lifts it 75 source units, which the 0.2
            // scale turns into 15 pixels; role images are centred on their origin and drawn at 0.6
            // scale.
            EngineResources.spriteBatch.DrawString(GameData.perlFont, CreditNames.JayName, new Vector2(pearlManager.Pearls[0]._circleBody.Position.X + 30, pearlManager.Pearls[0]._circleBody.Position.Y - 80), new Color((byte)255, (byte)255, (byte)255, (byte)pearlManager.Pearls[0].ShadowAlpha), 0f, new Vector2(strWidth / 2, 75), 0.2f, SpriteEffects.None, 1);
            EngineResources.spriteBatch.Draw(prog, new Vector2(pearlManager.Pearls[0]._circleBody.Position.X - 100, pearlManager.Pearls[0]._circleBody.Position.Y - 80), null, new Color((byte)255, (byte)255, (byte)255, (byte)pearlManager.Pearls[0].ShadowAlpha), 0f, new Vector2(prog.Width / 2, prog.Height / 2), 0.6f, SpriteEffects.None, 1.0f);

            strWidth = GameData.perlFont.MeasureString(CreditNames.OliName).X;
            EngineResources.spriteBatch.DrawString(GameData.perlFont, CreditNames.OliName, new Vector2(pearlManager.Pearls[1]._circleBody.Position.X + 30, pearlManager.Pearls[1]._circleBody.Position.Y - 80), new Color((byte)255, (byte)255, (byte)255, (byte)pearlManager.Pearls[1].ShadowAlpha), 0f, new Vector2(strWidth / 2, 75), 0.2f, SpriteEffects.None, 1);
            EngineResources.spriteBatch.Draw(art, new Vector2(pearlManager.Pearls[1]._circleBody.Position.X - 80, pearlManager.Pearls[1]._circleBody.Position.Y - 80), null, new Color((byte)255, (byte)255, (byte)255, (byte)pearlManager.Pearls[1].ShadowAlpha), 0f, new Vector2(art.Width / 2, art.Height / 2), 0.6f, SpriteEffects.None, 1.0f);

            strWidth = GameData.perlFont.MeasureString(CreditNames.samName).X;
            EngineResources.spriteBatch.DrawString(GameData.perlFont, CreditNames.samName, new Vector2(pearlManager.Pearls[2]._circleBody.Position.X + 30, pearlManager.Pearls[2]._circleBody.Position.Y - 80), new Color((byte)255, (byte)255, (byte)255, (byte)pearlManager.Pearls[2].ShadowAlpha), 0f, new Vector2(strWidth / 2, 75), 0.2f, SpriteEffects.None, 1);
            EngineResources.spriteBatch.Draw(sound, new Vector2(pearlManager.Pearls[2]._circleBody.Position.X - 120, pearlManager.Pearls[2]._circleBody.Position.Y - 80), null, new Color((byte)255, (byte)255, (byte)255, (byte)pearlManager.Pearls[2].ShadowAlpha), 0f, new Vector2(sound.Width / 2, sound.Height / 2), 0.6f, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Same layout as DrawPerls, but each name and image uses its own fade value instead of the
        /// pearl's ShadowAlpha.
        /// </summary>
        void FadeOnNames()
        {
            //Draw perls
            pearlManager.Draw();
            float strWidth = GameData.perlFont.MeasureString(CreditNames.JayName).X;
            EngineResources.spriteBatch.DrawString(GameData.perlFont, CreditNames.JayName, new Vector2(pearlManager.Pearls[0]._circleBody.Position.X + 30, pearlManager.Pearls[0]._circleBody.Position.Y - 80), new Color((byte)255, (byte)255, (byte)255, (byte)jayAlpha), 0f, new Vector2(strWidth / 2, 75), 0.2f, SpriteEffects.None, 1);
            EngineResources.spriteBatch.Draw(prog, new Vector2(pearlManager.Pearls[0]._circleBody.Position.X - 100, pearlManager.Pearls[0]._circleBody.Position.Y - 80), null, new Color((byte)255, (byte)255, (byte)255, (byte)jayAlpha), 0f, new Vector2(prog.Width / 2, prog.Height / 2), 0.6f, SpriteEffects.None, 1.0f);

            strWidth = GameData.perlFont.MeasureString(CreditNames.OliName).X;
            EngineResources.spriteBatch.DrawString(GameData.perlFont, CreditNames.OliName, new Vector2(pearlManager.Pearls[1]._circleBody.Position.X + 30, pearlManager.Pearls[1]._circleBody.Position.Y - 80), new Color((byte)255, (byte)255, (byte)255, (byte)oliAlpha), 0f, new Vector2(strWidth / 2, 75), 0.2f, SpriteEffects.None, 1);
            EngineResources.spriteBatch.Draw(art, new Vector2(pearlManager.Pearls[1]._circleBody.Position.X - 80, pearlManager.Pearls[1]._circleBody.Position.Y - 80), null, new Color((byte)255, (byte)255, (byte)255, (byte)oliAlpha), 0f, new Vector2(art.Width / 2, art.Height / 2), 0.6f, SpriteEffects.None, 1.0f);

            strWidth = GameData.perlFont.MeasureString(CreditNames.samName).X;
            EngineResources.spriteBatch.DrawString(GameData.perlFont, CreditNames.samName, new Vector2(pearlManager.Pearls[2]._circleBody.Position.X + 30, pearlManager.Pearls[2]._circleBody.Position.Y - 80), new Color((byte)255, (byte)255, (byte)255, (byte)samAlpha), 0f, new Vector2(strWidth / 2, 75), 0.2f, SpriteEffects.None, 1);
            EngineResources.spriteBatch.Draw(sound, new Vector2(pearlManager.Pearls[2]._circleBody.Position.X - 120, pearlManager.Pearls[2]._circleBody.Position.Y - 80), null, new Color((byte)255, (byte)255, (byte)255, (byte)samAlpha), 0f, new Vector2(sound.Width / 2, sound.Height / 2), 0.6f, SpriteEffects.None, 1.0f);

            // Ends the caller's batch and starts a new additive one holding the press-start
            // prompt, which Draw closes after this returns.
            EngineResources.spriteBatch.End();

            EngineResources.spriteBatch.Begin(SpriteBlendMode.Additive);
            GameData.pressStart.Draw(new Vector2(100, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - 100), Color.White, 0f, new Vector2(GameData.pressStart.Dimentions.X / 2, GameData.pressStart.Dimentions.Y / 2), 1.0f, SpriteEffects.None, 1.0f);
        }
    }
}
