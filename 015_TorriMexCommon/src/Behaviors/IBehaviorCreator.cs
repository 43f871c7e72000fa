using System.Windows.Interactivity;

namespace TorriMex.Common.Behaviors
{
    /// <summary>
    /// Makes a new behaviour for each element it is attached to.
    /// </summary>
    public interface IBehaviorCreator
    {
        Behavior Create();
    }
}
