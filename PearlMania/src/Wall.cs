/*
 * Each wall makes a static Farseer rectangle body and geometry sized to its sprite texture, then
 * handles that geometry's contacts against the pearl list. Update refreshes that list every frame.
 * OnCollision finds the pearl that struck the wall and counts the hit. On ultrabounce types it
 * also adds score, restarts the animation and replaces the pearl's motion with a large force along
 * its direction of travel. Draw renders the bounce animation while it plays, then the shadow, then
 * the base sprite.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SplashEngine;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace PearlMania
{
   /// <summary>
   /// A static rectangular wall that pearls bounce off; the ultrabounce walls are boosting walls
   /// that replay an animation, add score and relaunch the pearl.
   /// </summary>
   public class Wall : LevelObject
    {
        /// <summary>
        /// OnCollision scans this list to find which pearl struck the wall; Update replaces it each
        /// frame.
        /// </summary>
        List<Pearl> Pearls;

        public Vector2 Corner = new Vector2();
        private Vector2 Up = new Vector2();
        private Vector2 Right = new Vector2();

        private Vector2 TopLeft = new Vector2();
        private Vector2 TopRight = new Vector2();
        private Vector2 BottomLeft = new Vector2();
        private Vector2 BottomRight = new Vector2();

        private Obj topRightC = new Obj();
        private Obj bottomRightC = new Obj();
        private Obj topLeftC = new Obj();
        private Obj bottomLeftC = new Obj();

        PrimitiveBatch pBatch = new PrimitiveBatch(EngineResources.graphicsManager.GraphicsDevice);
        PrimitiveShape primativeShape = new PrimitiveShape();
        SpriteAnimation bounceAnimation;

        /// <summary>
        /// These two lists run in parallel: entry i of each belongs together, so a removal must
        /// happen in both at the same index.
        /// </summary>
        List<Pearl> hitPearls = new List<Pearl>();
        List<float> hitTimer = new List<float>();

        private Body _rectangleBody;
        private Geom _rectangleGeom;

        ObjectLinker objectLinker;


        public Wall(List<Pearl> pearls)
        {
            Pearls = pearls;
        }

        public override void Initialize(Player p)
        {
            base.Initialize(p);

            // The size comes from the sprite texture, so base.Initialize must run first; position
            // and rotation (degrees converted to radians) are set next, and the body is made
            // static so the simulation never moves it.
            _rectangleBody = BodyFactory.Instance.CreateRectangleBody(
                            EngineResources.physicSimulator,
                            sprite.texture.Width,
                            sprite.texture.Height, 1);
            _rectangleBody.Position = position;
            _rectangleBody.IsStatic = true;
            _rectangleBody.Rotation = MathHelper.ToRadians(rotation);

            _rectangleGeom = GeomFactory.Instance.CreateRectangleGeom(
                            EngineResources.physicSimulator,
                            _rectangleBody,
                            sprite.texture.Width,
                            sprite.texture.Height,
                            0);
            _rectangleGeom.CollisionCategories = CollisionCategory.Cat2;
            // OnCollision runs for each contact this geometry reports.
            _rectangleGeom.OnCollision += new CollisionEventHandler(OnCollision);

            // Restitution is 1.0 on both branches, so every wall keeps the full speed of a bounce;
            // only the ultrabounce walls get a bounce animation.
            if (objType >= (int)ObjectType.wall_ultrabounce_S && objType <= (int)ObjectType.wall_ultrabounce_L)
            {
                _rectangleGeom.RestitutionCoefficient = 1.0f;
                // Each ultrabounce wall builds its own animation for its type; other walls leave
                // bounceAnimation null, which BounceAnim and Draw check for.
                bounceAnimation = new SpriteAnimation(GameData.GetUltraBouceAnim((ObjectType)objType));
            }

            else
            {
                _rectangleGeom.RestitutionCoefficient = 1.0f;
            }
        }

        void BounceAnim()
        {
            if (bounceAnimation != null)
            {
                // Resetting on every hit makes a quick second hit replay the animation from its
                // start.
                bounceAnimation.Reset();
                bounceAnimation.Play = true;
            }
        }

        public override void Update(List<Pearl> pearls, int index)
        {
            Pearls = pearls;

            // The loop goes backwards so RemoveAt doesn't shift entries not yet visited; entries
            // older than 0.1 s are dropped.
            for ( int i = hitTimer.Count - 1; i >= 0; i--)
            {
                hitTimer[i] += (float)EngineResources.gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;

                if (hitTimer[i] > 0.1f)
                {
                    hitTimer.RemoveAt(i);
                    hitPearls.RemoveAt(i);
                }
            }
            base.Update(pearls, index);
        }

        bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            for (int i = 0; i < Pearls.Count; i++)
            {
                // Exploding pearls are skipped. Only g2 is compared with a pearl's circle
                // geometry, so a contact where the pearl is g1 does nothing here.
                if (!Pearls[i].Explode)
                {
                    if (g2.Equals(Pearls[i]._circleGeom))
                    {
                        Pearls[i].OnCollision();
                        Pearls[i].WallCollisions++;
                        if (objType >= (int)ObjectType.wall_ultrabounce_S && objType <= (int)ObjectType.wall_ultrabounce_L)
                        {
                            // Each ultrabounce contact adds 5 to the pearl's TempScore; plain
                            // walls only count the hit.
                            Pearls[i].TempScore += 5;
                        }

                        BounceAnim();
                    }

                    if ((objType >= (int)ObjectType.wall_ultrabounce_S && objType <= (int)ObjectType.wall_ultrabounce_L) && (g2.Equals(Pearls[i]._circleGeom)))
                    {
                        // Normalizing a zero velocity gives NaN; the handler then returns false at
                        // once, rejecting this contact and skipping any pearls left to check.
                        Vector2 direction = Vector2.Normalize(Pearls[i]._circleBody.LinearVelocity);

                        if (float.IsNaN(direction.X) || float.IsNaN(direction.Y))
                            return false;

                        // Clearing the motion first means the outgoing push comes only from the
                        // 150000 force along the direction before the hit; for example, a pearl
                        // moving right gets (150000, 0) whatever its speed was.
                        Pearls[i]._circleBody.ResetMotionDynamics();
                        Pearls[i]._circleBody.ApplyForce(150000f * direction);

                    }
                }
            }
            // Returning true lets the simulation resolve the contact with the restitution of 1.0
            // set in Initialize.
            return true;
        }

        public override void DrawPrimitives(Matrix matrix)
        {
            primativeShape.Draw(pBatch, matrix);
        }

        public override void Draw()
        {
            // The animation is centred on the wall at the same rotation and drawn first, before
            // the shadow and the base sprite.
            if (bounceAnimation != null && bounceAnimation.Play)
            {
                bounceAnimation.Draw(Position, Color.White, MathHelper.ToRadians(rotation), new Vector2(bounceAnimation.Dimentions.X / 2, bounceAnimation.Dimentions.Y / 2), 1, SpriteEffects.None, 1);
            }

            // The shadow texture is looked up by wall type and centred using half its size.
            EngineResources.spriteBatch.Draw(GameData.GetWallShadow((ObjectType)objType), Position,
                 null, Color.White, MathHelper.ToRadians(rotation),
                new Vector2(GameData.GetWallShadow((ObjectType)objType).Width / 2, GameData.GetWallShadow((ObjectType)objType).Height / 2), 1, SpriteEffects.None, 1);
            
            base.Draw();
        }
    }
}
