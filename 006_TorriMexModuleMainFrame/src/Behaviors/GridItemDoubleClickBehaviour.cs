/*
 * Runs the global confirm-event command when a data grid row is double-clicked. It also declares
 * an attached DoubleClickCommand property with static getter and setter. The double-click handler
 * calls GlobalCommands.ConfirmEventCommand with no argument, whichever row was clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using TorriMex.Module.MainFrame.Commands;

namespace TorriMex.Module.MainFrame.Behaviors
{
    public class GridItemDoubleClickBehaviour:Behavior<DataGridRow>
    {
        
        public static void SetDoubleClickCommand(UIElement element, ICommand value)
        {
            element.SetValue(DoubleClickCommandProperty, value);
        }
        public static ICommand GetDoubleClickCommand(UIElement element)
        {
            return (ICommand)element.GetValue(DoubleClickCommandProperty);
        }

        /// <summary>
        /// Registered as attached with no metadata, so its default value is null.
        /// </summary>
        public static DependencyProperty DoubleClickCommandProperty =
       DependencyProperty.RegisterAttached("DoubleClickCommand", typeof(ICommand), typeof(GridItemDoubleClickBehaviour), null);

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.MouseDoubleClick += AssociatedObject_MouseDoubleClick;
        }
        void AssociatedObject_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            GlobalCommands.ConfirmEventCommand.Execute();
        }
    }
}
