/*
 * Main window whose code-behind only loads its XAML layout through InitializeComponent.
 */
using TorriMex.Basic;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.MainView
{
    /// <summary>
    /// Shell.xaml 的交互逻辑
    /// </summary>
    public partial class Shell : Window
    {
        public Shell()
        {
            InitializeComponent();
            
        }
    }
}
