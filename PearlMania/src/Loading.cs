/*
 * Loads the game's textures, sprite animations, player and managers on a background thread while
 * the game loop keeps running, then finishes the setup on the game thread. LoadGameAssets starts
 * the worker and sets Globals.loading and the progress total. The worker fills GameData and
 * Globals fields one at a time, adds one to Globals.amountLoaded after each, and sets completed as
 * its last step. UpdateLoad, polled every frame, waits for completed, then joins the worker,
 * registers the warp component, loads the main menu level and clears Globals.loading. The two
 * threads share the GameData fields, the progress counter and the completed flag; components are
 * registered only on the game thread.
 */
using System;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using SplashEngine;

namespace PearlMania
{
    /// <summary>
    /// Static holder for the one-shot loading state, with no instances. Nothing in this class
    /// resets myThread or completed, so the worker is started at most once per process.
    /// </summary>
    public static class Loading
    {
        /// <summary>
        /// Worker running loadGameAssets. LoadGameAssets sets it once and nothing here clears it,
        /// so once it is non-null it alone keeps LoadGameAssets from creating a second worker.
        /// </summary>
        private static Thread myThread = null;
        /// <summary>
        /// Written true by the worker as its final statement and read on the game thread by
        /// LoadGameAssets and UpdateLoad. It is public, so other code can poll it as well; nothing
        /// in this class sets it back to false.
        /// </summary>
        public static bool completed = false;
        /// <summary>
        /// True from the moment the worker is started until UpdateLoad finishes. It only gates the
        /// Start call in LoadGameAssets, where myThread has already been checked for null.
        /// </summary>
        private static bool threadIsAlive = false;
        /// <summary>
        /// Worker body, run once on myThread. Every GameData field it fills is read by other code
        /// only after completed is true; UpdateLoad then loads the menu level on the game thread.
        /// Each load is followed by one Globals.amountLoaded increment, which is what moves the
        /// progress bar.
        /// </summary>
        private static ThreadStart loadGameAssets = delegate()
        {

            #region Sprites / Particles

            // Contents stuff
            // Bomb
            GameData.boom = EngineResources.content.Load<Texture2D>("Textures\\SpriteSheets\\Bomb\\boom");
            // Every assignment in this delegate is followed by exactly one increment. If a load
            // throws, the delegate stops at that point, so neither the later increments nor the
            // final completed = true are reached.
            Globals.amountLoaded++;
            // SpriteAnimation is built from an asset path, a Vector2 and an integer. The three
            // bomb sheets share 200 by 200 and differ only in the integer: 40 for the first two
            // and 20 for bombactivate.
            GameData.bomb = new SpriteAnimation("Textures\\SpriteSheets\\Bomb\\bombsprite", new Vector2(200, 200), 40);
            Globals.amountLoaded++;
            GameData.bomb_expression = new SpriteAnimation("Textures\\SpriteSheets\\Bomb\\bomb_expression", new Vector2(200, 200), 40);
            Globals.amountLoaded++;
            GameData.bombActive = new SpriteAnimation("Textures\\SpriteSheets\\Bomb\\bombactivate", new Vector2(200, 200), 20);
            Globals.amountLoaded++;
            // boom and scorch are plain Texture2D loads through the shared content manager, unlike
            // the three bomb SpriteAnimations between them.
            GameData.scorch = EngineResources.content.Load<Texture2D>("Textures\\SpriteSheets\\Bomb\\bombscortch");
            Globals.amountLoaded++;

            // Perls
            GameData.perl_blue = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\blue_exp_sprite", new Vector2(120, 120), 35);
            Globals.amountLoaded++;
            GameData.perl_purple = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\purple_exp_sprite", new Vector2(120, 120), 35);
            Globals.amountLoaded++;
            GameData.perl_yellow = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\yellow_exp_sprite", new Vector2(120, 120), 35);
            Globals.amountLoaded++;
            GameData.metal_exp_sprite = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\metal_exp_sprite", new Vector2(120, 120), 35);
            Globals.amountLoaded++;
            // The face sheets use the integer 5, while the explosion sheets above use 35, all with
            // a 120 by 120 Vector2.
            GameData.perl_face_Yellow = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\orange_expression", new Vector2(120, 120), 5);
            Globals.amountLoaded++;
            GameData.perl_face_Purple = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\purple_expression", new Vector2(120, 120), 5);
            Globals.amountLoaded++;
            GameData.perl_face_Blue = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\pirate_expression", new Vector2(120, 120), 5);
            Globals.amountLoaded++;
            GameData.metal_expression = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\metal_expression", new Vector2(120, 120), 5);
            Globals.amountLoaded++;
            // This is the only perl sheet here with a 120 by 112 Vector2 instead of 120 by 120.
            GameData.mexican_expression = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\mexican", new Vector2(120, 112), 5);
            Globals.amountLoaded++;
            GameData.jay_expression = new SpriteAnimation("Textures\\SpriteSheets\\Credits\\Rowan", new Vector2(120, 120), 5);
            Globals.amountLoaded++;
            GameData.oli_expression = new SpriteAnimation("Textures\\SpriteSheets\\Credits\\Tess", new Vector2(120, 120), 5);
            Globals.amountLoaded++;
            GameData.sam_expression = new SpriteAnimation("Textures\\SpriteSheets\\Credits\\Milo", new Vector2(120, 120), 5);
            Globals.amountLoaded++;
            GameData.perl_Dizzy = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\dizzystars", new Vector2(120, 120), 18);
            Globals.amountLoaded++;
            GameData.Selection = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\selection", new Vector2(120, 120), 10);
            Globals.amountLoaded++;
            // Same asset path as the Texture2D BounceIndecator loaded further down; here it
            // becomes a SpriteAnimation, there a plain texture.
            GameData.perl_BounceIndicator = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\Bounceindecator", new Vector2(120, 120), 5);
            Globals.amountLoaded++;

            //Special Perl Load
            GameData.special_perl_on = EngineResources.content.Load<Texture2D>("Textures\\Menus\\Levelselect\\special_perl_on");
            Globals.amountLoaded++;
            GameData.special_perl = EngineResources.content.Load<Texture2D>("Textures\\Menus\\Levelselect\\special_perl");
            Globals.amountLoaded++;

            //Level Select Helpers
            GameData.loadingLevelSelect = new SpriteAnimation("Textures\\Menus\\Levelselect\\sidebarload", new Vector2(284, 100), 50);
            Globals.amountLoaded++;

            // Restart Screen
            GameData.restart = EngineResources.content.Load<Texture2D>("Textures\\Helpers\\restart");
            Globals.amountLoaded++;

            // Misc Textures
            GameData.shadow = EngineResources.content.Load<Texture2D>("Textures\\SpriteSheets\\Perls\\shadow");
            Globals.amountLoaded++;
            GameData.perl_Collision_Mask = EngineResources.content.Load<Texture2D>("Textures\\SpriteSheets\\Perls\\perlAlphaMask");
            Globals.amountLoaded++;

            //Misc Visual Effects
            GameData.perlScorch = EngineResources.content.Load<Texture2D>("Textures\\SpriteSheets\\Perls\\smallbang");
            Globals.amountLoaded++;
            GameData.perlDot = EngineResources.content.Load<Texture2D>("Textures\\SpriteSheets\\Perls\\dot");
            Globals.amountLoaded++;

            #endregion

            #region Textures

            //Arena
            GameData.Floor = EngineResources.content.Load<Texture2D>("Textures\\Arena\\Floor");
            Globals.amountLoaded++;
            GameData.mainMenuBackGround = EngineResources.content.Load<Texture2D>("Textures\\Arena\\mainbackground");
            Globals.amountLoaded++;
            GameData.backGround = EngineResources.content.Load<Texture2D>("Textures\\Arena\\background");
            Globals.amountLoaded++;
            GameData.backGround1 = EngineResources.content.Load<Texture2D>("Textures\\Arena\\background1");
            Globals.amountLoaded++;
            // backGround2 has to stay ahead of the warp setup below, which reads its Width and
            // Height to size the render target.
            GameData.backGround2 = EngineResources.content.Load<Texture2D>("Textures\\Arena\\background2");
            Globals.amountLoaded++;
            GameData.backGround3 = EngineResources.content.Load<Texture2D>("Textures\\Arena\\background3");
            Globals.amountLoaded++;
            GameData.backGround4 = EngineResources.content.Load<Texture2D>("Textures\\Arena\\background4");
            Globals.amountLoaded++;

            //Goals
            GameData.goal_blue = EngineResources.content.Load<Texture2D>(@"Textures\Goals\Blue\goal_blue");
            Globals.amountLoaded++;
            GameData.goal_green = EngineResources.content.Load<Texture2D>(@"Textures\Goals\Green\goal_green");
            Globals.amountLoaded++;
            GameData.goal_purple = EngineResources.content.Load<Texture2D>(@"Textures\Goals\Purple\goal_purple");
            Globals.amountLoaded++;
            GameData.goal_yellow = EngineResources.content.Load<Texture2D>(@"Textures\Goals\Yellow\goal_yellow");
            Globals.amountLoaded++;
            // Each of the four colours gets an outer goal texture above and a centre texture here,
            // both from that colour's folder.
            GameData.goal_center_blue = EngineResources.content.Load<Texture2D>(@"Textures\Goals\Blue\goal_center_blue");
            Globals.amountLoaded++;
            GameData.goal_center_green = EngineResources.content.Load<Texture2D>(@"Textures\Goals\Green\goal_center_green");
            Globals.amountLoaded++;
            GameData.goal_center_purple = EngineResources.content.Load<Texture2D>(@"Textures\Goals\Purple\goal_center_purple");
            Globals.amountLoaded++;
            GameData.goal_center_yellow = EngineResources.content.Load<Texture2D>(@"Textures\Goals\Yellow\goal_center_yellow");
            Globals.amountLoaded++;
            GameData.wrong_colour = EngineResources.content.Load<Texture2D>(@"Textures\Goals\wrong_colour");
            Globals.amountLoaded++;

            //walls
            GameData.wall_S = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\wall_small");
            Globals.amountLoaded++;
            GameData.wall_M = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\wall_mid");
            Globals.amountLoaded++;
            GameData.wall_L = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\wall_large");
            Globals.amountLoaded++;
            // zero is the one SpriteAnimation in this wall group. It comes from the Round folder
            // though it sits among the flat walls, and uses a 100 by 75 Vector2.
            GameData.zero = new SpriteAnimation("Textures\\Walls\\Round\\zero", new Vector2(100, 75), 30);
            Globals.amountLoaded++;
            GameData.wall_ultrabounce_S = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\ultrabounce_wall_small");
            Globals.amountLoaded++;
            GameData.wall_ultrabounce_M = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\ultrabounce_wall_mid");
            Globals.amountLoaded++;
            GameData.wall_ultrabounce_L = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\ultrabounce_wall_large");
            Globals.amountLoaded++;

            GameData.wall_round_S = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\round_wall_small");
            Globals.amountLoaded++;
            GameData.wall_round_M = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\round_wall_mid");
            Globals.amountLoaded++;
            GameData.wall_round_L = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\round_wall_large");
            Globals.amountLoaded++;
            GameData.wall_ultrabounce_round_S = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\ultrabounce_round_wall_small");
            Globals.amountLoaded++;
            GameData.wall_ultrabounce_round_M = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\ultrabounce_round_wall_mid");
            Globals.amountLoaded++;
            GameData.wall_ultrabounce_round_L = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\ultrabounce_round_wall_large");
            Globals.amountLoaded++;

            // The flat impact sheets share a width of 65 while the height grows with wall size:
            // 88, 184 and 282. The round impact sheets below are all 100 by 100, with the integer
            // 10 throughout.
            GameData.ultrabounce_impact_small = new SpriteAnimation("Textures\\Walls\\Flat\\ultrabounce_impact_small", new Vector2(65, 88), 10);
            Globals.amountLoaded++;
            GameData.ultrabounce_impact_mid = new SpriteAnimation("Textures\\Walls\\Flat\\ultrabounce_impact_mid", new Vector2(65, 184), 10);
            Globals.amountLoaded++;
            GameData.ultrabounce_impact_large = new SpriteAnimation("Textures\\Walls\\Flat\\ultrabounce_impact_large", new Vector2(65, 282), 10);
            Globals.amountLoaded++;

            GameData.Round_ultrabounce_impact_small = new SpriteAnimation("Textures\\Walls\\Round\\Round_ultrabounce_impact_small", new Vector2(100, 100), 10);
            Globals.amountLoaded++;
            GameData.Round_ultrabounce_impact_mid = new SpriteAnimation("Textures\\Walls\\Round\\Round_ultrabounce_impact_mid", new Vector2(100, 100), 10);
            Globals.amountLoaded++;
            GameData.Round_ultrabounce_impact_large = new SpriteAnimation("Textures\\Walls\\Round\\Round_ultrabounce_impact_large", new Vector2(100, 100), 10);
            Globals.amountLoaded++;

            // Menu 
            GameData.pauseScreen = EngineResources.content.Load<Texture2D>(@"Textures\Menus\Pause\pause");
            Globals.amountLoaded++;
            GameData.reasure = EngineResources.content.Load<Texture2D>(@"Textures\Menus\reasure");
            Globals.amountLoaded++;

            //HUD
            GameData.scoreHolder = EngineResources.content.Load<Texture2D>(@"Textures\HUD\score");
            Globals.amountLoaded++;
            GameData.scoreStars = EngineResources.content.Load<Texture2D>(@"Textures\HUD\score_stars");
            Globals.amountLoaded++;
            GameData.bombs_quantity = EngineResources.content.Load<Texture2D>(@"Textures\HUD\bombs_quantity");
            Globals.amountLoaded++;

            // winScreen and happyBackground are both loaded from the asset name
            // endscreen_stats_good, so both fields are filled from one asset.
            GameData.winScreen = EngineResources.content.Load<Texture2D>(@"Textures\Menus\EndGame\endscreen_stats_good");
            Globals.amountLoaded++;
            GameData.gameOverScreen = EngineResources.content.Load<Texture2D>(@"Textures\Menus\EndGame\endscreen_stats_gameover");
            Globals.amountLoaded++;
            GameData.happyBackground = EngineResources.content.Load<Texture2D>(@"Textures\Menus\EndGame\endscreen_stats_good");
            Globals.amountLoaded++;
            GameData.clock = EngineResources.content.Load<Texture2D>(@"Textures\Menus\EndGame\clock");
            Globals.amountLoaded++;

            //end game stuff
            GameData.endGameBackground = EngineResources.content.Load<Texture2D>(@"Textures\Menus\EndGame\end screen");
            Globals.amountLoaded++;
            GameData.win_arrow = EngineResources.content.Load<Texture2D>(@"Textures\Menus\EndGame\win_arrow");
            Globals.amountLoaded++;
            GameData.endScreen_bad = EngineResources.content.Load<Texture2D>(@"Textures\Menus\EndGame\end Screen_bad");
            Globals.amountLoaded++;
            GameData.maniaLogo = EngineResources.content.Load<Texture2D>(@"Textures\Menus\Logos\mania");
            Globals.amountLoaded++;
            GameData.maniaTrail = EngineResources.content.Load<Texture2D>(@"Textures\Menus\Logos\mania_trail");
            Globals.amountLoaded++;

            //MainMenu
            GameData.BounceIndecator = EngineResources.content.Load<Texture2D>("Textures\\SpriteSheets\\Perls\\Bounceindecator");
            Globals.amountLoaded++;
            GameData.perl_face_Green = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\green_expression", new Vector2(120, 120), 5);
            Globals.amountLoaded++;
            GameData.perl_green = new SpriteAnimation("Textures\\SpriteSheets\\Perls\\green_exp_sprite", new Vector2(120, 120), 35);
            Globals.amountLoaded++;
            GameData.Sparkle = new SpriteAnimation("Textures\\SpriteSheets\\PerlMania\\sparkle", new Vector2(100, 100), 60);
            Globals.amountLoaded++;


            GameData.small_shadow_round = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\small_shadow");
            Globals.amountLoaded++;
            GameData.mid_shadow_round = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\mid_shadow");
            Globals.amountLoaded++;
            GameData.large_shadow_round = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\large_shadow");
            Globals.amountLoaded++;

            // These three lines assign the same round shadow fields from the same paths as the
            // three just above. Each still adds one to amountLoaded, so adding or removing a line
            // here changes the count that Globals.amountToLoad has to match.
            GameData.small_shadow_round = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\small_shadow");
            Globals.amountLoaded++;
            GameData.mid_shadow_round = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\mid_shadow");
            Globals.amountLoaded++;
            GameData.large_shadow_round = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\large_shadow");
            Globals.amountLoaded++;
            GameData.ultrabounce_round_wall_small_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\ultrabounce_round_wall_small_shadow");
            Globals.amountLoaded++;
            GameData.ultrabounce_round_wall_mid_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\ultrabounce_round_wall_mid_shadow");
            Globals.amountLoaded++;
            GameData.ultrabounce_round_wall_large_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Round\\ultrabounce_round_wall_large_shadow");
            Globals.amountLoaded++;

            GameData.small_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\small_wall_shadow");
            Globals.amountLoaded++;
            GameData.mid_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\mid_wall_shadow");
            Globals.amountLoaded++;
            GameData.large_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\large_wall_shadow");
            Globals.amountLoaded++;
            GameData.ultrabounce_small_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\ultrabounce_small_shadow");
            Globals.amountLoaded++;
            GameData.ultrabounce_mid_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\ultrabounce_mid_shadow");
            Globals.amountLoaded++;
            GameData.ultrabounce_large_shadow = EngineResources.content.Load<Texture2D>("Textures\\Walls\\Flat\\ultrabounce_large_shadow");
            Globals.amountLoaded++;
            
            // Misc
            GameData.pressStart = new SpriteAnimation(@"Textures\Helpers\Start", new Vector2(66, 56), 3);
            Globals.amountLoaded++;
            // The asset name contains a space and is passed exactly as written; the content name
            // has to match it.
            GameData.floor_xtra_copy = EngineResources.content.Load<Texture2D>(@"Textures\Menus\MainMenu\floor_xtra copy");
            Globals.amountLoaded++;

            #endregion

            #region WarpFX
            // WARP SHADER
            Globals.WarpComponent = new WarpPostProcessComponent(EngineResources.game);
            // The warp component is only constructed on this thread. It is added to the game's
            // components later, in UpdateLoad.
            Globals.amountLoaded++;
            // Sizes the render target from backGround2's width and height. Moving this above that
            // texture's load would read the field before this delegate assigns it.
            Globals.WarpComponent.SetUpRenderTarget(new Vector2(GameData.backGround2.Width, GameData.backGround2.Height));
            Globals.amountLoaded++;

            #endregion

            #region MenuTextures

            // Menu Assets
            GameData.noSave = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\nosave");
            Globals.amountLoaded++;
            GameData.goldSignIn = EngineResources.content.Load<Texture2D>(@"Textures\Menus\goldsign");
            Globals.amountLoaded++;
            GameData.menuFloor = EngineResources.content.Load<Texture2D>(@"Textures\Menus\Levelselect\menuFloor");
            Globals.amountLoaded++;

            //Button Helpers
            GameData.bboom = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\bboom");
            Globals.amountLoaded++;
            GameData.bbomb = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\bbomb");
            Globals.amountLoaded++;
            GameData.bback = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\bback");
            Globals.amountLoaded++;
            GameData.aaccept = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\aaccept");
            Globals.amountLoaded++;
            GameData.buynow = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\buynow");
            Globals.amountLoaded++;
            // Unlike the plain button textures around it, this one is a SpriteAnimation, with a
            // 997 by 266 Vector2 and the integer 3.
            GameData.buyMOFO = new SpriteAnimation(@"Textures\Helpers\buyMOFO", new Vector2(997, 266), 3);
            Globals.amountLoaded++;
            GameData.aselect = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\aselect");
            Globals.amountLoaded++;
            GameData.Stickmove = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\Stickmove");
            Globals.amountLoaded++;
            GameData.lbzoom = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\lbzoom");
            Globals.amountLoaded++;
            GameData.bbombarm = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\bbombarm");
            Globals.amountLoaded++;
            GameData.xreset = EngineResources.content.Load<Texture2D>(@"Textures\Helpers\xreset");
            Globals.amountLoaded++;
            //Blank Texture
            GameData.blankTexture = EngineResources.content.Load<Texture2D>(@"Textures\Miscellaneous\blackPixel");
            Globals.amountLoaded++;
            //Guide
            GameData.guide = EngineResources.content.Load<Texture2D>("Textures\\Miscellaneous\\guide");
            Globals.amountLoaded++;
            #endregion

            
            // Particles

            //BombExplosion
            GameData.bombStar = EngineResources.content.Load<Texture2D>("Textures\\Particles\\Bomb\\bomb_part2");
            Globals.amountLoaded++;
            GameData.bombCircle = EngineResources.content.Load<Texture2D>("Textures\\Particles\\Bomb\\bomb_boom_part");
            Globals.amountLoaded++;
            // The two loads before this come from the Bomb particle folder; this one and the three
            // perl_part sizes come from the Perl folder.
            GameData.gravityPart = EngineResources.content.Load<Texture2D>("Textures\\Particles\\Perl\\gravity_part");
            Globals.amountLoaded++;
            GameData.perl_part_big = EngineResources.content.Load<Texture2D>("Textures\\Particles\\Perl\\perl_part_big");
            Globals.amountLoaded++;
            GameData.perl_part_mid = EngineResources.content.Load<Texture2D>("Textures\\Particles\\Perl\\perl_part_mid");
            Globals.amountLoaded++;
            GameData.perl_part_small = EngineResources.content.Load<Texture2D>("Textures\\Particles\\Perl\\perl_part_small");
            Globals.amountLoaded++;

            #region LoadPlayer / Managers

            //Player
            GameData.player = new Player(PlayerIndex.One);
            // The player is created for PlayerIndex.One and has to exist before the two managers
            // below, which both take it as a constructor argument.
            Globals.amountLoaded++;

            //PearlManager
            GameData.pearlManager = new PearlManager(GameData.player);
            // PearlManager receives the player built just above and is needed in turn by the
            // LevelManager constructor, so these three lines must keep this order.
            Globals.amountLoaded++;

            //LevelManager
            GameData.levelManager = new LevelManager(GameData.player, GameData.pearlManager, EngineResources.content);
            // LevelManager is given the player, the pearl manager and the same content manager
            // used for every load above.
            Globals.amountLoaded++;
            // The menu level is loaded by UpdateLoad on the game thread: its pearls, goals and
            // wells register game components, which only that thread may do.

            #endregion

            #region ForceClean
            // Do garbage cleaning at this point.
            System.GC.Collect();
            // Set as the very last statement, after the collection, so a true value means every
            // field above has been assigned and counted. UpdateLoad uses this flag to end the
            // thread, then adds the menu level's three increments.
            completed = true;
        #endregion
        };

