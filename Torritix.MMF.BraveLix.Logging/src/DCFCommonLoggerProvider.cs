/*
 * Supplies the Microsoft logging framework with loggers that all write to the ILog given at
 * construction.
 */
using System;
using Torritix.Client.Framework.Common;
using Microsoft.Extensions.Logging;

namespace Torritix.MMF.BraveLix.Logging
{
    public class DCFCommonLoggerProvider : ILoggerProvider, IDisposable
    {
        private readonly ILog _dcfLog;
        public DCFCommonLoggerProvider(ILog dcfLog)
        {
            this._dcfLog = dcfLog;
        }

        public ILogger CreateLogger(string categoryName)
        {
            // The category name is ignored, and each call makes a new logger over the same ILog.
            return new DCFCommonLogger(this._dcfLog);
        }

        public void Dispose()
        {
        }
    }
}
