#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SplashEngine;
using System;
using System.Collections.Generic;

#endregion

namespace PearlMania
{
    /// <summary>
    /// Bomb the player places and detonates. While idle it turns pearls' target rotation toward or
    /// away from itself; once exploded it grows a blast ring that pushes pearls outward, or pulls
    /// reverse pearls inward, and leaves scorch marks that fade over later blasts.
    /// </summary>
    public class Bomb : Obj
    {
        // Textures
        private Texture2D boom;

        // Sprite Animations
        private SpriteAnimation boomAnimation, expressionAnimation;

        // Input manager
        private Input input;

        // Bool: active bomb and fulle scale bomb
        private bool explosionActive;
        public bool ExplosionActive { get { return explosionActive; } }

        // Values for the bombdraw
        private float bombAlpha, boomScale;
        private int boomAlpha;
        
        // Other classes
        private PearlManager pearlManager;
        private XNA2dCamera camera;

        // Bomb's power and current power
        private float alpha;

        // Look around time
        private float LookAroundTimer, LookAroundTime;

        // Bool for the placed bomb
        private bool placed;
        public bool Placed { get { return placed; } set { placed = value; } }

        // List of explosion marks
        private List<ExplosionMark> bombMarks =
            new List<ExplosionMark>();

        // Bomb moving
        private bool moveable;
        public bool Moveable { get { return moveable; } set { moveable = value; } }

        // Pulse timer and pulse time
        private float pulseSoundTimer, pulseSoundTime;

        // Bomb star particles
        private BombStarParticle bombStar, bombCircle;

