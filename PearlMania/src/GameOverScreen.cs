/*
 * Each frame, after the base box updates, a fresh press of A on the gamepad or keyboard while the
 * box is Active plays the menu sound and acts on GetResponce: true sets the player's RestartGame
 * flag, false loads level select. Draw adds the star cursor on top of the base box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SplashEngine;

namespace PearlMania
{
    /// <summary>
    /// End box of a lost round: Yes restarts the round through the player, No goes back to level
    /// select.
    /// </summary>
    public class GameOverScreen : ComfirmationBox
    {
        Player player;
        ScreenManager screenManager;

        public GameOverScreen(Player Player, Input Input, Vector2 YesPosition, Vector2 NoPosition, ScreenManager ScreenManager)
            : base(Input, YesPosition, NoPosition)
        {
            player = Player;
            screenManager = ScreenManager;
        }

        public override void Update()
        {
            base.Update();
            if (Active && (input.isButtonPressed(Buttons.A) || input.isKeyPressed(Keys.A)))
            {
                Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                if (GetResponce())
                {
                    player.RestartGame = true;
                }
                else
                {
                    // Both counters drop by one before level select loads, as in WinScreen's No
                    // branch.
                    Globals.currentRound--;
                    Globals.currentStage--;
                    LoadingStateScreen.Load(screenManager, false, null, GameData.menuFloor, Vector2.Zero, new LevelSelect());
                }
            }
        }

        public override void Draw(Texture2D texture, float scale, Vector2 position)
        {
            base.Draw(texture, scale, position);
            // The cursor is centred on GetPosition (its origin is half its size) and drawn at 0.66
            // scale on layer 1, faded by the box's alpha.
            GameData.starCursor.Draw(GetPosition(), new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0, new Vector2(GameData.starCursor.Dimentions.X / 2, GameData.starCursor.Dimentions.Y / 2), 0.66f, SpriteEffects.None, 1);
        }
    }
}
