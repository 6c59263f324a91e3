using System;
using System.IO;
using System.Linq;
using Backend.Stub;
using Mobile.SAL.Common.ServiceAccess;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// Test classes that point ServiceConfiguration at the backend stand-in share this collection,
    /// so they run one at a time.
    /// </summary>
    [CollectionDefinition("backend")]
    public class BackendCollection
    {
    }

    /// <summary>
    /// Starts the backend stand-in on 127.0.0.1 with an empty replies folder, points the base
    /// address at it and clears the bearer token.
    /// </summary>
    public sealed class BackendRun : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "replies-" + Guid.NewGuid().ToString("N"));

        public BackendRun()
        {
            Directory.CreateDirectory(_folder);
            Server = new BackendServer(_folder);
            Server.Start();
            ServiceConfiguration.BaseAddress = Server.BaseAddress;
            ServiceConfiguration.BearerAuthToken = null;
            ServiceConfiguration.RefreshToken = null;
            ServiceConfiguration.BearerTokenExpiry = default(DateTime);
        }

        public BackendServer Server { get; }

        public RecordedRequest Last
        {
            get { return Server.Requests.Last(); }
        }

        /// <summary>
        /// Writes the reply for a path such as "account/patient/login".
        /// </summary>
        public void Reply(string path, string json)
        {
            string file = Path.Combine(_folder, path + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(_folder, true);
        }
    }
}
