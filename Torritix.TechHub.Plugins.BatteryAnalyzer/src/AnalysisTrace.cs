/*
 * Collects indented trace lines in memory and flushes them to the debug log, and optionally to the
 * console.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Linq;
using System.Text;

namespace Torritix.TechHub.Plugins
{
    internal
    class AnalysisTrace
    {
        private readonly
        String EOL = "\n";

        /// <summary>
        /// Nesting depth; each level indents a line by four spaces.
        /// </summary>
        private
        Int32 _indent = 0;

        public
        void IncIndent()
        {
            _indent++;
        }

        /// <summary>
        /// Stops at zero, so an unmatched call cannot make the indent negative.
        /// </summary>
        public
        void DecIndent()
        {
            if (_indent > 0)
            {
                _indent--;
            }
        }

        private
        readonly
        StringBuilder
        _traceMessage = new ();

        private 
        readonly
        IDtpLog _log;

        public
        AnalysisTrace(IDtpLog log)
        {
            _log = log;
        }

        public
        void
        Add(String message)
        {
            _traceMessage
                .Append(new String(' ', _indent * 4))
                .Append(message)
                .Append(EOL);
        }

        /// <summary>
        /// Clears the buffer after taking its text, so each dump holds only the lines added since
        /// the previous dump.
        /// </summary>
        public
        void Dump(Boolean DumpTraceTConsole = false)
        {
            String dump = _traceMessage.ToString();

            _traceMessage.Clear();
            _log.Debug(dump);
            if (DumpTraceTConsole)
            {
                Console.Write(dump);
            }
        }
    }
}
