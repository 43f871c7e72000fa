/*
 * Queues items from any thread onto one background consumer thread, which calls doHandlerAction on
 * each item in arrival order.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace DalsaVo
{
    /// <summary>
    /// Hands queued objects, in order, to doHandlerAction on one background thread.
    /// </summary>
    public class SingleThreadHandler<T>
    {
        private readonly BlockingCollection<T> queue = new BlockingCollection<T>();

        public Action<T> doHandlerAction;

        public SingleThreadHandler()
        {
            Thread thread = new Thread(() =>
            {
                foreach (T item in queue.GetConsumingEnumerable())
                    doHandlerAction?.Invoke(item);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void handleOjbect(T obj)
        {
            queue.Add(obj);
        }
    }
}
