/*
 * On a fresh A press while Active, the answer is read, the menu sound plays, and the first
 * profile's save is updated for the round just won. That update keeps a better score with its
 * gamertag, then either marks the game complete or unlocks the next round and moves the counters
 * to it. The save thread starts after the counters and unlock are set and before any screen load.
 * The last round then loads the credits, Yes loads the next round with its top score and
 * background, and No loads level select.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SplashEngine;
using SaveDataExtension;

namespace PearlMania
{
    /// <summary>
    /// End box of a won round. Confirming records the score, unlocks the next round and saves;
    /// Yes plays the next round, No goes back to level select, and after the last round both go
    /// to the credits.
    /// </summary>
    public class WinScreen : ComfirmationBox
    {
        ScreenManager screenManager;

        public WinScreen(Input Input, Vector2 YesPosition, Vector2 NoPosition, ScreenManager ScreenManager)
            : base(Input, YesPosition, NoPosition)
        {
            screenManager = ScreenManager;
        }

        public override void Update()
        {
            base.Update();
            if (Active && (input.isButtonPressed(Buttons.A) || input.isKeyPressed(Keys.A)))
            {
                bool nextRound = GetResponce();
                Globals.soundManager.PlaySoundWithOverlay(AudioNames.MenuButton1);
                PlayerSaveData saveData = ProfileSignIn.Players[0].saveData;
                // Stage and round are 1-based while playing.
                LevelData round = saveData.StageData[Globals.currentStage - 1, Globals.currentRound - 1];
                // Only a strictly higher score replaces the record, so a tie keeps the earlier
                // name.
                if (Globals.Score > round.Score)
                {
                    round.Score = Globals.Score;
                    round.playerName = ProfileSignIn.Gamertag[0] ?? "";
                }
                // The last round is the final index in both dimensions of StageData, counted from
                // 1.
                bool lastRound = Globals.currentStage == saveData.StageData.GetLength(0) && Globals.currentRound == saveData.StageData.GetLength(1);
                if (lastRound)
                {
                    saveData.GameComplete = true;
                    Globals.PlayCreditsWhenGameComplete = true;
                }
                else
                {
                    // The round after the tenth is the first round of the next stage.
                    if (Globals.currentRound == saveData.StageData.GetLength(1))
                    {
                        Globals.currentStage++;
                        // Zero, then the increment below, gives round 1: with ten rounds, stage 2
                        // round 10 becomes stage 3 round 1.
                        Globals.currentRound = 0;
                    }
                    Globals.currentRound++;
                    saveData.StageData[Globals.currentStage - 1, Globals.currentRound - 1].Unlocked = true;
                }
                Globals.memoryCard.StartSavePlayerDataThread(ProfileSignIn.Players[0], "PerlMania", "SaveData.sav");
                if (lastRound)
                {
                    LoadingStateScreen.Load(screenManager, false, true, null, GameData.mainMenuBackGround, new Vector2(-642, -362), new Credits());
                }
                else if (nextRound)
                {
                    // As level select does: the top score is the better of the saved and target scores.
                    List<LevelData> targets = EngineResources.content.Load<List<LevelData>>("Xml\\SaveData");
                    // The target list is flat with ten rounds per stage, so stage 3 round 1 reads
                    // index (3 - 1) * 10 + 1 - 1 = 20.
                    Globals.topScore = MathHelper.Max(saveData.StageData[Globals.currentStage - 1, Globals.currentRound - 1].Score,
                        targets[(Globals.currentStage - 1) * 10 + Globals.currentRound - 1].Score);
                    // There are five backgrounds, one per stage, picked by the 1-based stage minus
                    // one.
                    Globals.backgroundPic = new Texture2D[] { GameData.backGround, GameData.backGround1, GameData.backGround2,
                        GameData.backGround3, GameData.backGround4 }[Globals.currentStage - 1];
                    LoadingStateScreen.Load(screenManager, false, null, Globals.backgroundPic, new Vector2(-642, -362), new GameStatePlay());
                }
                else
                {
                    // Unlike in GameOverScreen, the counters were already moved to the next round
                    // before both drop by one here.
                    Globals.currentRound--;
                    Globals.currentStage--;
                    LoadingStateScreen.Load(screenManager, false, null, GameData.menuFloor, Vector2.Zero, new LevelSelect());
                }
            }
        }

        public override void Draw(Texture2D texture, float scale, Vector2 position)
        {
            base.Draw(texture, scale, position);
            GameData.starCursor.Draw(GetPosition(), new Color((byte)255, (byte)255, (byte)255, (byte)alpha), 0, new Vector2(GameData.starCursor.Dimentions.X / 2, GameData.starCursor.Dimentions.Y / 2), 0.66f, SpriteEffects.None, 1);
        }
    }
}
