/*
 * Provides fluent When/Do conditions that run code and record it in an AnalysisTrace. Each
 * condition method builds a Doable that holds whether the test is met and a readable statement.
 * Doable.Do runs the action only when the test is met, wrapping the trace lines in an indented
 * "When ... { }" block. It then returns an OtherWise whose Otherwise.Do runs only in the opposite
 * case. SetState and PreserveState track a current and a previous state value, which the StateIs
 * and LastStateIs conditions compare against.
 */
using System;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public class ConditionTrace
    {
        /// <summary>
        /// Current state, written by SetState and read by StateIs and StateIsNot.
        /// </summary>
        private object _state = null;

        /// <summary>
        /// Snapshot of _state taken at the last PreserveState call; it stays null until that call.
        /// </summary>
        private object? _lastState = null;

        private AnalysisTrace _trace;

        /// <summary>
        /// Read by IsFirstData; set by internal callers.
        /// </summary>
        internal bool _isFirst = false;

        /// <summary>
        /// Read by IsLastData; set by internal callers.
        /// </summary>
        internal bool _isLast = false;

        public Doable StateIs(object? state)
        {
            // The trace text shows the expected value, not the current _state.
            return new Doable(Common.Equal(_state, state), "state is " + Common.ToString(state), _trace);
        }

        public Doable StateIsNot(object? state)
        {
            return new Doable(!Common.Equal(_state, state), "state is not " + Common.ToString(state), _trace);
        }

        public Doable LastStateIs(object? state)
        {
            return new Doable(Common.Equal(_lastState, state), "last state is " + Common.ToString(state), _trace);
        }

        public Doable LastStateIsNot(object? state)
        {
            return new Doable(!Common.Equal(_lastState, state), "last state is not " + Common.ToString(state), _trace);
        }

        public Doable IsTrue(bool b)
        {
            return new Doable(b, "is true", _trace);
        }

        public Doable IsFalse(bool b)
        {
            return new Doable(!b, "is false", _trace);
        }

        public Doable IsNull(object? obj)
        {
            return new Doable(obj == null, "is null", _trace);
        }

        public Doable IsNotNull(object? obj)
        {
            return new Doable((obj != null), Common.ToString(obj) + " is not null", _trace);
        }

        public Doable AreEqual(object? x, object? y)
        {
            return new Doable(Common.Equal(x, y), Common.ToString(x) + " == " + Common.ToString(y), _trace);
        }

        public Doable AreNotEqual(object? x, object? y)
        {
            return new Doable(!Common.Equal(x, y), Common.ToString(x) + " != " + Common.ToString(y), _trace);
        }

        /// <summary>
        /// A null operand is first replaced by 0, but the null checks then make the result false
        /// anyway. For example, GreaterThanOrEqualTo(null, 0) is not met, although 0 &gt;= 0.
        /// </summary>
        public Doable GreaterThanOrEqualTo(float? x, float? y)
        {
            return new Doable((x ?? 0.0F) >= (y ?? 0.0F) && x != null && y != null, Common.ToString(x) + " >= " + Common.ToString(y), _trace);
        }

        public Doable GreaterThan(float? x, float? y)
        {
            return new Doable((x ?? 0.0F) > (y ?? 0.0F) && x != null && y != null, Common.ToString(x) + " > " + Common.ToString(y), _trace);
        }

        public Doable LessThanOrEqualTo(float? x, float? y)
        {
            return new Doable((x ?? 0.0F) <= (y ?? 0.0F) && x != null && y != null, Common.ToString(x) + " <= " + Common.ToString(y), _trace);
        }

        public Doable LessThan(float? x, float? y)
        {
            return new Doable((x ?? 0.0F) < (y ?? 0.0F) && x != null && y != null, Common.ToString(x) + " < " + Common.ToString(y), _trace);
        }

        public Doable IsFirstData
        {
            get { return new Doable(_isFirst, "first data", _trace); }
        }

        public Doable IsLastData
        {
            get { return new Doable(_isLast, "last data", _trace); }
        }

        /// <summary>
        /// Carries the inverse branch of a Do call; Doable.Do constructs it with the negated
        /// result.
        /// </summary>
        public class OtherWise
        {
            public Doable Otherwise;

            internal OtherWise(bool isMet, string statement, AnalysisTrace trace)
            {
                Otherwise = new Doable(isMet, statement, trace);
            }

            /// <summary>
            /// The terminal Doable of an otherwise branch. Its Do returns void, so the chain ends
            /// here.
            /// </summary>
            public class Doable
            {
                private bool _isMet;

                private string _statement;

                private AnalysisTrace _trace;

                internal Doable(bool isMet, string statement, AnalysisTrace trace)
                {
                    _isMet = isMet;
                    _statement = statement;
                    _trace = trace;
                }

                public void Do(Action action)
                {
                    if (_isMet == false)
                    {
                        return;
                    }

                    // _statement is the text of the original condition, so the trace reads as
                    // "When X; otherwise {" and not as a negated condition.
                    _trace.Add("When " + _statement + "; otherwise {");
                    _trace.IncIndent();
                    action();
                    _trace.DecIndent();
                    _trace.Add("}");
                }
            }
        }

        public class Doable
        {
            private bool _isMet;

            private string _statement;

            private AnalysisTrace _trace;

            internal Doable(bool isMet, string statement, AnalysisTrace trace)
            {
                _isMet = isMet;
                _statement = statement;
                _trace = trace;
            }

            /// <summary>
            /// Always returns an OtherWise, whether or not the action ran, so .Otherwise.Do can
            /// always be chained. Its met flag is the inverse of this one.
            /// </summary>
            public OtherWise Do(Action action)
            {
                if (_isMet == true)
                {
                    _trace.Add("When " + _statement + " {");
                    // IncIndent and DecIndent bracket the action, so any trace lines it writes
                    // appear nested inside the braces.
                    _trace.IncIndent();
                    action();
                    _trace.DecIndent();
                    _trace.Add("}");
                }

                return new OtherWise(!_isMet, _statement, _trace);
            }
        }

        /// <summary>
        /// Copies the current state so the next SetState can report whether the state changed.
        /// </summary>
        internal void PreserveState()
        {
            _lastState = _state;
        }

        internal ConditionTrace(AnalysisTrace trace)
        {
            _trace = trace;
        }

        /// <summary>
        /// Compares against _lastState, not the old _state. Without a PreserveState call in
        /// between, a change is measured from the last snapshot.
        /// </summary>
        internal void SetState(object state)
        {
            _state = state;

            if (Common.Equal(_lastState, state))
            {
                _trace.Add("State is set: " + Common.ToString(state));
            }
            else
            {
                _trace.Add("State is changed: " + Common.ToString(_lastState) + " -> " + Common.ToString(state));
            }
        }
    }
}
