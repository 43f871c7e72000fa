/*
 * Dialog that uploads a local file as the content of a VoiceFile, either as a new file or
 * replacing an existing one. The file passed to the constructor is edited in place. Its type picks
 * the open-file filter, and its name is bound through VoiceName and checked by checkName.
 * doOpenFile lets the user pick a file, rejects missing or oversized ones and stores the path.
 * doUpload reads the bytes into the VoiceFile and calls addVoice or uploadVoice; on success it
 * sets MakeChange, which the caller returns, and closes the dialog.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Voice;
using Microsoft.Practices.Prism.Commands;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 上传文件
    /// </summary>
    public class StoreVoiceViewModel : ChildWindowViewModelBase
    {
        private VoiceFile _currentFile;
        /// <summary>
        /// 当前选中的数据类型
        /// CabinDataTypeVoice
        /// CabinDataTypeVoiceV2
        /// CabinDataTypeFw
        /// CabinDataTypeLED
        /// </summary>
        public CabinDataType CurrentType
        {
            // Reads and writes the type on the file itself, so it needs a non-null CurrentFile;
            // changing it also swaps the file filter.
            get
            {
                return _currentFile.Type;
            }
            set
            {
                _currentFile.Type = value;
                RaisePropertyChanged("CurrentType");
                refreshFileFilter();
            }
        }

        VoiceFileManagement doVoice;
        OpenFileDialog openFileDialog1 = new OpenFileDialog();

        public StoreVoiceViewModel(VoiceFile currentFile) : base(WindowNames.StoreVoice)
        {
            // CurrentFile must be set before refreshFileFilter, which reads _currentFile.Type.
            CurrentFile = currentFile;
            refreshFileFilter();
            doVoice = new VoiceFileManagement();
            // Registers the name check for the VoiceName property; doUpload returns without a
            // message while hasError reports a failure.
            checkList.Add("VoiceName", CurrentFile.checkName);
        }
        private void refreshFileFilter()
        {
            // A type other than the four listed leaves the filter as it was.
            switch (_currentFile.Type)
            {
                case CabinDataType.Voice:
                    openFileDialog1.Filter = "语音文件 (*.bin)|*.bin";
                    break;
                case CabinDataType.Voice_V1:
                    openFileDialog1.Filter = "新版本语音文件(*.mpd)|*.mpd";
                    break;
                case CabinDataType.FW:
                    openFileDialog1.Filter = "固件升级文件(*.FWD)|*.FWD";
                    break;
                case CabinDataType.LED:
                    openFileDialog1.Filter = "Led文件(*.Dat)|*.Dat";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 当前选中的文件数据对象
        /// </summary>
        public VoiceFile CurrentFile
        {
            get
            {
                return _currentFile;
            }
            set
            {
                _currentFile = value;
                if (_currentFile != null)
                {
                    VoiceName = _currentFile.VoiceName;
                }
                RaisePropertyChanged("CurrentFile");
            }
        }
        DelegateCommand _openFileCommand;
        /// <summary>
        /// 打开文件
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

        DelegateCommand _uploadFileCommand;
        /// <summary>
        /// 上传文件命令
        /// </summary>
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
        /// <summary>
        /// 执行上传文件命令
        /// </summary>
        private void doUpload()
        {
            if (hasError)
                return;
            if (string.IsNullOrEmpty(_fileName))
            {
                UserMessageBox.Error("请选择文件", "错误");
                return;
            }
            FileInfo fi = new FileInfo(_fileName.Trim());
            if (!fi.Exists)
            {
                UserMessageBox.Info("文件不存在", "系统信息");
                return;
            }
            if (CurrentFile != null)
            {
                // Bytes are read only after the existence check. New files go to addVoice;
                // existing ones are replaced through uploadVoice, but only after the user
                // confirms.
                CurrentFile.fileData = File.ReadAllBytes(_fileName);

                bool ret = false;
                if (CurrentFile.AddNew)
                {
                    ret = CurrentFile.addVoice();
                }
                else
                {
                    if (UserMessageBox.Confirm(string.Format("是否要更换{0}", CurrentFile.VoiceName), "系统信息"))
                    {
                        ret = CurrentFile.uploadVoice();
                    }
                }
                if (ret)
                {
                    // CabinFilesViewViewModel returns this flag from its add and save actions, so
                    // it marks that the stored data changed.
                    MakeChange = true;
                    UserMessageBox.Info("上传文件成功", "系统信息");
                    Close();
                    return;
                }
                else
                {
                    UserMessageBox.Error("上传文件失败", "错误");
                }
            }
        }

        public string VoiceName
        {
            get
            {
                if (CurrentFile != null)
                    return CurrentFile.VoiceName;
                return string.Empty;
            }
            set
            {
                // Writes straight to CurrentFile.VoiceName; with no file the value is dropped and
                // the getter returns an empty string.
                if (CurrentFile != null)
                    CurrentFile.VoiceName = value;
                RaisePropertyChanged("VoiceName");
            }
        }
        string _fileName;
        /// <summary>
        /// 选择的文件名称
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }
        /// <summary>
        /// 选择文件
        /// </summary>
        private void doOpenFile()
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FileInfo fi = new FileInfo(openFileDialog1.FileName.Trim());
                if (fi.Exists)
                {
                    //判断文件大小
                    long filebytes = fi.Length;
                    // Files longer than 2097512 bytes are rejected before the path is stored, so
                    // FileName keeps its earlier value.
                    if (filebytes > 2097512)
                    {
                        UserMessageBox.Info("文件大小超过2M", "系统信息");
                        return;
                    }
                }
                else
                {
                    UserMessageBox.Error("语音文件不存在", "错误");
                    return;
                }

                FileName = openFileDialog1.FileName;
                // VoiceName reads CurrentFile.VoiceName, so with a file present this comparison
                // holds. The name then becomes the picked file's name without its extension; for
                // example, hello.mpd gives hello.
                if (VoiceName==CurrentFile.VoiceName)
                VoiceName = Path.GetFileNameWithoutExtension(FileName);
            }
        }
    }
}
