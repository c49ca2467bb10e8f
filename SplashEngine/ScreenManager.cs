using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SplashEngine
{
    /// <summary>
    /// Keeps the stack of screens: updates them from the top down (the top one that is coming
    /// on or on has the focus and covers those below) and draws them from the bottom up.
    /// Also holds what the screens share for drawing: a sprite batch, the font, a white pixel
    /// and the fade helpers.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        SpriteBatch spriteBatch;
        SpriteFont font;
        public Texture2D blankTexture;

        bool isInitialized;

        public ScreenManager(Game game)
            : base(game)
        {
        }

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        /// <summary>
        /// Runs once the graphics device exists; screens added before that are loaded and
        /// initialised here.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Game.Content.Load<SpriteFont>("Fonts\\PerlFont");
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new Color[] { Color.White });

            isInitialized = true;

            foreach (GameScreen screen in screens.ToArray())
            {
                screen.LoadContent();
                screen.Initialize();
            }
        }

        public override void Update(GameTime gameTime)
        {
            EngineResources.gameTime = gameTime;

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    otherScreenHasFocus = true;
                    coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            EngineResources.gameTime = gameTime;

            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        /// <summary>
        /// Puts a screen on top. Its content is loaded before it is initialised.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;

            if (isInitialized)
            {
                screen.LoadContent();
                screen.Initialize();
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Takes a screen off at once, without a transition, and unloads its content.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
                screen.UnloadContent();

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// A copy of the screen list, bottom first, so screens can be exited while looping over it.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Darkens the whole viewport with black at the given alpha (0 clear, 255 black).
        /// The texture should be white; it is tinted black. Begins and ends its own batch.
        /// </summary>
        public void FadeToBlack(int alpha, Texture2D texture, GameScreen screen)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(texture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(0, 0, 0, alpha));
            spriteBatch.End();
        }

        /// <summary>
        /// Covers the whole viewport with the texture at the given alpha (0 clear, 255 opaque).
        /// Begins and ends its own batch.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha, Texture2D texture, GameScreen screen)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(texture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(255, 255, 255, alpha));
            spriteBatch.End();
        }

        /// <summary>
        /// Draws the texture at the position at the given alpha. With insideBatch the caller's
        /// open EngineResources.spriteBatch (and its transform) is used; otherwise a batch of its
        /// own in screen space.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha, Texture2D texture, Vector2 position, GameScreen screen, bool insideBatch)
        {
            Color color = new Color(255, 255, 255, alpha);

            if (insideBatch)
            {
                EngineResources.spriteBatch.Draw(texture, position, color);
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(texture, position, color);
                spriteBatch.End();
            }
        }
    }
}
