/*
 * Holds the state of a progress display with a message log and two buttons as WPF dependency
 * properties: a current value checked against Minimum and Maximum, the message text, enable flags
 * for resend and cancel, and the two button captions. The Text, CurrentValue and caption accessors
 * go through the object's Dispatcher, so worker threads can use them. Their getters wait with
 * Invoke. The Text and BtText1 setters only queue with BeginInvoke, while the CurrentValue and
 * BtText2 setters wait with Invoke. The resend and cancel commands forward to Action fields that
 * the owner assigns, and addCurrentValue calls finishedAction once the value has reached Maximum.
 */
using DalsaVo;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Data;
using System.Windows;
using Unity;

namespace TorriMex.Module.NewAccessSystem.CustomUserControl.Model
{
    public class TextBlockProgressBarModel : DependencyObject, IFillData
    {
        /// <summary>
        /// 当前的进度
        /// </summary>
        private static DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue", typeof(int), typeof(TextBlockProgressBarModel));
        /// <summary>
        /// Registered without metadata, so a new instance reads CurrentValue as 0, Text and the
        /// captions as null, and both enable flags as false until something sets them.
        /// </summary>
        private static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlockProgressBarModel));
        private static DependencyProperty ResendToEnableProperty = DependencyProperty.Register("ResendToEnable", typeof(bool), typeof(TextBlockProgressBarModel));
        private static DependencyProperty CancelToEnableProperty = DependencyProperty.Register("CancelToEnable", typeof(bool), typeof(TextBlockProgressBarModel));
        private static DependencyProperty btText1Property = DependencyProperty.Register("BtText1", typeof(string), typeof(TextBlockProgressBarModel));
        private static DependencyProperty btText2Property = DependencyProperty.Register("BtText2", typeof(string), typeof(TextBlockProgressBarModel));

        /// <summary>
        /// The captions go through the queued BtText1 setter and the waiting BtText2 setter, so
        /// BtText1 is only in place after the dispatcher has run the queued call.
        /// </summary>
        public TextBlockProgressBarModel()
        {
            BtText1 = " 重发 ";
            BtText2 = " 关闭 ";
        }

        #region NOT_NotifyProperty
        /// <summary>
        /// 它显示在一个BindableGroup.Title
        /// </summary>
        public String GroupTitle { get; set; }
        #endregion NOT_NotifyProperty

        #region NotifyProperty
        public String Text
        {
            get
            {
                // Invoke waits until the owning thread has read the value; a call made on that
                // thread runs the read directly.
                return Dispatcher.Invoke<String>(() =>
                {
                    return (String)GetValue(TextProperty);
                });
            }
            set
            {
                // BeginInvoke returns at once, so a read made right after this setter on another
                // thread can still return the old text.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetValue(TextProperty, value);
                }));
            }
        }
        /// <summary>
        /// Plain properties, not dependency properties, so changing them notifies no binding;
        /// addCurrentValue uses Maximum as its limit.
        /// </summary>
        public int Minimum { get; set; }
        public int Maximum { get; set; }

        public int CurrentValue
        {
            get
            {

                return Dispatcher.Invoke<int>(() =>
                {
                    return (int)GetValue(CurrentValueProperty);
                });

            }
            set
            {
                // Unlike the Text setter, this one waits, so the value is in place when the setter
                // returns and the next read in addCurrentValue sees it.
                Dispatcher.Invoke(new Action(() =>
                {
                    SetValue(CurrentValueProperty, value);
                }));
            }
        }

        public bool ResendToEnable
        {
            // These two flags use GetValue and SetValue without the Dispatcher, so they must be
            // used on the thread that owns this object.
            get { return (bool)GetValue(ResendToEnableProperty); }
            set
            {
                SetValue(ResendToEnableProperty, value);
            }
        }
        public bool CancelToEnable
        {
            get { return (bool)GetValue(CancelToEnableProperty); }
            set
            {
                SetValue(CancelToEnableProperty, value);
            }
        }

        public string BtText1
        {
            get
            {
                return Dispatcher.Invoke<String>(() =>
                {
                    return (String)GetValue(btText1Property);
                });
            }
            set
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetValue(btText1Property, value);
                }));
            }
        }

        public string BtText2
        {
            get
            {
                return Dispatcher.Invoke<String>(() =>
                {
                    return (String)GetValue(btText2Property);
                });
            }
            set
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    SetValue(btText2Property, value);
                }));
            }
        }
        #endregion NotifyProperty

        #region IsWanted
        DelegateCommand _retryComm;
        /// <summary>
        /// Created on first read and cached; the setter can replace it with another command.
        /// </summary>
        public DelegateCommand retryComm
        {
            get
            {

                if (_retryComm == null)
                {
                    _retryComm = new DelegateCommand(doRetryComm);
                }
                return _retryComm;
            }
            set
            {
                _retryComm = value;
            }
        }

        /// <summary>
        /// Must be assigned before the retry command runs; it receives this model.
        /// </summary>
        public Action<TextBlockProgressBarModel> doRetryCommAction;

        void doRetryComm()
        {

            // Resend is switched off before the callback runs; the callback gets this model and
            // can switch it on again.
            ResendToEnable = false;
            this.doRetryCommAction(this);
        }

        DelegateCommand _cancelComm;
        public DelegateCommand cancelComm
        {
            get
            {

                if (_cancelComm == null)
                {
                    _cancelComm = new DelegateCommand(doCancelComm);
                }
                return _cancelComm;
            }
            set
            {
                _cancelComm = value;
            }
        }

        /// <summary>
        /// Must be assigned before the cancel command runs.
        /// </summary>
        public Action doCancelCommAction;

        void doCancelComm()
        {
            this.doCancelCommAction();
        }
        #endregion IsWanted

        public void addTextMsg(String msg)
        {
            // The new message goes at the top, with "\r" as the line separator. The read and the
            // write both run in one queued Dispatcher operation, so quick calls apply in order.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // String concatenation treats a null Text as empty, so the first message "A" on a
                // new model gives "A\r", and a later "B" gives "B\rA\r".
                SetValue(TextProperty, msg + "\r" + (String)GetValue(TextProperty));
            }));
        }

        /// <summary>
        /// 在文本框末尾追加消息,而不是像addTextMsg给文本框文本框头部追加消息
        /// </summary>
        /// <param name="msg"></param>
        public void AppendToTextEnd(String msg)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // With Text still null, appending "A" gives "\rA", so the text starts with an
                // empty line.
                SetValue(TextProperty, (String)GetValue(TextProperty) + "\r" + msg);
            }));
        }

        /**
         * 增加当前值
         * */
        public void addCurrentValue(int value)
        {
            // The callback fires on the call after the value has reached Maximum, and then no
            // increment happens. With Maximum 10 and CurrentValue 9, adding 1 gives 10, and only
            // the next call invokes finishedAction. With no callback set, the value keeps growing
            // past Maximum.
            if (this.CurrentValue >= Maximum && finishedAction != null)
            {
                if (finishedAction != null)
                    finishedAction(this);
            }
            else
                this.CurrentValue = this.CurrentValue + value;
        }


        /// <summary>
        /// Once the value is at Maximum, addCurrentValue invokes this again on every later call.
        /// </summary>
        public System.Action<TextBlockProgressBarModel> finishedAction;

        #region IFillData Members
        /// <summary>
        /// Ignores the row it is given.
        /// </summary>
        public void fillData(DataRow row)
        {
        }
        #endregion
    }
}
