/*
 * Writes each log call as one line on standard error, with the level and the logger's name first
 * and the message formatted in the invariant culture. Debug calls do nothing, which matches
 * IsDebugEnabled returning false.
 */
using System;
using System.Globalization;
using TELVEVIO.InfoPlatform.Core.Runtime;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// Writes "LEVEL name: message" lines to standard error. Debug is off; the other levels are on.
    /// </summary>
    internal class LoggerImpl : ILogger
    {
        private readonly string m_Name;

        internal LoggerImpl(string name)
        {
            m_Name = name;
        }

        public bool IsDebugEnabled
        {
            get { return false; }
        }

        public bool IsInfoEnabled
        {
            get { return true; }
        }

        public void Debug(string message, params object[] args)
        {
        }

        public void Information(string message, params object[] args)
        {
            Write("INFO", Format(message, args));
        }

        public void Warning(string message, params object[] args)
        {
            Write("WARN", Format(message, args));
        }

        public void Warning(string message, Exception exception, params object[] args)
        {
            // Only the exception's Message is appended, after a space.
            Write("WARN", Format(message, args) + " " + exception.Message);
        }

        public void Error(Exception exception, string message, params object[] args)
        {
            Write("ERROR", Format(message, args));
        }

        private static string Format(string message, object[] args)
        {
            // Formatting happens only when arguments are given, so a message with literal braces
            // and no arguments is written unchanged; with arguments, a malformed placeholder makes
            // string.Format throw.
            return args != null && args.Length > 0 ? string.Format(CultureInfo.InvariantCulture, message, args) : message;
        }

        private void Write(string level, string message)
        {
            Console.Error.WriteLine("{0} {1}: {2}", level, m_Name, message);
        }
    }
}
