/*
 * Tests two GameOptions behaviours: values written by save must be what a fresh instance sees
 * after the stored settings are reloaded, and revertToCheckpoint must restore values recorded by
 * setCheckpoint.
 */
using DelveDeeper.Properties;
using DelveDeeper.Utilities;
using Xunit;

namespace DelveDeeper.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void SavedOptionsAreReadBackByANewInstance()
        {
            GameOptions options = new GameOptions();
            options.MusicVolume = 4;
            options.RelicSaturation = 1;
            Assert.True(options.save());

            // An unsaved change, dropped when the saved file is read again.
            options.MusicVolume = 8;
            // Reload re-reads the stored settings, so the new instance below reflects what save
            // wrote.
            Settings.Default.Reload();
            GameOptions reread = new GameOptions();

            Assert.Equal(4, reread.MusicVolume);
            Assert.Equal(1, reread.RelicSaturation);
        }

        [Fact]
        public void CancelledChangeIsReverted()
        {
            GameOptions options = new GameOptions();
            options.MonsterSaturation = 2;
            options.setCheckpoint();

            // Whatever NextMonsters changes, the revert must bring MonsterSaturation back to the
            // checkpointed 2.
            options.NextMonsters();
            options.revertToCheckpoint();

            Assert.Equal(2, options.MonsterSaturation);
        }
    }
}
