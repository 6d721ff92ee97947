namespace BloomPostprocess
{
    /// <summary>
    /// Class holds all the settings used to tweak the bloom effect.
    /// </summary>
    public class BloomSettings
    {
        /// <summary>
        /// Display name of this preset.
        /// </summary>
        public readonly string Name;


        /// <summary>
        /// Controls how bright a pixel needs to be before it will bloom.
        /// Zero makes everything bloom equally, while higher values select
        /// only brighter colors. Somewhere between 0.25 and 0.5 is good.
        /// </summary>
        public readonly float BloomThreshold;


        /// <summary>
        /// Controls how much blurring is applied to the bloom image.
        /// The typical range is from 1 up to 10 or so.
        /// </summary>
        public readonly float BlurAmount;


        /// <summary>
        /// Controls the amount of the bloom and base images that
        /// will be mixed into the final scene. Range 0 to 1.
        /// </summary>
        public readonly float BloomIntensity;
        /// <summary>
        /// Mix level for the base scene image, next to BloomIntensity for the bloom image.
        /// </summary>
        public readonly float BaseIntensity;


        /// <summary>
        /// Independently controls the color saturation for the bloom and
        /// base images. Zero is totally desaturated, 1.0 leaves saturation
        /// unchanged, while higher values increase the saturation level.
        /// </summary>
        public readonly float BloomSaturation;
        /// <summary>
        /// Saturation for the base scene image, next to BloomSaturation for the bloom image.
        /// </summary>
        public readonly float BaseSaturation;


        /// <summary>
        /// Constructs a new bloom settings descriptor.
        /// </summary>
        public BloomSettings(string name, float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity,
                             float bloomSaturation, float baseSaturation)
        {
            // Values are stored as given; nothing is clamped to the ranges described above.
            Name = name;
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }


        /// <summary>
        /// Table of preset bloom settings, used by the sample program.
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            //          Name            Thresh  Blur    Bloom  Base  BloomSat BaseSat
            new BloomSettings("resistanceBlocksBase",        0,      0,      0,    1,       0,      1),
            new BloomSettings("resistanceBlocks1",     0.1f,    1.1f,    1.1f,    1,     1.1f,      1),
            new BloomSettings("resistanceBlocks2",     0.2f,    1.2f,    1.2f,    1,     1.2f,      1),
            new BloomSettings("resistanceBlocks3",     0.3f,    1.3f,    1.3f,    1,     1.3f,      1),
            new BloomSettings("resistanceBlocks4",     0.4f,    1.4f,    1.4f,    1,     1.4f,      1),
            new BloomSettings("resistanceBlocks5",     0.5f,    1.5f,    1.5f,    1,     1.5f,      1),
            new BloomSettings("resistanceBlocks6",     0.6f,    1.6f,    1.6f,    1,     1.6f,      1),
            new BloomSettings("resistanceBlocks7",     0.7f,    1.7f,    1.7f,    1,     1.7f,      1),
            new BloomSettings("resistanceBlocks8",     0.8f,    1.8f,    1.8f,    1,     1.8f,      1),
            new BloomSettings("resistanceBlocks9",     0.9f,    1.9f,    1.9f,    1,     1.9f,      1),
            new BloomSettings("resistanceBlocks10",    1.0f,    2.0f,    2.0f,    1,     2.0f,      1),
        };
    }
}