        public Bomb(XNA2dCamera Camera)
        {
            camera = Camera;
        }
        public void Initialize(Input Input, PearlManager PearlManager)
        {
            input = Input;
            pearlManager = PearlManager;

            // These are shared instances from GameData, so Reset and Play calls here also affect
            // anyone else drawing the same animation.
            boomAnimation = GameData.bomb;

            expressionAnimation = GameData.bomb_expression;

            pearlManager.BombActive = false;

            boom = GameData.boom;

            // In the main menu the bomb starts active at once. ActivateBomb sets moveable to false
            // and this line sets it back to true, so the order matters.
            if (Globals.MainMenuActive)
            {
                ActivateBomb();
                Moveable = true;
            }

            pulseSoundTimer = 0;
            pulseSoundTime = 1;

            bombStar = new BombStarParticle(1);
            bombCircle = new BombStarParticle(1);

            bombStar.SetTexture(GameData.bombStar, 1);
            bombCircle.SetTexture(GameData.bombCircle, 1);

            // Particle systems are registered as game components, so each call to Initialize adds
            // another pair to the game.
            EngineResources.game.Components.Add(bombStar);
            EngineResources.game.Components.Add(bombCircle);
        }
        /// <summary>
        /// Re-arms the bomb for the next shot. It resets the draw values, starts with the full
        /// power alpha and puts the bomb at the last scorch mark, or at the screen centre when no
        /// marks remain.
        /// </summary>
        public void ActivateBomb()
        {
            moveable = true;

            boomAnimation.Reset();
            GameData.bombActive.Reset();

            // explosion not yet scaled
            boomScale = 0;

            // bomb is visible
            bombAlpha = 255;

            // boom is invisible
            boomAlpha = 0;

            // bomb alpha
            bombAlpha = 255;

            // bomb active
            this.objType = (int)ObjectType.bomb;

            // set active
            active = true;

            // Look around values
            LookAroundTimer = 0;
            LookAroundTime = 2;

            // explosion false
            explosionActive = false;

            placed = false;

            // This overrides the earlier moveable = true, so the bomb always leaves this method
            // not moveable.
            moveable = false;

            expressionAnimation.Reset();

            alpha = 255;

            // The newest mark is the last one in the list, so the bomb reappears where it last
            // went off. Faded marks are removed in Update, and with none left it falls back to the
            // centre.
            if (bombMarks.Count == 0)
            {
                position = new Vector2(
                    EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2,
                    EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2);
            }
            else
            {
                position = bombMarks[bombMarks.Count - 1].Position;
            }

            // The menu position wins over both choices above.
            if (Globals.MainMenuActive)
            {
                position = new Vector2(200, 376);
            }
        }
        public void PlaceBomb()
        {
            placed = true;
            GameData.bombActive.PlayLoop();

            Globals.soundManager.PlaySoundWithOverlay(AudioNames.Pulse);

            expressionAnimation.Reset();
            expressionAnimation.PlayLoop(new Vector2(3, 0), 3);
        }
        public void LoadContent()
        {

        }
        public void Update()
        {
            if (Active)
            {
                // emit pulse sound while acitve
                if(Placed && !ExplosionActive)
                {
                    // Milliseconds only holds the sub-second part of the elapsed time, which is
                    // enough for per-frame steps. With pulseSoundTime = 1, the pulse repeats about
                    // once per second.
                    pulseSoundTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;
                    if (pulseSoundTimer > pulseSoundTime)
                    {
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.Pulse);
                        pulseSoundTimer = 0;
                    }
                }

                // explode the bomb if placed and B pressed
                if ((input.isButtonPressed(Buttons.B) || input.isKeyPressed(Keys.B)) && placed && !explosionActive)
                {
                    // add warp bomb to the game
                    if (Globals.WarpComponent != null && Globals.backgroundPic != null)
                    {
                        // The bomb position is shifted by half of a 1280x720 screen and divided by
                        // the background size, which gives the warp bubble normalised coordinates.
                        Globals.WarpComponent.AddWarpBubble(new Vector2(((position.X + 640) + 2) / Globals.backgroundPic.Width, ((position.Y + 360) + 2) / Globals.backgroundPic.Height), .25f);
                    }


                    explosionActive = true;

                    // start the animation
                    boomAnimation.Play = true;
                    // This flag is set before the pearl loop and the mark changes below, so pearl
                    // logic sees the bomb as live from this frame on.
                    pearlManager.BombActive = true;

                    // update marks levels for all the pearls
                    for (int i = 0; i < pearlManager.Pearls.Count; i++)
                    {
                        pearlManager.Pearls[i].UpdateScorchMarks();
                    }

                    // add the bomb star particles
                    bombStar.AddParticles(position, 100);
                    bombCircle.AddParticles(position, 100);

                    // decisions for the current number of bomb marks
                    for (int i = 0; i < bombMarks.Count; i++)
                    {
                        // Each earlier mark loses a third of full alpha per blast, so a mark fades
                        // out after three more explosions. The newest mark is added after this
                        // loop so it stays at full strength.
                        bombMarks[i].setTarget(bombMarks[i].Alpha - (.33f * 255f));
                    }

                    // add a new bomb mark
                    ExplosionMark bombMark = new ExplosionMark();
                    bombMark.Position = position;
                    bombMark.Alpha = 255;
                    bombMark.setTarget(255);
                    bombMarks.Add(bombMark);

                    // reset bomb graphic
                    GameData.bombActive.Reset();

                    // There is no check here that bombs remain, so this count can go below zero.
                    Globals.NumberOfBombs -= 1;
                    Globals.NumberOfBombsString = Globals.NumberOfBombs.ToString();

                    alpha = 255;

                    // explosion sound
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Explosion);
                    
                }

                // Look around if not placed
                if (!Placed)
                {
                    LookAroundTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;
                    if (LookAroundTimer > LookAroundTime)
                    {
                        // Random.Next's upper bound is exclusive, so this picks frame 0, 1 or 2.
                        expressionAnimation.SetFrame(EngineResources.random.Next(0, 3));
                        LookAroundTimer = 0;
                    }
                }
            }

            // update the bomb star
            bombStar.Update(EngineResources.gameTime);

            // update the bomb marks
            for (int i = bombMarks.Count - 1; i >= 0; i--)
            {
                bombMarks[i].Update();
                if (bombMarks[i].Alpha <= 0)
                {
                    bombMarks.RemoveAt(i);
                }
            }

            #region update the boom draw values

            // The ring grows 0.02 per frame, so it reaches full scale after 50 frames and then
            // stops.
            if (explosionActive && boomScale < 1)
            {
                boomScale += .02f;
                if (boomScale > 1) { boomScale = 1; }

                // The result is negative, for example -127 at scale 0.5. Draw casts it to a byte,
                // which wraps the value.
                boomAlpha = (int)((255 * boomScale) * -1);

                if (bombAlpha > 0) { bombAlpha -= 5f; }
            }

