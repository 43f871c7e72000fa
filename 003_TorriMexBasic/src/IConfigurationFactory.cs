/*
 * Creates IConguration instances through one argument-less method.
 */
namespace TorriMex.Basic
{
    public interface IConfigurationFactory
    {
        IConguration CreateConfigure();
    }
}
