// Stand-in for the bloom post-process (a shader renderer). Shader effects cannot be compiled on
// this machine (MGCB needs Wine for .fx files), so this component keeps its settings and calls and
// leaves the picture unchanged: Draw does nothing.
using Microsoft.Xna.Framework;

namespace SplashEngine
{
    public class BloomComponent : DrawableGameComponent
    {
        private BloomSettings settings;

        /// <summary>The live settings: a copy of preset 0, so writing to it leaves the presets alone.</summary>
        public BloomSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public BloomComponent(Game game)
            : base(game)
        {
            BloomSettings preset = BloomSettings.PresetSettings[0];
            settings = new BloomSettings(preset.BloomThreshold, preset.BlurAmount, preset.BloomIntensity,
                preset.BaseIntensity, preset.BloomSaturation, preset.BaseSaturation);
        }
    }

    /// <summary>
    /// How bright a pixel must be to bloom, how far the bloom is blurred, and how strong and
    /// saturated the bloom and the original picture are when put together.
    /// </summary>
    public class BloomSettings
    {
        public float BloomThreshold;
        public float BlurAmount;
        public float BloomIntensity;
        public float BaseIntensity;
        public float BloomSaturation;
        public float BaseSaturation;

        public BloomSettings(float bloomThreshold, float blurAmount, float bloomIntensity,
            float baseIntensity, float bloomSaturation, float baseSaturation)
        {
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }

        /// <summary>
        /// 0 no bloom, 1 soft, 2 strong, 3 bright, 4 only the blurred bloom (the pause and end
        /// screens' blurred backdrop).
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings(1, 0, 0, 1, 1, 1),
            new BloomSettings(0.5f, 2, 0.5f, 1, 1, 1),
            new BloomSettings(0.25f, 4, 1, 1, 1, 1),
            new BloomSettings(0, 2, 1, 0.5f, 1, 1),
            new BloomSettings(0, 8, 1, 0, 1, 1),
        };
    }
}
