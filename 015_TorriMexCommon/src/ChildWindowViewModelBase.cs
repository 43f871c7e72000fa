using System.Windows;
using TorriMex.Common.Dialog;
using Unity;

namespace TorriMex.Common
{
    /// <summary>
    /// View model of a child window: the IWindow registered under the window name is resolved when
    /// the view model is built and gets the view model as its DataContext when it is shown, after
    /// the subclass constructor has filled what the view binds.
    /// </summary>
    public class ChildWindowViewModelBase : ViewModelBase
    {
        private IWindow window;
        private bool userClosing;

        public ChildWindowViewModelBase(string windowName)
        {
            window = container.Resolve<IWindow>(windowName);
            ShowMin = true;
        }

        public bool MakeChange { get; set; }

        /// <summary>
        /// Whether the window offers the minimise button.
        /// </summary>
        public bool ShowMin { get; set; }

        /// <summary>
        /// Window position; a negative value leaves the placement to the window.
        /// </summary>
        public virtual int Top
        {
            get { return -1; }
        }

        public virtual int Left
        {
            get { return -1; }
        }

        /// <summary>
        /// Whether the window can be resized and maximised.
        /// </summary>
        protected virtual bool CanChangeWindowState
        {
            get { return false; }
        }

        public virtual void Show()
        {
            prepareWindow();
            if (window != null)
                window.Show();
        }

        public virtual bool? ShowDialog()
        {
            prepareWindow();
            return window == null ? null : window.ShowDialog();
        }

        /// <summary>
        /// Closes and drops the window; a window the user closes comes here before it goes and
        /// stays open when an override returns without calling base.Close().
        /// </summary>
        public virtual void Close()
        {
            var current = window;
            window = null;
            if (current != null && !userClosing)
                current.Close();
        }

        /// <summary>
        /// Applies the placement and, unless the view sets its own, the resize mode; doLoading runs
        /// before the window appears and may already close it.
        /// </summary>
        private void prepareWindow()
        {
            var current = window as Window;
            if (window != null)
                window.DataContext = this;
            if (current != null)
            {
                if (current.ReadLocalValue(Window.ResizeModeProperty) == DependencyProperty.UnsetValue)
                    current.ResizeMode = CanChangeWindowState ? ResizeMode.CanResize : ShowMin ? ResizeMode.CanMinimize : ResizeMode.NoResize;
                if (Top >= 0 && Left >= 0)
                {
                    current.WindowStartupLocation = WindowStartupLocation.Manual;
                    current.Top = Top;
                    current.Left = Left;
                }
                current.Closing += (sender, e) =>
                {
                    if (!e.Cancel && window == current)
                    {
                        userClosing = true;
                        Close();
                        userClosing = false;
                        e.Cancel = window == current;
                    }
                };
            }
            doLoading();
        }
    }
}
