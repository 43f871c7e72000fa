/*
 * Row model for a selectable access tunnel. Setting Selected raises change notification and then
 * calls the optional select callback with this row, so an owner can react to each selection
 * change.
 */
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.ViewModel;
using System;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class AccessTunnelView : NotificationObject
    {
        public string lockString { get; set; }
        public int id { get; set; }
        public string deviceName { get; set; }
        private bool _Selected;
        public bool Selected
        {
            get
            {
                return _Selected;
            }

            set
            {
                _Selected = value;
                RaisePropertyChanged("Selected");

                if (select != null)
                {
                    select(this);
                }
            }
        }

        public Action<AccessTunnelView> select;
    }
}
