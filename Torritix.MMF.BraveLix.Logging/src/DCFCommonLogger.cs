/*
 * Adapts Microsoft.Extensions.Logging calls onto a wrapped ILog. For each call, the caller's
 * formatter turns the state and exception into one string, which goes to the ILog method that
 * matches the level. IsEnabled reports every level as enabled, so the only level filtering is the
 * switch in Log.
 */
using System;
using Torritix.Client.Framework.Common;
using Microsoft.Extensions.Logging;

namespace Torritix.MMF.BraveLix.Logging
{
    public class DCFCommonLogger : ILogger
    {
        private readonly ILog _torritixLog;
        public DCFCommonLogger(ILog torritixLog)
        {
            this._torritixLog = torritixLog;
        }

        public ILog GetTorritixLog()
        {
            return this._torritixLog;
        }

        bool ILogger.IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        void ILogger.Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // Trace and None fall to the default case and are not written. Critical is written
            // through Fatal.
            switch (logLevel)
            {
                case LogLevel.Debug:
                    this._torritixLog.Debug(formatter(state, exception));
                    break;
                case LogLevel.Information:
                    this._torritixLog.Info(formatter(state, exception));
                    break;
                case LogLevel.Warning:
                    this._torritixLog.Warning(formatter(state, exception));
                    break;
                case LogLevel.Error:
                    this._torritixLog.Error(formatter(state, exception));
                    break;
                case LogLevel.Critical:
                    this._torritixLog.Fatal(formatter(state, exception));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns no scope object, so scope state is not recorded anywhere.
        /// </summary>
        IDisposable ILogger.BeginScope<TState>(TState state)
        {
            return null;
        }      
    }
}
