/*
 * Steps a new player through selection, movement, zoom, bomb, arming, explosion and reset as a
 * chain of on-screen hints. Update tests the shown step's condition and, once it is met, names the
 * next step as the target. Draw slides the current hint down off the bottom of the screen,
 * switches to the target, then slides the new hint up. Outside Initialize, only Draw changes the
 * shown step, so both methods must run each frame. Reaching none ends the chain until Initialize
 * or Reset runs again.
 */
namespace PearlMania
{
    #region Using Statements
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using SplashEngine;
    using Microsoft.Xna.Framework.Input;
    #endregion
    enum tutorialState
    {
        Selection,
        movement,
        zoom,
        bomb,
        arm,
        explode,
        reset,
        none
        

    }

    public class TutorialMode
    {
        /// <summary>
        /// Step whose hint is shown and whose condition Update tests.
        /// </summary>
        tutorialState tState = tutorialState.none;
        /// <summary>
        /// Step to move to; Draw switches tState to it once the current hint has slid fully down.
        /// </summary>
        tutorialState transitionState;
        Player player;
        /// <summary>
        /// While set, the hint slides down and the step does not advance.
        /// </summary>
        public bool Paused;
        Texture2D texture;
        /// <summary>
        /// Pixels of the hint raised above the screen bottom; changes by 10 each Draw.
        /// </summary>
        int helperHeight;

        

        public TutorialMode(Player Player)
        {
            this.player = Player;
            Paused = false;
        }

        public void Initialize()
        {
            helperHeight = 0;
            // Starting at none with Selection as the target makes the first Draw switch straight
            // to Selection, since the height is already 0.
            tState = tutorialState.none;
            transitionState = tutorialState.Selection;
        }

        public void Reset()
        {
            Initialize();
        }

        

        public void Update()
        {
            switch (tState)
            {
                case (tutorialState.Selection):

                    // Advances once the selected object's type is in the pearl range 0 to 3.
                    if (player.SelectedObject != null)
                        if (player.SelectedObject.ObjType >= (int)ObjectType.greenPearl && player.SelectedObject.ObjType <= (int)ObjectType.bluePearl)
                        {
                            transitionState = tutorialState.movement;
                        }
                    break;
                case (tutorialState.movement):
                     if (player.SelectedObject != null)
                        {
                            // This step looks at the input the play screen read last frame; reading
                            // it again here would make that frame's presses vanish.
                            Vector2 movePos = Vector2.Zero;

                        if (player.Input.isKeyboardButtonHeld(Keys.Up))
                        {
                            movePos = new Vector2(0, 1);
                        }
                        if (player.Input.isKeyboardButtonHeld(Keys.Down))
                        {
                            movePos = new Vector2(0, -1);
                        }
                        if (player.Input.isKeyboardButtonHeld(Keys.Left))
                        {
                            movePos = new Vector2(1, 0);
                        }
                        if (player.Input.isKeyboardButtonHeld(Keys.Right))
                        {
                            movePos = new Vector2(0, -1);
                        }
                        
                        
                        // Any left-stick deflection, or a held arrow key, moves on to the zoom
                        // step.
                        if ((player.Input.ThumbSticks.Left.Length() > 0) || movePos.Length() > 0)
                            {
                                transitionState = tutorialState.zoom;
                            }
                        
                    }
                    break;
                case (tutorialState.zoom):

                    // Needs the zoom amount to equal 0.5 exactly.
                    if (player.ZoomAmount == 0.5f)
                        {
                            transitionState = tutorialState.bomb;
                        }
                    break;
                case (tutorialState.bomb):

                    // The bomb steps follow the bomb through being active, placed, then exploding.
                    if (player.bomb.Active)
                        {
                            transitionState = tutorialState.arm;
                        }
                    break;
                case (tutorialState.arm):
                
                        if (player.bomb.Placed)
                        {
                            transitionState = tutorialState.explode;
                        }
                    break;
                case (tutorialState.explode):

                        if (player.bomb.ExplosionActive)
                        {
                            transitionState = tutorialState.reset;
                        }
                    break;
                case (tutorialState.reset):
                        // The reset step ends the chain at none; after that, Update does nothing.
                        if (player.reset)
                        {
                            transitionState = tutorialState.none;
                        }
                    break;
            }
        }

        public void Draw()
        {

            // Picks the hint for the shown step. For none, the previous texture stays; on the very
            // first frame it is still null.
            switch (tState)
            {
                case (tutorialState.Selection):
                    texture = GameData.aselect;
                    break;
                case (tutorialState.movement):
                    texture = GameData.Stickmove;
                    break;
                case (tutorialState.zoom):
                    texture = GameData.lbzoom;
                    break;
                case (tutorialState.bomb):
                    texture = GameData.bbomb;
                    break;
                case (tutorialState.arm):
                    texture = GameData.bbombarm;
                    break;
                case (tutorialState.explode):
                    texture = GameData.bboom;
                    break;
                case (tutorialState.reset):
                    texture = GameData.xreset;
                    break;
            }
           



            // Slides up while the shown step is also the target and the game is running. For
            // example, a 95-pixel texture reaches 95 after ten Draws, the tenth clamped from 100.
            if (tState == transitionState && !Globals.gameFinished
                && !Globals.gameOver && !Paused)
            {
                if (helperHeight < texture.Height)
                {
                    helperHeight += 10;

                   if (helperHeight > texture.Height)
                    {
                        helperHeight = texture.Height;
                    }
                   
                }
            }
            else
            {
                // Otherwise it slides down: from 95 it goes 85 … 5, then -5. It can end below
                // zero, and the next slide-up starts from there.
                if (helperHeight > 0)
                {
                    helperHeight -= 10;
                }

                // The shown step becomes the target only when the hint is fully down and the
                // tutorial is not paused.
                if (helperHeight <= 0 && !Paused)
                {
                    tState = transitionState;
                }
            }



            // Begins its own batch, so it must be called with no other batch open.
            if (tState != tutorialState.none)
            {
                SplashEngine.EngineResources.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

                {
                    if (texture != null)
                    {
                        // Drawn centred horizontally with its top edge helperHeight pixels above
                        // the viewport bottom, so it rises from the bottom edge.
                        SplashEngine.EngineResources.spriteBatch.Draw(texture,
                    new Vector2(SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                          (SplashEngine.EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - helperHeight)), null, new Color(255, 255, 255, 255),
                          0, new Vector2(texture.Width / 2, 0), 1, SpriteEffects.None, 1);
                    }
                }

                SplashEngine.EngineResources.spriteBatch.End();
            }
            
        }


    }
}
