using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    /// The DispId on each member has to match the speech engine's dispatch table, or late-bound
    /// calls hit the wrong member. The getter and setter of a property must keep the same DispId
    /// too.
    /// </summary>
    [TypeIdentifier]
    [Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
    [ComImport]
    public interface ISpeechVoice
    {
        /// <summary>
        /// 属性 Voice
        /// <para>After Speak is called, this is the voice used, either the default or the one specified with Speak.</para>
        /// </summary>
        [DispId(2)]
        SpObjectToken Voice { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

        /// <summary>
        /// 属性 Rate
        /// <para>Current speaking rate.</para>
        /// </summary>
        [DispId(5)]
        int Rate { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(5)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        /// <summary>
        /// 属性 Volume
        /// <para>0 to 100, current speak volume.</para>
        /// </summary>
        [DispId(6)]
        int Volume { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        /// <summary>
        /// 方法 Speak
        /// <para>Speaks the input text string, which may contain XML markup.</para>
        /// </summary>
        /// <param name="Text">Text or XML to be spoken.</param>
        /// <param name="Flags">Logically defines multiple states for this object.</param>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Speak([In][MarshalAs(UnmanagedType.BStr)] string Text, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);

        /// <summary>
        /// 方法 GetVoices
        /// <para>Returns an ISpeechObjectTokens collection containing the speech voices registrered on the system.</para>
        /// </summary>
        /// <param name="RequiredAttributes">Attributes required to select a speech voice, which are stored in the ISpeechVoice voice descriptor.</param>
        /// <param name="OptionalAttributes">Attributes optional to select a speech voice, which are stored in the ISpeechVoice voice descriptor.</param>
        /// <returns>Set of ISpeechObjectToken tokens for the specified voices.</returns>
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ISpeechObjectTokens GetVoices([In][MarshalAs(UnmanagedType.BStr)] string RequiredAttributes = "", [In][MarshalAs(UnmanagedType.BStr)] string OptionalAttributes = "");
    }
}
