/*
 * Lists the stored data files in a grid and lets the user add, edit or delete them. Add and edit
 * open StoreVoiceViewModel as a dialog, pass the file through its constructor parameter named
 * currentFile, and return the dialog's MakeChange. Delete removes the selected file after
 * confirmation. Built-in files cannot be edited or deleted, and adding stops once the list holds
 * 20 files.
 */
using TorriMex.Common;
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Voice;
using Unity.Resolution;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.Controller.ViewModels
{
    public class CabinFilesViewViewModel : DataGridWindowViewModelBase
    {
        public CabinFilesViewViewModel()
            : base(WindowNames.CabinFileList)
        {

        }
        VoiceFileManagement doVoice = new VoiceFileManagement();
        public override string DataGridTittle
        {
            get
            {
                return "文件列表";
            }
        }

        public override bool doAddItem()
        {
            // The limit counts every row in _dataList as filled by doRefresh, built-in files
            // included.
            if (_dataList.Count >= 20)
            {
                UserMessageBox.Info("系统最多支持20份文件存储。", "系统信息");
                return false;
            }    
            VoiceFile newFile = new VoiceFile();
            newFile.AddNew = true;
            // New files start as Voice_V1, for which StoreVoiceViewModel sets the .mpd file
            // filter.
            newFile.Type = CabinDataType.Voice_V1;
            // The override name must match the StoreVoiceViewModel constructor parameter
            // currentFile for Unity to inject this file.
            return doShowDialog<StoreVoiceViewModel>(new ParameterOverride("currentFile", newFile)).MakeChange;
        }

        public override bool doDeleteItem()
        {
            if (CurrentFile != null)
            {
                if (CurrentFile.IsDefault)
                {
                    UserMessageBox.Info("不允许删除系统内置文件", "系统信息");
                    return false;
                }
                if (UserMessageBox.Confirm(string.Format("确认要删除{0}", CurrentFile.VoiceName), "系统信息"))
                {
                    // True is returned only when delete succeeds; declining the confirmation
                    // returns false with no message.
                    if (CurrentFile.delete())
                    {
                        return true;
                    }
                    else
                        UserMessageBox.Error("删除失败", "错误");
                }
            }
            return false;
        }

        public override bool doSaveItem()
        {
            if (CurrentFile != null)
            {
                if (CurrentFile.IsDefault)
                {
                    UserMessageBox.Info("不允许修改系统内置文件", "系统信息");
                    return false;
                }
                return this.doShowDialog<StoreVoiceViewModel>(new ParameterOverride("currentFile", CurrentFile)).MakeChange;
            }
            return false;
        }
        

        public override void doInitDataGrid()
        {
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "文件编号",
                Binding = new Binding("sid")
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "文件名称",
                Binding = new Binding("VoiceName")
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "文件类型",
                Binding = new Binding("TypeString")
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "系统内置文件",
                Binding = new Binding("IsDefaultString")
            });
        }
        public override void doRefresh()
        {
            // Uses the getVoiceFileList call without a type argument, unlike
            // BurningVoiceViewModel, which filters by DataType.
            doVoice.getVoiceFileList(_dataList);
        }
        /// <summary>
        /// 当前选中的文件信息
        /// </summary>
        public VoiceFile CurrentFile
        {
            get
            {
                // Reads the grid's selected item as a VoiceFile; doDeleteItem and doSaveItem act
                // on it and return false when it is null.
                return getCurrentItem<VoiceFile>();
            }
        }

        public override void selectedIndexChanged()
        {
           
        }
    }
}
