namespace TorriMex.Common.Dialog
{
    /// <summary>
    /// A view registered in the container under its window name; ChildWindowViewModelBase resolves
    /// it by that name and becomes its DataContext.
    /// </summary>
    public interface IWindow
    {
        void Show();
        void Close();
        bool Activate();
        object DataContext { get; set; }
        bool? ShowDialog();
    }
}
