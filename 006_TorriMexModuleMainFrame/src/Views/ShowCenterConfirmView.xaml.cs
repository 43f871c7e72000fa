/*
 * ShowCenterConfirmView window implementing IWindow; a double-click finds the window's
 * ShowCenterConfirmViewModel and calls OpenDoor on its CurrentItem.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorriMex.Common.Dialog;
using TorriMex.Module.MainFrame.ViewModels;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// ShowCenterConfirmView.xaml 的交互逻辑
    /// </summary>
    public partial class ShowCenterConfirmView : Window, IWindow
    {
        public ShowCenterConfirmView()
        {
            InitializeComponent();
        }



        //双击事件
        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Window window = Window.GetWindow(this);
            // Does nothing unless a window is found and its DataContext is a
            // ShowCenterConfirmViewModel.
            if (window?.DataContext is ShowCenterConfirmViewModel vm)
            {
                MessageBox.Show("拿到 ViewModel：" + vm.GetType().Name);
                // With no CurrentItem the double-click stops after the message box.
                if(vm.CurrentItem != null)
                    vm.CurrentItem.OpenDoor();
            }
        }
    }
}
