/*
 * Base class for the local privilege pages. It finds the privilege file and loads it into
 * LocalDataManagement before a page reads its data. checkFile runs its work on the UI dispatcher
 * and waits for it, so the file dialog and the message boxes can be shown from the calling thread.
 */
using TorriMex.Common;
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Local;
using System.IO;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    /// <summary>
    /// 本地权限页面的父类
    /// </summary>
    public abstract class LocalViewModel : DataGridWindowViewModelBase
    {
        /// <summary>
        /// 权限文件全路径
        /// </summary>
        private string fileName = "";

        /// <summary>
        /// 打开文件的控件
        /// </summary>
        private OpenFileDialog openFile = new OpenFileDialog();
        public LocalViewModel(string windowName)
            : base(windowName)
        {

        }

        /// <summary>
        /// 设置默认的权限文件名
        /// </summary>
        public virtual string defaultFileName { get { return "ACCESS.AD"; } }


        /// <summary>
        /// 检查权限配置文件是否存在，如不存在提示手动打开，如存在加载权限文件，没有权限则打开失败
        /// 
        /// </summary>
        /// <returns></returns>
        protected bool checkFile()
        {
            bool openOk = false;
            // openOk is set inside the dispatcher call; the method waits for that call before it
            // returns openOk.
            InvokeWaitOnUIDispatcher(new System.Action(() =>
            {
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    fileName = LocalDataManagement.Instance.getFilePath(defaultFileName);
                }
                // The user is asked to browse only when the file is missing; if they decline or
                // cancel, the next check fails and the method returns false without an error
                // message.
                if (!File.Exists(fileName) && UserMessageBox.Confirm("未找到默认路径的权限文件，是否手动打开？", "系统信息"))
                {
                    var result = openFile.ShowDialog();
                    if (DialogResult.OK == result)
                    {
                        fileName = openFile.FileName;
                    }
                }
                if (File.Exists(fileName))
                {
                    // Only a failed parse gives an error message; a missing file just returns
                    // false.
                    if (LocalDataManagement.Instance.loadFileData(fileName))
                    {
                        openOk = true;
                    }
                    else
                    {
                        UserMessageBox.Error("数据格式不正确，无法加载！", "错误");
                    }
                }
            }));
            return openOk;
        }
    }
}
