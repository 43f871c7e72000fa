using System.Windows.Controls;

namespace TorriMex.Common.CustomControl
{
    /// <summary>
    /// The title, add/edit/delete/refresh bar, grid and page box of a DataGridWindowViewModelBase.
    /// </summary>
    public partial class DataGridPanel : UserControl
    {
        public DataGridPanel()
        {
            InitializeComponent();
        }
    }
}
