/*
 * Defines a round level wall that pushes pearls back through circle-to-circle collision, but only
 * while the player's bomb explosion is active. Each pearl's physics body position and velocity are
 * copied into the pearl, resolved against this wall by BallPhysics, and then written back to the
 * body. Ultrabounce variants get a dampening factor of 1.8 instead of 1.0 and restart a bounce
 * animation on every hit. Draw renders that animation while it plays, then the wall's shadow, then
 * the base object.
 */
using System.Collections.Generic;
using SplashEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace PearlMania
{
    /// <summary>
    /// Circular wall that bounces pearls; the ultrabounce round walls use a stronger dampening
    /// factor and a bounce animation.
    /// </summary>
    public class RoundWall:LevelObject
    {
        SpriteAnimation bounceAnimation;
         public RoundWall()
        
        {
        }

        public override void Initialize(Player p)
        {
            base.Initialize(p);
            // Relies on wall types being consecutive in ObjectType from wall_ultrabounce_round_S to wall_ultrabounce_round_L.
            if (objType >= (int)ObjectType.wall_ultrabounce_round_S && objType <= (int)ObjectType.wall_ultrabounce_round_L)
            {
                dampeningFactor = 1.8f;
                // Only ultrabounce walls create an animation, so bounceAnimation stays null for
                // plain round walls and BounceAnim and Draw skip it.
                bounceAnimation = new SpriteAnimation(GameData.GetUltraBouceAnim((ObjectType)objType));
            }
            else
                dampeningFactor = 1.0f;
           
        }

        /// <summary>
        /// Restarts the bounce from its first frame, so hits that come quickly one after another
        /// each replay it from the start.
        /// </summary>
        void BounceAnim()
        {
            if(bounceAnimation!=null)
            {
            bounceAnimation.Reset();
            bounceAnimation.Play = true;
            }
        }
        public override void Update(List<Pearl> pearls,int index)
        {
            base.Update(pearls,index);
            
            for (int i = 0; i < pearls.Count; i++)
            {
                if (!pearls[i].Explode)
                {
                    if (player.bomb.ExplosionActive)
                    {
                        // The pearl's own fields are synced from the body before the collision
                        // test, so BallPhysics sees this step's physics state. They are written
                        // back afterwards whether or not a hit occurred.
                        pearls[i].Position = pearls[i]._circleBody.Position;
                        pearls[i].velocity = pearls[i]._circleBody.LinearVelocity;

                        if (BallPhysics.CirleToCirclePhysics(pearls[i], this))
                        {
                            pearls[i].OnCollision();
                            pearls[i].WallCollisions++;
                            BounceAnim();
                        }
                        pearls[i]._circleBody.Position = pearls[i].Position;
                        pearls[i]._circleBody.LinearVelocity = pearls[i].velocity;
                    }
                }
            } 
        }

        public override void Draw()
        {
         
          
            if (bounceAnimation != null)
            {
                if (bounceAnimation.Play == true)
                {
                    // Drawn centred on the wall's position with the wall's rotation in degrees
                    // converted to radians, so it lines up with the shadow below.
                    bounceAnimation.Draw(Position, Color.White, MathHelper.ToRadians(rotation), new Vector2(bounceAnimation.Dimentions.X / 2, bounceAnimation.Dimentions.Y / 2), 1, SpriteEffects.None, 1.0f);
                }
            }

            // The shadow texture is looked up by object type and centred on its own midpoint,
            // matching the animation's origin.
            EngineResources.spriteBatch.Draw(GameData.GetWallShadow((ObjectType)objType), Position, null, Color.White, MathHelper.ToRadians(rotation), new Vector2(GameData.GetWallShadow((ObjectType)objType).Width / 2, GameData.GetWallShadow((ObjectType)objType).Height / 2), 1f, SpriteEffects.None, 1.0f);

            base.Draw();
        }
    }
}
