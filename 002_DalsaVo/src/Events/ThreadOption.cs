/*
 * Two thread choices: the publisher's thread or a background thread.
 */
namespace DalsaVo.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        BackgroundThread
    }
}
