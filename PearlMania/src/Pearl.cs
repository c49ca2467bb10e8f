#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;        // Needed for body/geom
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;
using SplashEngine;
#endregion

namespace PearlMania
{
    public class Pearl : Obj
    {
        #region Private Variables

        private List<ExplosionMark> scorchMarks = new List<ExplosionMark>();
        private List<ExplosionMark> DeadScorchMarks = new List<ExplosionMark>();

        private List<ExplosionMark> dotMarks = new List<ExplosionMark>();
        private List<ExplosionMark> DeadDotMarks = new List<ExplosionMark>();
        private Sprite spriteData;
        public bool CorrectPerl = false;
        private SpriteAnimation dizzyAnimation;
        private SpriteAnimation bounceAnimation;
        private SpriteAnimation expressionAnimation;
        private int score = 0;                          //This is the score of how many times the perl has hit a collision piece, this only counts on the perl
        private int perlCollisions = 0;                 //This is the amount of times the perl has bounced off other perls
        private int wallCollisions = 0;                 //This is the amount of times the perl has bounced off a wall
        private int tempScore = 0;                      //This is the amount of points the pearl has collected, this is used for collision reserons
        private int frame = 4;                          //This is the frame used by the anmation componet
        private bool hit = false;                       //This is used to know the perl as ben hit for at least a min of 0.1f speed on the x and y directions
        private int idleFrame = 4;                      //This is the frame to go ot when the pearl is not doing anything
        private float blinkTimer = 0.0f;                //This is the timer used for the earl blinking
        private float blinkTime = 0.25f;                //This is the time until the blinking is done
        private float colTimer = 0.0f;                  //This is the timer used for the perl being hit
        private float colTime = 1.0f;                   //This is the time until the time is done
        private float hitTimer = 0.0f;                  //This is the timer before the perl gets the hit state
        private float hitTime = 1.0f;                   //This is the time untill the perl is hit
        private float hitIdleTimer = 0.0f;              //This is the timer to get out of the hit state
        private float hitIdleTime = 0.0f;               //This is the time untill the perl get out of the state
        private float animTimer = 0.0f;                 //This is the timer used to play a rendom that the perl will just roll
        private float animTime = 0.0f;                  //This is the time untill the perl rolls
        private bool collision = false;                 // This is used when the perl has collided with a wall
        private float goalTime = 3.0f;                  // This is the time that is is allowed to stay on a goal before it is dealt with
        public float goalTimer = 0.0f;                 // This is the timer keeps track of the goals time
        private float fontTimer = 0.0f;                // This controles how long the font is on screen for
        private float fontAlpha = 0;                    //This is the alpha of the count down timer
        private float fontScale = 0.5f;                 //This is the scale of how big the font gets
        private float dizzyTimer = 0.0f;                //This controls how long untill the pearl hits a dizzy state
        private float dizzyTime = 3.0f;                 //This is the time till the pearl goees into a dizzy state
        private float dotDistance = 0.0f;               //This the distance the perl has to move untill it spawns a dot
        private bool SoundOnePlayed = false;            //This is used to only play the sound once when the sound is playinb
        private bool SoundTwoPlayed = false;            //This is used to only play the sound once when the sound is playinb
        private bool SoundThreePlayed = false;          //This is used to only play the sound once when the sound is playinb
        public Goals collidingGoal;                     //This is what goal the perl is curently hitting
        public bool GravityPull = false;                //This controls the quadracticdrag for the perls velocity
        private float distanceToGoal = 0.0f;            //This is the distance to the cloest goal

        private float hittimer;     //this is used to make the perl hit at a random time for its trjectory
        private float hittime;

        private bool explode = false;                   //This is used to know when to explode the pearl
        private float shadowAlpha = 255.0f;             //This is the alpha of the shadow under the pearl
        private String timerOutput;                     //This is the text the font displays
        private float guideAlpha = 0.0f;                //This is the alpha of the directions for the perl
        private int numberOfBounces;                    //This controls how many times hte pearl has hit something
        private bool destroyPearl = false;              //This is used to kill the perl once coliishoned with a goal
        private int soundState = 0;                     //This is the state fo the sound being played when the perl is bounced
        private float targetRotation = 0.0f;            //This is the rotation the directionals will be facing   
        private bool outsideFloor = false;              //This is used to know if the perl is outside the floor or not        

        public PrimitiveShape primativeShape = new PrimitiveShape();   // this is the shapre for the primitive pearl        

        private float resetTimer = 0.0f;        //This is used to reset the level if perls are stuck
        private float resetTime = 2.0f;         //This is the time until the perls reset position, time to not move
        private bool reset = false;             //This is used to know when the perl is reset

        private PrimitiveBatch pBatch = new PrimitiveBatch(EngineResources.graphicsManager.GraphicsDevice);  //This is the batch used for the primitive perl

        //Move Perl Particles
        private PerlMoveParticle moveParticleBig;
        private PerlMoveParticle moveParticleMid;
        private PerlMoveParticle moveParticleSmall;


        public FarseerGames.FarseerPhysics.Dynamics.Body _circleBody;   //farseer circular body
        public Geom _circleGeom;                                        // farser circular collider
        #endregion

