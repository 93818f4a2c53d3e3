/*
 * Estimates, from timestamped events between fromTime and toTime, how long a machine spent in each
 * of two states, split into sessions. Estimate sorts the events and walks them once, adding each
 * capped gap since the previous event to whichever StateContext is current. StateContext
 * accumulates that time and turns StartSession/DoneSession pairs into Session records. Time seen
 * before any state is identified goes to a separate context, which the first identified state
 * adopts. StartUp and CloseDown open and close sessions, and a machine first seen through any
 * other event is assumed to have started one interval earlier.
 */
namespace Torritix.TechHub.Common.Utilities.Helpers
{
    /// <summary>
    /// This class will be used to estimate the time t hat each state has previously lasted based on historical data and log entries.
    /// StateTimeEstimationHelper is state machine agnostic, hence state-name neutral, for reusability. However, to relate this back
    /// to a sleep state machine, we can relate State1 to sleep state and State2 to wake state.
    /// Since for a sleep state machine, we need to assume a default interval immediately prior to the time of first event, for DASH or 
    /// other purposes, clients can also assign the interval estimate to all occurances of events for all machine types if it is known.
    /// </summary>
    public class StateTimeEstimationHelper
    {
        /// <summary>
        /// Estimate adds time to the current context and brackets sessions with StartSession then
        /// DoneSession; only that order records a Session.
        /// </summary>
        public class StateContext
        {
            public enum Reason
            {
                NotSpecified,
                ImplicitStart,
                ImplicitEnd,
                ImplicitStateChange,
                StateChange,
                PowerUp,
                PowerDown
            }

            /// <summary>
            /// EstimatedLength is the accumulated time, which can be shorter than EndTime minus
            /// StartTime because gaps are capped and some are not counted.
            /// </summary>
            public record Session(
                DateTimeOffset StartTime,
                DateTimeOffset EndTime,
                Reason StartReason,
                Reason EndReason,
                TimeSpan EstimatedLength)
            { }

            public List<Session> Sessions = new List<Session>();

            /// <summary>
            /// Counted each time Estimate switches into this context on a state change; adoption of
            /// the none-state context does not count.
            /// </summary>
            public int TransitionCount;

            private TimeSpan _timeLength = TimeSpan.Zero;
            private Reason _startReason;
            private DateTimeOffset _startTime;

            internal TimeSpan AddTimeLength(TimeSpan length) => _timeLength += length;

            /// <summary>
            /// Overwrites any pending start without recording it and keeps the accumulated time, so
            /// that time flows into the new session.
            /// </summary>
            internal void StartSession(Reason startReason, DateTimeOffset startTime)
            {
                _startReason = startReason;
                _startTime = startTime;
            }

            internal void DoneSession(Reason endReason, DateTimeOffset endTime)
            {
                // A session is recorded only if a start other than NotSpecified is pending;
                // otherwise the accumulated time is dropped. Either way the accumulator resets.
                if (_startReason != Reason.NotSpecified)
                {
                    Sessions.Add(new Session(
                        _startTime, endTime, _startReason, endReason, _timeLength));
                }
                _timeLength = TimeSpan.Zero;
                _startReason = Reason.NotSpecified;
            }
        }

        public enum Event
        {
            None,
            StartUp,
            CloseDown,
            LandMark,
            State1,
            State2,
            State1ToState2,
            State2ToState1
        }

        private enum State
        {
            None,
            /// <summary>
            /// Matches the numeric values of Event.State1 and Event.State2, which lets Estimate
            /// cast an event straight to a State.
            /// </summary>
            State1 = 4,
            State2
        }

