/*
 * Runs an options screen with six selectable rows, plus a concept-art viewer that opens over it.
 * Initialize lays out the row anchors and resets the cursor state. LoadContent loads the textures
 * through a ContentManager created on first use, and UnloadContent releases them together with the
 * camera. Each active frame, Update reads player one's input and does one of two things: it moves
 * the row selection and toggles shared settings in Globals through ClickButton, or it pages
 * through six concept images. Draw picks each row's graphics from those same Globals and save-data
 * flags through GetTexture and GetTickTexture, so the picture follows the current settings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
namespace PearlMania
{
    public class Options : SplashEngine.GameScreen
    {
        /// <summary>
        /// Created in LoadContent only when missing, and unloaded and disposed in UnloadContent;
        /// every texture field below that gets loaded goes through it.
        /// </summary>
        ContentManager content;
        Texture2D tickbox;
        Texture2D tickboxYes;
        Texture2D tutorial;
        Texture2D backSoundOn;
        Texture2D backSoundOff;
        Texture2D frontSoundOn;
        Texture2D frontsoundOff;
        Texture2D randomOn;
        Texture2D randomOff;

        Texture2D conseptIcon;
        Texture2D mexicanIcon;

        /// <summary>
        /// The six pages of the viewer, picked by GetConceptTexture from conceptIndex.
        /// </summary>
        Texture2D concept1;
        Texture2D concept2;
        Texture2D concept3;
        Texture2D concept4;
        Texture2D concept5;
        Texture2D concept6;

        /// <summary>
        /// Backdrop and shoulder-button hints, drawn only while the viewer is open.
        /// </summary>
        Texture2D artBook;
        Texture2D artBookRB;
        Texture2D artBookLB;

        /// <summary>
        /// Tints for rows 5 and 4: full alpha when unlocked, alpha 125 when locked. GetTexture
        /// rewrites them each time it returns those rows' graphics.
        /// </summary>
        Color conseptColor;
        Color mexicanColor;
        /// <summary>
        /// True while the concept-art viewer is open. While it is set, Update skips the menu
        /// controls and handles only paging and closing.
        /// </summary>
        bool conceptArtOn;
        /// <summary>
        /// Page shown in the viewer, kept within 0 to 5 by the clamps in Update and reset only in
        /// Initialize.
        /// </summary>
        int conceptIndex;

        /// <summary>
        /// Camera created in Initialize at half zoom, handed to LoadingStateScreen.Load when
        /// leaving, and disposed in UnloadContent.
        /// </summary>
        SplashEngine.XNA2dCamera mycam;

        /// <summary>
        /// Selected row, 0 to 5; it wraps at both ends and is the index used for positions and
        /// ClickButton.
        /// </summary>
        int CurrentIndex;
        /// <summary>
        /// Anchor point of each row, filled in Initialize; Draw offsets every sprite of a row
        /// horizontally from its anchor.
        /// </summary>
        List<Vector2> positions = new List<Vector2>();


        /// <summary>
        /// One-second fades in both directions; TransitionPosition and TransitionAlpha, read in
        /// Update and Draw, follow these times.
        /// </summary>
        public Options() { TransitionOnTime = TimeSpan.FromSeconds(1.0); TransitionOffTime = TimeSpan.FromSeconds(1.0); }
        public override void Initialize()
        {
            // Every row is anchored on the viewport's horizontal middle.
            int Xpos = SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2;
            int ypos = 134;


            // Six rows 95 pixels apart starting at y 134, giving 134, 229, 324, 419, 514 and 609.
            for( int i = 0; i < 6; i ++ )
            {
                positions.Add(new Vector2(Xpos, ypos));
                ypos = ypos + 95;
            }

            CurrentIndex = 0;
            // Reset comes before PlayLoop, so the shared star cursor restarts its looping playback
            // for this screen.
            GameData.starCursor.Reset();
            GameData.starCursor.PlayLoop();
            conceptArtOn = false;
            conceptIndex = 0;
            // The concept row starts half transparent; GetTexture sets its real tint from the
            // unlock flag on the first Draw.
            conseptColor = new Color(255,255,255,125);


            mycam = new SplashEngine.XNA2dCamera();
            // This camera, at half zoom, is what the loading screen receives when the player
            // leaves.
            mycam.Zoom = new Vector2(0.5f);
        }
        public override void LoadContent()
        {
            // An existing ContentManager is reused if LoadContent runs again; a new one is rooted
            // at the Content folder and shares the game's services.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            tickbox = content.Load<Texture2D>("Textures\\Menus\\Options\\tickcrossbox");
            tickboxYes = content.Load<Texture2D>("Textures\\Menus\\Options\\yesbox");
            tutorial = content.Load<Texture2D>("Textures\\Menus\\Options\\tutorial");
            backSoundOn = content.Load<Texture2D>("Textures\\Menus\\Options\\backsound");
            backSoundOff = content.Load<Texture2D>("Textures\\Menus\\Options\\back off");
            frontSoundOn = content.Load<Texture2D>("Textures\\Menus\\Options\\frontsound");
            frontsoundOff = content.Load<Texture2D>("Textures\\Menus\\Options\\front off");
            randomOn = content.Load<Texture2D>("Textures\\Menus\\Options\\random on");
            randomOff = content.Load<Texture2D>("Textures\\Menus\\Options\\random off");

            conseptIcon = content.Load<Texture2D>("Textures\\Menus\\Options\\art");

            concept1 = content.Load<Texture2D>("Textures\\Menus\\Options\\perlmaniaconcept");
            concept2 = content.Load<Texture2D>("Textures\\Menus\\Options\\perlmaniaconcept 001");
            concept3 = content.Load<Texture2D>("Textures\\Menus\\Options\\perlmaniaconcept 002");
            concept4 = content.Load<Texture2D>("Textures\\Menus\\Options\\perlmaniaconcept 003");
            concept5 = content.Load<Texture2D>("Textures\\Menus\\Options\\perlmaniaconcept 004");
            concept6 = content.Load<Texture2D>("Textures\\Menus\\Options\\perlmaniaconcept 005");
            artBook = content.Load<Texture2D>("Textures\\Menus\\Options\\artbook");
            artBookRB = content.Load<Texture2D>("Textures\\Menus\\Options\\artlestright");
            artBookLB = content.Load<Texture2D>("Textures\\Menus\\Options\\artLB");
        }
        public override void UnloadContent()
        {
            // Releases the camera first, then every texture loaded through content.
            mycam.Dispose();
            mycam = null;
            content.Unload();
            content.Dispose();

            // Forces a garbage collection straight after the unload, so freed texture memory is
            // reclaimed here rather than at an unpredictable later point.
            System.GC.Collect();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs first, so IsActive and TransitionPosition are current for the
            // checks below.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive) // If the screen is the current screen
            {
                if (TransitionPosition <= 0.0f) // If the transition of screens has completed
                {
                    // Update current controller state only if the screen has completed a transition to a new screen and it is the current screen
                    ProfileSignIn.Players[0].Input.controllerUpdate();
                }


                // Menu controls apply only while the viewer is closed. This block runs before the
                // viewer block, so the B press that closes the viewer there cannot also leave the
                // screen in the same frame.
                if (conceptArtOn == false)
                {
                    // B, the B key or Back leaves for MainMenu. The loading backdrop is
                    // floor_xtra_copy when random backgrounds are on and mainMenuBackGround
                    // otherwise, both placed at (-642, -362) with this screen's camera.
                    if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.B) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.B) || ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.Back))
                    {
                        if (Globals.randomOn == true)
                        {
                            
                                 LoadingStateScreen.Load(ScreenManager, false, false, null, GameData.floor_xtra_copy, new Vector2(-642, -362), mycam, new MainMenu());
                            
                        }
                        else
                        {
                            
                                 LoadingStateScreen.Load(ScreenManager, false, false, null, GameData.mainMenuBackGround, new Vector2(-642, -362), mycam, new MainMenu());
                            
                        }
                    }
                    
                    // Down moves one row on a fresh press and keeps stepping while held, with 0.2
                    // passed as the hold parameter. Past the last row it wraps: 5 goes to 6 and
                    // becomes 0.
                    if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.LeftThumbstickDown) || ProfileSignIn.Players[0].Input.isButtonHeld(Buttons.LeftThumbstickDown, 0.2f) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Down))
                    {
                        CurrentIndex += 1;
                        if (CurrentIndex > 5)
                        {
                            CurrentIndex = 0;
                        }
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                    }
                    // Up mirrors Down: from row 0 it goes to -1 and wraps to 5.
                    if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.LeftThumbstickUp) || ProfileSignIn.Players[0].Input.isButtonHeld(Buttons.LeftThumbstickUp, 0.2f) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Up))
                    {
                        CurrentIndex -= 1;
                        if (CurrentIndex < 0)
                        {
                            CurrentIndex = 5;
                        }
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                    }
                    // A acts on the selected row; the click sound plays only when ClickButton
                    // reports a change, so a locked row stays silent.
                    if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.A) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.A))
                    {
                        if (ClickButton(CurrentIndex) == true)
                        {
                            Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                        }
                    }
                }
                // This is a separate if rather than an else, so the frame in which A on row 5
                // opens the viewer also reads the paging buttons.
                if (conceptArtOn == true)
                {
                    // The index is lowered before the range check. From page 0 it reaches -1, no
                    // page-turn sound plays, and the clamp puts it back to 0.
                    if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.LeftShoulder) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Left))
                    {
                        conceptIndex--;
                        if (conceptIndex >= 0)
                        {
                            Globals.soundManager.PlaySoundWithOverlay(AudioNames.PageTurn);
                        }
                        conceptIndex = MathHelper.Clamp(conceptIndex, 0, 5);
                    }
                    // Right mirrors left: from page 5 it reaches 6, stays silent and is clamped
                    // back to 5.
                    if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.RightShoulder) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Right))
                    {
                        conceptIndex++;
                        if (conceptIndex <= 5)
                        {
                            Globals.soundManager.PlaySoundWithOverlay(AudioNames.PageTurn);
                        }
                        conceptIndex = MathHelper.Clamp(conceptIndex, 0, 5);
                    }

                    // Only B or the B key closes the viewer; Back does nothing here. The menu
                    // block has already run this frame, so the menu responds again from the next
                    // frame.
                    if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.B) || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.B))
                    {
                        conceptArtOn = false;
                    }
                }


                // Store the state of the controller for this frame.
                ProfileSignIn.Players[0].Input.SetPreviousState();

            }

        }

        /// <summary>
        /// Applies an A press to the given row. It returns true when it changed something and false
        /// for a locked row or an index outside 0 to 5. Rows 0 to 3 flip a flag in Globals every
        /// time; rows 4 and 5 first check player one's save data.
        /// </summary>
        private bool ClickButton(int index)
        {
            switch (index) // Prime the switch with the index
            {
                case 0: // the tutorial option is activated
                    if (Globals.tutorialOn == false)
                    {
                        Globals.tutorialOn = true;
                    }
                    else
                    {
                        Globals.tutorialOn = false;
                    }
                    return true;
                // Both the Default and Perl volume groups go to 0 when muting and back to 1 when
                // unmuting, whatever level they had before.
                case 1: // the front audio is muted
                    if (Globals.muteSFX == false)
                    {
                        Globals.muteSFX = true;
                        Globals.soundManager.SetVolume("Default", 0.0f);
                        Globals.soundManager.SetVolume("Perl", 0.0f);
                    }
                    else
                    {
                        Globals.muteSFX = false;
                        Globals.soundManager.SetVolume("Default", 1.0f);
                        Globals.soundManager.SetVolume("Perl", 1.0f);
                    }
             

                    return true;
                // Only the BackingMusic volume group changes here.
                case 2: // the back audio is muted
                    if (Globals.muteAudio == false)
                    {
                        Globals.muteAudio = true;
                        Globals.soundManager.SetVolume("BackingMusic", 0.0f);

                    }
                    else
                    {
                        Globals.muteAudio = false;
                        Globals.soundManager.SetVolume("BackingMusic", 1.0f);
                    }
                    return true;
                // Only the flag flips here; Update reads it when leaving to pick the loading
                // backdrop.
                case 3: // the background is random
                    if (Globals.randomOn == false)
                    {
                        Globals.randomOn = true;
                    }
                    else
                    {
                        Globals.randomOn = false;
                    }
                    return true;
                // The guitar sound plays only when switching on; switching off is silent apart
                // from the click that Update plays.
                case 4: // the mexican perl is active
                    if (ProfileSignIn.Players[0].saveData.mexicanUnlocked == true)
                    {
                        if (Globals.mexicanActive == false)
                        {
                            Globals.mexicanActive = true;
                            Globals.soundManager.PlaySound(AudioNames.Guitar);

                        }
                        else
                        {
                            Globals.mexicanActive = false;
                            

                        }
                        return true;
                    }
                    return false;
                // Opens the viewer but never closes it; the B handling in Update does that. The
                // page shown is whatever conceptIndex held from the last visit.
                case 5: // the concept art is active
                    if (ProfileSignIn.Players[0].saveData.ConseptUnlocked == true)
                    {
                        conceptArtOn = true;
                        return true;
                    }
                    return false;
                default:
                    return false;
                    
                
            }
        }

        /// <summary>
        /// Returns a row's label graphic to match the current setting, or null for an index outside
        /// 0 to 5. Rows 4 and 5 also refresh mexicanColor or conseptColor from the unlock flags as
        /// a side effect, and Draw depends on that.
        /// </summary>
        private Texture2D GetTexture(int index)
        {
            switch (index) // Prime the switch with the index
            {
                case 0:
                    return tutorial;
                case 1:
                    if (Globals.muteSFX == true)
                    {
                        return frontsoundOff;
                    }
                    return frontSoundOn;
                case 2:
                    if (Globals.muteAudio == true)
                    {
                        return backSoundOff;
                    }
                    return backSoundOn;
                case 3:
                    if (Globals.randomOn == true)
                    {
                        return randomOn;
                    }
                    return randomOff;
                // Row 4's graphics come from the shared GameData textures, not from this screen's
                // content manager.
                case 4:
                    if (ProfileSignIn.Players[0].saveData.mexicanUnlocked == true)
                    {
                        mexicanColor = new Color(255, 255, 255, 255);
                    }
                    else
                    {
                        mexicanColor = new Color(255, 255, 255, 125);
                    }
                    if (Globals.mexicanActive == true)
                    {
                        return GameData.special_perl_on;
                    }
                    return GameData.special_perl;
                case 5:
                    if (ProfileSignIn.Players[0].saveData.ConseptUnlocked == true)
                    {
                        conseptColor = new Color(255, 255, 255, 255);
                    }
                    else
                    {
                        conseptColor = new Color(255, 255, 255, 125);
                    }
                    return conseptIcon;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the box beside a row: tickboxYes when the row's flag is set, tickbox otherwise.
        /// For rows 1 and 2 the flag is the mute, so a ticked box means muted. Row 5 always gets
        /// the plain box, but Draw draws no box for that row.
        /// </summary>
        private Texture2D GetTickTexture(int index)
        {
            switch (index) // Prime the switch with the index
            {
                case 0:
                    if (Globals.tutorialOn == false)
                    {
                        return tickbox;
                    }
                    return tickboxYes;
                case 1:
                    if (Globals.muteSFX == true)
                    {
                        return tickboxYes;
                    }
                    return tickbox;
                case 2:
                    if (Globals.muteAudio == true)
                    {
                        return tickboxYes;
                    }
                    return tickbox;
                case 3:
                    if (Globals.randomOn == true)
                    {
                        return tickboxYes;
                    }
                    return tickbox;
                case 4:
                    if (Globals.mexicanActive == true)
                    {
                        return tickboxYes;
                    }
                    return tickbox;
                case 5:
                    return tickbox;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps viewer page 0 to 5 to its image. The clamps in Update keep conceptIndex in range,
        /// so Draw never gets the null default.
        /// </summary>
        private Texture2D GetConceptTexture(int index)
        {
            switch (index) // Prime the switch with the index
            {
                case 0:
                    return concept1;
                case 1:
                    return concept2;
                case 2:
                    return concept3;
                case 3:
                    return concept4;
                case 4:
                    return concept5;
                case 5:
                    return concept6;
                default:
                    return null;
            }
        } 


        /// <summary>
        /// Draws the menu floor, cursor, rows and button prompts in one sprite batch, then the
        /// viewer on top when it is open, and finally the fade.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Clear(new Color(179, 198, 277, 255));
            SplashEngine.EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            SplashEngine.EngineResources.spriteBatch.Draw(GameData.menuFloor, Vector2.Zero, Color.White);

            // Two star cursors flank the selected row, 145 pixels left and 200 pixels right of its
            // anchor, centred and at a fifth of their size. For a 1280-wide viewport and row 2
            // they sit at (495, 324) and (840, 324).
            GameData.starCursor.Draw(new Vector2(positions[CurrentIndex].X - 145, positions[CurrentIndex].Y), Color.White, 0, new Vector2(GameData.starCursor.Dimentions.X / 2, GameData.starCursor.Dimentions.Y / 2), 0.2f, SpriteEffects.None, 1f);
            GameData.starCursor.Draw(new Vector2(positions[CurrentIndex].X + 200, positions[CurrentIndex].Y), Color.White, 0, new Vector2(GameData.starCursor.Dimentions.X / 2, GameData.starCursor.Dimentions.Y / 2), 0.2f, SpriteEffects.None, 1f);

            // Each row draws its box 80 pixels left of the anchor and its label to the right,
            // every sprite centred on its point. Both box textures are centred using the plain
            // tickbox's size.
            SplashEngine.EngineResources.spriteBatch.Draw(GetTickTexture(0), new Vector2(positions[0].X - 80, positions[0].Y), null, Color.White, 0f, new Vector2(tickbox.Width / 2, tickbox.Height / 2), 1f, SpriteEffects.None, 1f);
            SplashEngine.EngineResources.spriteBatch.Draw(GetTexture(0), new Vector2(positions[0].X + 95, positions[0].Y), null, Color.White, 0f, new Vector2(GetTexture(0).Width / 2, GetTexture(0).Height / 2), 1f, SpriteEffects.None, 1f);

            SplashEngine.EngineResources.spriteBatch.Draw(GetTickTexture(1), new Vector2(positions[1].X - 80, positions[1].Y), null, Color.White, 0f, new Vector2(tickbox.Width / 2, tickbox.Height / 2), 1f, SpriteEffects.None, 1f);
            SplashEngine.EngineResources.spriteBatch.Draw(GetTexture(1), new Vector2(positions[1].X + 95, positions[1].Y), null, Color.White, 0f, new Vector2(GetTexture(1).Width / 2, GetTexture(1).Height / 2), 1f, SpriteEffects.None, 1f);

            SplashEngine.EngineResources.spriteBatch.Draw(GetTickTexture(2), new Vector2(positions[2].X - 80, positions[2].Y), null, Color.White, 0f, new Vector2(tickbox.Width / 2, tickbox.Height / 2), 1f, SpriteEffects.None, 1f);
            SplashEngine.EngineResources.spriteBatch.Draw(GetTexture(2), new Vector2(positions[2].X + 95, positions[2].Y), null, Color.White, 0f, new Vector2(GetTexture(2).Width / 2, GetTexture(2).Height / 2), 1f, SpriteEffects.None, 1f);

            SplashEngine.EngineResources.spriteBatch.Draw(GetTickTexture(3), new Vector2(positions[3].X - 80, positions[3].Y), null, Color.White, 0f, new Vector2(tickbox.Width / 2, tickbox.Height / 2), 1f, SpriteEffects.None, 1f);
            // Rows 3 to 5 place their labels at +83, not the +95 used for rows 0 to 2.
            SplashEngine.EngineResources.spriteBatch.Draw(GetTexture(3), new Vector2(positions[3].X + 83, positions[3].Y), null, Color.White, 0f, new Vector2(GetTexture(3).Width / 2, GetTexture(3).Height / 2), 1f, SpriteEffects.None, 1f);

            SplashEngine.EngineResources.spriteBatch.Draw(GetTickTexture(4), new Vector2(positions[4].X - 80, positions[4].Y), null, Color.White, 0f, new Vector2(tickbox.Width / 2, tickbox.Height / 2), 1f, SpriteEffects.None, 1f);
            // C# evaluates arguments left to right, so GetTexture(4) in the first argument sets
            // mexicanColor before the tint argument reads it. Nothing else ever assigns
            // mexicanColor.
            SplashEngine.EngineResources.spriteBatch.Draw(GetTexture(4), new Vector2(positions[4].X + 83, positions[4].Y), null, mexicanColor, 0f, new Vector2(GetTexture(4).Width / 2, GetTexture(4).Height / 2), 1f, SpriteEffects.None, 1f);

            // Row 5 has no box. The same left-to-right evaluation updates conseptColor before it
            // is read, which dims the icon to alpha 125 while it is locked.
            SplashEngine.EngineResources.spriteBatch.Draw(GetTexture(5), new Vector2(positions[5].X + 83, positions[5].Y), null, conseptColor, 0f, new Vector2(GetTexture(5).Width / 2, GetTexture(5).Height / 2), 1f, SpriteEffects.None, 1f);

            // Button prompts sit at 75% scale on y 650; the B prompt is placed the A prompt's
            // width plus 10 pixels to the right of x 150.
            SplashEngine.EngineResources.spriteBatch.Draw(GameData.aaccept, new Vector2(150, 650), null, Color.White, 0f, new Vector2(GameData.aaccept.Width / 2, GameData.aaccept.Height / 2), 0.75f, SpriteEffects.None, 1f);
            SplashEngine.EngineResources.spriteBatch.Draw(GameData.bback, new Vector2(150 + GameData.aaccept.Width + 10, 650), null, Color.White, 0f, new Vector2(GameData.bback.Width / 2, GameData.bback.Height / 2), 0.75f, SpriteEffects.None, 1f);


            // Drawn after the menu in the same batch, so the art book covers it.
            if (conceptArtOn == true)
            {

                SplashEngine.EngineResources.spriteBatch.Draw(artBook, Vector2.Zero, null, new Color(255, 255, 255, 255), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

                // The current page is centred in the viewport, with the shoulder-button hints at x
                // 200 and x 1080 at half the viewport's height.
                SplashEngine.EngineResources.spriteBatch.Draw(GetConceptTexture(conceptIndex), new Vector2(SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null, new Color(255, 255, 255, 255), 0f, new Vector2(GetConceptTexture(conceptIndex).Width / 2, GetConceptTexture(conceptIndex).Height / 2), 1f, SpriteEffects.None, 1f);

                SplashEngine.EngineResources.spriteBatch.Draw(artBookLB, new Vector2(200, SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null, new Color(255, 255, 255, 255), 0f, new Vector2(artBookLB.Width / 2, artBookLB.Height / 2), 1f, SpriteEffects.None, 1f);
                SplashEngine.EngineResources.spriteBatch.Draw(artBookRB, new Vector2(1080, SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null, new Color(255, 255, 255, 255), 0f, new Vector2(artBookRB.Width / 2, artBookRB.Height / 2), 1f, SpriteEffects.None, 1f);
            }


            // The batch is closed before the fade call below.
            SplashEngine.EngineResources.spriteBatch.End();


            // Runs only while a transition is under way, passing 255 minus TransitionAlpha along
            // with menuFloor and this screen.
            if (TransitionPosition > 0)
            {
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha, GameData.menuFloor, this);
            }
        }
    }
}
