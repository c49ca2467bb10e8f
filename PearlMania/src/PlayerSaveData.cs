/*
 * Holds one player's saved progress: per-stage level data in a 5 by 10 grid, bounce counters,
 * unlock flags, and a loaded flag that the load thread sets once reading ends, whether it
 * succeeded or failed.
 */
using SaveDataExtension;

namespace PearlMania
{
    public class PlayerSaveData
    {
        public SaveDataExtension.LevelData[,] StageData
        {
            get
            {
                return stageData;
            }
        }
        private SaveDataExtension.LevelData[,] stageData = new SaveDataExtension.LevelData[5, 10];

        public int inOffPerlcount = 0;

        public int bounceInOffTotal = 0;

        public bool mexicanUnlocked = false;

        public bool hundredBouncesUnlocked = false;

        public bool inOffPerlUnlocked = false;

        public bool fiveBouncesInGoalUnlocked = false;

        public bool tenBouncesInGoalUnlocked = false;

        public bool GameComplete = false;

        public bool ConseptUnlocked = false;

        public bool loaded = false;
    }
}
