/*
 * View model of the exception dialog, opened under WindowNames.ShowException; it binds the message
 * as summary and the full ToString text, with stack trace, as detail.
 */
using TorriMex.Common;
using System;

namespace TorriMex.Module.Message.LogPopup.ViewModels
{
    public class ShowExceptionViewModel : ChildWindowViewModelBase
    {
        public ShowExceptionViewModel(Exception exception)
            : base(WindowNames.ShowException)
        {
            Message = exception.Message;
            Detail = exception.ToString();
        }

        public string Message { get; private set; }

        public string Detail { get; private set; }
    }
}
