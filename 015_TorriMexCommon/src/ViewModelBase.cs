using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using TorriMex.Common.Events.Application;
using Unity;
using Unity.Resolution;

namespace TorriMex.Common
{
    /// <summary>
    /// Base of all view models: the shared container and event aggregator, opening child windows by
    /// view model type, the UI dispatcher, the exit event and the checkList validation.
    /// </summary>
    public class ViewModelBase : NotificationObject, IDataErrorInfo
    {
        internal static IUnityContainer container;

        public static void InitContainer(IUnityContainer c)
        {
            container = c;
        }

        public ViewModelBase()
        {
            EventAggregator.GetEvent<ExitEvent>().Subscribe(OnExit);
        }

        public IEventAggregator EventAggregator
        {
            get { return container.Resolve<IEventAggregator>(); }
        }

        public virtual string Title
        {
            get { return null; }
        }

        /// <summary>
        /// Checks by property name, run in the order they were added; each returns "" when valid.
        /// </summary>
        protected Dictionary<string, Func<string>> checkList = new Dictionary<string, Func<string>>();

        public string this[string columnName]
        {
            get
            {
                Func<string> check;
                return checkList.TryGetValue(columnName, out check) ? check() : null;
            }
        }

        public string Error
        {
            get
            {
                foreach (var check in checkList.Values)
                {
                    var message = check();
                    if (!string.IsNullOrEmpty(message))
                        return message;
                }
                return string.Empty;
            }
        }

        protected bool hasError
        {
            get { return !string.IsNullOrEmpty(Error); }
        }

        /// <summary>
        /// Resolves the view model with the given constructor arguments without showing it.
        /// </summary>
        protected T getDialog<T>(params ParameterOverride[] overrides) where T : ChildWindowViewModelBase
        {
            return container.Resolve<T>(overrides);
        }

        /// <summary>
        /// Shows the view model's window modally and returns the view model once it is closed.
        /// </summary>
        protected T doShowDialog<T>(params ParameterOverride[] overrides) where T : ChildWindowViewModelBase
        {
            var viewModel = getDialog<T>(overrides);
            viewModel.ShowDialog();
            return viewModel;
        }

        protected T doShowWindow<T>(params ParameterOverride[] overrides) where T : ChildWindowViewModelBase
        {
            var viewModel = getDialog<T>(overrides);
            viewModel.Show();
            return viewModel;
        }

        protected virtual void doLoading()
        {
        }

        protected virtual void OnExit(int exitCode)
        {
        }

        protected void InvokeOnUIDispatcher(Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(action);
        }

        protected void InvokeOnUIDispatcher(Delegate method, params object[] args)
        {
            Application.Current.Dispatcher.BeginInvoke(method, args);
        }

        protected void InvokeWaitOnUIDispatcher(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }

        protected void InvokeWaitOnUIDispatcher(Delegate method, params object[] args)
        {
            Application.Current.Dispatcher.Invoke(method, args);
        }
    }
}
