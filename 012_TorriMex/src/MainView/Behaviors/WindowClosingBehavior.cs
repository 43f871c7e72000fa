/*
 * Routes a window's Closing event to a bindable ICommand. OnAttached subscribes once, and on each
 * close attempt the command's CanExecute decides whether the close is cancelled.
 */
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Interactivity;
namespace TorriMex.MainView.Behaviors
{
    public class WindowClosingBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty ClosingCommandProperty =
            DependencyProperty.Register(
                "ClosingCommand",
                typeof(ICommand),
                typeof(WindowClosingBehavior),
                new PropertyMetadata(null));

        public ICommand ClosingCommand
        {
            get { return (ICommand)GetValue(ClosingCommandProperty); }
            set { SetValue(ClosingCommandProperty, value); }
        }

        private void AssociatedObject_Closing(object sender, CancelEventArgs e)
        {
            if (ClosingCommand != null)
            {
                // If CanExecute(null) returns false, the close is cancelled and Execute is
                // skipped; with no command bound, the window closes normally.
                e.Cancel = !ClosingCommand.CanExecute(null);
                if(!e.Cancel)
                    ClosingCommand.Execute(null);
            }
        }

        protected override void OnAttached()
        {
            AssociatedObject.Closing += AssociatedObject_Closing;
        }
    }
}
