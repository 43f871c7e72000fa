/*
 * Row model for one device in a burning list, holding its name, index, selection and enabled
 * state, and a status text. startBuring marks the row busy and shows a start message; each later
 * ACK value replaces the text with the acknowledgement's name. Any acknowledgement ordered below
 * AckType.IsTrue clears the busy flag.
 */
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.Module.Message;
using DalsaVo;
using System.Windows;

namespace TorriMex.Module.Controller.ViewModels
{
    public class BurningItem : ViewModelBase
    {
        /// <summary>
        /// Starts at GenerateIc; Info stays empty until ACK is assigned or startBuring runs.
        /// </summary>
        private AckType _ack = AckType.GenerateIc;
        private string _info;
        private bool _isChecked;
        private bool _benable = true;
        public string DeviceName { get; set; }
        public int di { get; set; }

        public bool bEnable
        {
            get
            {
                return _benable;
            }
            set
            {
                _benable = value;
                RaisePropertyChanged("bEnable");
            }
        }
        public AckType ACK
        {
            get
            {
                return _ack;
            }
            set
            {
                _ack = value;
                // Info always follows the latest acknowledgement, overwriting the start message.
                Info = EnumToString.GetName(_ack);
                // Relies on the enum's declared order: values below IsTrue end the run, while
                // IsTrue and anything after it leave bBuring as it is.
                if (_ack < AckType.IsTrue) bBuring = false;
            }

        }


        public string Info
        {
            get
            {
                return _info;
            }
            private set
            {
                _info = value;
                RaisePropertyChanged("Info");
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        public bool IsVisibled { get; set; }

        public void startBuring()
        {
            bBuring = true;
            Info = "开始烧录";
        }

        /// <summary>
        /// Set true only by startBuring and false only by the ACK setter; it raises no change
        /// notification.
        /// </summary>
        public bool bBuring { get; private set; }
    }
}
