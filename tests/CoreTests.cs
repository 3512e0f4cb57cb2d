// The signal bus and the JSON data service that every part of the game rests on.
using System.Collections.Generic;
using System.IO;
using Uno;
using Xunit;

namespace Program.Tests
{
    public class CoreTests : EngineTest
    {
        [Fact]
        public void TypedSignalReachesSubscriberAndWrongPayloadIsRefused()
        {
            var received = new List<int>();
            // The subscriber is typed int; a string payload on the same signal is refused with a
            // logged error and never reaches the subscriber.
            SignalManager.Instance.SubscribeToSignal<int>(SignalManager.kAddToScore, received.Add);

            SignalManager.Instance.EmitSignal(SignalManager.kAddToScore, 5);
            SignalManager.Instance.EmitSignal(SignalManager.kAddToScore, "five");

            Assert.Equal(new[] { 5 }, received);
            Assert.Contains("error: SignalManager (SKSignals): EmitSignal('AddToScore')", Output.ToString());
        }

        [Fact]
        public void DataSavesAndLoadsAndAMissingFileLeavesTheObject()
        {
            string file = Path.Combine(DataDir, "player.json");
            var saved = new GamePlayer.Data { name = "Ada", economy = 120 };
            saved.m_NewItemNames.Add("Hat");
            // Name, economy and the new-item list round-trip through the JSON file.
            Data.Save(file, saved);

            var loaded = new GamePlayer.Data();
            Assert.True(Data.Load(file, ref loaded));
            Assert.Equal("Ada", loaded.name);
            Assert.Equal(120, loaded.economy);
            Assert.Equal(new[] { "Hat" }, loaded.m_NewItemNames);

            var untouched = new GamePlayer.Data { name = "Kept" };
            // A missing file makes Load return false and leaves the passed object unchanged.
            Assert.False(Data.Load(Path.Combine(DataDir, "missing.json"), ref untouched));
            Assert.Equal("Kept", untouched.name);
        }
    }
}
