/*
 * Static helpers that show a message box with an icon chosen by kind. Every public call goes
 * through show, which builds a ShowMessageViewModel on the application dispatcher and returns
 * whether yes was chosen. Error, Info and Waiting discard that answer; only Confirm returns it.
 */
using TorriMex.Module.Message.Dialog;
using TorriMex.Module.Message.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TorriMex.Module.Message
{
    /// <summary>
    /// Every box is modal and runs on the UI thread, whichever thread calls; msgCall does not wait
    /// for it.
    /// </summary>
    public static class UserMessageBox
    {
        public enum UserMessageBoxType
        {
            Error,
            Info,
            Msg
        }

        /// <summary>
        /// Waiting and Warning share one image; a kind missing here would throw
        /// KeyNotFoundException in show.
        /// </summary>
        private static readonly Dictionary<UserMessageType, string> icons = new Dictionary<UserMessageType, string>
        {
            { UserMessageType.Info, "/TorriMex.Common;Component/Resources/images/online_i.png" },
            { UserMessageType.Error, "/TorriMex.Common;Component/Resources/images/alarm_i.png" },
            { UserMessageType.Warning, "/TorriMex.Common;Component/Resources/images/warning_i.png" },
            { UserMessageType.Waiting, "/TorriMex.Common;Component/Resources/images/warning_i.png" }
        };

        public static void Error(string content, string title)
        {
            show(content, title, UserMessageType.Error);
        }

        public static void Info(string content, string title)
        {
            show(content, title, UserMessageType.Info);
        }

        public static void Waiting(string content, string title)
        {
            show(content, title, UserMessageType.Waiting);
        }

        public static bool Confirm(string content, string title)
        {
            return show(content, title, UserMessageType.Warning);
        }

        public static void msgCall(string content, string title, UserMessageBoxType type)
        {
            // Msg and Info both map to the Info kind; only Error keeps its own.
            var kind = type == UserMessageBoxType.Error ? UserMessageType.Error : UserMessageType.Info;
            Application.Current.Dispatcher.BeginInvoke(new Action(() => show(content, title, kind)));
        }

        private static bool show(string content, string title, UserMessageType type)
        {
            // Dispatcher.Invoke runs the callback at once on the UI thread and otherwise blocks
            // the calling thread until the dialog closes.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var vm = new ShowMessageViewModel(content, title, icons[type], type);
                vm.ShowDialog();
                // Read after ShowDialog returns, so it holds the user's final choice.
                return vm.bSelectedYes;
            });
        }
    }
}
