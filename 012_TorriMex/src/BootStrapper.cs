/*
 * Drives Prism's Unity startup for the application. The container is created first and handed to
 * ViewModelBase and UnityContainerBase, and eight modules are listed in a catalog built in code.
 * The Shell window is resolved, given a resolved ShellViewModel as its DataContext and made the
 * main window. Once the modules are initialized, the login view is shown. Exit and
 * HandlerException publish ExitEvent and ExceptionEvent through the event aggregator.
 */
using TorriMex.Common;
using TorriMex.Common.Events.Application;
using TorriMex.MainView;
using TorriMex.MainView.ViewModels;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using System;
using System.Windows;


namespace TorriMex
{

    public class BootStrapper : UnityBootstrapper
    {
        /// <summary>
        /// Resolved from the container on each access rather than stored in a field.
        /// </summary>
        private IEventAggregator EventAggregator
        {
            get
            {
                return Container.Resolve<IEventAggregator>();
            }
        }

        protected override DependencyObject CreateShell()
        {
            var shell = Container.Resolve<Shell>();
            var svm = Container.Resolve<ShellViewModel>();
            shell.DataContext = svm;

            Application.Current.MainWindow = shell;
            return shell;

        }
        protected override IUnityContainer CreateContainer()
        {
            var container = base.CreateContainer();
            // Both static initializers run before the container is returned, because Prism creates
            // the container before the shell, and CreateShell then resolves ShellViewModel, a
            // ViewModelBase.
            ViewModelBase.InitContainer(container);
            UnityContainerBase.InitContainer(container);
            return container;
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            //加载模块
            ModuleCatalog mc = new ModuleCatalog();
            mc.AddModule(typeof(Module.User.UserModule));
            mc.AddModule(typeof(Module.Message.MessageModule));
            mc.AddModule(typeof(Module.Controller.ControllerModule));
            mc.AddModule(typeof(Module.Region.RegionModule));
            mc.AddModule(typeof(Module.MainFrame.MainFrameModule));
            mc.AddModule(typeof(Module.AccessSystem.AccessSystemModule));
            mc.AddModule(typeof(Module.Charts.ChartsModule));
            mc.AddModule(typeof(Module.NewAccessSystem.NewAccessModule));

            return mc;
        }

        protected override void InitializeModules()
        {
            base.InitializeModules();

            // Runs after base.InitializeModules so the User module's types are registered; the
            // shell itself stays hidden until login succeeds.
            var loginViewModel = Container.Resolve<Module.User.ViewModels.LoginViewModel>();
            loginViewModel.Show();
        }
        
        public void Exit(int exitCode)
        {
            EventAggregator.GetEvent<ExitEvent>().Publish(exitCode);
        }
        public void HandlerException(Exception ex)
        {
            EventAggregator.GetEvent<ExceptionEvent>().Publish(ex);
        }
    }
}
