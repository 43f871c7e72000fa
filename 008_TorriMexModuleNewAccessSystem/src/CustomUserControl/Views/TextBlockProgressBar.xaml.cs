/*
 * A WPF user control whose code-behind loads its XAML layout and otherwise only writes diagnostic
 * messages to the console from its change, coerce and validate handlers.
 */
namespace TorriMex.Module.NewAccessSystem.CustomUserControl.Views
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// TextBlockProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class TextBlockProgressBar : UserControl
    {
        private Timer timer;

        static TextBlockProgressBar()
        {
        }

        public TextBlockProgressBar()
        {
            // Builds the layout defined in the XAML; named elements are not available until this
            // returns.
            InitializeComponent();
        }

        /// <summary>
        /// Logs a fixed message and ignores both sender and event arguments.
        /// </summary>
        public void dataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Console.WriteLine("dataContext is changed");
        }


        private static void progressBarInfoPropertyChanged(
            DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            Console.WriteLine("最后的属性值： {0} 并设置了控件的绑定数据源", args.NewValue);
        }

        private static object progressBarInfoCoerceValue(DependencyObject d, object value)
        {
            // Returns the incoming value unchanged after logging it, so no clamping or adjustment
            // happens here.
            Console.WriteLine("属性值： {0} 修改值：***", value);
            return value;
        }

        private static bool progressBarInfoIsValidValue(object value)
        {
            Console.WriteLine("验证新属性： {0}", value);
            // Accepts every value, including null.
            return true;
        }

    }

}
