/*
 * Reads and writes string values located by a variable list of key strings.
 */
namespace TorriMex.Basic
{
    public interface IConguration
    {
        void setValue(string value, params string[] items);
        string getValue(params string[] items);
    }
}
