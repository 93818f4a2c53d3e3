/*
 * Tracks a state value across consecutive samples so an analysis can tell whether it changed.
 * During a sample, SetState records a candidate. PreserveState then commits the candidate as the
 * state and clears it, and WasChanged compares the two. AnalysisProcess sets the First and Last
 * flags.
 */
using System;

namespace Torritix.TechHub.Plugins
{
    public class ConditionTrace
    {
        private readonly AnalysisTrace? _logs;
        private Object? _state;
        private Object? _candidateState;

        public Boolean _isLast = false;
        public Boolean _isFirst = false;

        public Boolean First { get => _isFirst; }
        public Boolean Last { get => _isLast; }
        /// <summary>
        /// True when no state is committed yet, and otherwise when the candidate differs from it.
        /// For example, a committed 3 with candidate 3 gives false, and with candidate 4 gives
        /// true.
        /// </summary>
        public Boolean WasChanged { get => _state == null || !Object.Equals(_state, _candidateState); }

        private
        readonly Action<String>? _logAction = null;
        
        public
        void SetState(Object? candidateState)
        {
            if (First || Object.Equals(_state, _candidateState))
            {
                _logAction?.Invoke($"{nameof(ConditionTrace)}: state is updated : {Common.ToString(_state)} -> {Common.ToString(candidateState)}");
            }
            _candidateState = candidateState;
        }

        public 
        void PreserveState()
        {
            // The commit on the first sample is never reported as a change.
            if (!First && !Object.Equals(_state, _candidateState))
            {
                _logAction?.Invoke($"{nameof(ConditionTrace)}: state is changed : {Common.ToString(_state)} -> {Common.ToString(_candidateState)}");
            }
            _state = _candidateState;
            _candidateState = null;
        }

        /// <summary>
        /// With no trace given, no messages are written.
        /// </summary>
        internal ConditionTrace(AnalysisTrace? logs)
        {
            if (logs != null)
            {
                _logs = logs;
                _logAction = (String message) => { _logs.Add(message); };
            }
        }
    }
}
