/*
 * Builds and owns a level's non-pearl objects. It loads a list of Obj records from content and
 * turns each one into a wall, round wall, goal, gravity well or plain object according to its type
 * range. Pearl records are handed to the PearlManager instead of being kept. Every constructor
 * replaces the global physics simulator first, so objects created while loading are built after
 * the new simulator exists. Each frame, Update passes the pearl list to every object, and Draw
 * renders all particles before any object sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

using System;
using System.Collections.Generic;

using SplashEngine;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Controllers;

namespace PearlMania
{
    public class LevelManager
    {
        /// <summary>
        /// After loading, this list holds only non-pearl objects.
        /// </summary>
        public List<LevelObject> levelObjects = new List<LevelObject>();
        private PearlManager pearlManager;
        private Player player;
        /// <summary>
        /// Content manager used for the level files; it is null after UnloadContent.
        /// </summary>
        private ContentManager content;

        public Player Player
        {
            set { player = value; }
        }


        public LevelManager(Player Player, PearlManager PearlManager, ContentManager Content)
        {
            player = Player;
            pearlManager = PearlManager;
            content = Content;
            // player is assigned before InitPhysics, so any wall that InitPhysics initializes
            // receives it.
            InitPhysics();
        }

        public LevelManager(Player Player, PearlManager PearlManager)
        {
            player = Player;
            pearlManager = PearlManager;
            content = new ContentManager(EngineResources.game.Services, GeneralStrings.Content);
            InitPhysics();
        }

        /// <summary>
        /// Discards the previous simulator and builds one with zero gravity, minimum friction and
        /// 15 iterations, detecting and resolving at most 2 contacts. An inactivity controller is
        /// attached but disabled. MaxContactsToDetect is a static setting, so it applies to the
        /// simulator class as a whole.
        /// </summary>
        public void InitPhysics()
        {
            EngineResources.physicSimulator = null;
            EngineResources.physicSimulator = new PhysicsSimulator(new Vector2(0, 0));
            PhysicsSimulator.MaxContactsToDetect = 2;
            EngineResources.physicSimulator.Gravity = new Vector2(0.0f, 0f);
            EngineResources.physicSimulator.FrictionType = FrictionType.Minimum;
            EngineResources.physicSimulator.Iterations = 15;
            EngineResources.physicSimulator.BiasFactor = 0.3f;
            EngineResources.physicSimulator.MaxContactsToResolve = 2;
            InactivityController inactivityController = new InactivityController(EngineResources.physicSimulator);
            inactivityController.ActivationDistance = 120;
            inactivityController.MaxIdleTime = 2000;
            inactivityController.Enabled = false;
            EngineResources.physicSimulator.Add(inactivityController);
            // Walls already in the list are initialized again after the simulator is replaced;
            // during construction the list is still empty, so this loop does nothing.
            for (int i = 0; i < levelObjects.Count; i++)
            {
                if (levelObjects[i].ObjType >= (int)ObjectType.wall_S && levelObjects[i].ObjType <= (int)ObjectType.wall_ultrabounce_L)
                {
                    levelObjects[i].Initialize(player);
                }
            }
        }

        /// <summary>
        /// No player is given here, so player stays null until the Player setter runs, and objects
        /// built before that are initialized with null.
        /// </summary>
        public LevelManager(PearlManager PearlManager)
        {
            pearlManager = PearlManager;
            content = new ContentManager(EngineResources.game.Services, GeneralStrings.Content);
            InitPhysics();
        }

        public void initialize()
        {
        }

        public void UnloadContent()
        {
            // Entries are set to null rather than removed, so Count stays the same; Update skips
            // null entries.
            for(int i = 0; i < levelObjects.Count; i++)
            {
                levelObjects[i].UnLoadContent();
                levelObjects[i] = null;
            }
            if (Globals.physicsProcessor != null)
            {
                Globals.physicsProcessor.Dispose();
            }
            Globals.physicsProcessor = null;
            // Unloads every asset this manager loaded, then disposes the manager; after this, the
            // instance has no content manager for LoadContent.
            content.Unload();
            content.Dispose();
            content = null;
        }

        public void LoadContent()
        {
            // For stage 2, round 3 this loads "Xml\S2\S2_L3".
            List<Obj> objList = content.Load<List<Obj>>("Xml\\S" + Globals.currentStage + "\\S" + Globals.currentStage + "_L" + Globals.currentRound);
            // Every record is converted, pearls included, before the pearls are split off below.
            levelObjects = objList.ConvertAll<LevelObject>(new Converter<Obj, LevelObject>(ObjToLevelObject));
            Globals.NumberOfPerls = 0;
            // Walks backwards so RemoveAt doesn't shift items not yet visited; each pearl is
            // handed to the PearlManager, counted and dropped from this list.
            for (int i = levelObjects.Count - 1; i >= 0; i--)
            {
                // Pearl types sit in the contiguous range greenPearl..bluePearl; reversePearl is
                // also counted as a pearl.
                if (((levelObjects[i].ObjType >= (int)ObjectType.greenPearl && levelObjects[i].ObjType <= (int)ObjectType.bluePearl) || levelObjects[i].ObjType == (int)ObjectType.reversePearl))
			    {
                    pearlManager.ActivatePearl(levelObjects[i]);
                    Globals.NumberOfPerls++;
                    levelObjects.RemoveAt(i);
			    }
            }
            objList = null;
            // Only this overload records the starting pearl count, which PearlManager compares
            // with ScorePerls when the game finishes.
            Globals.StartingPerls = Globals.NumberOfPerls;
        }

        /// <summary>
        /// Works like LoadContent() for an explicit stage and round, but leaves StartingPerls
        /// unchanged.
        /// </summary>
        public void LoadContent(int stage, int round)
        {
            List<Obj> objList = content.Load<List<Obj>>("Xml\\S" + stage + "\\S" + stage + "_L" + round);
            levelObjects = objList.ConvertAll<LevelObject>(new Converter<Obj, LevelObject>(ObjToLevelObject));
            Globals.NumberOfPerls = 0;
            for (int i = levelObjects.Count - 1; i >= 0; i--)
            {
                if (((levelObjects[i].ObjType >= (int)ObjectType.greenPearl && levelObjects[i].ObjType <= (int)ObjectType.bluePearl) || levelObjects[i].ObjType == (int)ObjectType.reversePearl))
                {
                    pearlManager.ActivatePearl(levelObjects[i]);
                    Globals.NumberOfPerls++;
                    levelObjects.RemoveAt(i);
                }
            }
            objList = null;
        }

        /// <summary>
        /// Loads a named file under the Xml folder; pearls are split off and counted as in the
        /// other overloads.
        /// </summary>
        public void LoadContent(string fileName)
        {
            List<Obj> objList = content.Load<List<Obj>>("Xml\\" + fileName);
            levelObjects = objList.ConvertAll<LevelObject>(new Converter<Obj, LevelObject>(ObjToLevelObject));
            Globals.NumberOfPerls = 0;
            for (int i = levelObjects.Count - 1; i >= 0; i--)
            {
                if (((levelObjects[i].ObjType >= (int)ObjectType.greenPearl && levelObjects[i].ObjType <= (int)ObjectType.bluePearl) || levelObjects[i].ObjType == (int)ObjectType.reversePearl))
                {
                    pearlManager.ActivatePearl(levelObjects[i]);
                    Globals.NumberOfPerls++;
                    levelObjects.RemoveAt(i);
                }
            }
            objList = null;
        }

        /// <summary>
        /// Uses a list that is already loaded; pearls are handed over, but Globals.NumberOfPerls is
        /// neither reset nor increased.
        /// </summary>
        public void LoadContent(List<Obj> objList)
        {
            levelObjects = objList.ConvertAll<LevelObject>(new Converter<Obj, LevelObject>(ObjToLevelObject));
            for (int i = levelObjects.Count - 1; i >= 0; i--)
            {
                if (((levelObjects[i].ObjType >= (int)ObjectType.greenPearl && levelObjects[i].ObjType <= (int)ObjectType.bluePearl) || levelObjects[i].ObjType == (int)ObjectType.reversePearl))
                {

                    pearlManager.ActivatePearl(levelObjects[i]);
                    levelObjects.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Picks the subclass by ObjType range and copies position, rotation and type before
        /// Initialize, so initialization sees the placed values. Walls get the live pearl list, and
        /// gravity wells get this manager.
        /// </summary>
        private LevelObject ObjToLevelObject(Obj obj)
        {
            LevelObject levelObject;
            if (obj.ObjType >= (int)ObjectType.wall_S && obj.ObjType <= (int)ObjectType.wall_ultrabounce_L)
            {
                levelObject = new Wall(pearlManager.Pearls);
            }
            else if (obj.ObjType >= (int)ObjectType.wall_round_S && obj.ObjType <= (int)ObjectType.wall_ultrabounce_round_L)
            {
                levelObject = new RoundWall();
            }
            else if (obj.ObjType >= (int)ObjectType.greenFinish && obj.ObjType <= (int)ObjectType.blueFinish)
            {
                levelObject = new Goals();
            }
            else if (obj.ObjType == (int)ObjectType.gravityWell)
            {
                levelObject = new GravityWall(this);
            }
            else
            {
                // Any other type, pearls included, becomes a plain LevelObject.
                levelObject = new LevelObject();
            }
            levelObject.Position = obj.Position;
            levelObject.Rotation = obj.Rotation;
            levelObject.ObjType = obj.ObjType;
            levelObject.Initialize(player);
            return levelObject;
        }

        public void Update()
        {
            for (int i = 0; i < levelObjects.Count; i++)
            {
                if (levelObjects[i] != null)
                {
                    // Each object gets the shared pearl list and its own index in levelObjects.
                    levelObjects[i].Update(pearlManager.Pearls, i);
                }
            }
        }

        public void DrawPrimitives(Matrix matrix)
        {
            for (int i = 0; i < levelObjects.Count; i++)
            {
                levelObjects[i].DrawPrimitives(matrix);
            }
        }

        /// <summary>
        /// The particles of every object are drawn in an earlier pass than any object sprite.
        /// </summary>
        public void Draw()
        {
            for (int i = 0; i < levelObjects.Count; i++)
            {
                levelObjects[i].DrawParticles();
            }

            for (int i = 0; i < levelObjects.Count; i++)
            {
                levelObjects[i].Draw();
            }
        }
    }
}
