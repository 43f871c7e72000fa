/*
 * Attached to a DataGrid, it rebuilds the grid's columns each time Columns is set. Each row of the
 * two-dimensional array becomes one read-only text column, with index 0 as the header and index 1
 * as the binding path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace TorriMex.Module.MainFrame.Behaviors
{
    /// <summary>
    /// Gives the grid one text column for each header and binding path of Columns, as the list
    /// windows add theirs in doInitDataGrid.
    /// </summary>
    public class InqueryColumnsBehaviour : Behavior<DataGrid>
    {
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(string[,]), typeof(InqueryColumnsBehaviour), new PropertyMetadata(null, columnsChanged));

        public string[,] Columns
        {
            get { return (string[,])GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        private static void columnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataGrid grid = ((InqueryColumnsBehaviour)d).AssociatedObject;
            string[,] columns = e.NewValue as string[,];
            // Does nothing when no grid is attached yet or the new value is null, so the existing
            // columns stay as they are.
            if (grid == null || columns == null)
                return;
            grid.Columns.Clear();
            // Example: {{"Name","name"},{"Time","time"}} gives two columns, Name bound to name and
            // Time bound to time.
            for (int i = 0; i < columns.GetLength(0); i++)
                grid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = columns[i, 0], Binding = new Binding(columns[i, 1]) });
        }
    }
}
