using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SplashEngine;
using Xunit;
using Xunit.Sdk;

namespace PearlMania.Tests
{
    /// <summary>
    /// The one running Game1 all tests share (the game keeps static state). The game owns a GL
    /// context, so everything that touches it runs on this fixture's own thread: a test hands its
    /// body over with Run. Frames run in real time, as the game's fixed time step has them.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        // Where DesktopGL keeps the keys that are down; Keyboard.GetState reads it.
        static readonly List<Keys> keys = (List<Keys>)typeof(Keyboard)
            .GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        // The platform's run loop calls this after each frame: it runs what other threads (the
        // game's loader) queued for the GL thread. RunOneFrame alone leaves it out.
        static readonly Action runQueued = (Action)typeof(Keyboard).Assembly.GetType("Microsoft.Xna.Framework.Threading")
            .GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic).CreateDelegate(typeof(Action));

        /// <summary>Far enough from every pearl that a bomb set off there pushes none.</summary>
        public static readonly Vector2 OffBoard = new Vector2(200, -3000);

        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public readonly string SaveDir = Directory.CreateTempSubdirectory("pearlmania-tests").FullName;
        public Game1 Game;
        public ScreenManager Screens;
        public TitleScreen FirstTitle;

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("PEARLMANIA_SAVE_DIR", SaveDir);
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            Run(() =>
            {
                Game = new Game1();
                Step();
                Screens = Game.Components.OfType<ScreenManager>().Single();
                FirstTitle = Until<TitleScreen>(30);
            });
        }

        public void Run(Action body)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { keys.Clear(); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        public string SaveFile
        {
            get { return Path.Combine(SaveDir, "PerlMania", "SaveData.sav"); }
        }

        public void DeleteSave()
        {
            if (File.Exists(SaveFile))
                File.Delete(SaveFile);
        }

        public GameScreen Top
        {
            get { return Screens.GetScreens().LastOrDefault(); }
        }

        public void Step()
        {
            Game.RunOneFrame();
            runQueued();
        }

        /// <summary>Steps until the game clock has gone on by the given time.</summary>
        public void Seconds(double seconds)
        {
            TimeSpan end = EngineResources.gameTime.TotalGameTime + TimeSpan.FromSeconds(seconds);
            while (EngineResources.gameTime.TotalGameTime < end)
                Step();
        }

        public void Until(Func<bool> done, double seconds, string what)
        {
            for (int i = 0; !done(); i++)
            {
                if (i > seconds * 60)
                    throw new XunitException("not " + what + " after " + seconds + " s; on top: " + Top);
                Step();
            }
        }

        /// <summary>Steps until a screen of type T is on top and fully on, so it reads input.</summary>
        public T Until<T>(double seconds = 10) where T : GameScreen
        {
            Until(() => Top is T && Top.ScreenState == ScreenState.Active, seconds, typeof(T).Name);
            return (T)Top;
        }

        /// <summary>Opens a screen as the game's own transitions do.</summary>
        public T Go<T>(T screen) where T : GameScreen
        {
            LoadingStateScreen.Load(Screens, false, null, GameData.menuFloor, Vector2.Zero, screen);
            return Until<T>();
        }

        /// <summary>
        /// Starts a round as level select does (1-based stage and round). Level select's draw keeps
        /// setting the stage while it fades out, so the round is chosen once the old screens are gone.
        /// </summary>
        internal GameStatePlay Round(int stage, int round)
        {
            LoadingStateScreen.Load(Screens, false, null, GameData.backGround, Vector2.Zero, new GameStatePlay());
            Until(() => Screens.GetScreens().Length == 1, 5, "old screens gone");
            Globals.MainMenuActive = false;
            Globals.currentStage = stage;
            Globals.currentRound = round;
            Globals.backgroundPic = GameData.backGround;
            return Until<GameStatePlay>();
        }

        /// <summary>Level select on its first round, as the main menu's Play goal opens it.</summary>
        public LevelSelect LevelSelect()
        {
            Globals.MainMenuActive = false;
            Globals.currentStage = Globals.currentRound = 0;
            return Go(new LevelSelect());
        }

        /// <summary>The main menu, once its title has faded and the player has control.</summary>
        public void Menu()
        {
            Go(new MainMenu());
            Seconds(1.1);
        }

        /// <summary>A new player's first start: no save file, title confirm, main menu.</summary>
        public void FreshProfile()
        {
            DeleteSave();
            Go(new TitleScreen());
            Press(Keys.Enter);
            Until<MainMenu>();
        }

        /// <summary>In a round: B gets the bomb, B places it where it is, B sets it off.</summary>
        public void Blast()
        {
            Press(Keys.B);
            Press(Keys.B);
            Press(Keys.B);
        }

        /// <summary>
        /// In a round: B gets the bomb, B places it, and B sets it off once it is moved off the
        /// board, so the goals count while no pearl is pushed.
        /// </summary>
        public void BlastOffBoard(Player player)
        {
            Press(Keys.B);
            Press(Keys.B);
            player.bomb.Position = OffBoard;
            Press(Keys.B);
        }

        /// <summary>A key pressed for one frame and let go for one, as a player taps it.</summary>
        public void Press(Keys key)
        {
            keys.Add(key);
            Step();
            keys.Remove(key);
            Step();
        }

        public void Hold(Keys key, double seconds)
        {
            keys.Add(key);
            Seconds(seconds);
            keys.Remove(key);
        }

        /// <summary>Puts a pearl at a spot, at rest, as moving it with the arrows does.</summary>
        public static void Put(Pearl pearl, Vector2 at)
        {
            pearl.Position = at;
            pearl._circleBody.Position = at;
            pearl._circleBody.ResetDynamics();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// The colour the screen draws at one spot. Read from the back buffer, since level select
        /// draws its preview into a target of its own and then goes back to the back buffer.
        /// </summary>
        public Color Pixel(GameScreen screen, int x, int y)
        {
            Color[] pixel = new Color[1];
            screen.Draw(EngineResources.gameTime);
            Game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        public void Dispose()
        {
            work.CompleteAdding();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
