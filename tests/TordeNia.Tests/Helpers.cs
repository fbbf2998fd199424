using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TordeNia.Properties;
using Xunit;

// Settings.Default is shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TordeNia.Tests
{
    static class Helpers
    {
        /// <summary>
        /// Puts the settings back to their defaults and points Repository at a new temporary
        /// folder holding the given files (relative path, content).
        /// </summary>
        public static string NewRepository(params string[] pathsAndContents)
        {
            Settings.Default.Reset();
            string repo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            for (int i = 0; i < pathsAndContents.Length; i += 2)
            {
                string file = Path.Combine(repo, pathsAndContents[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, pathsAndContents[i + 1]);
            }
            Settings.Default.Repository = repo;
            return repo;
        }

        /// <summary>
        /// Pumps this thread's messages until done returns true; fails after ten seconds.
        /// </summary>
        public static void PumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Scans the Repository setting and returns the manager once the scan has stopped.
        /// </summary>
        public static FunctionManager Scan()
        {
            FunctionManager manager = new FunctionManager();
            bool stopped = false;
            manager.CachingStopped += (s, e) => stopped = true;
            manager.CacheAll();
            PumpUntil(() => stopped);
            return manager;
        }
    }
}
