using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// Application.Current, the database file and MessagingCenter are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalsaNo.Tests
{
    static class Setup
    {
        /// <summary>
        /// Points the user's data folder, and so the app's database, at a fresh folder of its own.
        /// </summary>
        [ModuleInitializer]
        internal static void UseOwnDataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "jalsano-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }
    }
}