        static public (StateContext State1Context, 
                        StateContext State2Context,
                        StateContext NoneStateContext) 
            Estimate(DateTimeOffset fromTime, 
                     DateTimeOffset toTime,
                     IEnumerable<(DateTimeOffset Timestamp, Event Event, TimeSpan? EstimatedLength)> events,
                     TimeSpan defaultInterval,
                     Action<string>? logger)
        {
            ArgumentNullException.ThrowIfNull(events);
            if (!events.Any())
            {
                throw new ArgumentException($"'{nameof(events)}' should not be empty");
            }

            var orderedEvents = 
                events.OrderBy(x=>x.Timestamp)
                      .ToArray();

            // The first event carrying an estimate seeds the interval, even for events before it;
            // defaultInterval applies only if no event carries one.
            var avgInterval = 
                orderedEvents.Where(i => i.EstimatedLength != null)
                             .Select(i => i.EstimatedLength)
                             .FirstOrDefault();
            
            var interval = avgInterval ?? defaultInterval;
            var doubledInterval = interval * 2;

            var stateContexts = new Dictionary<State, StateContext>
            {
                { State.State1, new StateContext() },
                { State.State2, new StateContext() }
            };

            // Collects time until a state is identified; that state then adopts this context and
            // the variable becomes null.
            var noneStateContext = new StateContext();
            var currentContext = noneStateContext;
            
            var isAlive = false;
            var currentState = State.None;
            DateTimeOffset? prevTimestamp = null;
            
            for (int i = 0; i < orderedEvents.Length; i++)
            {
                var ev = orderedEvents[i].Event;

                var timestamp = orderedEvents[i].Timestamp;
                if (orderedEvents[i].EstimatedLength != null)
                {
                    interval = orderedEvents[i].EstimatedLength!.Value;
                    doubledInterval = interval * 2;
                }
                // Gap since the previous event, zero for the first, capped at twice the interval:
                // with a 5-minute interval a 30-minute gap counts as 10 minutes.
                var timeLength = prevTimestamp != null ? timestamp - prevTimestamp.Value : TimeSpan.Zero;

                if (timeLength > doubledInterval)
                {
                    timeLength = doubledInterval;
                }

                DateTimeOffset? implicitStartTime = null;
                // An event while down implies a start one interval earlier, but not before
                // fromTime or the previous event. With a 5-minute interval, an event at 10:00
                // after one at 9:58 starts at 9:58 and counts 2 minutes.
                if (!isAlive && ev is not (
                    Event.StartUp or 
                    Event.CloseDown))
                {
                    var startTime = timestamp - interval;
                    if (startTime < fromTime)
                    {
                        startTime = fromTime;
                    }
                    if (prevTimestamp is not null && startTime < prevTimestamp)
                    {
                        startTime = prevTimestamp.Value;
                    }
                    timeLength = timestamp - startTime;

                    isAlive = true;
                    implicitStartTime = startTime;
                    currentContext.StartSession(StateContext.Reason.ImplicitStart, startTime);
                }

                if (ev is Event.State1 or Event.State2)
                {
                    var state = (State)ev;
                    if (currentState != state)
                    {
                        if (currentState == State.None)
                        {
                            currentContext.AddTimeLength(timeLength);
                            // The none-state context's pending session and time carry over to this
                            // state, replacing the empty context created for it.
                            stateContexts[state] = noneStateContext;
                            noneStateContext = null!;
                            currentContext = stateContexts[state];
                        }
                        else if (implicitStartTime is not null)
                        {
                            // The machine was down before this event, so the whole implicit start
                            // belongs to the new state and the old context records nothing.
                            currentContext.StartSession(StateContext.Reason.NotSpecified, implicitStartTime.Value);

                            currentContext = stateContexts[state];
                            currentContext.TransitionCount++;
                            currentContext.StartSession(StateContext.Reason.ImplicitStart, implicitStartTime.Value);
                            currentContext.AddTimeLength(timeLength);
                        }
                        else
                        {
                            // With no observed transition, the switch is placed halfway between
                            // the events and the capped gap is split evenly: events 4 minutes
                            // apart give each state 2 minutes.
                            var switchTimestamp = prevTimestamp!.Value + (timestamp - prevTimestamp.Value) / 2;
                            currentContext.AddTimeLength(timeLength / 2);
                            currentContext.DoneSession(StateContext.Reason.ImplicitStateChange, switchTimestamp);

                            currentContext = stateContexts[state];
                            currentContext.TransitionCount++;
                            currentContext.StartSession(StateContext.Reason.ImplicitStateChange, switchTimestamp);
                            currentContext.AddTimeLength(timeLength / 2);
                        }

                        currentState = state;
                    }
                    else
                    {
                        currentContext.AddTimeLength(timeLength);
                    }
                }
                else if (ev is Event.State1ToState2 or Event.State2ToState1)
                {
                    // The gap before an explicit transition belongs to the state being left.
                    currentContext.AddTimeLength(timeLength);

                    var state = ev == Event.State1ToState2 ? State.State2 : State.State1;
                    if (currentState == State.None)
                    {
                        // With no prior state, the state being left is inferred from the event,
                        // and the none-state context becomes its context and closes its session
                        // here.
                        var noneState = ev == Event.State1ToState2 ? State.State1 : State.State2;
                        stateContexts[noneState] = noneStateContext;
                        noneStateContext.DoneSession(StateContext.Reason.StateChange, timestamp);
                        noneStateContext = null!;
                    }
                    else if (currentState != state)
                    {
                        // When already in the target state this is skipped, and StartSession below
                        // restarts the open session while keeping its time.
                        currentContext.DoneSession(StateContext.Reason.StateChange, timestamp);
                    }

                    currentContext = stateContexts[state];
                    currentContext.TransitionCount++;
                    currentContext.StartSession(StateContext.Reason.StateChange, timestamp);

                    currentState = state;
                }
                else if (ev == Event.CloseDown)
                {
                    // A CloseDown while down is ignored.
                    if (isAlive)
                    {
                        currentContext.AddTimeLength(timeLength);
                        currentContext.DoneSession(StateContext.Reason.PowerDown, timestamp);
                        isAlive = false;
                    }
                }
                else if (ev == Event.StartUp)
                {
                    if (!isAlive)
                    {
                        isAlive = true;
                        // The gap before a StartUp from down is not counted.
                        currentContext.StartSession(StateContext.Reason.PowerUp, timestamp);
                    }
                    else
                    {
                        currentContext.AddTimeLength(timeLength);
                    }
                }
                else if (ev == Event.LandMark)
                {
                    currentContext.AddTimeLength(timeLength);
                }

                // Event.None matches no branch, so its gap is dropped, though it can still trigger
                // an implicit start and it moves prevTimestamp.
                prevTimestamp = timestamp;
            }

            // A machine still up is assumed to run one more interval, clamped to toTime: last
            // event 10:00, 5-minute interval and toTime 10:03 add 3 minutes.
            if (isAlive)
            {
                var lastActivePoint = prevTimestamp!.Value;
                var endTime = lastActivePoint + interval;
                if (endTime > toTime)
                {
                    endTime = toTime;
                }

                var lastSessionLength = endTime - lastActivePoint;
                currentContext.AddTimeLength(lastSessionLength);
                currentContext.DoneSession(StateContext.Reason.ImplicitEnd, endTime);
            }

            // The none-state context is null if any state was identified; otherwise both state
            // contexts are the empty ones created above.
            return (
                stateContexts[State.State1], 
                stateContexts[State.State2], 
                noneStateContext
            );
        }
    }
}
