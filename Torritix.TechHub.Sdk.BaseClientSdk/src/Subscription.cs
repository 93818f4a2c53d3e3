using System;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.BaseClientSdk
{
    /// <summary>
    /// This object represents an open datatype subscription. You can use it to cancel the subscription or use it in the event
    /// that you made an observable feed and are implementing <see cref="IDisposable.Dispose"/>.
    /// </summary>
    public class Subscription : IEquatable<Subscription>
    {
        /// <summary>
        /// Identity comes from this id alone, so two subscriptions compare equal only when they
        /// share one instance's id.
        /// </summary>
        private readonly DatatypeSubscriptionId _id;

        /// <summary>
        /// Cancellation is delegated; this class never tracks whether the subscription was already
        /// cancelled.
        /// </summary>
        internal CancelSubscription _cancelSubscription;
        internal IObserver<DatatypeStreamingArg> Observer { get; init; }

        internal Subscription(IObserver<DatatypeStreamingArg> observer, CancelSubscription cancel)
        {
            _id = DatatypeSubscriptionId.New();
            Observer = observer;
            _cancelSubscription = cancel;
        }

        /// <summary>
        /// Used when no observer feed exists, so Observer stays null for callback-based
        /// subscriptions.
        /// </summary>
        internal Subscription(CancelSubscription cancel)
            : this(null, cancel)
        {
        }

        public Task<bool> CancelAsync()
            => _cancelSubscription();

        /// <summary>
        /// The exact runtime type must match, so a derived subscription never equals a base one
        /// even with a matching id.
        /// </summary>
        public override bool Equals(object? obj)
            => obj is not null && GetType().Equals(obj.GetType()) && Equals(obj as Subscription);

        public bool Equals(Subscription? subscription)
            => subscription is not null && _id == subscription._id;

        public override int GetHashCode()
            => _id.GetHashCode();

        /// <summary>
        /// A null left side compares equal only to another null, so no null dereference happens.
        /// </summary>
        public static bool operator ==(Subscription? lhs, Subscription? rhs)
        {
            if (lhs is not null)
                return lhs.Equals(rhs);

            return rhs is null;
        }

        public static bool operator !=(Subscription? lhs, Subscription? rhs)
            => !( lhs == rhs );
    }
}
