using System.Collections.Generic;
using System.Linq;

namespace NGA.NotificationPlugin
{
    using System;

    /// <summary>
    /// Provides an ordered priority queue for elements with associated priorities.
    /// </summary>
    /// <typeparam name="TElement">The type of elements in the queue.</typeparam>
    /// <typeparam name="TPriority">The type of priorities. Must be an enum type.</typeparam>
    public class OrderedPriorityQueue<TElement, TPriority> where TPriority : Enum
    {
        /// <summary>
        /// SortedDictionary keeps priorities in enum order, and each bucket is FIFO, so elements of
        /// equal priority come out in insertion order.
        /// </summary>
        private readonly SortedDictionary<TPriority, Queue<TElement>> _elementsByPriority = new SortedDictionary<TPriority, Queue<TElement>>();

        /// <summary>
        /// Enqueues an element into the queue with a the given priority.
        /// </summary>
        /// <param name="element">The element to enqueue.</param>
        /// <param name="priority">The priority of the element.</param>
        public void Enqueue(TElement element, TPriority priority)
        {
            // The bucket for a priority is created lazily on its first enqueue.
            if (!_elementsByPriority.TryGetValue(priority, out var queue))
            {
                queue = new Queue<TElement>();
                _elementsByPriority.Add(priority, queue);
            }

            queue.Enqueue(element);
        }

        /// <summary>
        /// Dequeues an element from the queue with a the given priority.
        /// </summary>
        /// <returns>A tuple containing the dequeued element and its priority, or a default tuple if the queue is empty.</returns>
        public (TElement element, TPriority priority) Dequeue(TPriority priority)
        {
            // Callers pick the priority explicitly. An empty queue or a missing priority yields
            // default, which is (default, default). That is indistinguishable from a stored
            // default element with the enum's zero priority.
            if (_elementsByPriority.Count == 0)
            {
                return default;
            }

            if (_elementsByPriority.TryGetValue(priority, out var queue))
            {
                if (queue.Count > 0)
                {
                    TElement element = queue.Dequeue();

                    // Empty buckets are removed so that the dictionary's Count stays zero exactly
                    // when no elements remain.
                    if (queue.Count == 0)
                    {
                        _elementsByPriority.Remove(priority);
                    }

                    return (element, priority);
                }
            }

            return default;
        }

        /// <summary>
        /// Gets the number of elements in the queue.
        /// </summary>
        public int Count => _elementsByPriority.Values.Sum(q => q.Count);

        /// <summary>
        /// Try Peeks at the element with the specified priority without dequeuing it.
        /// </summary>
        /// <returns>The element at the specified queue, or the default value if the queue is empty or the specified priority is not found.</returns>
        public TElement TryPeek(TPriority priority)
        {
            if (_elementsByPriority.Count == 0 || !_elementsByPriority.TryGetValue(priority, out var queue))
            {
                return default;
            }

            return queue.Count > 0 ? queue.Peek() : default;
        }


        /// <summary>
        /// Checks if any element is present in the queue
        /// </summary>
        /// <returns>True or False</returns>
        public bool Any()
        {
            return _elementsByPriority.Values.Any(q => q.Count > 0);
        }
    }
}
