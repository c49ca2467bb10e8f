/*
 * Marks a finish zone that reacts to pearls only while the player's bomb explosion is active. Each
 * Update measures every active, intact pearl against the goal. Matching pearls within 150 units
 * are pulled in, with a force and gravity particles. Any pearl inside the goal radius lights the
 * zone, and matching ones there add goal time on the pearl, while pearls outside have theirs
 * reset. The lit flag drives an alpha fade. Draw shows the goal's own texture or a wrong-colour
 * texture, depending on whether a matching pearl is near.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace PearlMania
{
    public class Goals : LevelObject
    {
        /// <summary>
        /// Set in Update when any intact pearl is inside the goal radius, matching or not; cleared
        /// at the start of each Update.
        /// </summary>
        bool goalActive;
        /// <summary>
        /// True when a matching intact pearl is within 200 units; in Draw it picks the goal texture
        /// over the wrong-colour one.
        /// </summary>
        bool correctPerl;
        /// <summary>
        /// Overlay alpha from 0 to 255, moved by 10 each Update in UpdateGoal.
        /// </summary>
        float goalAlpha;

        MainMenuType mainMenuType;

        GravityParticle gravParticle;
        


        public Goals()
        {
        }

        public override void Initialize(Player p)
        {
            base.Initialize(p);
            // Narrows the width used for the capture radius in Update by 102, which cuts that
            // radius by 51 times scale.
            Dimentions.X -= 102;
            goalActive = false;
            goalAlpha = 0;

            gravParticle = new GravityParticle(1);
            // Registered as a game component here and removed in UnLoadContent; the two calls must
            // stay paired.
            SplashEngine.EngineResources.game.Components.Add(gravParticle);
            gravParticle.SetTexture(GameData.gravityPart, 1);
            
        }

        public override void UnLoadContent()
        {
            SplashEngine.EngineResources.game.Components.Remove(gravParticle);
            base.UnLoadContent();
        }

        public override void Update(System.Collections.Generic.List<Pearl> pearls, int index)
        {
            base.Update(pearls, index);

            gravParticle.Update(SplashEngine.EngineResources.gameTime);
            goalActive = false;
            correctPerl = false;
            for (int i = 0; i < pearls.Count; i++)
            {
                if (pearls[i].Active)
                {
                    // Reads as (no goal and explosion) or (this goal and explosion). A pearl is
                    // checked only during an explosion, and only if it is not already tied to
                    // another goal.
                    if (pearls[i].collidingGoal == null && player.bomb.ExplosionActive ||
                        (pearls[i].collidingGoal != null && pearls[i].collidingGoal.Equals(this) &&
                        player.bomb.ExplosionActive))
                    {
                        float distanceTo;
                        float goalRadius;
                        distanceTo = (pearls[i]._circleBody.Position - position).Length();
                        // Capture radius is half the goal width times scale, plus a quarter of the
                        // pearl width times the pearl's scale. For example, goal width 200, pearl
                        // width 64 and both scales 1 give 100 + 16 = 116.
                        goalRadius = Dimentions.X / 2 * scale + pearls[i].Dimentions.X / 4 * pearls[i].Scale;
                        if (!pearls[i].Explode)//if pearl is still intact
                        {
                                                  
                            

                            // Once one pearl within 200 units matches, later pearls are not
                            // checked for this flag in this Update.
                            if (distanceTo <= 200 && !correctPerl)
                            {
                                correctPerl = CheckObjectType(pearls[i]);    
                            }

                            // Pull zone: a matching pearl gets a force of 300 (0.03 × 10000) along
                            // the unit vector to the goal centre, plus two particles each Update.
                            // Pearls inside the floor are not pulled.
                            if (distanceTo <= 150 && CheckObjectType(pearls[i]) && !pearls[i].InsideFloor())
                            {
                                Vector2 direction =  position - pearls[i]._circleBody.Position;
                                direction.Normalize();
                                gravParticle.AddParticles(pearls[i]._circleBody.Position, position, 2);
                                pearls[i]._circleBody.ApplyForce(direction * 0.03f * 10000);

                            }

                            // goalActive is set for any pearl inside the radius, but only matching
                            // pearls add goal time.
                            if (distanceTo <= goalRadius)//pearl within the bounds of the goal
                            {
                                if (CheckObjectType(pearls[i]))
                                {
                                    pearls[i].UpdateGoalTime(this, index);

                                        
                                }
                                goalActive = true;

                            }
                            else//left the goal, reset the pearl goal time
                            {
                                // Leaving the radius resets the pearl's goal time and sets the
                                // shared menu type to None, for every pearl outside, matching or
                                // not.
                                pearls[i].ResetGoalTime();
                                Globals.TempMainMenuType = MainMenuType.None;
                            }
                        }
                    }
                }
            }
            UpdateGoal();
        }

        void UpdateGoal()
        {
            // From 0, it takes 26 Updates to reach 255 (250, then 260 clamped); falling back to 0
            // takes as many.
            if (goalActive)
            {
                goalAlpha += 10;
                if (goalAlpha > 255)
                {
                    goalAlpha = 255;
                }
            }
            else
            {
                goalAlpha -= 10;
                if (goalAlpha < 0)
                {
                    goalAlpha = 0;
                }
            }
        }

        bool CheckObjectType(Pearl pearl)
        {
            
                // Each coloured pearl matches only its own colour's finish, and a reverse pearl
                // matches any goal; every other type matches none.
                switch ((ObjectType)pearl.ObjType)
                {
                    case( ObjectType.greenPearl):
                        if (objType == (int)ObjectType.greenFinish)
                        {
                            return true;
                        }
                        break;
                    case( ObjectType.purplePearl):
                        if (objType == (int)ObjectType.purpleFinish)
                        {
                            return true;
                        }
                        break;
                    case (ObjectType.yellowPearl):
                        if (objType == (int)ObjectType.yellowFinish)
                        {
                            return true;
                        }
                        break;
                    case (ObjectType.bluePearl):
                        if (objType == (int)ObjectType.blueFinish)
                        {
                            return true;
                        }
                        break;
                    case (ObjectType.reversePearl):
                        return true;
                }

            return false;

        }

        


        public override void Draw()
        {
            if (goalActive)
            {
                // The texture follows correctPerl, which comes from the 200-unit check. A wrong
                // pearl inside the goal therefore still shows the goal texture when a matching
                // pearl is close by.
                if (correctPerl)
                {


                    SplashEngine.EngineResources.spriteBatch.Draw
                    (
                         GameData.GetGoalTexture((ObjectType)objType), //texture to draw
                         Position, //position to draw texture
                         null, //source rectangle
                         new Color((byte)255, (byte)255, (byte)255, (byte)goalAlpha), //alpha
                         MathHelper.ToRadians(rotation), //rotaion
                         new Vector2(GameData.GetGoalTexture((ObjectType)objType).Width / 2, GameData.GetGoalTexture((ObjectType)objType).Height / 2), //center origin
                         1, //scale
                         SpriteEffects.None, //flip or mirror
                         1 //depth
                     );
                }
                else
                {
                    // The wrong-colour texture is centred using the goal texture's size.
                    SplashEngine.EngineResources.spriteBatch.Draw
                    (
                         GameData.wrong_colour, //texture to draw
                         Position, //position to draw texture
                         null, //source rectangle
                         new Color((byte)255, (byte)255, (byte)255, (byte)goalAlpha), //alpha
                         MathHelper.ToRadians(rotation), //rotaion
                         new Vector2(GameData.GetGoalTexture((ObjectType)objType).Width / 2, GameData.GetGoalTexture((ObjectType)objType).Height / 2), //center origin
                         1, //scale
                         SpriteEffects.None, //flip or mirror
                         1 //depth
                     );
                }
            }

            base.Draw();
        }

        public override void DrawParticles()
        {
            base.Draw();
            // The gravity particles are drawn only through this method.
            gravParticle.Draw(SplashEngine.EngineResources.gameTime);
        }
        
    }

}
