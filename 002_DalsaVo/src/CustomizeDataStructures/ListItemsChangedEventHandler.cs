namespace DalsaVo.CustomizeDataStructures
{
    /// <summary>
    /// Defines an event handler for the ItemsChanged event of a collection.
    /// The event is intended to occur when one or more elements were added or removed from the collection.
    /// </summary>
    /// <typeparam name="T">The type of the item of the collection.</typeparam>
    /// <param name="sender">The object that raised the event.</param>
    /// <param name="args">The <see cref="ItemsChangedEventArgs{T}"/> object that contains the items added or removed.</param>
    public delegate void ListItemsChangedEventHandler<T>(object sender, ItemsChangedEventArgs<T> args);
}
