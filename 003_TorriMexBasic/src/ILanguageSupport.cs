/*
 * Single-method contract, SetLanguage, with no arguments or result.
 */
namespace TorriMex.Basic
{
    public interface ILanguageSupport
    {
        void SetLanguage();     //可以在换初始化语言时自动调用此函数
    }
}
