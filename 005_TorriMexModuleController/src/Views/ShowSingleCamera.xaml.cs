/*
 * Window implementing IWindow whose constructor does nothing but load the content declared in
 * XAML.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Controller.Views
{
    /// <summary>
    /// ShowSingleCamera.xaml 的交互逻辑
    /// </summary>
    public partial class ShowSingleCamera : Window, IWindow
    {
        public ShowSingleCamera()
        {
            // Creates the XAML elements; later code relies on this ordering.
            InitializeComponent();
        }
    }
}
