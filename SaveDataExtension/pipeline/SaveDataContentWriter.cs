/*
 * Writes each LevelData at content build time as its score followed by its player name. It also
 * names the runtime reader type that reads them back.
 */
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using SaveDataExtension;


namespace SaveDataPipeline
{
    [ContentTypeWriter]
    public class SaveDataContentWriter : ContentTypeWriter<LevelData>
    {
        protected override void Write(ContentWriter output, LevelData value)
        {
            // Same order as SaveDataContentReader reads them: score, then name.
            output.Write(value.Score);
            output.Write(value.playerName);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // This is an assembly-qualified name: the reader type, then the assembly that holds
            // it.
            return "SaveDataExtension.SaveDataContentReader, SaveDataExtension";
        }
    }
}