        #region Public Variables
        public Sprite SpriteData
        {
            get { return spriteData; }
            set { spriteData = value; }
        }
        public SpriteAnimation ExpressionAnimation
        {
            get { return expressionAnimation; }
            set { expressionAnimation = value; }
        }
        public int Score
        {
            get { return score; }
            set { score = value; }
        }
        public int PerlCollisions
        {
            get { return perlCollisions; }
            set { perlCollisions = value; }
        }
        public int WallCollisions
        {
            get { return wallCollisions; }
            set { wallCollisions = value; }
        }
        public int TempScore
        {
            get { return tempScore; }
            set { tempScore = value; }
        }
        public int Frame
        {
            set { frame = value; }
        }
        public int IdleFrame
        {
            set { idleFrame = value; }
        }
        public float DistanceToGoal
        {
            get { return distanceToGoal; }
            set { distanceToGoal = value; }
        }
        public bool Collision
        {
            get { return collision; }
            set { collision = value; }
        }
        public bool Hit
        {
            get { return hit; }
            set { hit = value; }
        }
        public bool Explode
        {
            get { return explode; }
            set { explode = value; }
        }
        public float ShadowAlpha
        {
            get { return shadowAlpha; }
            set { shadowAlpha = value; }
        }
        public float GuideAlpha
        {
            get { return guideAlpha; }
            set { guideAlpha = value; }
        }
        public bool OutsideFloor
        {
            get { return outsideFloor; }
            set { outsideFloor = value; }
        }
        #endregion

        #region Constructor
        public Pearl()
        {
            SpriteData = new Sprite(null, position);
        }
        #endregion

        #region Reset, Load, and Creation Functions

        /// <summary>
        /// This is used to reset all the values of the pearl so it can be used again
        /// </summary>
        public void Initialize()
        {
            // The dead pools are topped up to 500 dot marks and 20 scorch marks. The live lists
            // are cleared below and their marks are not returned to the pools.
            for (int i = DeadDotMarks.Count; i < 500; i++) //Scorch mark of dots
            {
                ExplosionMark mark = new ExplosionMark();
                DeadDotMarks.Add(mark);
            }

            for (int i = DeadScorchMarks.Count; i < 20; i++) // Scorch Make for pearl death
            {
                ExplosionMark mark = new ExplosionMark();
                DeadScorchMarks.Add(mark);
            }

            //Clear the lists
            dotMarks.Clear();
            scorchMarks.Clear();


            hit = false;
            collision = false;
            destroyPearl = false;

            GravityPull = false;

            frame = 4;
            blinkTimer = 0.0f;
            blinkTime = 0.25f;
            animTimer = 0.0f;
            colTime = 1.0f;
            colTimer = 0.0f;
            hitTime = 1.0f;
            hitTimer = 0.0f;

            IdleFrame = 4;

            hitIdleTimer = 0.0f;

            goalTime = 3.0f;
            goalTimer = 0.0f;
            timerOutput = AudioNames.TimerOutput3;
            Active = true;
            fontAlpha = 255;
            fontScale = 0.5f;
            dotDistance = 0.0f;
            WallCollisions = 0;

            dizzyTime = 3.0f;
            dizzyTimer = 0.0f;
            perlCollisions = 0;
            numberOfBounces = 0;
            resetTimer = 0.0f;


            SoundOnePlayed = false;
            SoundTwoPlayed = false;
            SoundThreePlayed = false;

            outsideFloor = false;

            resetTime = 2.0f;           //THis is the timer untill the perl resets, if it is stuck

            dampeningFactor = 1.1f;

            hittimer = 0.0f;            //This is the timer used to make the perl go on a random trjectory
            hittime = 2.0f;             //This is the time until the perl does its random trjectory
            // Random.Next(15, 30) and Next(5, 10) give whole seconds, 15 to 29 and 5 to 9.
            hitIdleTime = EngineResources.random.Next(15, 30);     //This is the time before the perl does its animation time   
            animTime = EngineResources.random.Next(5, 10);         //This is the time until the perl animates, creating a ball roll effect        
            targetRotation = 0.0f;

            // A pearl made ready again lets go of its last trail systems before adding new ones.
            EngineResources.game.Components.Remove(moveParticleBig);
            EngineResources.game.Components.Remove(moveParticleMid);
            EngineResources.game.Components.Remove(moveParticleSmall);
            moveParticleBig = new PerlMoveParticle(1);
            EngineResources.game.Components.Add(moveParticleBig);
            moveParticleBig.SetTexture(GameData.perl_part_big, 1);

            moveParticleMid = new PerlMoveParticle(1);
            EngineResources.game.Components.Add(moveParticleMid);
            moveParticleMid.SetTexture(GameData.perl_part_mid, 1);

            moveParticleSmall = new PerlMoveParticle(1);
            EngineResources.game.Components.Add(moveParticleSmall);
            moveParticleSmall.SetTexture(GameData.perl_part_small, 1);


            // The geom exists only after CreateBody. Turning collisions back on undoes the
            // switch-off made when a pearl scored.
            if (_circleGeom != null)
            {
                _circleGeom.CollisionEnabled = true;
            }
        }

        /// <summary>
        /// This is used to make an obj active on the screen
        /// </summary>
        /// <param name="objectType">This is the object type that the perl is before it becomes active, by default the object type is perl</param>
        public void MakeActive(int objectType)
        {
            spriteAnimation = new SpriteAnimation(GameData.GetAnimationTexture((ObjectType)objectType));

            dizzyAnimation = new SpriteAnimation(GameData.perl_Dizzy);

            bounceAnimation = new SpriteAnimation(GameData.perl_BounceIndicator);

            dizzyAnimation.Active = false;

            sprite = new Sprite(GameData.perl_Collision_Mask, position);
            sprite.Rotation = 0.0f;

            expressionAnimation = new SpriteAnimation(GameData.GetExpression((ObjectType)objectType));

            //Special for metal
            if (objectType == (int)ObjectType.reversePearl)
            {
                // Metal uses the shared metal expression looping on its own. Update does not set
                // its frame.
                expressionAnimation = GameData.metal_expression;
                expressionAnimation.Reset();
                expressionAnimation.PlayLoop();
            }

            Dimentions = spriteAnimation.Dimentions;
            // The collision width is 54 smaller than the animation frame width. The boundary
            // checks use half of this as the pearl's edge.
            Dimentions.X -= 54;
            spriteAnimation.Reset();

            objType = objectType;

            scale = 1.0f;
            mass = 1.0f;

            explode = false;

            shadowAlpha = 255.0f;

            CreateBody();
        }

