/*
 * Makes a round wall that, while the player's bomb explosion is active, pulls nearby pearls toward
 * itself and bounces them off its rim. Initialize loads the bounce and gravity animations and adds
 * a GravityParticle component to the game, and UnLoadContent removes that component again, so the
 * two calls belong together. Each Update finds every active pearl's distance to the nearest finish
 * object, pulls pearls that are in range and emits particles toward the wall, then resolves the
 * collision between pearl and wall. Draw layers the particles, the bounce flash, the shadow and
 * the gravity animation at the wall's position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Math;
using SplashEngine;

namespace PearlMania
{
    public class GravityWall : LevelObject
    {
        private SpriteAnimation bounceAnimation;
        private SpriteAnimation gravityAnimation;
              
        private LevelManager levelManager;
        private GravityParticle gravParticle;

        public GravityWall(LevelManager LevelManager)
        {
            levelManager = LevelManager;
        }
        
        public override void Initialize(Player p)
        {
            base.Initialize(p);
            dampeningFactor = 2;
            bounceAnimation = new SpriteAnimation(GameData.GetUltraBouceAnim(ObjectType.wall_ultrabounce_round_S));
            gravityAnimation = new SpriteAnimation(GameData.zero);
            gravityAnimation.Reset();
            gravityAnimation.PlayLoop();
            // Replaces the width that base.Initialize took from the sprite bounds; the height
            // keeps the sprite's value.
            Dimentions.X = 68f;

            // Each wall registers its own particle component with the game, so every wall adds one
            // component; UnLoadContent removes it.
            gravParticle = new GravityParticle(1);
            EngineResources.game.Components.Add(gravParticle);
            gravParticle.SetTexture(GameData.gravityPart,1);

            
            // Starts at zero; Update sets it from the distance of a pearl being pulled.
            gravityAnimation.SetFrameTime(0);

        }

        public override void UnLoadContent()
        {
            EngineResources.game.Components.Remove(gravParticle);
            base.UnLoadContent();
        }

        private void BounceAnim()
        {          
            if (bounceAnimation != null)
            {
                bounceAnimation.Reset();
                bounceAnimation.Play = true;
            }
        }
        
        public override void Update(List<Pearl> pearls, int index)
        {
            base.Update(pearls, index);
            //Run the Collision loop for each and everyball.
            for (int i = 0; i < pearls.Count; i++)
            {
                if (pearls[i].Active)
                {
                    // Starts at float.MaxValue so the first finish object found always replaces
                    // it. With no finish objects on the level it stays at that value, which is
                    // above 200, so the pull can still apply.
                    pearls[i].DistanceToGoal = float.MaxValue;
                    
                    for (int g = 0; g < levelManager.levelObjects.Count; g++)
                    {
                        // The four finish types count as goals here.
                        if (levelManager.levelObjects[g].ObjType >= (int)ObjectType.greenFinish &&
                            levelManager.levelObjects[g].ObjType <= (int)ObjectType.blueFinish)
                        {
                            if ((levelManager.levelObjects[g].Position - pearls[i].Position).Length() < pearls[i].DistanceToGoal)
                            {
                                pearls[i].DistanceToGoal = (levelManager.levelObjects[g].Position - pearls[i].Position).Length();
                            }
                        }
                    }

                    
                    // A pearl that is exploding or within 200 units of a finish gets neither the
                    // pull nor a collision with this wall, and its GravityPull flag is cleared.
                    if(!pearls[i].Explode && pearls[i].DistanceToGoal>200)
                    {
                    float distance = Vector2.Subtract(pearls[i].GetPosition(), this.position).Length();

                    if (distance <= 500 && player.bomb.ExplosionActive && pearls[i].OutsideFloor)
                    {
                        Vector2 dir = this.position - pearls[i].Position;
                        dir.Normalize();

                        gravParticle.AddParticles(pearls[i].Position, this.position, 2);

                        float distanceSquared = Vector2.DistanceSquared(this.position, pearls[i].Position);

                        // Inverse-square pull: at distance 100, 13720 / 10000 * 10000 gives a
                        // force of 13720 along dir; at the 500 limit it drops to about 549.
                        pearls[i]._circleBody.ApplyForce(13720f / distanceSquared * dir * 10000f);

                        pearls[i].GravityPull = true;
                        // Scales with closeness: at distance 100 the frame time is 60 * (1 - 0.2)
                        // = 48, at 250 it is 30, and at 500 it is 0. When several pearls are
                        // pulled in one update, the last one in the list sets the value.
                        gravityAnimation.SetFrameTime((int)(60 * (1 - (this.position - pearls[i].Position).Length() / 500)));
                    }
                    else
                    {
                        pearls[i].GravityPull = false;
                    }
                   
                    if (!pearls[i].Explode && player.bomb.ExplosionActive)
                    {
                        // Copies the physics body's state into the pearl so CirleToCirclePhysics
                        // works on current values. The writes after it send any bounce that
                        // routine computes back to the simulated body.
                        pearls[i].Position = pearls[i]._circleBody.Position;
                        pearls[i].velocity = pearls[i]._circleBody.LinearVelocity;

                        if (BallPhysics.CirleToCirclePhysics(pearls[i], this))
                        {
                            pearls[i].OnCollision();
                            // Counts each contact with this wall, and also restarts the bounce
                            // flash that Draw shows while it plays.
                            pearls[i].WallCollisions++;
                            BounceAnim();
                        }

                        pearls[i]._circleBody.Position = pearls[i].Position;
                        pearls[i]._circleBody.LinearVelocity = pearls[i].velocity;
                    }
                    }
                    else
                    {
                        pearls[i].GravityPull = false;
                    }
                }
            }
        }

        /// <summary>
        /// Draw
        /// </summary>
        public override void Draw()
        {
            gravParticle.Draw(EngineResources.gameTime);
            
             if (bounceAnimation != null && 
                 bounceAnimation.Play)
                bounceAnimation.Draw(Position, Color.White, MathHelper.ToRadians(rotation),
                       new Vector2(bounceAnimation.Dimentions.X / 2, bounceAnimation.Dimentions.Y / 2),
                       1f, SpriteEffects.None, 1f);

            //Draw this first to keep it underneath the wall image.    
            EngineResources.spriteBatch.Draw(GameData.GetWallShadow(ObjectType.wall_round_S), Position, null, Color.White, MathHelper.ToRadians(rotation),
                       new Vector2(GameData.GetWallShadow(ObjectType.wall_round_S).Width / 2, GameData.GetWallShadow(ObjectType.wall_round_S).Height / 2), 1f, SpriteEffects.None, 1f);


            gravityAnimation.Draw(Position, Color.White, MathHelper.ToRadians(rotation),
                     new Vector2(gravityAnimation.Dimentions.X / 2, gravityAnimation.Dimentions.Y / 2),
                     1f, SpriteEffects.None, 1f);
             
        }

    }
}
