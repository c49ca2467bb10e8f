/*
 * Rebuilds a LevelData from compiled content by reading its score, then its player name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;


namespace SaveDataExtension
{
    public class SaveDataContentReader : ContentTypeReader<LevelData>
    {
        protected override LevelData Read(ContentReader input, LevelData existingInstance)
        {
            LevelData data = new LevelData();
            // Read order must match the write order, and Unlocked is left false.
            data.Score = input.ReadInt32();
            data.playerName = input.ReadString();

            return data;
        }
    }
}
