/*
 * Gives a TreeViewItem a double-click handler, and IBehaviorCreator.Create lets a factory make a
 * new instance on each call. The handler leaves e.Handled false, so the double-click keeps routing
 * to parent elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using TorriMex.Common.Behaviors;
using TorriMex.Module.MainFrame.ViewModels;

namespace TorriMex.Module.MainFrame.Behaviors
{
    /// <summary>
    /// TreeViewItem的双击事件响应
    /// </summary>
    public class TreeviewItemBehaviour : Behavior<TreeViewItem>, IBehaviorCreator
    {
        public Behavior Create()
        {
            return new TreeviewItemBehaviour();
        }

        protected override void OnAttached()
        {
            AssociatedObject.MouseDoubleClick += AssociatedObject_MouseDoubleClick;
        }

        private void AssociatedObject_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeViewModel model = AssociatedObject.DataContext as TreeViewModel;
            if (model != null)
            {
            }
            e.Handled = false;
        }
    }
}
