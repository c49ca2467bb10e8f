/*
 * Holds the art, font and game objects that every screen shares, kept as static fields so that any
 * screen can reach them without passing them around. Every field starts null. Each one is only
 * usable after some other code assigns it, so that code must run before any screen draws with it.
 * The lookup methods turn an ObjectType into the matching texture or animation. For a pearl, one
 * type gives an icon from GetTexture, a body from GetAnimationTexture and a face from
 * GetExpression. Any type a lookup does not list falls to its default and returns null, so callers
 * must check the result.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using SplashEngine; 


namespace PearlMania
{
    /// <summary>
    /// Art and game objects shared by every screen. Every field starts null and is only usable once
    /// something assigns it, so each getter below can also hand back null.
    /// </summary>
    public static class GameData
    {
       public static SplashEngine.SpriteAnimation bomb;
       public static SplashEngine.SpriteAnimation bomb_expression;
       public static SplashEngine.SpriteAnimation bombActive;

       /// <summary>
       /// These are the animated pearl bodies that GetAnimationTexture hands out. Each field holds
       /// one shared SpriteAnimation instance, so any playback state is shared by every pearl of
       /// that colour that draws it.
       /// </summary>
       public static SplashEngine.SpriteAnimation perl_blue;
       public static SplashEngine.SpriteAnimation perl_green;
       public static SplashEngine.SpriteAnimation perl_purple;
       public static SplashEngine.SpriteAnimation perl_yellow;
       /// <summary>
       /// GetAnimationTexture returns this as the body of a reverse pearl, while GetExpression
       /// supplies that pearl's face from metal_expression.
       /// </summary>
       public static SplashEngine.SpriteAnimation metal_exp_sprite;
       /// <summary>
       /// Face drawn over a pearl. Green pearls show mexican_expression while Globals.mexicanActive
       /// is set. Types without a face give null.
       /// </summary>
       public static SplashEngine.SpriteAnimation GetExpression(ObjectType objectType)
       {
           // The face is chosen on every call rather than stored. For example, while
           // Globals.mexicanActive is true, a greenPearl gets mexican_expression and a purplePearl
           // still gets perl_face_Purple. Once the flag is cleared, the next call for greenPearl
           // gives perl_face_Green again.
           switch (objectType)
           {
               case ObjectType.greenPearl:
                   if (Globals.mexicanActive)
                       return mexican_expression;
                   else
                       return perl_face_Green;

               case ObjectType.purplePearl:
                   return perl_face_Purple;

               case ObjectType.yellowPearl:
                   return perl_face_Yellow;

               case ObjectType.bluePearl:
                   return perl_face_Blue;

               case ObjectType.reversePearl:
                   return metal_expression;

               // Walls, finishes, the gravity well and none all land here, so drawing code must
               // skip the face when the result is null.
               default:
                   return null;
           }
       }
       
       /// <summary>
       /// GetExpression returns the first six of these faces. Each face is paired with its pearl
       /// colour in the switch above.
       /// </summary>
       public static SplashEngine.SpriteAnimation perl_face_Green;
       public static SplashEngine.SpriteAnimation perl_face_Yellow;
       public static SplashEngine.SpriteAnimation perl_face_Purple;
       public static SplashEngine.SpriteAnimation perl_face_Blue;
       public static SplashEngine.SpriteAnimation metal_expression;
       public static SplashEngine.SpriteAnimation mexican_expression;
       public static SplashEngine.SpriteAnimation jay_expression;
       public static SplashEngine.SpriteAnimation oli_expression;
       public static SplashEngine.SpriteAnimation sam_expression;


       //Selector for the Main Menu
       public static SplashEngine.SpriteAnimation Selection;
       public static SplashEngine.SpriteAnimation perl_Dizzy;
       public static SplashEngine.SpriteAnimation perl_BounceIndicator; 


       //Rest of the Game Data

       public static Texture2D special_perl_on;
       public static Texture2D special_perl;
       public static Texture2D goldSignIn;

       public static SplashEngine.SpriteAnimation loadingLevelSelect;

       public static Texture2D bombStar; 
       public static Texture2D bombCircle;

       public static Texture2D gravityPart;

       public static  Texture2D perl_part_big, perl_part_mid, perl_part_small; 

       public static Texture2D perl_Collision_Mask;

       /// <summary>
       /// Each of these is a single shared instance. Replacing one changes what every screen that
       /// reads it sees.
       /// </summary>
       public static LevelManager levelManager;
       public static PearlManager pearlManager;
       public static Player player;

       public static Texture2D restart;


       public static Texture2D perlScorch;
       public static Texture2D perlDot;

       public static Texture2D shadow, Floor;

       public static Texture2D boom;

       /// <summary>
       /// The awards screen passes this as the loading-screen background when Globals.randomOn is
       /// false.
       /// </summary>
       public static Texture2D mainMenuBackGround;
       public static Texture2D backGround, backGround1, backGround2, backGround3, backGround4; 

       
       public static Texture2D greenIcon, yellowIcon, purpleIcon, blueIcon, reverseIcon, gravityIcon;

       public static  Texture2D  scorch;

       public static Texture2D goal_blue, goal_green, goal_purple, goal_yellow;
       public static Texture2D goal_center_blue, goal_center_green, goal_center_purple, goal_center_yellow; 


       public static Texture2D wrong_colour;

       public static Texture2D wall_S, wall_M, wall_L;
       public static Texture2D wall_ultrabounce_S, wall_ultrabounce_M, wall_ultrabounce_L;
       public static SplashEngine.SpriteAnimation ultrabounce_impact_small, ultrabounce_impact_mid, ultrabounce_impact_large; 


       public static Texture2D wall_round_S, wall_round_M, wall_round_L;
       public static Texture2D wall_ultrabounce_round_S, wall_ultrabounce_round_M, wall_ultrabounce_round_L;


       public static Texture2D small_shadow_round, mid_shadow_round, large_shadow_round;
       public static Texture2D ultrabounce_round_wall_large_shadow, ultrabounce_round_wall_mid_shadow, ultrabounce_round_wall_small_shadow;

       public static Texture2D small_shadow, mid_shadow, large_shadow;
       public static Texture2D ultrabounce_small_shadow, ultrabounce_mid_shadow, ultrabounce_large_shadow; 


       public static SplashEngine.SpriteAnimation Round_ultrabounce_impact_small, Round_ultrabounce_impact_mid, Round_ultrabounce_impact_large; 


       /// <summary>
       /// The plain straight walls map to the ultrabounce shadows, so straight walls of the same
       /// size share one shadow. Round walls keep their own.
       /// </summary>
       public static Texture2D GetWallShadow(ObjectType objectType)
       {
           // Straight walls of the same size share one shadow texture. For example, wall_M and
           // wall_ultrabounce_M both give ultrabounce_mid_shadow, so changing that texture changes
           // both wall types. Round walls split by kind: wall_round_M gives mid_shadow_round, but
           // wall_ultrabounce_round_M gives ultrabounce_round_wall_mid_shadow.
           switch( objectType)
           {
               case ObjectType.wall_S : return ultrabounce_small_shadow ;
               case ObjectType.wall_M : return  ultrabounce_mid_shadow;
               case ObjectType.wall_L : return  ultrabounce_large_shadow;

               case ObjectType.wall_ultrabounce_S: return ultrabounce_small_shadow;
               case ObjectType.wall_ultrabounce_M: return ultrabounce_mid_shadow;
               case ObjectType.wall_ultrabounce_L: return ultrabounce_large_shadow;

               case ObjectType.wall_round_S: return small_shadow_round;
               case ObjectType.wall_round_M: return mid_shadow_round;
               case ObjectType.wall_round_L: return large_shadow_round;

               case ObjectType.wall_ultrabounce_round_S: return ultrabounce_round_wall_small_shadow;
               case ObjectType.wall_ultrabounce_round_M: return ultrabounce_round_wall_mid_shadow;
               case ObjectType.wall_ultrabounce_round_L: return ultrabounce_round_wall_large_shadow;

                // Pearls, finishes, the gravity well and none have no shadow here.
                default : return null;
           }
       }

       /// <summary>
       /// Only ultrabounce walls have an impact animation. Callers get null for every other type
       /// and need to check for it.
       /// </summary>
       public static SplashEngine.SpriteAnimation GetUltraBouceAnim(ObjectType objectType)
       {
          // Only the six ultrabounce cases are listed. For example, wall_ultrabounce_round_L gives
          // Round_ultrabounce_impact_large, while wall_round_L drops to default and gives null.
          switch(objectType)
          {
              case ObjectType.wall_ultrabounce_S : return ultrabounce_impact_small;
              case ObjectType.wall_ultrabounce_M : return ultrabounce_impact_mid;
              case ObjectType.wall_ultrabounce_L : return ultrabounce_impact_large;

              case ObjectType.wall_ultrabounce_round_S : return Round_ultrabounce_impact_small;
              case ObjectType.wall_ultrabounce_round_M : return Round_ultrabounce_impact_mid;
              case ObjectType.wall_ultrabounce_round_L : return Round_ultrabounce_impact_large;
              default : return null;
          }
       }

       public static SplashEngine.SpriteAnimation  zero; 



       /// <summary>
       /// Goal centre piece, drawn on top of the ring given by GetTexture for the same finish type.
       /// Non-goal types give null.
       /// </summary>
       static public Texture2D GetGoalTexture(ObjectType objectType)
       {
           // The four finish cases here must stay in step with the finish cases in GetTexture. A
           // goal colour added to only one of these methods would draw a ring without a centre, or
           // a centre without a ring.
           switch (objectType)
           {
               case ObjectType.greenFinish:
                   return goal_center_green;

               case ObjectType.purpleFinish:
                   return goal_center_purple;
               case ObjectType.yellowFinish:
                   return goal_center_yellow;
              case ObjectType.blueFinish:
                   return goal_center_blue;

               default:
                   return null;
           }
       }
       /// <summary>
       /// Static icon or sprite for each placeable object, the one texture lookup covering pearls,
       /// goals, walls and the gravity well. ObjectType.none and unlisted types give null.
       /// </summary>
       public static Texture2D GetTexture(ObjectType objectType)
       {
           // For pearls this returns the flat icon textures, not the animated bodies, which come
           // from GetAnimationTexture. For finishes it returns the ring, and GetGoalTexture
           // supplies the centre.
           switch (objectType)
           {
               case ObjectType.greenPearl:
                   return greenIcon;

               case ObjectType.purplePearl:
                   return purpleIcon;

               case ObjectType.yellowPearl:
                   return yellowIcon;

               case ObjectType.bluePearl:
                   return blueIcon;

               case ObjectType.greenFinish:
                   return goal_green;

               case ObjectType.purpleFinish:
                   return goal_purple;

               case ObjectType.yellowFinish:
                   return goal_yellow;

               case ObjectType.blueFinish:
                   return goal_blue;

               case ObjectType.wall_S:
                   return wall_S;

               case ObjectType.wall_M:
                   return wall_M;

               case ObjectType.wall_L:
                   return wall_L;

               case ObjectType.wall_ultrabounce_S:
                   return wall_ultrabounce_S;

               case ObjectType.wall_ultrabounce_M:
                   return wall_ultrabounce_M;

               case ObjectType.wall_ultrabounce_L:
                   return wall_ultrabounce_L;

               case ObjectType.wall_round_S:
                   return wall_round_S;
               case ObjectType.wall_round_M:
                   return wall_round_M;
               case ObjectType.wall_round_L:
                   return wall_round_L;
               case ObjectType.wall_ultrabounce_round_S:
                   return wall_ultrabounce_round_S;
               case ObjectType.wall_ultrabounce_round_M:
                   return wall_ultrabounce_round_M;
               case ObjectType.wall_ultrabounce_round_L:
                   return wall_ultrabounce_round_L;
               case ObjectType.reversePearl:
                   return reverseIcon;

               case ObjectType.gravityWell:
                   return gravityIcon;

               // none is listed on purpose but shares the default branch, so it gives null just
               // like any type that has no case.
               case ObjectType.none:
               default:
                   return null;
           }
       }

       /// <summary>
       /// Animated body for the pearl types only; the reverse pearl uses the metal sprite. Walls,
       /// goals and other types give null.
       /// </summary>
       public static SplashEngine.SpriteAnimation GetAnimationTexture(ObjectType objectType)
       {
           // The pearl types here are the same five that GetExpression covers, so every pearl that
           // has a body also has a face.
           switch (objectType)
           {
               case ObjectType.greenPearl:
                   return perl_green;

               case ObjectType.purplePearl:
                   return perl_purple;

               case ObjectType.yellowPearl:
                   return perl_yellow;

               case ObjectType.bluePearl:
                   return perl_blue;

               case ObjectType.reversePearl :
                   return metal_exp_sprite;

               default:
                   return null;
           }
       }

       public static Texture2D pauseScreen;



       //menu stuff
       public static SplashEngine.SpriteAnimation starCursor;


       public static Texture2D reasure;
       public static Texture2D winScreen;
       public static Texture2D gameOverScreen;

       public static Texture2D endGameBackground;

       public static Texture2D happyBackground, sadBackground;
       public static Texture2D clock; 

       public static Texture2D win_arrow;
       public static Texture2D endScreen_bad;

       /// <summary>
       /// The awards screen passes this as the loading-screen background when Globals.randomOn is
       /// true, in place of mainMenuBackGround.
       /// </summary>
       public static Texture2D floor_xtra_copy;

       public static Texture2D scoreHolder; 
       public static Texture2D scoreStars;
       public static Texture2D bombs_quantity;

       public static Texture2D maniaLogo;
       public static Texture2D maniaTrail;
       public static Texture2D maniaTrial;


       public static Texture2D buynow;
       public static SplashEngine.SpriteAnimation buyMOFO;
       public static Texture2D noSave;

       public static SplashEngine.SpriteAnimation Sparkle;
       public static SpriteFont perlFont;

       public static Texture2D BounceIndecator; 
       public static Texture2D transition; 


       public static Texture2D blankTexture;
       public static Texture2D bboom, bbomb, aaccept, bback, aselect;
       public static Texture2D Stickmove, lbzoom, bbombarm, xreset;

       public static Texture2D guide;

       public static SplashEngine.SpriteAnimation pressStart;

       /// <summary>
       /// Drawn first as the backdrop on the awards screen and also passed when fading it to black,
       /// so it must be loaded before that screen draws.
       /// </summary>
       public static Texture2D menuFloor; 

    }
}
