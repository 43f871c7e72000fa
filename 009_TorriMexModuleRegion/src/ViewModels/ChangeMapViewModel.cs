/*
 * Lets the user pick a local image and upload it as a controller region's map. OpenFileCommand
 * shows a file dialog, rejects missing files or files over 1 MiB, and stores the path in FileName.
 * UploadFileCommand reads that path's bytes into the region's map, calls updateMap, and closes the
 * window on success. FileName links the two steps, so a file is normally picked before uploading.
 */
using DalsaVo;
using TorriMex.Common;
using TorriMex.Module.Message;
using System.Windows.Forms;
using System.IO;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Commands;
using System;

namespace TorriMex.Module.Region.ViewModels
{
    public class ChangeMapViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Region whose map is replaced; set by the constructor and written only by doUpload.
        /// </summary>
        ControllerRegion currentRegion; 
        private DelegateCommand _openFileCommand;
        private DelegateCommand _uploadFileCommand;
        /// <summary>
        /// Created on first access and reused afterward, so bindings get the same instance.
        /// </summary>
        public DelegateCommand OpenFileCommand
        {
            get
            {
                if (_openFileCommand == null)
                {
                    _openFileCommand = new DelegateCommand(this.doOpenFile);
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
                    _uploadFileCommand = new DelegateCommand(this.doUpload);
                }
                return _uploadFileCommand;
            }
        }

        System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
        /// <summary>
        /// Starts as a resource path, not a chosen file; doUpload checks the file system, so this
        /// value passes only if a file exists there.
        /// </summary>
        private string _fileName = "/TorriMex.Common;Component/Resources/images/defaultMap.JPG";

        public ChangeMapViewModel(ControllerRegion region)
            : base(WindowNames.ChangeRegionMap)
        {            
            currentRegion = region;
            openFileDialog1.Filter = "图片文件(*.jpg;*.gif;*.png)|*.jpg;*.gif;*.png";
        }

        private void doUpload()
        { 
            if (string.IsNullOrEmpty(_fileName))
            {
                UserMessageBox.Error("文件不存在", "错误");                
                return;
            }
            FileInfo fileI = new FileInfo(_fileName.Trim());
            // Existence is checked on the trimmed path; a missing file stops here with an info
            // message and the region is left untouched.
            if (!fileI.Exists)
            {
                UserMessageBox.Info("请选择文件", "系统信息");                
                return;
            }
            currentRegion.map = System.IO.File.ReadAllBytes(_fileName);
            // On a false result the error is shown and the window stays open, with the new bytes
            // already assigned to the region.
            if (!currentRegion.updateMap())
            {
                UserMessageBox.Error("上传文件出错。", "错误");
            }
            else
            {
                this.Close();
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                this.RaisePropertyChanged("FileName");
            }
        }

        void doOpenFile()
        {
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FileInfo fileI = new FileInfo(openFileDialog1.FileName.Trim());
                if (fileI.Exists)
                {
                    var fileLen = fileI.Length;
                    // 1048576 is 1024 × 1024 bytes; a 1,048,577-byte file is rejected, one of
                    // exactly 1,048,576 bytes is accepted.
                    if (fileLen > 1048576)
                    {
                        UserMessageBox.Info("图片大小不能超过1M", "系统信息");  
                        return;
                    }
                }
                else
                {
                    UserMessageBox.Error("文件不存在", "错误");
                    return;
                }

                // Errors from assigning FileName, including any raised during its change
                // notification, are logged and shown instead of propagating.
                try
                {
                    FileName = openFileDialog1.FileName;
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
