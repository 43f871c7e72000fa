/*
 * Edits one entry of the name dictionary held by DicManagement.Instance. The constructor works on
 * a copy of the given entry, so the grid row stays untouched until a save. doSave validates the
 * new value, writes it under the same name, saves the dictionary and sets Changed, which the
 * caller checks after the dialog closes.
 */
using TorriMex.Common;
using Microsoft.Practices.Prism.Commands;
using TorriMex.ServiceOperation;

using TorriMex.Module.Message;
using DalsaVo;
using DalsaVo.Text;
namespace TorriMex.Module.MainFrame.ViewModels
{
    public class DicEditViewModel : ChildWindowViewModelBase
    {
        public DicInfo currentInfo
        {
            get;
            private set;
        }
        public DicEditViewModel(DicInfo info)
            : base(WindowNames.DicEdit)
        {
            // A copy is made so that a cancelled edit leaves the grid's DicInfo unchanged.
            currentInfo = new DicInfo();
            currentInfo.name = info.name;
            currentInfo.value = info.value;
        }

        DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }
        public bool Changed { get; private set; }
        private void doSave()
        {
            // Blank or whitespace-only values are refused first, then values that fail
            // RegexPlus.checkRegularLetters. In either case the dialog stays open and Changed
            // stays false.
            if(string.IsNullOrWhiteSpace(currentInfo.value))
            {
                UserMessageBox.Error("转换的内容不可为空！", "错误");
                return;
            }
            else if(!RegexPlus.checkRegularLetters(currentInfo.value))
            {
                UserMessageBox.Error("转换的内容" + CommonHandler.RegularLettersError, "错误");
                return;
            }
            // The indexer overwrites the existing entry for this name, or adds it if absent,
            // before save is called.
            DicManagement.Instance.NameDic[currentInfo.name] = currentInfo.value;
            DicManagement.Instance.save();
            Changed = true;
            Close();
        }
    }
}
