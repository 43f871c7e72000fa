/*
 * Code-behind only loads the XAML; IWindow lets NewAccessModule register it under 请求上传指纹.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 请求上传指纹: RequestUploadFingerViewModel.
    /// </summary>
    public partial class RequestUploadFinger : Window, IWindow
    {
        public RequestUploadFinger()
        {
            InitializeComponent();
        }
    }
}
