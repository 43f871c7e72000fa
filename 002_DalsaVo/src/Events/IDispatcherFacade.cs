using System;

namespace DalsaVo.Events
{
    /// <summary>
    /// This interface is intended for use by classes that wish to allow a 
    /// <see cref="EventBase"/> to dispatch calls to it's subscribers 
    /// in a special context, such as the UI thread.
    /// </summary>
    public interface IDispatcherFacade
    {
        /// <summary>
        /// Queues the method with one argument on the dispatcher's context instead of calling it
        /// directly.
        /// </summary>
        void BeginInvoke(Delegate method, object arg);
    }
}
