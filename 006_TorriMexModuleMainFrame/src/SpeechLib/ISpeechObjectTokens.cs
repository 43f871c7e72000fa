using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    ///The ISpeechObjectTokens interface returns a collection
    /// of ISpeechObjectToken objects,to be retrived by index number.
    /// </summary>
    [DefaultMember("Item")]
    [Guid("9285B776-2E7B-4BC0-B53E-580EB6FA967F")]
    [TypeIdentifier]
    [ComImport]
    public interface ISpeechObjectTokens : IEnumerable
    {
        /// <summary>
        /// 属性 Item
        /// <para>Array of objects for this collection.</para>
        /// </summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        SpObjectToken Item([In] int Index);
    }
}
