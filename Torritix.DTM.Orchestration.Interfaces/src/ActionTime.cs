/*
 * Represents when an orchestration action runs: either a specific time of day, or one of two
 * markers, Realtime and OnStartup. Both constructors are private, so outside code gets instances
 * from the shared static values or from Parse. Parse maps the four names to those shared instances
 * and reads any other string as a time of day. ToString writes the same names, so named values
 * survive a round trip through text.
 */
using Torritix.TechHub.Sdk.Common;
using System;

namespace Torritix.DTM.Orchestration {
    internal enum ActionTimeFlavor {
        SpecificTime = 1,
        Realtime = 2,
        OnStartup = 3,
    }

    [System.Diagnostics.DebuggerStepThrough]
    public class ActionTime : IEquatable<ActionTime> {
        public static readonly ActionTime Midday = new(new TimeOnly(hour: 12, minute: 0));
        public static readonly ActionTime Midnight = new(new TimeOnly(hour: 0, minute: 0));
        public static readonly ActionTime Realtime = new(ActionTimeFlavor.Realtime);
        public static readonly ActionTime OnStartup = new(ActionTimeFlavor.OnStartup);

        private readonly ActionTimeFlavor _flavor;
        private readonly TimeOnly _time;

        private ActionTime(TimeOnly time) {
            _time = time;
            _flavor = ActionTimeFlavor.SpecificTime;
        }

        private ActionTime(ActionTimeFlavor flavor) {
            EnumValidator.Validate(flavor);

            // Markers keep TimeOnly.MinValue as their time, so equality and hashing tell them
            // apart only by flavor. A specific time must be built through the TimeOnly
            // constructor.
            if (flavor is ActionTimeFlavor.SpecificTime) {
                throw new InvalidOperationException();
            }

            (_time, _flavor) = (TimeOnly.MinValue, flavor);
        }

        /// <summary>
        /// Only specific times convert. Realtime or OnStartup throw InvalidCastException, so
        /// callers should check IsSpecificTime first.
        /// </summary>
        public static implicit operator TimeOnly(ActionTime o) => o._flavor is ActionTimeFlavor.SpecificTime ? o._time : throw new InvalidCastException();

        public bool IsSpecificTime() => _flavor is ActionTimeFlavor.SpecificTime;
        public bool IsRealtime() => _flavor is ActionTimeFlavor.Realtime;
        public bool IsOnStartup() => _flavor is ActionTimeFlavor.OnStartup;

        #region IEquatable<ActionTime> and object.Equals implementations
        /// <summary>
        /// Both fields are compared because Midnight and Realtime both hold 00:00, and comparing
        /// time alone would make them equal. A null rhs makes the lifted comparison false.
        /// </summary>
        public bool Equals(ActionTime? rhs) => _time == rhs?._time && _flavor == rhs?._flavor;
        public static bool operator ==(ActionTime lhs, ActionTime rhs) => lhs is null ? rhs is null : lhs.Equals(rhs);
        public static bool operator !=(ActionTime lhs, ActionTime rhs) => !(lhs == rhs);
        public override bool Equals(object? o) => o is ActionTime rhs && Equals(rhs);

        public override int GetHashCode() {
            var hashCodeA = 92837;
            return ((92821 * hashCodeA) + _time.GetHashCode()) * hashCodeA + _flavor.GetHashCode();
        }
        #endregion IEquatable<ActionTime> and object.Equals implementations

        /// <summary>
        /// Times equal to 12:00 or 00:00 print as their names, which Parse maps back to the shared
        /// instances. Other times use the "r" format.
        /// </summary>
        public override string ToString() => _flavor switch {
            ActionTimeFlavor.SpecificTime => _time == Midday._time
                ? "Midday"
                : _time == Midnight._time
                    ? "Midnight"
                    : _time.ToString("r"),
            ActionTimeFlavor.Realtime => "Realtime",
            ActionTimeFlavor.OnStartup => "OnStartup",
            _ => throw new InvalidOperationException()
        };

        public static ActionTime Parse(string s) {
            try {
                return s switch {
                    "Midday" => Midday,
                    "Midnight" => Midnight,
                    "Realtime" => Realtime,
                    "OnStartup" => OnStartup,
                    _ => new ActionTime(TimeOnly.Parse(s))
                };
            } catch (Exception) {
                // Any failure, including null input or an unparsable time, is rethrown as
                // InvalidOperationException naming the input.
                throw new InvalidOperationException($"\"{s}\" cannot be parsed to an ActionTime");
            }
        }

        /// <summary>
        /// Wraps Parse, returning false with a null result instead of throwing.
        /// </summary>
        public static bool TryParse(string s, out ActionTime? actionTime) {
            try {
                actionTime = Parse(s);
                return true;
            } catch (Exception _) {
                actionTime = null;
                return false;
            }
        }
    }
}
