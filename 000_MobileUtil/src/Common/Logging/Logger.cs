using System;

namespace Mobile.Util.Common.Logging
{
    /// <summary>
    /// Writes one line per entry, with its level, to the standard error stream.
    /// </summary>
    public class Logger
    {
        private static readonly Logger _instance = new Logger();

        public static Logger Instance
        {
            get { return _instance; }
        }

        public void Debug(string format, params object[] args)
        {
            Write("DEBUG", format, args);
        }

        public void Info(string format, params object[] args)
        {
            Write("INFO", format, args);
        }

        public void Warn(string format, params object[] args)
        {
            Write("WARN", format, args);
        }

        public void Error(string format, params object[] args)
        {
            Write("ERROR", format, args);
        }

        public void Error(Exception exception, string format, params object[] args)
        {
            Write("ERROR", format, args, exception);
        }

        private static void Write(string level, string format, object[] args, Exception exception = null)
        {
            // A message given no arguments is written as it stands, braces included.
            string message = args == null || args.Length == 0 ? format : string.Format(format, args);
            Console.Error.WriteLine("{0:O} [{1}] {2}{3}", DateTime.Now, level, message, exception == null ? "" : " " + exception);
        }
    }
}
