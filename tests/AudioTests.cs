using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Static;
using Xunit;

namespace resistanceBlocks.Tests
{
    [Collection("Game")]
    public class AudioTests
    {
        private readonly GameDriver driver;

        public AudioTests(GameDriver driver)
        {
            this.driver = driver;
        }

        [Fact]
        public void LevelMusicAndBlockBreakCuesPlay()
        {
            driver.ToTitle();
            AudioTracker tracker = new AudioTracker();
            AudioObject music = new AudioObject("TheGlowRoom", true);
            AudioObject blockBreak = new AudioObject("TheGlowRoomBlock", false);
            tracker.CurrentAudioObjects.Add(music);
            tracker.CurrentAudioObjects.Add(blockBreak);

            tracker.PlayAll();

            Assert.True(music.CurrentCue.IsPlaying);
            Assert.True(blockBreak.CurrentCue.IsPlaying);
        }
    }
}
