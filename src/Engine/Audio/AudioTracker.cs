/*
 * Loads the game's audio engine, sound bank and wave bank from fixed content paths when
 * constructed, and keeps a public list of AudioObject entries. Each call to PlayAll first sets the
 * Music, Default and SFX category volumes from the global settings, then checks every entry's cue.
 * New entries get a cue and start playing, finished looped ones are replaced by a fresh cue,
 * stopped ones are resumed, and spent ones are disposed and taken off the list.
 */
using System.Collections.Generic;

using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Audio
{
    public class AudioTracker
    {
        #region Fields
        private AudioEngine Engine;
        private SoundBank SoundBank;
        private WaveBank WaveBank;
        public List<AudioObject> CurrentAudioObjects = new List<AudioObject>();
        #endregion

        #region Initialization

        public AudioTracker()
        {

            Engine = new AudioEngine("Content\\Audio\\resistanceBlocks_AudioBank.xgs");

            // Both banks are bound to Engine, so the engine has to be created before them.
            SoundBank = new SoundBank(Engine, "Content\\Audio\\Sound Bank.xsb");

            WaveBank = new WaveBank(Engine, "Content\\Audio\\Wave Bank.xwb");

        }

        #endregion Initialization

        #region Member Functions

        /// <summary>
        /// Play all sound cues in the tracker
        /// </summary>
        public void PlayAll()
        {

            AudioCategory MusicCategory = Engine.GetCategory("Music");
            // The settings are divided by ten, so a setting of 7 becomes a volume of 0.7.
            MusicCategory.SetVolume(GlobalObjects.MusicVolume / 10f);

            AudioCategory Default = Engine.GetCategory("Default");
            Default.SetVolume(GlobalObjects.SFXVolume / 10f);

            AudioCategory SFXCategory = Engine.GetCategory("SFX");
            SFXCategory.SetVolume(GlobalObjects.SFXVolume / 10f);

            // The loop walks a copy because entries can be removed from CurrentAudioObjects inside
            // it.
            List<AudioObject> audioObjects = this.CurrentAudioObjects.ToList<AudioObject>();
            foreach (AudioObject item in audioObjects)
            {
                if (item.CurrentCue == null)
                {
                    item.CurrentCue = SoundBank.GetCue(item.AssetName);
                    item.CurrentCue.Play();
                }
                else if (!item.CurrentCue.IsPlaying && item.IsLooped == true)
                {
                    // The old cue is disposed and a fresh one is fetched by asset name, rather
                    // than playing the finished cue again.
                    item.CurrentCue.Dispose();
                    item.CurrentCue = SoundBank.GetCue(item.AssetName);
                    item.CurrentCue.Play();
                }
                else if(item.CurrentCue.IsDisposed || item.CurrentCue.IsCreated == false && item.CurrentCue.IsStopped && item.IsLooped == false)
                {
                    item.CurrentCue.Dispose();
	                CurrentAudioObjects.Remove(item);
                }
                else if (item.CurrentCue.IsStopped && item.CurrentCue.IsCreated)
                {
                    // A stopped cue that is still in the Created state is resumed.
                    item.CurrentCue.Resume();
                }
            }
        } //PlayAll

        #endregion Member Functions

    }//AudioTracker
}
