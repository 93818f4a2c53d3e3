using System;
using System.Collections.Concurrent;

namespace Torritix.Obviria.Logger
{
    /// <summary>
    /// Hands out one logger per type; the loggers write to the process's trace listeners.
    /// </summary>
    public static class LogManager
    {
        private static readonly ConcurrentDictionary<Type, ILog> _Loggers = new ConcurrentDictionary<Type, ILog>();

        public static ILog GetLogger(Type type)
        {
            return _Loggers.GetOrAdd(type, t => new TraceLog(t.FullName));
        }
    }
}