        /// <summary>
        /// Starts the worker only when no load is flagged in Globals.loading, completed is false
        /// and no worker has been created. Otherwise it returns without effect. For example, a
        /// second call during loading sees Globals.loading true, and a call after UpdateLoad has
        /// finished sees completed true and myThread set, so neither starts a new worker.
        /// </summary>
        public static void LoadGameAssets()
        {
            // Load game content
            // If it wasn't already loading and hasn't completed loading, and isn't null
            if (!Globals.loading && !completed && myThread == null)
            {
                //If Global thread is null
                myThread = new Thread(loadGameAssets);

                // If this class is not already loading
                if (!threadIsAlive)
                {
                    // The worker begins running here, before Globals.loading and amountToLoad are
                    // written below, so it may already have loaded items by the time those two
                    // values are set.
                    myThread.Start();
                    threadIsAlive = true;
                    Globals.loading = true;
                    // This is the total the progress bar divides Globals.amountLoaded by. For
                    // example, 64 items loaded out of 128 shows half full. Keep this value equal
                    // to the number of increments in the loader delegate and UpdateLoad.
                    Globals.amountToLoad = 128;
                }
            }
        }
        /// <summary>
        /// Call once per frame from the game loop. It does nothing until the worker has set
        /// completed. After that it joins the worker, loads the menu level and clears the loading
        /// state, so after the first such call Globals.loading is false and later calls fall
        /// through.
        /// </summary>
        public static void UpdateLoad()
        {
            //Check if process is completed
            if (Globals.loading && completed)
            {
                // completed is the worker's last statement, so Join only waits for the delegate to
                // return. Once it returns, the worker is finished and the game thread has sole use
                // of the fields it filled.
                myThread.Join();
                // Registers the warp component with the game so the framework updates and draws it
                // along with the other components. It adds nothing to the loaded count.
                EngineResources.game.Components.Add(Globals.WarpComponent);
                // Loads the MainMenu level through the manager the worker built. LoadContent,
                // initialize and InitPhysics each add one to amountLoaded, so these are the last
                // increments, all made in a single frame.
                GameData.levelManager.LoadContent("MainMenu");
                Globals.amountLoaded++;
                // initialize runs after LoadContent and before InitPhysics, in the same order on
                // every load, with no other work between them.
                GameData.levelManager.initialize();
                Globals.amountLoaded++;
                GameData.levelManager.InitPhysics();
                Globals.amountLoaded++;
                // Clearing Globals.loading makes later UpdateLoad calls skip this block. Because
                // completed stays true and myThread stays set, LoadGameAssets will not start
                // another worker either.
                threadIsAlive = false;
                Globals.loading = false;
            }
        }
    }
}
