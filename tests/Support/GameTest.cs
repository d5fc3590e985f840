using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts on an empty engine with its own persistent-data folder.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;

        protected GameTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
            EngineHost.Reset();
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }

        /// <summary>Loads the Home scene as the example does and runs it until its warm-up has ended.</summary>
        protected static HomeScene.Objects BootHome()
        {
            var home = HomeScene.Load();
            Assert.True(EngineHost.RunUntil(() => HomeScene.Booted(home), 30f), "Home did not finish its warm-up");
            return home;
        }
    }
}
