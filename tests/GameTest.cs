using System;
using System.IO;
using System.Linq;
using Init.Story;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test runs on a fresh player with its own persistent data folder, and fails when a script
    /// threw an exception that the player loop caught.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;

        protected GameTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, DataPath);
            Host.EchoLog = false;
            Host.Reset();
            Stats.Instance.ResetTempStats();
            Stats.Instance.ReadStatsFile();
        }

        public void Dispose()
        {
            var exceptions = Host.Exceptions.ToArray();
            Host.Reset();
            Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, null);
            Directory.Delete(DataPath, true);
            Assert.Empty(exceptions);
        }
    }
}
