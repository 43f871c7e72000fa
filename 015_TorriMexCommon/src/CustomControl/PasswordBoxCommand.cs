/*
 * Setting the attached Command on a PasswordBox hooks its PasswordChanged event, and each later
 * change executes the command then attached, passing the password as plain text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorriMex.Common.CustomControl
{
    /// <summary>
    /// PasswordBox.Password cannot be bound, so each change of the password executes the attached
    /// command with the new password.
    /// </summary>
    public static class PasswordBoxCommand
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command",
            typeof(ICommand), typeof(PasswordBoxCommand), new PropertyMetadata(null, commandChanged));

        public static ICommand GetCommand(DependencyObject d)
        {
            return (ICommand)d.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(CommandProperty, value);
        }

        private static void commandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Throws InvalidCastException if the property is set on anything but a PasswordBox.
            PasswordBox box = (PasswordBox)d;
            // Removing first keeps a single handler when the command is set more than once.
            box.PasswordChanged -= passwordChanged;
            box.PasswordChanged += passwordChanged;
        }

        private static void passwordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = (PasswordBox)sender;
            // The command is read at each change, so replacing it takes effect at once.
            GetCommand(box).Execute(box.Password);
        }
    }
}