        /// <summary>
        /// This is used to create a farseer body for the obj
        /// </summary>
        public void CreateBody()
        {
            // The body radius is half the collision mask texture width. The geom below uses the
            // same radius, so physics and boundary size stay tied to that texture.
            _circleBody = BodyFactory.Instance.CreateCircleBody(EngineResources.physicSimulator, sprite.texture.Width / 2, 4.0f);    // creats a circular body for the farser
            _circleBody.Position = position;
            _circleBody.IgnoreGravity = true;       //ignores gravity

            _circleBody.Mass = 1.0f;
            _circleBody.IsQuadraticDragEnabled = true;      //this controls the quadratic friction on the object
            _circleBody.LinearDragCoefficient = 0.335f;     //This runs with the true flag, to say how much linear drag ther is

            _circleGeom = GeomFactory.Instance.CreateCircleGeom(EngineResources.physicSimulator, _circleBody, sprite.texture.Width / 2, 30, 5.0f); // creates the body
            _circleGeom.FrictionCoefficient = 0.0f;
            // A restitution of 1 with no friction makes bounces keep their speed. Only the
            // quadratic drag set on the body slows the pearl.
            _circleGeom.RestitutionCoefficient = 1.0f;  //This is the defualt way the geom will collide (5 being the highest - 1 the least)
            _circleGeom.CollisionCategories = CollisionCategory.Cat1;   //This is what it is
            // Pearls are in Cat1 and hit both Cat1 and Cat2, so they bounce off each other and off
            // whatever uses Cat2.
            _circleGeom.CollidesWith = CollisionCategory.Cat1 | CollisionCategory.Cat2;  //this is what it collides with
        }

        /// <summary>
        /// This loads the content for the pearl sprite
        /// </summary>
        public void LoadContent()
        {

        }
        #endregion

        #region Update Functions

        /// <summary>
        /// This updates the animation on the pearl class
        /// </summary>
        private void UpdateAnimation()
        {
            // Frame states: 0 to 4 are idle or facing frames, 5 is a blink, 6 is the idle after a
            // hit, 7 is a collision reaction and 8 is a hit. Each block below times one state and
            // then moves to the next.
            if (frame >= 0 && frame <= 4)
            {
                animTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                if (animTimer > animTime)
                {
                    frame = 5;
                    // Random.Next(15, 30) gives whole seconds from 15 to 29, so after the first
                    // blink, rolls come less often than the 5 to 9 seconds set in Initialize.
                    animTime = EngineResources.random.Next(15, 30);
                    animTimer = 0.0f;
                }
            }

            if (frame == 5)
            {
                blinkTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                if (blinkTimer > blinkTime)
                {
                    // A blink ends on idleFrame, not on the facing frame it interrupted.
                    frame = idleFrame;
                    blinkTimer = 0.0f;
                }
            }

            if (frame == 7)
            {
                colTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                if (colTimer > colTime)
                {
                    frame = idleFrame;
                    colTimer = 0.0f;
                }
            }

            if (frame == 8)
            {
                hitTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                if (hitTimer > hitTime)
                {
                    frame = 6;
                    hitTimer = 0.0f;
                }
            }

            //idle frame to not be wacky
            if (frame == 6)
            {
                hitIdleTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                if (hitIdleTimer > hitIdleTime)
                {
                    frame = 5;
                    hitIdleTime = EngineResources.random.Next(15, 30);
                    hitIdleTimer = 0.0f;

                }
            }

            // A pending collision flag is used only outside the hit state. While frame is 8 it
            // stays set and plays once the hit state ends.
            if (collision && frame != 8)
            {
                collision = false;
                frame = 7;
                colTimer = 0.0f;
            }
        }

        /// <summary>
        /// This updates the objet class, as whole bounding boxes and rotation
        /// </summary>
        public void Update(List<Pearl> pearls, bool bombActive)
        {
            // DistanceToGoal is set to the largest value each update so that callers can keep the
            // smaller distance to any goal.
            DistanceToGoal = float.MaxValue;

            //Update Special fx
            for (int i = scorchMarks.Count - 1; i >= 0; i--)
            {
                scorchMarks[i].Update();

                if (scorchMarks[i].Alpha <= 0)
                {
                    DeadScorchMarks.Add(scorchMarks[i]);
                    scorchMarks.RemoveAt(i);
                }
            }

            for (int i = dotMarks.Count - 1; i >= 0; i--)
            {
                dotMarks[i].Update();

                if (dotMarks[i].Alpha <= 0)
                {
                    DeadDotMarks.Add(dotMarks[i]);
                    dotMarks.RemoveAt(i);
                }
            }

            guideAlpha = MathHelper.Clamp(guideAlpha, 0f, 255f);

            if (Active)
            {
                AddDot();

                sprite.Pos = position;

                UpdateAnimation();

                if (bombActive)
                {
                    dizzyTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                    if (dizzyTimer > dizzyTime)
                    {
                        if (!dizzyAnimation.Active)
                        {
                            dizzyAnimation.Active = true;
                            dizzyAnimation.PlayLoop();
                        }
                    }
                }

                if (ObjType != (int)ObjectType.reversePearl)
                {
                    expressionAnimation.SetFrame(frame);
                }

                if (!Globals.isCreditsOn)
                {
                    checkBoundaryCollisions();
                }
                else
                {
                    checkCreditsBoundaryCollisions();
                }

                if (explode)
                {
                    shadowAlpha -= 5.0f;

                    if (shadowAlpha < 0)
                    {
                        shadowAlpha = 0;
                    }
                }

                if (destroyPearl)
                {
                    // A pearl marked for destruction stays active until its explosion animation
                    // stops playing.
                    if (!spriteAnimation.play)
                    {
                        active = false;

                    }
                }

                if (GravityPull)
                {
                    // While the gravity pull is on, quadratic drag is turned off so the pull is
                    // not slowed by drag.
                    _circleBody.IsQuadraticDragEnabled = false;
                }
                else
                {
                    _circleBody.IsQuadraticDragEnabled = true;
                }

                CheckForReset();
            }
        }

