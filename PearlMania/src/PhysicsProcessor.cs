using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Xna.Framework;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Math;
using SplashEngine;

namespace PearlMania
{
    public class PhysicsProcessor : IDisposable
    {
        public LevelManager levelMan;
        PearlManager perlMan;
        Player player;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhysicsProcessor"/> class.
        /// </summary>
        /// <param name="physicsSimulator">The physics simulator.</param>
        public PhysicsProcessor(PhysicsSimulator physicsSimulator)
        {
            _physicsSimulator = physicsSimulator;
        }

        public PhysicsProcessor(PhysicsSimulator physicsSimulator,PearlManager pearlManager, LevelManager levelManager, Player Player)
        {
            _physicsSimulator = physicsSimulator;
            perlMan = pearlManager;
            levelMan = levelManager;
            player = Player;
        }

        /// <summary>
        /// Disposes this object. Must be called to tell the spawned thread to shutdown. 
        /// </summary>
        public void Dispose()
        {
            // The flag alone does not wake the thread, which is blocked on the event.
            _doExit = true;

            //do this to move the processing thread passed its wait
            _iterateParam = new IterateParam(new GameTime());
            _processEvent.Set();
        }

        /// <summary>
        /// Starts processing the physics for the physics engine. This will take place on a spawned thread.
        /// </summary>
        public void StartThinking()
        {
            // Pins the calling thread to hardware thread 4; the call exists on the Xbox 360 build
            // of the framework, and this method should run on a dedicated thread.
            Thread.CurrentThread.SetProcessorAffinity(new int[1] { 4 });
            //set the flag showing we are using multithreaded physics
            _useMultiThreading = true;

            // The loop runs until Dispose; each signal of the event lets exactly one Think run.
            while (!_doExit)
            {
                // Blocks the current thread until the current WaitHandle receives a signal. 
                _processEvent.WaitOne();
                Think();
            }
        }

        /// <summary>
        /// Iterates the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="forceSingleThreaded">if set to <c>true</c> [force single threaded].</param>
        public void Iterate(GameTime gameTime, bool forceSingleThreaded)
        {
            // This flag is shared with the worker thread; each Iterate sets it for its own step.
            _forceSingleThreaded = forceSingleThreaded;
            _iterateParam = new IterateParam(gameTime);
            // Busy from here, so a BlockUntilIdle straight after this waits for the step.
            _idleEvent.Reset();
            // Signals the worker even in single-threaded mode; the worker then skips the physics
            // step because the flag is set.
            _processEvent.Set();
            //if we are not multithreaded we want to call do Think during the draw
            if (!_useMultiThreading || forceSingleThreaded)
            {
                // Until StartThinking has run, physics runs on the caller's thread inside this
                // call.
                DoThinkPhysics();
            }
        }

        /// <summary>
        /// Blocks until idle.
        /// </summary>
        public void BlockUntilIdle()
        {
            // The idle event starts signalled, so this returns at once if no step has begun yet.
            _idleEvent.WaitOne();
        }

        /// <summary>
        /// Adds the link.
        /// </summary>
        /// <param name="link">The link.</param>
        public void AddLink(ObjectLinker link)
        {
            _linkList.Add(link);
        }

        /// <summary>
        /// Calls DoThinkPhysics() only if we are running multithreded and the last Iterate did not
        /// force single threaded behavior; that caller runs the step itself.
        /// </summary>
        private void Think()
        {
            if (_useMultiThreading && !_forceSingleThreaded)
            {
                DoThinkPhysics();
            }
        }


        /// <summary>
        /// Processes the physics simulator's current iteration
        /// </summary>
        private void DoThinkPhysics()
        {
            _idleEvent.Reset();
            // Elapsed time is capped at 100 ms, so a long frame advances the simulation at most
            // 0.1 seconds.
            _physicsSimulator.Update((float)Math.Min(_iterateParam.GameTime.ElapsedGameTime.TotalMilliseconds, 100) * .001f);
            // While paused or after the game ends, the physics still steps but level objects and
            // pearls are not updated. Made without a player, only the physics steps.
            if (player != null && !player.Paused && !player.endGame)
            {
                if (levelMan != null)
                {
                    levelMan.Update();
                }

                if (perlMan != null)
                {
                    perlMan.Update();
                }
            }

            // Links are synchronized after the level and pearl updates, so they see the final
            // positions of this step.
            SyncronizeLinks();

            // The idle event is set again only after the whole step, so BlockUntilIdle waits for
            // link sync too.
            _idleEvent.Set();
        }

        /// <summary>
        /// Syncronizes the links.
        /// </summary>
        private void SyncronizeLinks()
        {
            foreach (ObjectLinker link in _linkList)
            {
                link.Syncronize();
            }
        }


        #region IterateParam Struct

        /// <summary>
        /// Used to pass parameters to the physics processor.
        /// </summary>
        private struct IterateParam
        {
            private GameTime _gameTime;

            /// <summary>
            /// Initializes a new instance of the <see cref="IterateParam"/> struct.
            /// </summary>
            /// <param name="gameTime">The game time.</param>
            public IterateParam(GameTime gameTime)
            {
                _gameTime = gameTime;
            }

            /// <summary>
            /// Gets the game time.
            /// </summary>
            /// <value>The game time.</value>
            public GameTime GameTime
            {
                get { return _gameTime; }
            }
        }

        #endregion

        #region Fields

        private volatile bool _doExit;
        private ManualResetEvent _idleEvent = new ManualResetEvent(true);
        private List<ObjectLinker> _linkList = new List<ObjectLinker>();
        private AutoResetEvent _processEvent = new AutoResetEvent(false);
        private PhysicsSimulator _physicsSimulator;
        private bool _useMultiThreading;
        private IterateParam _iterateParam;
        private bool _forceSingleThreaded;

        #endregion
    }
}
