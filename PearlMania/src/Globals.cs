/*
 * Holds the game's shared static state: mode flags, the sound manager and other engine components,
 * loading progress, score, bomb and pearl counts, stage and round, and end-of-game flags. Screens
 * read and write these fields directly, so the values carry over between screens for as long as
 * the process runs.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using SplashEngine;
using Microsoft.Xna.Framework;

namespace PearlMania
{
    public static class Globals
    {
        public static bool mexicanActive = false;
        public static bool conceptActive = false;
        public static bool tutorialMode = false;
        public static bool MainMenuActive = false;

        public static bool loading;
        public static SoundManager soundManager;
        public static PhysicsProcessor physicsProcessor;
        public static Texture2D backgroundPic;

        public static bool muteSFX, muteAudio, randomOn;
        public static int topScore;
        public static bool tutorialOn;
        public static MainMenuType TempMainMenuType;
        public static TrialMode trialMode;
        public static MainMenuType menuType;

        public static int amountLoaded;
        /// <summary>
        /// The loading screen divides amountLoaded by this to get its progress fraction. With 60,
        /// each unit of amountLoaded moves the bar by about 1.67 percent.
        /// </summary>
        public static int amountToLoad = 60;
        /// <summary>
        /// Only perlManiaScore gets the initializer, so ScorePerls and Score start at 0. PerlMania
        /// adds the 500 to Score when it activates.
        /// </summary>
        public static int ScorePerls, Score, perlManiaScore = 500;
        public static string ScoreString;
        public static int NumberOfBombs, NumberOfPerls, StartingPerls;
        public static string NumberOfBombsString;
        public static int resetPerlCount;
        public static bool PlayCreditsWhenGameComplete = false;
        public static bool isCreditsOn;

        /// <summary>
        /// The loading screen's Initialize resets each of the three slots to -1.
        /// </summary>
        public static int[] playerName = new int[3];

        public static List<float> TargetScores;

        public static int currentStage = 0;
        public static int currentRound;

        //Check if player has won the game
        public static bool winner;
        public static bool gameFinished;
        public static bool gameOver;

        public static BloomComponent bloom;
        public static MemoryCard memoryCard;

        public static WarpPostProcessComponent WarpComponent;
    
    }
}