        /// <summary>
        /// This function is used to limit the pearl from moving off the screen
        /// </summary>
        private void checkBoundaryCollisions()
        {
            Vector2 clampedPosition = _circleBody.Position;

            // The play area runs from -W/2 to W + W/2 on each axis, where W is the viewport size.
            // Dimentions.X / 2 is used as the pearl's half size on both axes.
            if (clampedPosition.X - (Dimentions.X / 2) < -(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2))
            {
                clampedPosition.X = -EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2 + (Dimentions.X / 2);
                _circleBody.LinearVelocity.X *= -1;

                OnCollision();
            }
            if (clampedPosition.X + (Dimentions.X / 2) > (EngineResources.graphicsManager.GraphicsDevice.Viewport.Width + (EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2)))
            {
                clampedPosition.X = EngineResources.graphicsManager.GraphicsDevice.Viewport.Width + (EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2) - (Dimentions.X / 2);
                _circleBody.LinearVelocity.X *= -1;

                OnCollision();
            }

            if (clampedPosition.Y - (Dimentions.X / 2) < -(EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2))
            {
                clampedPosition.Y = -EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2 + (Dimentions.X / 2);
                _circleBody.LinearVelocity.Y *= -1;

                OnCollision();
            }
            if (clampedPosition.Y + (Dimentions.X / 2) > (EngineResources.graphicsManager.GraphicsDevice.Viewport.Height + (EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2)))
            {
                clampedPosition.Y = EngineResources.graphicsManager.GraphicsDevice.Viewport.Height + (EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2) - (Dimentions.X / 2);
                _circleBody.LinearVelocity.Y *= -1;

                OnCollision();
            }

            // The clamped position is written back once, after all four edges are checked. A
            // corner hit therefore flips both velocity parts and calls OnCollision twice.
            _circleBody.Position = clampedPosition;
        }

        private void checkCreditsBoundaryCollisions()
        {
            Vector2 clampedPosition = _circleBody.Position;

            // In the credits the pearl is kept inside the visible viewport, from 0 to the viewport
            // width and height.
            if (clampedPosition.X - (Dimentions.X / 2) < 0)
            {
                clampedPosition.X = (Dimentions.X / 2);
                _circleBody.LinearVelocity.X *= -1;

                OnCollision();
            }
            if (clampedPosition.X + (Dimentions.X / 2) > EngineResources.graphicsManager.GraphicsDevice.Viewport.Width)
            {
                clampedPosition.X = EngineResources.graphicsManager.GraphicsDevice.Viewport.Width - (Dimentions.X / 2);
                _circleBody.LinearVelocity.X *= -1;

                OnCollision();
            }

            if (clampedPosition.Y - (Dimentions.X / 2) < 0)
            {
                clampedPosition.Y = (Dimentions.X / 2);
                _circleBody.LinearVelocity.Y *= -1;

                OnCollision();
            }
            if (clampedPosition.Y + (Dimentions.X / 2) > EngineResources.graphicsManager.GraphicsDevice.Viewport.Height)
            {
                clampedPosition.Y = EngineResources.graphicsManager.GraphicsDevice.Viewport.Height - (Dimentions.X / 2);
                _circleBody.LinearVelocity.Y *= -1;

                OnCollision();
            }

            _circleBody.Position = clampedPosition;
        }

        /// <summary>
        /// This is used to get the direction of the perl with the bomb and how littie it gets the play to win
        /// </summary>
        /// <param name="player">This is the player reference to the bomb utilitys</param>
        public void GetBombDirection(Player player)
        {
            if (player.bomb.Active && !player.bomb.ExplosionActive)
            {
                // While blinking, the facing frame is left alone so the blink can finish.
                if (frame != 5)
                {
                    // The angle is negated into screen orientation and split into 90 degree
                    // sectors, each with a facing frame. 315 to 45 faces 3, 45 to 135 faces 1, 135
                    // to 225 faces 0 and 225 to 315 faces 2.
                    float angle = -MathHelper.ToDegrees(Geometry.GetAngleBetweenVectors(position, player.bomb.Position));

                    if ((angle < 45.0f && angle >= 0.0f) || (angle < 360.0f && angle >= 315.0f))
                    {
                        frame = 3;
                    }

                    if (angle >= 45.0f && angle < 135.0f)
                    {
                        frame = 1;
                    }

                    if (angle >= 135.0f && angle < 225.0f)
                    {
                        frame = 0;
                    }

                    if (angle >= 225.0f && angle < 315.0f)
                    {
                        frame = 2;
                    }

                }
            }
        }

