/*
 * Hooks a ComboBox so that every selection change runs the bound SelectedChangedCommand. The
 * command receives the Parms string as its parameter, not the selected item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Input;


namespace TorriMex.Module.Controller.Behaviors
{
    /// <summary>
    /// Commbox 行为，用于Commbox的 选项改变时触发命令。
    /// 命令参数通过Parms 传递
    /// </summary>
    public class ComboBoxCommandBehavior : Behavior<ComboBox>
    {

        public ICommand SelectedChangedCommand
        {
            get { return (ICommand)GetValue(SelectedChangedCommandProperty); }
            set { this.SetValue(SelectedChangedCommandProperty, value); }
        }

        /// <summary>
        /// Parms defaults to null, so without a binding the command is executed with a null
        /// parameter.
        /// </summary>
        public static readonly DependencyProperty ParmsProperty = DependencyProperty.Register("Parms", typeof(string), typeof(ComboBoxCommandBehavior), new UIPropertyMetadata(null));

        public string Parms
        {
            get { return (string)GetValue(ParmsProperty); }
            set { this.SetValue(ParmsProperty, value); }
        }

        public static readonly DependencyProperty SelectedChangedCommandProperty =
           DependencyProperty.Register("SelectedChangedCommand", typeof(ICommand), typeof(ComboBoxCommandBehavior), new PropertyMetadata(null));

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no command bound, selection changes are ignored. CanExecute is not checked
            // before Execute.
            if (this.SelectedChangedCommand != null)
            {
                SelectedChangedCommand.Execute(Parms);
            }
        }

    }

}
