/*
 * Edits one time group in a dialog. It works on the object passed to its constructor, which it
 * keeps without copying. ClickCommand resets the DateTime fields of a chosen period, or of all
 * four. Saving first checks the eight start and end values in order, then calls
 * LocalDataManagement.Instance.update, and closes only when that returns true. Any error is
 * reported by period number, and the dialog stays open.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using System;
using TorriMex.Module.Message;
using Unity;
using System.Reflection;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalTimeGroupViewModel:ChildWindowViewModelBase
    {
        private NewTimeGroup _currentGroup;

        #region Commands

        DelegateCommand _saveGroupCommand;
        /// <summary>
        /// 保存命令
        /// </summary>
        public DelegateCommand SaveGroupCommand
        {
            get
            {
                if (_saveGroupCommand == null)
                {
                    _saveGroupCommand = new DelegateCommand(doSaveCurrentGroup);
                }
                return _saveGroupCommand;
            }
        }

          DelegateCommand<string> _ClickCommand;

          public DelegateCommand<string> ClickCommand
        {
            get
            {

                if (_ClickCommand == null)
                    _ClickCommand = new DelegateCommand<string>(doClick);
                return _ClickCommand;
            }
        }

          /// <summary>
          /// A parameter of "1" to "4" sets that period's start and end to today's midnight. Any
          /// other value, null included, makes period 1 cover all of today and sets periods 2 to 4
          /// to midnight.
          /// </summary>
          private void doClick(string type)
          {
              if ("1".Equals(type))
              {
                  CurrentGroup.time1S = DateTime.Today;
                  CurrentGroup.time1E = DateTime.Today;
              }
              else if ("2".Equals(type))
              {
                  CurrentGroup.time2S = DateTime.Today;
                  CurrentGroup.time2E = DateTime.Today;
              }
              else if ("3".Equals(type))
              {
                  CurrentGroup.time3S = DateTime.Today;
                  CurrentGroup.time3E = DateTime.Today;
              }
              else if ("4".Equals(type))
              {
                  CurrentGroup.time4S = DateTime.Today;
                  CurrentGroup.time4E = DateTime.Today;
              }
              else
              {
                  
                   CurrentGroup.time1S = DateTime.Today;
                  // Adding one day and taking one second off gives 23:59:59 of today.
                  CurrentGroup.time1E = DateTime.Today.AddDays(1).AddSeconds(-1);


                  CurrentGroup.time3S = DateTime.Today;
                  CurrentGroup.time3E = DateTime.Today;

                  CurrentGroup.time2S = DateTime.Today;
                  CurrentGroup.time2E = DateTime.Today;

                  CurrentGroup.time4S = DateTime.Today;
                  CurrentGroup.time4E = DateTime.Today;
             

                   
              }
              // Raised for the whole group so the bindings on it read its fields again.
              RaisePropertyChanged("CurrentGroup");
          }
        #endregion 命令

          /// <summary>
          /// 0xFFFFFF counts as 0, the same as an empty value; every other value is returned
          /// unchanged.
          /// </summary>
          private int getId(int id)
          {
              if (id == 0xFFFFFF)
              {
                  return 0;
              }
              else
              {
                  return id;
              }
          }



          /// <summary>
          /// Values sit as start,end pairs at even,odd indexes. error starts at 1 and adds i/2 to
          /// name the period. Odd i checks an end against its own start (errorType true). Even i
          /// from 2 checks a start against the nearest earlier positive end (errorType false).
          /// Example: period 1 is 0x090000 to 0x120000, and period 2 starts at 0x110000. At i=2,
          /// getLastEnd returns 1, and 0x110000 &lt; 0x120000, so error becomes 2 and the method
          /// returns false.
          /// </summary>
          protected bool verifyFunction(ref int error, ref bool errorType)
          {
              bool flag = true;
              error = 1;
              errorType = false;
              int[] values = new int[] {
                 getId(_currentGroup.time1Start),getId(_currentGroup.time1End),
                 getId(_currentGroup.time2Start),getId(_currentGroup.time2End),
                 getId(_currentGroup.time3Start),getId(_currentGroup.time3End),
                 getId(_currentGroup.time4Start),getId(_currentGroup.time4End)
              };

              for (int i = 1; i < values.Length; i++)
              {
                  //当是结束时间小于当前开始时间时，则报错
                  if (values[i] <= values[i - 1] && i % 2 > 0)
                  {
                      // A period whose start and end are both 0 is empty and skipped; a positive
                      // start with a 0 end still fails.
                      if (values[i] <= 0 && values[i - 1] <= 0)
                      {
                          continue;
                      }

                      errorType = true;
                      error = error + (i / 2);
                      flag = false;
                      break;
                  }
                  else if (i >= 2 && i % 2 == 0)
                  {
                      // i is even and at most 6 here, so values[i + 1] stays inside the eight
                      // entries. A period with both values at 0 is not checked against earlier
                      // ones.
                      if (values[i] > 0 || values[i + 1] > 0)
                      {
                          int end = getLastEnd(values, i);
                          if (end > 0)
                          {
                              // Strictly less, so a start equal to the previous end is accepted.
                              if (values[i] < values[end])
                              {
                                  error = error + (i / 2);
                                  flag = false;
                                  errorType = false;
                                  break;
                              }
                          }
                      }
                  }
              }

              return flag;
          }

          /// <summary>
          /// Walks back from j-1 over odd (end) indexes only and returns the first positive one, or
          /// -1. An empty period in between is therefore skipped: period 3 is compared with period
          /// 1 when period 2 is empty.
          /// </summary>
          private int getLastEnd(int[] values,int j)
          {
               int end = -1;
               for (int i = j - 1; i > 0; i--)
               {
                   if (i % 2 != 0 && values[i] > 0)
                   {

                       end = i;
                       break;
                   }

               }
               return end;
          }

          protected virtual void doSaveCurrentGroup()
        {
            // With no group there is nothing to check or save.
            if (_currentGroup == null)
                return;
            


            int error=0;
            bool errorType=false;
            bool flag = true;
            if(!verifyFunction(ref error,ref errorType))
            {
                if(errorType)
                {
                    UserMessageBox.Error("时段" +error+",起始时间大于或等于结束时间", "错误");
                }
                else
                {
                    UserMessageBox.Error("时段" + error + ",起始时间小于前一段的结束时间", "错误");
                }
                return;
            }


            // update is called with the edited instance; the window closes only when it succeeded.
            flag = LocalDataManagement.Instance.update(CurrentGroup);
            if (flag)
            {
                UserMessageBox.Info("操作成功", "系统信息");
                Close();
            }
            else
            {
                UserMessageBox.Error("操作失败", "错误");
            }
        }

        public LocalTimeGroupViewModel(NewTimeGroup current)
            : base("新时段编辑")
        {
            _currentGroup = current;
        }


        /// <summary>
        /// Always false here; derived view models can override it.
        /// </summary>
        public virtual bool showName
        {
            get { return false; }
        }
        /// <summary>
        /// The getter does no null check, and doClick assumes a group is present.
        /// </summary>
        public NewTimeGroup CurrentGroup
        {
            get
            {
                return _currentGroup;
            }
            set
            {
                _currentGroup = value;

                RaisePropertyChanged("CurrentGroup");
            }
        }
    }
}
