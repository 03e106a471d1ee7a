using System;
using System.Diagnostics;
using System.IO;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Named logs. All logs of the process append to one file, named after the process, in the
    /// shared "logs" folder (<see cref="FileUtils.DvsFolderType.CommonBin"/>). Information,
    /// warnings and errors are written; debug and trace messages are not.
    /// </summary>
    public static class Logger
    {
        private static readonly object FileLock = new object();
        private static string logFile;

        /// <summary>The log of the given name.</summary>
        public static ILogWriter GetLogger(string name)
        {
            return new LogWriter(name);
        }

        private static void Write(string level, string name, object message)
        {
            lock (FileLock)
            {
                if (logFile == null)
                {
                    logFile = Path.Combine(FileUtils.GetDvsPath(FileUtils.DvsFolderType.CommonBin, "logs"), Process.GetCurrentProcess().ProcessName + ".log");
                }
                // A line that cannot be written (the file still held by an aborted thread's
                // writer) is dropped rather than failing the caller.
                try
                {
                    File.AppendAllText(logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}{4}", DateTime.Now, level, name, message, Environment.NewLine));
                }
                catch (IOException)
                {
                }
            }
        }

        private class LogWriter : ILogWriter
        {
            private readonly string name;

            public LogWriter(string name)
            {
                this.name = name;
            }

            public bool IsTraceEnabled
            {
                get { return false; }
            }

            public bool IsDebugEnabled
            {
                get { return false; }
            }

            public bool IsInfoEnabled
            {
                get { return true; }
            }

            public bool IsWarningEnabled
            {
                get { return true; }
            }

            public bool IsErrorEnabled
            {
                get { return true; }
            }

            public void Trace(string message)
            {
            }

            public void Debug(object message)
            {
            }

            public void Info(string message)
            {
                Write("INFO", name, message);
            }

            public void Warning(string message)
            {
                Write("WARN", name, message);
            }

            public void Error(string message)
            {
                Write("ERROR", name, message);
            }
        }
    }
}
