using System;

namespace DalsaVo.Events
{
    /// <summary>
    /// Defines an invocable object that may or may not keep a hard
    /// reference to its target based on whether a static or instance
    /// method was supplied.
    /// </summary>
    public interface IDelegateReference
    {
        /// <summary>
        /// Returns the delegate stored by an implementor of the
        /// interface.
        /// </summary>
        Delegate Target { get; }
    }
}
