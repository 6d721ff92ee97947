/*
 * Holds what is needed to play one audio asset: its asset name, whether it loops, and an XACT cue;
 * the derived class sets the name and loop flag at construction.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace AldaTec.resistanceBlocks.Engine.Audio
{
    public class AudioObjectBase
    {
        #region Fields

        public string AssetName = "";
        public bool IsLooped;
        public Cue CurrentCue;

        #endregion Fields
    }

    public class AudioObject : AudioObjectBase
    {
        #region Constructor

        public AudioObject(string assetName, bool isLooped)
        {
            AssetName = assetName;
            IsLooped = isLooped;
        }

        #endregion //Constructor
    }
}