        #region Scorch Marks
        /// <summary>
        /// This function is used to speed up a scorch mark
        /// </summary>
        public void AddDot()
        {
            UpdateDots();

            // Distance moved this frame is speed times elapsed seconds. For example, 400 units per
            // second over a 16 ms frame gives 6.4 units, so a dot is dropped about every fourth
            // frame.
            float distanceTravelled = _circleBody.LinearVelocity.Length() * (EngineResources.gameTime.ElapsedGameTime.Milliseconds * 0.001f); //amount of distance travelled per second

            dotDistance += distanceTravelled;

            // A dot is dropped after every 20 units travelled, and only while the pool still holds
            // a spare mark. With an empty pool the distance keeps growing, and the next dot comes
            // as soon as a mark is freed.
            if (dotDistance > 20 && DeadDotMarks.Count > 0)
            {
                // Marks are taken from the front of the dead pool and given back by Update once
                // their alpha reaches 0, so no marks are allocated during play.
                ExplosionMark mark = DeadDotMarks[0];
                mark.Position = _circleBody.Position;
                mark.Alpha = 255;
                mark.setTarget(84.15f);

                dotMarks.Add(mark);

                DeadDotMarks.RemoveAt(0);

                dotDistance = 0.0f;

                //Emit move distance emitters 
                moveParticleBig.AddParticles(_circleBody.Position, 1);
                moveParticleMid.AddParticles(_circleBody.Position, 1);
                moveParticleSmall.AddParticles(_circleBody.Position, 1);
            }
        }
        #endregion

        #region Collision radomness for Perl Chatter
        /// <summary>
        /// This is used to update the sound off collision for a wall or goal
        /// </summary>
        public void OnCollision()
        {
            dizzyTimer = 0.0f;

            Collision = true;
            TempScore += 10;

            // Any bounce restarts the stuck timer, so a pearl that keeps hitting walls is never
            // counted as stuck.
            resetTimer = 0.0f;

            UpdateSound();

            numberOfBounces++;

            if (ProfileSignIn.Players[0] != null && ProfileSignIn.Players[0].saveData != null)
            {
                // The count goes up on every bounce and is cleared only by Reset. The unlock is
                // set again on each bounce past 100.
                if (numberOfBounces >= 100)
                {
                    ProfileSignIn.Players[0].saveData.hundredBouncesUnlocked = true;
                }
            }

            if (Globals.WarpComponent != null)
            {
                // The bubble position is the body position shifted by (642, 362) and divided by
                // the background size, giving a 0 to 1 texture coordinate. The strength is this
                // frame's travel / 10 * 0.25, held to 0.1 to 0.25. For example, 6.4 units gives
                // 0.16.
                Globals.WarpComponent.AddWarpBubble(new Vector2((_circleBody.Position.X + 642f) / Globals.backgroundPic.Width, (_circleBody.Position.Y + 362f) / Globals.backgroundPic.Height), MathHelper.Clamp(_circleBody.LinearVelocity.Length() * (EngineResources.gameTime.ElapsedGameTime.Milliseconds * 0.001f) / 10f * 0.25f, 0.1f, 0.25f));
            }
        }

        /// <summary>
        /// This is used to update the sound when a perl bounces on a wall or a goal
        /// </summary>
        public void UpdateSound()
        {
            // The state moves forward before the switch, so from 0 the sounds play in the order
            // bang, bong, bing, and then repeat.
            soundState++;

            if (soundState > 2)
            {
                soundState = 0;
            }

            switch (soundState)
            {
                case 0:

                    GetRandomBing();

                    break;
                case 1:

                    GetRandomBang();

                    break;
                case 2:

                    GetRandomBong();

                    break;
            }
        }

        /// <summary>
        /// This is used to update the pearl rotation
        /// </summary>
        /// <param name="headingVelocity">This is the way the pearl should roate</param>

        public void UpdateTargetRotation(Vector2 headingVelocity)
        {
            // Atan2 takes (X, Y), and the result is negated and turned by 180 degrees to match the
            // guide texture, which points along its own axis.
            targetRotation = -(float)Math.Atan2(headingVelocity.X, headingVelocity.Y) + MathHelper.ToRadians(180.0f);
        }
        private void GetRandomBing()
        {
            int number = EngineResources.random.Next(0, 3);

            switch (number)
            {
                case 0:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bing1);

                    break;
                case 1:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bing2);

                    break;
                case 2:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bing3);

