// Stand-in for the telehealth backend and the geocoding service, run alone:
//   dotnet run --project stubs/Backend -- PORT FOLDER
using System;
using System.Threading;

namespace Backend.Stub
{
    /// <summary>
    /// Runs <see cref="BackendServer"/> until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/Backend -- PORT FOLDER");
                return 2;
            }
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using (var server = new BackendServer(port, args[1]))
            {
                server.Start();
                Console.WriteLine("Listening on {0}, replies from {1}; Ctrl+C stops.", server.BaseAddress, args[1]);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
