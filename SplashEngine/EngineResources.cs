using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;

namespace SplashEngine
{
    /// <summary>
    /// The shared objects of the engine: filled once by the game, gameTime by the screen manager every frame.
    /// </summary>
    public static class EngineResources
    {
        public static ContentManager content;
        public static GraphicsDeviceManager graphicsManager;
        public static Game game;
        public static GameTime gameTime = new GameTime();
        public static Random random;
        public static SpriteBatch spriteBatch;
        public static PhysicsSimulator physicSimulator;
    }
}
