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
    //***************************LevelObject************************************

    //Description: The primary purpose of LevelObject is to declare and define level objects. LevelObjects keep track of an objects position, scale, rotation,
    // object type, mass, etc.

    public class LevelObject : Obj
    {   
        protected Player player;

        public LevelObject()
        {
        }
        
        /// <summary>
        /// Initialize sprite
        /// </summary>
        public virtual void Initialize(Player p)
        {
            // The texture is chosen by casting objType to ObjectType, so objType must be set
            // before Initialize runs.
            sprite = new Sprite(GameData.GetTexture((ObjectType)objType), position);
            // Dimentions follows the sprite's bounds here, and subclasses overwrite it after
            // calling this base method.
            if (sprite != null)
                Dimentions = new Vector2(sprite.bounds.Width, sprite.bounds.Height);
            scale = 1f;
            // A very large mass, so in circle collisions the level object should barely move
            // compared with a pearl.
            mass = 100000.0f;
            player = p;
        }

        /// <summary>
        /// Load content
        /// </summary>
        public void LoadContent()
        {
        }

        /// <summary>
        /// Unload content
        /// </summary>
        public virtual void UnLoadContent()
        {
            // Both references are dropped here, so Update or Initialize-dependent code must not
            // run after unloading.
            sprite = null;
            player = null;
        }

        /// <summary>
        /// update
        /// </summary>
        public virtual void Update(List<Pearl> pearls, int index)
        {
            
        }

        /// <summary>
        /// DrawPrimitive
        /// </summary>
        public virtual void DrawPrimitives(Matrix matrix)
        {
        }

        /// <summary>
        /// Draw
        /// </summary>
        public virtual void Draw()
        {
            
            // The draw origin is the texture centre, so Position is the object's centre, and
            // rotation is stored in degrees.
            if (sprite != null && sprite.texture != null)
                EngineResources.spriteBatch.Draw(sprite.texture, Position, null, Color.White, MathHelper.ToRadians(rotation),
                       new Vector2(sprite.texture.Width / 2, sprite.texture.Height / 2), 
                       1f, SpriteEffects.None, 1f);
        }

        

        public virtual void DrawParticles()
        {

        }
    }
}
