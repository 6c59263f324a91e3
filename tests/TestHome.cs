using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Mobile.Tests
{
    /// <summary>
    /// Points HOME (whose Documents folder is the documents folder on Linux) at a new temp folder before any test runs.
    /// </summary>
    internal static class TestHome
    {
        [ModuleInitializer]
        internal static void Init()
        {
            string home = Path.Combine(Path.GetTempPath(), "mobile-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }
}
