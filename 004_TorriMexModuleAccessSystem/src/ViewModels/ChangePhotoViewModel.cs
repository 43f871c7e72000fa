/*
 * Lets a user pick a photo through a file dialog and then hands the photo's bytes back to the
 * caller. OpenFileCommand shows the dialog, rejects missing files or files above 128 KB, and
 * stores the chosen path in FileName. UploadFileCommand then checks that path again, reads the
 * whole file into ImageData and closes the window. The two commands share only _fileName, so
 * uploading without picking a file works on the initial resource path.
 */
using DalsaVo;
using TorriMex.Common;
using TorriMex.Module.Message;
using Microsoft.Practices.Prism.Commands;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    public class ChangePhotoViewModel : ChildWindowViewModelBase
    {
        OpenFileDialog openFileDialog1 = new OpenFileDialog();

        private DelegateCommand _openFileCommand;
        private DelegateCommand _uploadFileCommand;

        public ChangePhotoViewModel()
            : base(WindowNames.ChangePhoto)
        {
            // The filter only limits which extensions the dialog lists; it does not check the file
            // content.
            openFileDialog1.Filter = "图片文件(*.jpg;*.gif;*.png)|*.jpg;*.gif;*.png";
        }
        /// <summary>
        /// 装入图片
        /// </summary>
        public DelegateCommand OpenFileCommand
        {
            get
            {
                if (_openFileCommand == null)
                {
                    _openFileCommand = new DelegateCommand(doOpenFile);
                }
                return _openFileCommand;
            }
        }
        public DelegateCommand UploadFileCommand
        {
            get
            {
                if (_uploadFileCommand == null)
                {
                    _uploadFileCommand = new DelegateCommand(doUpload);
                }
                return _uploadFileCommand;
            }
        }
        private void doUpload()
        {
            if (string.IsNullOrEmpty(_fileName))
            {
                UserMessageBox.Error("文件不存在", "错误");
                return;

            }

            FileInfo info = new FileInfo(_fileName.Trim());
            if (!info.Exists)
            {
                UserMessageBox.Info("请选择文件", "系统信息");
                return;
            }

            // ImageData is set before Close so that it can be read after the window has closed; if
            // the user closes without uploading, it stays null.
            ImageData = File.ReadAllBytes(_fileName);

            this.Close();

        }

        public byte[] ImageData { get; private set; }

        private string _fileName = "/TorriMex.Common;Component/Resources/images/people_photo_128.png";
        public string FileName
        {
            get
            {
                return _fileName;

            }
            set
            {
                _fileName = value;
                this.RaisePropertyChanged("FileName");
            }
        }

        private void doOpenFile()
        {


            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FileInfo info = new FileInfo(openFileDialog1.FileName.Trim());
                if (info.Exists)
                {
                    long length = info.Length;
                    // 128 * 1024 is 131072 bytes, so a file of exactly that size passes and one of
                    // 131073 bytes is refused.
                    if (length > 128 * 1024)
                    {
                        UserMessageBox.Info("图片大小不能超过128K", "系统信息");
                        return;
                    }
                }
                else
                {


                    UserMessageBox.Error("文件不存在", "错误");
                    return;

                }

                try
                {
                    // Setting FileName raises the change notification, so bound views see the new
                    // path; any exception raised during that update is logged and reported by the
                    // catch.
                    this.FileName = openFileDialog1.FileName;


                }
                catch (Exception ex)
                {
                    Logger.Exception("不能识别的图片文件", ex);
                    UserMessageBox.Error("不能识别的图片文件", "错误");
                }

            }
        }
    }
}
