using System.Diagnostics;
using System.Runtime.CompilerServices;
using TELVEVIO.InfoPlatform.Core.Internal;

namespace TELVEVIO.InfoPlatform.Core.Runtime
{
    /// <summary>
    /// Gives loggers that write to standard error.
    /// </summary>
    public static class Logging
    {
        public static ILogger GetLogger(string name)
        {
            return new LoggerImpl(name);
        }

        /// <summary>
        /// A logger named after the class that calls this.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogger GetCanonicalClassLevelLogger()
        {
            return GetLogger(new StackFrame(1).GetMethod().DeclaringType.FullName);
        }
    }
}
