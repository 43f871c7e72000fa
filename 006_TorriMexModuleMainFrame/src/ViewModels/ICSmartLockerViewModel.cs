/*
 * Tree node for an IC smart locker. It differs from other locker nodes only in its label, which
 * comes from a dictionary lookup instead of the device name or status.
 */
using TorriMex.Basic;
using TorriMex.Common.Menu;
using TorriMex.Module.User;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Windows;
using DalsaVo;
using TorriMex.Module.MainFrame.Events;
using System.Windows.Threading;


namespace TorriMex.Module.MainFrame.ViewModels
{
    public class ICSmartLockerViewModel : LockerViewModel
    {

        public ICSmartLockerViewModel(AccessDevice dev)
            : base(dev)
        {
        }

        public override String Name
        {
            get
            {
                // Looked up on every read of Name, and the same fixed key is used for every node
                // of this type.
                return DicManagement.Instance.getName("加钞间门2");
            }
        }
    }
}
