using System.Windows.Controls;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// The add/edit/delete/refresh bar, the grid and the page box of a DataGridWindowViewModelBase.
    /// </summary>
    public partial class DataGridPanel : UserControl
    {
        public DataGridPanel()
        {
            InitializeComponent();
        }
    }
}
