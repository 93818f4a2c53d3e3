/*
 * Declares a contract for pushing datatype updates to an observer, where the id returned by
 * subscribing is the handle that a later unsubscribe call takes.
 */
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Analytics
{
    public interface IPrivateDataStreamingSupport
    {
        /// <summary>
        /// Each notification the observer receives pairs the datatype id with items tagged by app
        /// id.
        /// </summary>
        ValueTask<DatatypeSubscriptionId> SubscribeToDatatypeAsync(DatatypeId datatypeId, IObserver<(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> increaseInContribution)> observer, CancellationToken ct);

        Task UnsubscribeFromDatatypeAsync(DatatypeSubscriptionId subscriptionId, CancellationToken ct);
    }
}
