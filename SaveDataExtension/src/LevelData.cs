/*
 * Holds a level's score, player name and unlock flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;


namespace SaveDataExtension 
{
    public class LevelData
    {
        /// <summary>
        /// Skipped by content serialization, so it is never saved or loaded.
        /// </summary>
        [ContentSerializerIgnore]
        public bool Unlocked;
        public int Score;
        public string playerName;
    }
}
