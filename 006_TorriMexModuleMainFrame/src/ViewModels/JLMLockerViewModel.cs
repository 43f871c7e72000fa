/*
 * Tree node for a roller-shutter locker, with a fixed label and one extra menu entry for time
 * groups.
 */
using TorriMex.Common.Menu;
using TorriMex.ServiceOperation.Device;
using System;


namespace TorriMex.Module.MainFrame.ViewModels
{
    public class JLMLockerViewModel : LockerViewModel
    {

        public JLMLockerViewModel(AccessDevice dev)
            : base(dev)
        {
        }

        public override String Name
        {
            get
            {
                return "卷帘门";
            }
        }

        protected override void initMenuItem()
        {
            base.initMenuItem();
            // Keeps the locker entries from the base class and appends the time-group item last.
            this.MenuItems.Add(new JLMTimeGrup());

        }

    }
}
