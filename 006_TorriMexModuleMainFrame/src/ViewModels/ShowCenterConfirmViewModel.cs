/*
 * Keeps a window that lists pending center-confirmation requests, one CenterVerifyItemViewModel
 * per request, and sounds an alert for them. The view hands over its MediaElement through
 * LoadCommand. After that, either the bell plays or, when the remote open-door alarm is set, the
 * first request is spoken through SpeechLibPlayer. Each row's exit callback and RemoveCommand both
 * lead to doRmove. Removing the last row closes the window, which disposes the rows, publishes
 * CloseShowCenterConfirmEvent and closes the media host.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.AccessSystem;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.IO;
using TorriMex.Module.MainFrame.Events;
using TorriMex.Basic;
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class ShowCenterConfirmViewModel : ChildWindowViewModelBase
    {
        private string bellFile = Path.Combine(EnvironmentInfo.audioFilePath, "bell.wav");
        private DelegateCommand<MediaElement> _loadCommand;
        private MediaElement host;
        private DelegateCommand _endedCommand;
        /// <summary>
        /// The request given to the constructor; only this one is spoken by doLoad, and later
        /// requests are not stored here.
        /// </summary>
        private CenterConfirmInfo fisrtInfo = null;
        private CenterConfirmInfo _currentItem;
        private DelegateCommand<CenterVerifyItemViewModel> _removeCommand;

        public ShowCenterConfirmViewModel(CenterConfirmInfo info) :base(WindowNames.CenterConfirm)
        {
            InfoList = new ObservableCollection<CenterVerifyItemViewModel>();
            fisrtInfo = info;
            ShowMin = false;
            if (info != null)
            {
                InfoList.Add(new CenterVerifyItemViewModel(info)
                {
                    exitCallback = doRmove
                });
            }
        }
      


        public CenterConfirmInfo CurrentItem
        {
            get
            {
                return _currentItem;
            }
            set
            {
                _currentItem = value;
                RaisePropertyChanged("CurrentItem");
            }
        }

        public ObservableCollection<CenterVerifyItemViewModel> InfoList { get; private set; }

      

        /// <summary>
        /// Duplicates are found with == against each row's Info, so the same request rings its
        /// existing row again instead of adding a second one; a null info does nothing.
        /// </summary>
        public void addShowCenterConfirm(CenterConfirmInfo info)
        {
            if (info != null)
            {
                bool has = false;
                CenterVerifyItemViewModel model = null;
                foreach (var item in InfoList)
                {
                    if(item.Info ==info)
                    {
                        has = true;
                        model = item;
                        break;
                    }
                }
                if(!has)
                {
                    model = new CenterVerifyItemViewModel(info)
                    {
                        exitCallback = doRmove
                    };
                    InfoList.Add(
                   model
                    );
                }
                if(model!=null)
                {
                    // New and repeated requests alike ring the row's bell and rewind the shared
                    // media host.
                    model.playBell();
                    doEnded();
                }
                
            }
        }
        public string FileName
        {
            get
            {
                return bellFile;
            }
        }

        public DelegateCommand<MediaElement> LoadCommand
        {
            get
            {
                if (_loadCommand == null)
                    _loadCommand = new DelegateCommand<MediaElement>(doLoad);
                return _loadCommand;
            }
        }
        /// <summary>
        /// host is stored only when the bell file exists, so without the file nothing plays, and
        /// doEnded and Close never touch a MediaElement.
        /// </summary>
        private void doLoad(MediaElement host)
        {
            if (File.Exists(bellFile))
            {
                this.host = host;
                if (EnvironmentInfo.remoteOpenDoorAlarm)
                {
                    SpeechLibPlayer.Instance.doPlayCenterVerify(fisrtInfo);
                }
                else
                    host.Play();
            }
        }

        public DelegateCommand EndedCommand
        {
            get
            {
                if (_endedCommand == null)
                    _endedCommand = new DelegateCommand(doEnded);
                return _endedCommand;
            }
        }

        /// <summary>
        /// Rewinds the host to the start only while at least one row reports IsPlayAudio; once none
        /// do, the media is left where it ended.
        /// </summary>
        private void doEnded()
        {
            if (host != null&&playCount)
            {
                host.Position = new TimeSpan();
            }
        }

        public DelegateCommand<CenterVerifyItemViewModel> RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                    _removeCommand = new DelegateCommand<CenterVerifyItemViewModel>(doRmove);
                return _removeCommand;
            }
        }
        /// <summary>
        /// 正在播放的音频控件数量
        /// </summary>
        private bool playCount
        {
            get
            {
                // True when any row has IsPlayAudio set; an empty or null list gives false.
                if (InfoList == null || InfoList.Count == 0) return false;
                else
                {
                    bool playCount = false;
                    foreach (CenterVerifyItemViewModel info in InfoList)
                    {
                        if(info.IsPlayAudio)
                        {
                            playCount = true;
                            break;
                        }
                    }
                    return playCount;
                }

            }
        }

        /// <summary>
        /// Only a row still in the list is removed and disposed, so a second call with the same row
        /// does nothing to it; the window closes whenever the list ends up empty, even if the item
        /// was not found.
        /// </summary>
        private void doRmove(CenterVerifyItemViewModel item)
        {
            if(InfoList.Contains(item))
            {
                InfoList.Remove(item);
                item.Dispose();
            }
            if(InfoList.Count==0)
                Close();
        }

        public override void Close()
        {
            // The rows are disposed but left in InfoList, and the close event is published with
            // null as its payload.
            foreach (CenterVerifyItemViewModel info in InfoList) info.Dispose();
           
            base.EventAggregator.GetEvent<CloseShowCenterConfirmEvent>().Publish(null);
            if (host != null)
                host.Close();
            base.Close();
        }
    }
}
