/*
 * Orders adapters in place by ascending Category and breaks ties with AdapterId's CompareTo. For
 * example, categories 2, 1, 1 come out as the two category-1 adapters in id order, followed by the
 * category-2 one.
 */
using Torritix.Client.Framework.Common;
using Torritix.Policy.Manager.Interfaces;
using System;
using System.Collections.Generic;

namespace Torritix.Policy.Manager.Common
{
    public class HierarchyByCategory : IPolicyAdapterHierarchy, IComparer<IPolicyAdapter>
    {
        public void OrderAdapters(List<IPolicyAdapter> adapters)
        {
            adapters.Sort(this);
        }

        public int Compare(IPolicyAdapter a, IPolicyAdapter b)
        {
            if (a.Category == b.Category)
            {
                return a.AdapterId.CompareTo(b.AdapterId);
            }
            return a.Category <= b.Category ? -1 : 1;
        }
    }
}
