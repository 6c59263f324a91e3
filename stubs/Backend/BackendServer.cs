// Stand-in for the telehealth backend and the geocoding service: a plain HTTP server on
// 127.0.0.1 that records every request and answers path P with the reply file P.json from
// a replies folder its caller supplies (404 when there is none). It holds no answers itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace Backend.Stub
{
    /// <summary>
    /// HTTP server on 127.0.0.1 serving reply files and recording requests.
    /// </summary>
    public class BackendServer : IDisposable
    {
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly HttpListener listener = new HttpListener();
        readonly List<RecordedRequest> requests = new List<RecordedRequest>();
        readonly string repliesFolder;
        Thread thread;

        /// <summary>
        /// Creates a server for the given port and replies folder; call <see cref="Start"/>.
        /// </summary>
        public BackendServer(int port, string repliesFolder)
        {
            Port = port;
            this.repliesFolder = System.IO.Path.GetFullPath(repliesFolder);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>
        /// Creates a server on a free port of 127.0.0.1.
        /// </summary>
        public BackendServer(string repliesFolder) : this(FreePort(), repliesFolder)
        {
        }

        /// <summary>The port listened on.</summary>
        public int Port { get; }

        /// <summary>"http://127.0.0.1:PORT", without a trailing '/'.</summary>
        public string BaseAddress
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        /// <summary>A snapshot of the requests received so far, oldest first.</summary>
        public IReadOnlyList<RecordedRequest> Requests
        {
            get
            {
                lock (requests)
                {
                    return requests.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns a port of 127.0.0.1 that is free now.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Starts listening and serving requests in the background.
        /// </summary>
        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "BackendServer" };
            thread.Start();
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Stop()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
        }

        /// <summary>Stops listening.</summary>
        public void Dispose()
        {
            Stop();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var recorded = new RecordedRequest
                {
                    Method = request.HttpMethod,
                    PathAndQuery = request.Url.PathAndQuery,
                    Path = Uri.UnescapeDataString(request.Url.AbsolutePath),
                    Authorization = request.Headers["Authorization"],
                    Body = body,
                    ContentType = request.ContentType,
                };
                lock (requests)
                {
                    requests.Add(recorded);
                }
                Console.WriteLine("{0} {1} Authorization: {2} Body: {3}", recorded.Method, recorded.PathAndQuery,
                    recorded.Authorization ?? "-", body.Replace("\r", "\\r").Replace("\n", "\\n"));

                string file = ReplyFile(recorded.Path);
                byte[] reply;
                if (file != null)
                {
                    response.StatusCode = 200;
                    reply = File.ReadAllBytes(file);
                }
                else
                {
                    response.StatusCode = 404;
                    reply = Encoding.UTF8.GetBytes("{\"message\":" + JsonSerializer.Serialize("no reply for " + recorded.Path, JsonOptions) + "}");
                }
                response.ContentType = "application/json; charset=utf-8";
                response.ContentLength64 = reply.Length;
                response.OutputStream.Write(reply, 0, reply.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to answer {0}: {1}", request.Url, e.Message);
            }
            finally
            {
                response.Close();
            }
        }

        // The reply file for a path, or null when there is none or the path leaves the folder.
        string ReplyFile(string path)
        {
            string name = path.TrimStart('/');
            if (name.Length == 0)
            {
                return null;
            }
            string file = System.IO.Path.GetFullPath(System.IO.Path.Combine(repliesFolder, name + ".json"));
            bool inside = file.StartsWith(repliesFolder.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal);
            return inside && File.Exists(file) ? file : null;
        }
    }
}
