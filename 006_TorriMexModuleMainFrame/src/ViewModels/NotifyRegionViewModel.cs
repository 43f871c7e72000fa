/*
 * Owns the system tray icon and its menu: settings, alarm sound toggle, main window, log file and
 * exit. The icon becomes visible after LoginSuccess. The sound item and SwitchAlarmEvent mirror
 * each other: checking publishes the new value, and an incoming event resets the check mark from
 * EnvironmentInfo. The icon is disposed on the exit item, on OnExit and on process exit.
 */
using Microsoft.Practices.Prism.Events;

using System;

using System.Windows.Forms;
using System.Windows;
using System.Drawing;
using TorriMex.Common;
using TorriMex.Common.Events;
using TorriMex.Module.MainFrame.Events;
using TorriMex.Basic;
using TorriMex.Common.Events.Application;
using DalsaVo;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class NotifyRegionViewModel : ViewModelBase
    {

        NotifyIcon icon = new NotifyIcon();

        private ToolStripMenuItem switchVoice;
        private ToolStripMenuItem exit;
        private ToolStripMenuItem mainFrame;
        private ToolStripMenuItem settings;//系统设置
        private ToolStripMenuItem openLogFile;
        /// <summary>
        /// The value the next double click publishes; it starts false and flips after each double
        /// click.
        /// </summary>
        private bool mins = false;

        public NotifyRegionViewModel()
        {
            EventAggregator.GetEvent<LoginSuccess>().Subscribe(refreshAuthorization);
            EventAggregator.GetEvent<SwitchAlarmEvent>().Subscribe(refreshSwitchVoice);
            loadContextMenu();
            // ShellViewModel.OnExit can end the process before OnExit here runs, so the tray icon
            // is also disposed when the process exits.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => icon.Dispose();
        }

        public void refreshAuthorization(object data)
        {
            // A NotifyIcon is hidden by default, so the icon only appears in the tray once a login
            // has succeeded.
            icon.Visible = true;
        }

        private void loadContextMenu()
        {
            // The icon is loaded from a pack URI resource in TorriMex.Common; if the resource is
            // absent, GetResourceStream returns null and the Stream access throws.
            System.IO.Stream iconStream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/TorriMex.Common;Component/Resources/images/ico.ico")).Stream;
            icon.Icon = new System.Drawing.Icon(iconStream);
            icon.DoubleClick += new EventHandler(icon_DoubleClick);

            ContextMenuStrip iconStrip = new ContextMenuStrip();
            icon.ContextMenuStrip = iconStrip;


            switchVoice = new ToolStripMenuItem("报警音开");
            // The check mark starts from the saved voice switch, and CheckOnClick lets a click
            // toggle it, which raises CheckedChanged.
            switchVoice.Checked = EnvironmentInfo.switchVoice;
            switchVoice.CheckOnClick = true;
            switchVoice.CheckedChanged += new EventHandler(switchVoice_CheckedChanged);

            settings = new ToolStripMenuItem("基本设置");
            settings.Click += new EventHandler(settings_Click);


            mainFrame = new ToolStripMenuItem("打开主界面");
            mainFrame.Click += new EventHandler(mainFrame_Click);

            exit = new ToolStripMenuItem("退出");
            exit.Click += new EventHandler(exit_Click);

            openLogFile = new ToolStripMenuItem("查看日志");
            openLogFile.Click += new EventHandler(openLogFile_Click);

            iconStrip.Items.Add(settings);
            iconStrip.Items.Add(switchVoice);
            iconStrip.Items.Add(mainFrame);
            iconStrip.Items.Add(openLogFile);
            iconStrip.Items.Add(exit);
        }

        private void openLogFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The log path is opened with its associated program; any exception, such as a
                // missing file, is swallowed and nothing happens.
                System.Diagnostics.Process.Start(DalsaVo.ApplicationFilePath.logFilePath);
            }
            catch (Exception)
            {

            }
        }
        private void settings_Click(object sender, EventArgs e)
        {
            //打开弹出框
            var uc = doShowWindow<BasicSettingsViewModel>();
        }

        private void switchVoice_CheckedChanged(object sender, EventArgs e)
        {
            // Publishing also reaches refreshSwitchVoice here, which sets Checked to the value it
            // already has, so no further CheckedChanged follows.
            TorriMex.Basic.EnvironmentInfo.switchVoice = (sender as ToolStripMenuItem).Checked;
            EventAggregator.GetEvent<SwitchAlarmEvent>().Publish(TorriMex.Basic.EnvironmentInfo.switchVoice);
        }

        private void refreshSwitchVoice(bool on)
        {
            // Reads EnvironmentInfo.switchVoice rather than the event argument.
            this.switchVoice.Checked = EnvironmentInfo.switchVoice;

        }

        private void mainFrame_Click(object sender, EventArgs e)
        {
            // The menu item always publishes false, while a double click alternates: false on the
            // first, true on the second, and so on.
            EventAggregator.GetEvent<MinsAppEvent>().Publish(false);
        }

        private void icon_DoubleClick(object sender, EventArgs e)
        {
            EventAggregator.GetEvent<MinsAppEvent>().Publish(mins);
            mins = !mins;
        }

        protected override void OnExit(int exitCode)
        {
            icon.Dispose();
        }

        private void exit_Click(object sender, EventArgs e)
        {
            // The icon is disposed before ExitEvent is published with code 0, so it leaves the
            // tray before shutdown starts.
            icon.Dispose();
            EventAggregator.GetEvent<ExitEvent>().Publish(0);
        }
    }


}
