/*
 * Logging interface for one logger name. Each write takes a message plus further arguments, the
 * two flags let callers test a level before building a message, and Error takes its exception
 * first.
 */
using System;

namespace TELVEVIO.InfoPlatform.Core.Runtime
{
    /// <summary>
    /// Writes log messages of one logger name.
    /// </summary>
    public interface ILogger
    {
        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        void Debug(string message, params object[] args);

        void Information(string message, params object[] args);

        void Warning(string message, params object[] args);

        void Warning(string message, Exception exception, params object[] args);

        void Error(Exception exception, string message, params object[] args);
    }
}
