/*
 * Keeps every pearl in a list alongside a parallel list of start positions, so index i in one
 * matches index i in the other; every method that adds a pearl adds to both. Pearls arrive from
 * level loading through ActivatePearl, from AddCustomPerl or from random placement. Update runs
 * each frame: it updates the pearls, moves the selected pearl relative to the others, records
 * start positions while no bomb is active, decides the win or bonus when the game ends, and
 * explodes all pearls once the reset count reaches the pearl count. initialize must run before the
 * end-of-game check, because it creates the PerlMania instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SplashEngine;

using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;

namespace PearlMania
{
    public class PearlManager
    {
        List<Pearl> pearls = new List<Pearl>();
        List<Vector2> startPositions = new List<Vector2>();
        /// <summary>
        /// Counts pearls added by ActivatePearl or InitPrevPerls; AddCustomPerl and ActivatePearls
        /// don't change it.
        /// </summary>
        int numberOfPearls;
        /// <summary>
        /// Cursor that GetNextPearl uses to cycle through active pearls.
        /// </summary>
        int pearlIndex;
        bool bombActive;
        /// <summary>
        /// Held as an Obj but cast to Pearl in Update, so it must hold a Pearl there.
        /// </summary>
        Obj selectedPearl;
        Player player;

        PerlMania perlMania;

        public List<Vector2> StartPositions
        {
            get { return startPositions; }
        }

        public List<Pearl> Pearls
        {
            get { return pearls; }
        }

        public Obj SelectedPearl
        {
            get { return selectedPearl; }
            set { selectedPearl = value; }
        }

        public bool BombActive
        {
            set { bombActive = value; }
        }

        public Player Player
        {
            set { player = value; }
        }


        public PearlManager(Player Player)
        {
            player = Player;
        }

        /// <summary>
        /// Zeroes the local and global pearl counters and creates a fresh PerlMania.
        /// </summary>
        public void initialize()
        {
            pearlIndex = 0;
            numberOfPearls = 0;
            Globals.NumberOfPerls = 0;
            Globals.resetPerlCount = 0;
            Globals.StartingPerls = 0;
            Globals.ScorePerls = 0;
            perlMania = new PerlMania();
        }

        /// <summary>
        /// Rebuilds the physics body of each existing pearl and moves it back to its stored start
        /// position. The counts are added to rather than set, so they are only correct if zeroed
        /// first, for example by initialize.
        /// </summary>
        public void InitPrevPerls()
        {
            for (int i = 0; i < pearls.Count; i++)
            {
                Globals.NumberOfPerls++;
                numberOfPearls++;
                pearls[i].Initialize();
                pearls[i].CreateBody();
                pearls[i].Position = startPositions[i];
                pearls[i].Reset();
            }
        }

        public void ActivatePearls(int num)
        {
            for (int i = 0; i < num; i++)
            {
                Pearl pearl = new Pearl();
                pearl.Initialize();
                // The spawn rectangle from (374,130) to (887,585) is shrunk by half the pearl's
                // size so the whole pearl lies inside; a pearl 40 wide gets an x between 394 and
                // 867. Initialize runs first so that Dimentions is already set.
                pearl.Position = MathUtils.RandomPosition(new Vector2(374f + pearl.Dimentions.X / 2, 130f + pearl.Dimentions.Y / 2), new Vector2(887f - pearl.Dimentions.X / 2, 585f - pearl.Dimentions.Y / 2));
                startPositions.Add(pearl.Position);
                pearls.Add(pearl);
            }

            // Every ordered pair of distinct pearls whose first pearl is active gets a
            // circle-to-circle physics pass.
            for (int i = 0; i < pearls.Count; i++)
            {
                for (int j = 0; j < pearls.Count; j++)
                {
                    if (!pearls[i].Equals(pearls[j]) && pearls[i].Active)
                    {
                        BallPhysics.CirleToCirclePhysics(pearls[i], pearls[j]);
                    }
                }
            }
        }

        public void ActivatePearl(Obj obj)
        {
            Pearl pearl = new Pearl();
            pearl.Position = obj.Position;
            pearl.Initialize();
            pearl.MakeActive(obj.ObjType);
            // Hooks the shared handler so that hits between pearls are counted.
            pearl._circleGeom.OnCollision += OnCollision;
            startPositions.Add(pearl.Position);
            pearls.Add(pearl);
            numberOfPearls++;
        }

        /// <summary>
        /// Works like ActivatePearl but also sets an expression animation; numberOfPearls is not
        /// increased.
        /// </summary>
        public void AddCustomPerl(Vector2 postion, SpriteAnimation expression, ObjectType objectType)
        {
            Pearl pearl = new Pearl();
            pearl.Position = postion;
            pearl.Initialize();
            pearl.MakeActive((int)objectType);
            pearl._circleGeom.OnCollision += OnCollision;
            pearl.ExpressionAnimation = expression;
            startPositions.Add(pearl.Position);
            pearls.Add(pearl);
        }

        public void LoadContent()
        {
        }

        public void Update()
        {
            // The pearl list is walked backwards; for each pearl i, the inner loop checks every
            // other pearl where both are active and neither is exploding.
            for (int i = pearls.Count - 1; i >= 0; i--)
            {
                pearls[i].Update(pearls, bombActive);
                for (int j = 0; j < pearls.Count; j++)
                {
                    if (!pearls[i].Equals(pearls[j]) && pearls[i].Active && pearls[j].Active && !pearls[i].Explode && !pearls[j].Explode)
                    {
                        if (bombActive)
                        {
                            // While a bomb is active, pearl i is set to idle frame 6 and the
                            // selected-pearl step below is skipped.
                            pearls[i].IdleFrame = 6;
                        }
                        else if (SelectedPearl != null && !pearls[i].Equals(SelectedPearl) && pearls[i].Active)
                        {
                            Pearl selected = (Pearl)SelectedPearl;
                            // Moves the selected pearl's body to the point returned for it against
                            // pearl i, then copies that point to the sprite position so the body
                            // and sprite agree.
                            selected._circleBody.Position = BallPhysics.maintainMinimumDistanceVector2(SelectedPearl, pearls[i], 2);
                            selected.Position = selected._circleBody.Position;
                            SelectedPearl = selected;
                        }
                    }                 
                }
                pearls[i].GetBombDirection(player);
                if (!bombActive && !Globals.MainMenuActive)
                {
                    // Start positions follow the pearls except while a bomb is active or the main
                    // menu shows, so Reset returns pearls to where they were before the bomb.
                    startPositions[i] = pearls[i].Position;
                }

                if (Globals.gameFinished && !Globals.winner)
                {
                    // With 3 starting pearls and 3 scored, the PerlMania bonus is activated; with
                    // a single starting pearl, or once the bonus is finished, the round is won
                    // instead. Once winner is set, this check is skipped for the remaining pearls.
                    if (Globals.ScorePerls == Globals.StartingPerls && Globals.StartingPerls > 1 && !perlMania.isFinished)
                    {
                        perlMania.Activate();
                    }
                    else
                    {
                        Globals.winner = true;
                        Globals.soundManager.PlaySoundWithOverlay(AudioNames.GameComplete);
                    }
                }
            }

            if (perlMania != null)
            {
                perlMania.Update(EngineResources.gameTime);
            }

            

            // Fires once resetPerlCount reaches the pearl count and at least one pearl exists. The
            // counter is zeroed first so this runs only once per reset round, and if no bombs are
            // left the game is also over.
            if (Globals.resetPerlCount >= Globals.NumberOfPerls && Globals.NumberOfPerls > 0)
            {
                Globals.resetPerlCount = 0;
                if (Globals.NumberOfBombs == 0)
                {
                    Globals.gameOver = true;
                    Globals.soundManager.PlaySoundWithOverlay(AudioNames.Pirate);
                }

                for (int i = 0; i < Pearls.Count; i++)
                {
                    Pearls[i].ExplodePearl();
                }
                player.reset = true;
            }
        }

        /// <summary>
        /// Acts only when both geometries belong to pearls, and only the pearl that owns g1 is
        /// notified and counted. Returning true lets the physics engine go on to resolve the
        /// contact.
        /// </summary>
        private bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            for (int i = 0; i < pearls.Count; i++)
            {
                for (int j = 0; j < pearls.Count; j++)
                {
                    if (g1.Equals(pearls[i]._circleGeom) && g2.Equals(pearls[j]._circleGeom))
                    {
                        pearls[i].OnCollision();
                        pearls[i].PerlCollisions += 1;
                    }
                }
            }
            return true;
        }

        public void Reset()
        {
            for (int i = 0; i < pearls.Count; i++)
            {
                pearls[i].Position = startPositions[i];
                pearls[i].Reset();
            }
            Globals.ScorePerls = 0;
        }

        /// <summary>
        /// Advances to the next active pearl and wraps at the end of the list; with 3 pearls, index
        /// 0 and pearl 1 inactive, it returns 2. It expects at least one active pearl.
        /// </summary>
        public int GetNextPearl()
        {
            pearlIndex++;
            if (pearlIndex == pearls.Count)
            {
                pearlIndex = 0;
            }
            if (pearlIndex >= 0)
            {
                while (!pearls[pearlIndex].Active)
                {
                    pearlIndex++;
                    if (pearlIndex == pearls.Count)
                    {
                        pearlIndex = 0;
                    }
                }
            }
            return pearlIndex;
        }

        public void DrawScorch()
        {
            for (int i = 0; i < pearls.Count; i++)
            {
                pearls[i].DrawScorchMarks();
            }
        }

        public void DrawPrimitives(Matrix matrix)
        {
            for (int i = 0; i < pearls.Count; i++)
            {
                pearls[i].DrawPrimitives(matrix);
            }
        }

        /// <summary>
        /// The PerlMania display is drawn after the pearls and is skipped while the main menu is
        /// active.
        /// </summary>
        public void Draw()
        {
            for (int i = 0; i < pearls.Count; i++)
            {
                pearls[i].Draw();
            }

            if (!Globals.MainMenuActive && perlMania != null)
            {
                perlMania.Draw(EngineResources.gameTime);
            }
        }

        /// <summary>
        /// Each pearl's shadow is drawn with the player passed in.
        /// </summary>
        public void DrawShadow()
        {
            for (int i = 0; i < pearls.Count; i++)
            {
                pearls[i].DrawShadow(player);
            }
        }
    }
}