            #endregion

            // decrease the power of the bomb
            if (explosionActive)
            {
                // This works out to 5 per frame, so power drops from 255 to 0 in 51 frames.
                alpha -= 1f / 255f * 255 * 5;
                if (alpha < 0) { alpha = 0; }

                // Collision runs every frame while exploded. The Hit flag stops a pearl from being
                // pushed twice by one blast.
                CollisionDection();
            }
            else
            {
                GetTargetAngle();
            }
        }
        /// <summary>
        /// Fades the pearl guide rings and applies the blast impulse to each pearl that overlaps
        /// the growing ring.
        /// </summary>
        private void CollisionDection()
        {
            // This will increase and decrease the alpha values of the rings on the pearls
            for (int i = 0; i < pearlManager.Pearls.Count; i++)
            {
                // increase or decrease the alpha value of the kid guide 
                if (active && !explosionActive)
                {
                    // Guide alpha moves 5 per frame, which is 51 frames from 0 to 255.
                    pearlManager.Pearls[i].GuideAlpha += (1f / 255f) * 255 * 5;
                }
                else
                {
                    pearlManager.Pearls[i].GuideAlpha -= (1f / 255f) * 255 * 5;
                    pearlManager.Pearls[i].UpdateHitTimer();
                }


                pearlManager.Pearls[i].GuideAlpha = MathHelper.Clamp(pearlManager.Pearls[i].GuideAlpha, 0f, 255f);
            

                // Get the distance between the bomb and the pearl
                float distance = (position - pearlManager.Pearls[i].GetPosition()).Length();

                // get the length between the pearl and the collision length area
                float length = (boom.Width / 2 * boomScale) + (pearlManager.Pearls[i].Dimentions.X / 2 * pearlManager.Pearls[i].Scale);

                // Get the distance between the bomb and the pearl
                if (distance <= length && !pearlManager.Pearls[i].Hit && pearlManager.Pearls[i].Active && !pearlManager.Pearls[i].Explode)
                {
                    // Only pearls inside the floor are affected, except in the menu, where all
                    // pearls are.
                    if (pearlManager.Pearls[i].InsideFloor() || Globals.MainMenuActive)
                    {
                        pearlManager.Pearls[i].OutsideFloor = true;

                        // velocity of the pushed object
                        float pushIntensity;

                        // Closer pearls are pushed harder. For example, at 120 px the value is
                        // 0.8, which becomes 0.8*200000 = 160000. At 300 px it is 0.5, which
                        // becomes 80000.
                        pushIntensity = Math.Abs(distance / 600f - 1);

                        if (pushIntensity > .65)
                        {
                            pushIntensity *= 200000f;
                        }
                        else
                        {
                            pushIntensity *= 160000f;
                        }


                        // Apply the force upwards
                        Vector2 direction = Vector2.Normalize(position - pearlManager.Pearls[i].GetPosition());
                        // Reverse pearls are pulled toward the bomb, and all others are pushed
                        // away.
                        if (pearlManager.Pearls[i].ObjType == (int)ObjectType.reversePearl)
                        {
                            pearlManager.Pearls[i]._circleBody.ApplyForce(direction * (pushIntensity));
                        }
                        else
                        {
                            pearlManager.Pearls[i]._circleBody.ApplyForce(-direction * (pushIntensity));
                        }

                        pearlManager.Pearls[i].Hit = true;
                        pearlManager.Pearls[i].Frame = 8;
                        pearlManager.Pearls[i].IdleFrame = 6;

                        pearlManager.Pearls[i].TempScore += 10;

                        // play a random goal sound
                        PlayRandomGoalSound();
                    }
                }
            }
        }
        private void PlayRandomGoalSound()
        {
            // Random.Next(0, 2) returns only 0 or 1, so one of the two sounds always plays.
            int value = EngineResources.random.Next(0, 2);

            switch (value)
            {
                case 0:
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Ahh1);
                    break;
                case 1:
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Ahh2);
                    break;
            }
        }
        /// <summary>
        /// Before detonation, turns each pearl toward its expected push direction, flipped for
        /// reverse pearls, and fades the guide rings in.
        /// </summary>
        private void GetTargetAngle()
        {
            for (int i = 0; i < pearlManager.Pearls.Count; i++)
            {
                // Get the distance between the bomb and the pearl
                float distance = (position - pearlManager.Pearls[i].GetPosition()).Length();
            
                // velocity of the pushed object
                float pushIntensity;

                // Intensity is zero at 520 px and 30 at the bomb. The vector is normalised
                // afterwards, so only the direction is used.
                pushIntensity = Math.Abs((distance / (520f) - 1f) * 30);

                // direction towards the bomb
                Vector2 direction = Vector2.Normalize(position - pearlManager.Pearls[i].GetPosition());

                Vector2 guideDirection = BallPhysics.ProcessBounce(direction * pushIntensity, 1, direction);

                if (pearlManager.Pearls[i].ObjType == (int)ObjectType.reversePearl)
                {
                    guideDirection *= -1;
                }

                guideDirection.Normalize();

                // This will increase and decrease the alpha values of the rings on the pearls
                    // increase or decrease the alpha value of the kid guide 
                    if (active && !explosionActive)
                    {
                        pearlManager.Pearls[i].GuideAlpha += (1f / 255f) * 255 * 5;
                    }
                    else
                    {
                        pearlManager.Pearls[i].GuideAlpha -= (1f / 255f) * 255 * 5;
                    }

                    pearlManager.Pearls[i].GuideAlpha = MathHelper.Clamp(pearlManager.Pearls[i].GuideAlpha, 0f, 255f);

                
                    pearlManager.Pearls[i].UpdateTargetRotation(guideDirection);
            }
        }

        #region draw code

        public void Draw()
        {
            bombStar.Draw(EngineResources.gameTime);
            bombCircle.Draw(EngineResources.gameTime);

            // draw all the markings
            for (int i = 0; i < bombMarks.Count; i++)
            {
                // Marks keep full scale and are centred on the blast spot. Alpha is cast to a
                // byte, so values must stay within 0 to 255.
                EngineResources.spriteBatch.Draw(GameData.scorch, bombMarks[i].Position, null,
                    new Color((byte)255,(byte)255,(byte)255, (byte)bombMarks[i].Alpha), 0.0f,
                     new Vector2(GameData.scorch.Width / 2, GameData.scorch.Height / 2), 1, SpriteEffects.None, 1);
            }

            if (explosionActive)
            {
                EngineResources.spriteBatch.Draw(
                   boom, Position, null,
                   new Color((byte)255, (byte)255, (byte)255, (byte)boomAlpha), 0.0f,
                   new Vector2(boom.Width / 2, boom.Height / 2), boomScale, SpriteEffects.None, 1);
            }

                // draw the bomb
            if (Active && placed && !explosionActive)
            {
                // draw the bomb
                GameData.bombActive.Draw(Position,
                    new Color(255, 255, 255, 255), 0.0f,
                    new Vector2(GameData.bombActive.Dimentions.X / 2, GameData.bombActive.Dimentions.Y / 2), 1, SpriteEffects.FlipHorizontally, 1f);
            }

            // draw the animation
            if (Active)
            {
                boomAnimation.Draw(Position,
                    new Color(255, 255, 255, 255), 0.0f,
                    new Vector2(boomAnimation.Dimentions.X / 2, boomAnimation.Dimentions.Y / 2), 1, SpriteEffects.FlipHorizontally, 1f);
                expressionAnimation.Draw(Position,
                    new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0.0f,
                    new Vector2(expressionAnimation.Dimentions.X / 2, expressionAnimation.Dimentions.Y / 2), 1, SpriteEffects.None, 1f);
            }
        }
        #endregion

        /// <summary>
        /// Deactivates the bomb and clears the pearl manager flag. Scorch marks and particles are
        /// left in place.
        /// </summary>
        public void Reset()
        {
            explosionActive = false;
            this.Active = false;
            boomScale = 0;

            pearlManager.BombActive = false;

            placed =false;
        }
    }
}
