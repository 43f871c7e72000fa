using System;
using System.Collections.Generic;

namespace DalsaVo.CustomizeDataStructures
{
    /// <summary>
    /// The items removed from and added to a collection in one change.
    /// </summary>
    public class ItemsChangedEventArgs<T> : EventArgs
    {
        public ItemsChangedEventArgs(IList<T> removedItems, IList<T> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<T> RemovedItems { get; private set; }

        public IList<T> AddedItems { get; private set; }
    }
}
