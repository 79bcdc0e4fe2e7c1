/*
 * Checks that items added through the running IdiomModel outlast a simulated restart. The test
 * adds gold, hints and deblocks, flushes PlayerPrefs, runs Engine.Setup again with the current
 * application paths, and reads the role through a fresh GameRecord. The finally block takes the
 * same amounts back off the model, so later tests in the shared "Game" collection start from the
 * balances read at the top.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class J03ProgressKeptTests
    {
        private readonly GameFixture _game;

        public J03ProgressKeptTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void GoldAndItemsSavedByTheGameAreReadBackByANewGameRecordAfterARestart()
        {
            Assert.True(_game.BootCompleted, GameFixture.Screen());
            var model = Singleton<IdiomModel>.Instance;
            // The starting values are read before any AddItem, so each expectation is a delta: if
            // gold starts at 120, the new record must show 157.
            int gold = model.Gold, hints = model.HintCount, deblocks = model.DeblockingCount, level = model.Level;
            // The assertions below pair item ids 1, 5 and 3 with gold, hints and deblocks.
            model.AddItem(1, 37);
            model.AddItem(5, 2);
            model.AddItem(3, 1);
            try
            {
                // A restart of the player: the quit saves PlayerPrefs, the new start reads them from their file.
                PlayerPrefs.Save();
                Engine.Setup(persistentDataPath: Application.persistentDataPath, temporaryCachePath: Application.temporaryCachePath,
                    streamingAssetsPath: Application.streamingAssetsPath, dataPath: Application.dataPath);
                var record = new GameRecord();
                record.RoleId = 1;
                Assert.Equal(gold + 37, record.Role.Gold);
                Assert.Equal(hints + 2, record.Role.HintCount);
                Assert.Equal(deblocks + 1, record.Role.DeblockingCount);
                // No item touched the level, so it must read back unchanged.
                Assert.Equal(level, record.Role.Level);
            }
            finally
            {
                model.AddItem(1, -37);
                model.AddItem(5, -2);
                model.AddItem(3, -1);
            }
        }
    }
}
