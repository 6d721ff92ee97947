/*
 * Checks that level music plays once a continuous game starts, and that destroying a block of the
 * controlled pair starts the block-break cue on the next frame.
 */
using System.Linq;
using AldaTec.resistanceBlocks.Engine.Audio;
using AldaTec.resistanceBlocks.Static;
using Xunit;

namespace resistanceBlocks.Tests
{
    /// <summary>
    /// Shares the single GameDriver and its running game with the other test classes in the "Game"
    /// collection.
    /// </summary>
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
            driver.StartContinuousGame();
            Assert.True(GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Single(audio => audio.AssetName == "TheGlowRoom").CurrentCue.IsPlaying);

            // Destroys the top half of the pair the player controls; one frame is enough for the
            // break cue to start.
            GlobalObjects.CurrentObjectTracker.ActiveBlocks[GlobalObjects.activeBlockID].TopBlock.Destroy();
            driver.Frames(1);
            Assert.True(GlobalObjects.CurrentAudioTracker.CurrentAudioObjects.Single(audio => audio.AssetName == "TheGlowRoomBlock").CurrentCue.IsPlaying);
        }
    }
}
