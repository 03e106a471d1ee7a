namespace AlnoZa.Utils
{
    /// <summary>A named log; each level can be asked whether it is written before building a message.</summary>
    public interface ILogWriter
    {
        bool IsTraceEnabled { get; }

        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarningEnabled { get; }

        bool IsErrorEnabled { get; }

        void Trace(string message);

        void Debug(object message);

        void Info(string message);

        void Warning(string message);

        void Error(string message);
    }
}
