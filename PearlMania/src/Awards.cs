/*
 * Shows the awards screen: five award images in a vertical column at the horizontal centre of the
 * screen, each with a tick beside it when the first player's save data marks that award unlocked.
 * LoadContent must run before Initialize, because Initialize measures each loaded award texture's
 * height to lay out the column. Update waits for one of the accept or back inputs and then returns
 * to the main menu through the loading screen. Draw uses the positions list and the unlock flags
 * each frame and fades the screen during transitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework; 
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using SplashEngine; 

namespace PearlMania
{
    public class Awards: GameScreen
    {
        ContentManager content;

        /// <summary>
        /// Award textures are indexed 0 to 4 through GetAwardTexture; tick marks an unlocked award.
        /// </summary>
        Texture2D award1, award2, award3, award4, award5, tick, returnToDash;

        int CurrentIndex;
        /// <summary>
        /// Centre points of the five awards, filled by Initialize and used by Draw as the number of
        /// awards to draw.
        /// </summary>
        List<Vector2> positions = new List<Vector2>();

        /// <summary>
        /// Camera passed to LoadingStateScreen when leaving for the main menu, zoomed to half size.
        /// </summary>
        XNA2dCamera myCam;

        public Awards()
        {
            TransitionOnTime  = TimeSpan.FromSeconds( 1.0 );
            TransitionOffTime = TimeSpan.FromSeconds( 1.0 );
        }
        public override void Initialize()
        {
            GameData.starCursor.Reset();
            GameData.starCursor.PlayLoop();
            // Each award is centred on x, so a 1280-wide viewport gives x = 640.
            int x = (EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2);
            int y = 125;
            for (int i = 0; i < 5; i++)
            {
                positions.Add(new Vector2(x, y));
                // Stacks the awards with a 20 pixel gap between them; with 80 pixel tall textures
                // the centres fall at y = 125, 225, 325, 425 and 525.
                y += 20 + GetAwardTexture(i).Height; 
            }
            CurrentIndex = 0;
            myCam = new XNA2dCamera();
            myCam.Zoom =  new Vector2(0.5f);

        }

        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            award1 = content.Load<Texture2D>(@"Textures\Menus\Awards\1");
            award2 = content.Load<Texture2D>(@"Textures\Menus\Awards\2");
            award3 = content.Load<Texture2D>(@"Textures\Menus\Awards\3");
            award4 = content.Load<Texture2D>(@"Textures\Menus\Awards\4");
            award5 = content.Load<Texture2D>(@"Textures\Menus\Awards\5");
            tick = content.Load<Texture2D>(@"Textures\Menus\Awards\tick");

            returnToDash = content.Load<Texture2D>(@"Textures\Menus\MainMenu\returntodash"); 

        }

        public override void UnloadContent()
        {
	        // Drops every texture loaded through this screen's own content manager; shared
	        // GameData assets are not loaded here.
	        content.Unload();
	        content.Dispose();
            positions.Clear();
            positions = null;
            myCam.Dispose();
            myCam = null;
            GC.Collect();      
	
        } 
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                // Read input from Users
                if (TransitionPosition <=0.0f)
                    ProfileSignIn.Players[0].Input.controllerUpdate(); 

                //if B, Back or A is pressed..
                if (ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.B)      || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.B)  ||
                       ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.Back)  || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.Delete) ||
                       ProfileSignIn.Players[0].Input.isButtonPressed(Buttons.A)     || ProfileSignIn.Players[0].Input.isKeyPressed(Keys.A))
                {
                    // Both branches load the main menu and differ only in the background texture
                    // handed to the loading screen.
                    if (Globals.randomOn)
                    {
                        LoadingStateScreen.Load(ScreenManager, false, false, null, GameData.floor_xtra_copy,
                                           new Vector2(-642, -362), myCam,
                                           new MainMenu());

                    }
                    else
                    {
                        LoadingStateScreen.Load(ScreenManager, false, false, null, GameData.mainMenuBackGround,
                                           new Vector2(-642, -362), myCam,
                                           new MainMenu());
                    }
                   
                }
                // Stores this frame's input as the previous state, so the next frame's pressed
                // checks can compare against it.
                ProfileSignIn.Players[0].Input.SetPreviousState();
 
            }
        }

        
        /// <summary>
        /// Maps an award index to its texture; any index outside 0 to 4 gives null.
        /// </summary>
        Texture2D GetAwardTexture(int i)
        {
            switch (i)
            {
                case 0: return award1;
                case 1: return award2;
                case 2: return award3;
                case 3: return award4;
                case 4: return award5;
            }
            return null; 
        }

        /// <summary>
        /// Reads the unlock flag for each award index from the first player's save data; any other
        /// index counts as locked.
        /// </summary>
        bool IsUnlocked(int i)
        {
              switch(i)
              {
                  case 0 : return ProfileSignIn.Players[0].saveData.fiveBouncesInGoalUnlocked;
                  case 1 : return ProfileSignIn.Players[0].saveData.tenBouncesInGoalUnlocked;
                  case 2 : return ProfileSignIn.Players[0].saveData.hundredBouncesUnlocked;
                  case 3 : return ProfileSignIn.Players[0].saveData.inOffPerlUnlocked;
                  case 4 : return ProfileSignIn.Players[0].saveData.mexicanUnlocked;
                  default: return false; 
              }
        }
 

        public override void Draw(GameTime gameTime)
        {
            // Clear the screen
            EngineResources.graphicsManager.GraphicsDevice.Clear(new Color(179, 198, 277, 255));

            {// Draw the background
                EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);


                EngineResources.spriteBatch.Draw(GameData.menuFloor, Vector2.Zero, Color.White);


                // Star cursor is drawn at 30 percent scale, centred on its own dimensions, next to
                // the return-to-dashboard image below it.
                GameData.starCursor.Draw(new Vector2(100, 540), Color.White, 0f,
                                             new Vector2(GameData.starCursor.Dimentions.X / 2, GameData.starCursor.Dimentions.Y / 2), 0.3f,
                                             SpriteEffects.None, 1.0f);

                EngineResources.spriteBatch.Draw(returnToDash, new Vector2(100.0f, 620.0f), null, Color.White, 0f, new Vector2(returnToDash.Width / 2, returnToDash.Height / 2), 1.0f, SpriteEffects.None, 1.0f); 

                // Each texture is drawn centred on its stored position, because the origin is half
                // its width and height.
                for (int i = 0; i < positions.Count; i++)
                {
                    EngineResources.spriteBatch.Draw(GetAwardTexture(i), positions[i], null, Color.White, 0f, new Vector2( GetAwardTexture(i).Width/2,GetAwardTexture(i).Height/2), 1.0f, SpriteEffects.None, 1.0f);
                    if (IsUnlocked(i))
                        EngineResources.spriteBatch.Draw(tick, new Vector2(positions[i].X+377, positions[i].Y-25), null, Color.White, 0f, new Vector2(tick.Width / 2, tick.Height / 2), 1.0f, SpriteEffects.None, 1.0f); 
                }

                EngineResources.spriteBatch.End();
            }// Draw the background

            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha,GameData.menuFloor, this);
        }
    }
}