                    break;
            }
        }
        private void GetRandomBang()
        {
            int number = EngineResources.random.Next(0, 3);

            switch (number)
            {
                case 0:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bang1);

                    break;
                case 1:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bang2);

                    break;
                case 2:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bang3);

                    break;
            }
        }
        private void GetRandomBong()
        {
            int number = EngineResources.random.Next(0, 3);

            switch (number)
            {
                case 0:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bong1);

                    break;
                case 1:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bong2);

                    break;
                case 2:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Bong3);

                    break;
            }
        }
        private void GetRandomYay()
        {
            int number = EngineResources.random.Next(0, 3);

            switch (number)
            {
                case 0:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Yay1);

                    break;
                case 1:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Yay2);

                    break;
                case 2:

                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Yay3);

                    break;
            }
        }
        #endregion

        #region Goal Timers and Resetters

        /// <summary>
        /// This is used to have a timer for hitting a goal, thus updateing the font to say the time untill popping through a goal
        /// </summary>
        /// <param name="goal">This is a reference to the goal object its colliding with</param>
        /// <param name="index">This is used for the MainMenu game, to get its type</param>
        public void UpdateGoalTime(Goals goal, int index)
        {
            collidingGoal = goal;

            // goalTimer is 0 only on the first frame on a goal and after ResetGoalTime, so the
            // cheer plays once each time a pearl enters a goal.
            if (goalTimer == 0.0f)
            {
                GetRandomYay();
            }

            goalTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

            fontTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

            // The timers still run after the pearl is marked for destruction, but the countdown,
            // scoring and menu changes are skipped.
            if (destroyPearl)
            {
                return;
            }

            if (Globals.MainMenuActive)
            {
                Globals.TempMainMenuType = (MainMenuType)index;
            }

            // Each whole second is one countdown step with its own sound, played once through its
            // flag. In the first half of the step the text grows 0.11 per update up to scale 1.
            // From 0.5 to 1 this takes 5 updates. In the second half it shrinks 0.3 per update and
            // fades 3 alpha per update.
            if (goalTimer >= 0f && goalTimer < 1f)
            {
                if (SoundOnePlayed == false)
                {
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.GoalSound1);

                    SoundOnePlayed = true;
                }
                if (goalTimer < 0.5f)
                {
                    fontScale += 0.11f;

                    if (fontScale >= 1f)
                    {
                        fontScale = 1f;
                    }

                    fontAlpha = 255f;
                }
                if (goalTimer > .5f)
                {
                    fontScale -= 0.3f;

                    if (fontScale <= 0f)
                    {
                        fontScale = 0f;
                    }

                    fontAlpha -= 3;
                }
            }
            if (goalTimer >= 1f && goalTimer < 2f)
            {
                if (SoundTwoPlayed == false)
                {
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.GoalSound1);

                    SoundTwoPlayed = true;
                }

                timerOutput = AudioNames.TimerOutput2;

                if (goalTimer < 1.5f)
                {
                    fontAlpha = 255f;

                    fontScale += 0.11f;

                    if (fontScale >= 1f)
                    {
                        fontScale = 1f;
                    }
                }

                if (goalTimer > 1.5f)
                {
                    fontScale -= 0.3f;

                    if (fontScale <= 0f)
                    {
                        fontScale = 0f;
                    }

                    fontAlpha -= 3;
                }
            }
            // The last step fades 3.5 alpha per update, clamped at 0, and in its first half it
            // grows the text up to scale 3.
            if (goalTimer >= 2f && goalTimer < 3f)
            {
                if (SoundThreePlayed == false)
                {
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.GoalSound3);

                    SoundThreePlayed = true;
                }

                timerOutput = AudioNames.TimerOutput3;

                fontAlpha -= 3.5f;
                if (fontAlpha < 0)
                {
                    fontAlpha = 0;
                }

                if (goalTimer < 2.5f)
                {
                    fontScale += 0.11f;

                    if (fontScale >= 3f)
                    {
                        fontScale = 3f;
                    }
                }
            }

            //Kill pearl and add score
            if (goalTimer > goalTime)
            {
                if (!Globals.MainMenuActive)
                {
                    destroyPearl = true;
                    _circleGeom.CollisionEnabled = false;

                    Globals.Score += tempScore;
                    Globals.ScoreString = Globals.Score.ToString();
                    Globals.NumberOfPerls -= 1;
                    Globals.ScorePerls += 1;

                    if (ProfileSignIn.Players[0] != null && ProfileSignIn.Players[0].saveData != null)
                    {
                        if (ProfileSignIn.Players[0].saveData.inOffPerlUnlocked == false)
                        {
                            // Only the best perl-collision count is kept, and the unlock is set
                            // once a pearl scores after 5 or more of them.
                            if (ProfileSignIn.Players[0].saveData.inOffPerlcount < perlCollisions)
                            {
                                ProfileSignIn.Players[0].saveData.inOffPerlcount = perlCollisions;

                                if (ProfileSignIn.Players[0].saveData.inOffPerlcount >= 5)
                                {
                                    ProfileSignIn.Players[0].saveData.inOffPerlUnlocked = true;
                                }
                            }
                        }
                        if (ProfileSignIn.Players[0].saveData.fiveBouncesInGoalUnlocked == false)
                        {
                            if (WallCollisions >= 5)
                            {
                                ProfileSignIn.Players[0].saveData.fiveBouncesInGoalUnlocked = true;
                            }
                        }
                        if (ProfileSignIn.Players[0].saveData.tenBouncesInGoalUnlocked == false)
                        {
                            if (WallCollisions >= 10)
                            {
                                ProfileSignIn.Players[0].saveData.tenBouncesInGoalUnlocked = true;
                            }
                        }
                    }

                    // When the last pearl scores, the game is marked finished.
                    if (Globals.NumberOfPerls <= 0)
                    {
                        Globals.gameFinished = true;
                    }
                }

                // In the main menu, entering a goal chooses the menu entry for that goal's index
                // instead of scoring.
                if (Globals.MainMenuActive)
                {
                    Globals.menuType = (MainMenuType)index;
                }

                ExplodePearl();
                // ExplodePearl already calls this, but only for an active pearl. Calling it here
                // clears the timer even when the pearl is inactive.
                ResetGoalTime();
            }
        }

        /// <summary>
        /// This is used to reset the goal times back to zero for the c
        /// </summary>
        public void ResetGoalTime()
        {
            goalTimer = 0.0f;
            fontTimer = 0.0f;
            fontAlpha = 255;
            fontScale = 0.5f;
            collidingGoal = null;
            timerOutput = AudioNames.TimerOutput1;
            SoundOnePlayed = false;
            SoundTwoPlayed = false;
            SoundThreePlayed = false;
        }

        /// <summary>
        /// This is used to explode and play a sound to allow the player to know which perls are done
        /// </summary>
        public void ExplodePearl()
        {
            // An inactive pearl is not exploded again, so its scorch mark, sound and bubble happen
            // only once.
            if (active == true)
            {
                spriteAnimation.Play = true;

                explode = true;

                if (DeadScorchMarks.Count > 0)
                {

                    ExplosionMark mark = DeadScorchMarks[0];
                    mark.Position = _circleBody.Position;
                    mark.Alpha = 255;
                    mark.setTarget(255f);

                    scorchMarks.Add(mark);

                    DeadScorchMarks.RemoveAt(0);
                }

                Globals.soundManager.PlaySoundWithOverlay(AudioNames.Shatter);

                ResetGoalTime();

                if (Globals.WarpComponent != null)
                {
                    // Same bubble position and strength as in OnCollision. It is worked out before
                    // ResetMotionDynamics below, so the pearl's last speed still counts.
                    Globals.WarpComponent.AddWarpBubble(new Vector2((_circleBody.Position.X + 642f) / Globals.backgroundPic.Width, (_circleBody.Position.Y + 362f) / Globals.backgroundPic.Height), MathHelper.Clamp(_circleBody.LinearVelocity.Length() * (EngineResources.gameTime.ElapsedGameTime.Milliseconds * 0.001f) / 10f * 0.25f, 0.1f, 0.25f));
                }

                _circleBody.ResetMotionDynamics();
            }
        }
        #endregion

        #region Updaters

        /// <summary>
        /// This is used to update the scorch marks
        /// </summary>
        public void UpdateScorchMarks()
        {
            //scorch marks
            for (int i = 0; i < scorchMarks.Count; i++)
            {
                // Each mark is given a target 84.15 alpha below its current value, and dots a
                // target 63.75 below. ExplosionMark.Update is what moves Alpha toward it.
                scorchMarks[i].setTarget(scorchMarks[i].Alpha - 84.15f);
            }

            //dot marks
            for (int i = dotMarks.Count - 1; i >= 0; i--)
            {
                dotMarks[i].setTarget(dotMarks[i].Alpha - 63.75f);
            }

            if (dotMarks.Count > 500)
            {
                dotMarks[0].setTarget(0);
            }
        }

        private void UpdateDots()
        {
            // Past 500 live dots, the oldest is set to alpha 0 so the next Update sends it back to
            // the pool.
            if (dotMarks.Count > 500)
            {
                dotMarks[0].Alpha = 0;
            }
        }

        /// <summary>
        /// This is used to update the reset timer, if none of the perls can hit goals, or the perls are stuck
        /// </summary>
        private void CheckForReset()
        {
            // A pearl counts as stuck when each velocity part is within ±20, it has been hit, and
            // it is not counting down on a goal. After resetTime (2 s) it adds one to the global
            // count. The reset flag stops it from adding again until Reset clears it.
            if (_circleBody.LinearVelocity.X < 20 && _circleBody.LinearVelocity.Y < 20 && _circleBody.LinearVelocity.Y > -20 && _circleBody.LinearVelocity.X > -20 && hit && goalTimer == 0.0f)
            {
                if (!reset)
                {
                    resetTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                    if (resetTimer > resetTime)
                    {
                        Globals.resetPerlCount++;
                        resetTimer = 0.0f;
                        reset = true;
                    }
                }
            }
            else
            {
                resetTimer = 0.0f;
            }
        }

        /// <summary>
        /// This is used to make the perl have ar random trjectory
        /// </summary>
        public void UpdateHitTimer()
        {
            // hitTimer is also advanced by UpdateAnimation while frame is 8. Here it grows while
            // the pearl is slow and not yet hit, and after hittime (2 s) hit is set.
            if (_circleBody.LinearVelocity.X < 20 && _circleBody.LinearVelocity.Y < 20 && _circleBody.LinearVelocity.Y > -20 && _circleBody.LinearVelocity.X > -20 && hit == false)
            {
                hitTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;

                if (hitTimer > hittime)
                {
                    hit = true;
                }
            }
            else
            {
                hitTimer = 0;
            }
        }

        /// <summary>
        /// This is used to reset the perls back to their state in an initialize state
        /// </summary>
        public void Reset()
        {
            soundState = 0;

            // Reset keeps the spawn position in position and puts the body back there with its
            // motion cleared.
            velocity = Vector2.Zero;

            Hit = false;

            dizzyAnimation.Active = false;
            dizzyAnimation.Reset();
            dizzyTimer = 0.0f;
            spriteAnimation.Reset();
            explode = false;
            shadowAlpha = 255.0f;
            ResetGoalTime();

            idleFrame = 4;

            collision = false;
            frame = 4;
            animTimer = 0.0f;

            tempScore = 0;
            reset = false;
            resetTimer = 0.0f;
            numberOfBounces = 0;
            perlCollisions = 0;
            WallCollisions = 0;

            _circleBody.ResetDynamics();
            _circleBody.Position = position;         

            outsideFloor = false;
            hitTimer = 0.0f;
        }
        #endregion

        #region Boolean Game Checks Functions

        /// <summary>
        /// This is used to chej if the perl is inside the floor part of the maze
        /// </summary>
        /// <returns>If the player is inside the floor</returns>
        public bool InsideFloor()
        {
            // This is a fixed floor rectangle in world units, with open bounds, so a pearl exactly
            // on an edge counts as outside.
            if (_circleBody.Position.X > 374 && _circleBody.Position.X < 930 && _circleBody.Position.Y > 80 && _circleBody.Position.Y < 638)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Draw Functions

        /// <summary>
        /// This is used to draw the primitives of the pearl
        /// </summary>
        /// <param name="matrix">This is used for the cameral to hit the primitive for the zoom capapbilities of the pearl</param>
        public void DrawPrimitives(Matrix matrix)
        {
            primativeShape.Draw(pBatch, matrix);
        }

        public void Draw()
        {
            // Particles are drawn even for an inactive pearl, so the trail of a shattered pearl
            // can finish.
            moveParticleBig.Draw(EngineResources.gameTime);
            moveParticleMid.Draw(EngineResources.gameTime);
            moveParticleSmall.Draw(EngineResources.gameTime);

            if (Active)
            {
                //Draw the direction arrows with a seperate sprite because the dot will be writted over the arrow image
                EngineResources.spriteBatch.Draw(GameData.guide, _circleBody.Position, null, new Color((byte)255, (byte)255, (byte)255, (byte)guideAlpha), targetRotation, new Vector2(60, 136), 1.0f, SpriteEffects.None, 1f);

                // The bounce ring shows from the 5th bounce. Its colour moves one step per bounce
                // and stays on the last colour from 9 bounces on.
                if (numberOfBounces >= 5)
                {
                    bounceAnimation.loop = true;

                    int colourIndex = numberOfBounces - 5;

                    if (colourIndex >= 4)
                    {
                        colourIndex = 4;
                    }

                    Color color = Color.White;

                    switch (colourIndex)
                    {
                        case 0:
                            // Ring colours share shadowAlpha, so they fade out along with the
                            // pearl when it explodes.
                            color = new Color((byte)195, (byte)234, (byte)129, (byte)shadowAlpha);
                            break;
                        case 1:
                            color = new Color((byte)120, (byte)221, (byte)153, (byte)shadowAlpha);
                            break;
                        case 2:
                            color = new Color((byte)124, (byte)132, (byte)206, (byte)shadowAlpha);
                            break;
                        case 3:
                            color = new Color((byte)221, (byte)111, (byte)221, (byte)shadowAlpha);
                            break;
                        case 4:
                            color = new Color((byte)224, (byte)81, (byte)81, (byte)shadowAlpha);
                            break;
                    }

                    bounceAnimation.Draw(_circleBody.Position, color, 0.0f, new Vector2(bounceAnimation.Dimentions.X / 2, bounceAnimation.Dimentions.Y / 2), 1.0f, SpriteEffects.None, 1f);
                }

                spriteAnimation.Draw(_circleBody.Position, Color.White, 0.0f, new Vector2(spriteAnimation.Dimentions.X / 2, spriteAnimation.Dimentions.Y / 2), 1.0f, SpriteEffects.None, 1f);
                expressionAnimation.Draw(_circleBody.Position, new Color((byte)255, (byte)255, (byte)255, (byte)shadowAlpha), 0.0f, new Vector2(expressionAnimation.Dimentions.X / 2, expressionAnimation.Dimentions.Y / 2), 1.0f, SpriteEffects.None, 1f);
                dizzyAnimation.Draw(_circleBody.Position, new Color((byte)255, (byte)255, (byte)255, (byte)shadowAlpha), 0.0f, new Vector2(dizzyAnimation.Dimentions.X / 2, dizzyAnimation.Dimentions.Y / 2), 1.0f, SpriteEffects.None, 1f);
            }

            // The countdown text shows only while on a goal and before shattering. Its origin is
            // 113 above the centre, and with the 110 offset it sits above the pearl.
            if (goalTimer > 0.0f && explode == false)
            {
                Vector2 dimentions = GameData.perlFont.MeasureString(timerOutput);
                EngineResources.spriteBatch.DrawString(GameData.perlFont, timerOutput, new Vector2(_circleBody.Position.X, _circleBody.Position.Y - 110), new Color((byte)255, (byte)128, (byte)128, (byte)fontAlpha), 0.0f, new Vector2(dimentions.X / 2, 113), fontScale, SpriteEffects.None, 1f);
            }
        }

        public void DrawScorchMarks()
        {
            //Draw Scorch Marks
            for (int i = 0; i < dotMarks.Count; i++)
            {
                EngineResources.spriteBatch.Draw(GameData.perlDot, dotMarks[i].Position, null, new Color((byte)255, (byte)255, (byte)255, (byte)dotMarks[i].Alpha), 0.0f, new Vector2(GameData.perlDot.Width / 2, GameData.perlDot.Height / 2), 1.0f, SpriteEffects.None, 1f);
            }

            for (int i = 0; i < scorchMarks.Count; i++)
            {
                EngineResources.spriteBatch.Draw(GameData.perlScorch, scorchMarks[i].Position, null, new Color((byte)255, (byte)255, (byte)255, (byte)scorchMarks[i].Alpha), 0.0f, new Vector2(GameData.perlScorch.Width / 2, GameData.perlScorch.Height / 2), 1.0f, SpriteEffects.None, 1f);
            }
        }

        public void DrawShadow(Player player)
        {
            if (Active)
            {
                // The shadow scale is 1.5 minus the player's zoom, so it gets smaller as the zoom
                // amount rises.
                EngineResources.spriteBatch.Draw(GameData.shadow, _circleBody.Position, null, new Color((byte)255, (byte)255, (byte)255, (byte)shadowAlpha), 0.0f, new Vector2(GameData.shadow.Width / 2, GameData.shadow.Height / 2), 1.0f - player.ZoomAmount + 0.5f, SpriteEffects.None, 1f);
            }
        }
        #endregion

        #endregion
    }
}
