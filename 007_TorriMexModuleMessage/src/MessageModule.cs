/*
 * Registers the message and exception windows in the Unity container under the WindowNames keys,
 * and turns each published ExceptionEvent into a log entry and an exception dialog. The dialog is
 * queued with BeginInvoke on the application dispatcher, so showException returns at once whatever
 * thread publishes.
 */
using DalsaVo;
using TorriMex.Common.Dialog;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Message.LogPopup.ViewModels;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Unity;
using System;
using System.Windows;

namespace TorriMex.Module.Message
{
    public class WindowNames
    {
        public const string ShowMessage = "消息";
        public const string ShowException = "异常信息";
    }

    public class MessageModule : IModule
    {
        private IUnityContainer UnityContainer { get; set; }

        public MessageModule(IUnityContainer unityContainer)
        {
            UnityContainer = unityContainer;
        }

        public void Initialize()
        {
            UnityContainer.RegisterType<IWindow, Views.ShowMessage>(WindowNames.ShowMessage);
            UnityContainer.RegisterType<IWindow, Views.ShowException>(WindowNames.ShowException);
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ExceptionEvent>().Subscribe(showException);
        }

        private void showException(Exception ex)
        {
            Logger.Exception("未处理的异常", ex);
            // The log entry is written on the publisher's thread before the dialog is queued, so
            // the exception is recorded even if the dialog never opens.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => new ShowExceptionViewModel(ex).ShowDialog()));
        }
    }
}
