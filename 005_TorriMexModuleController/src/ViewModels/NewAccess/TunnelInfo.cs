/*
 * Wraps an AccessTunnel as a bindable row, copying its name, id and tunnel index and starting
 * visible.
 */
using TorriMex.Common;
using System;
using TorriMex.ServiceOperation.NewAccess.Model;


namespace TorriMex.Module.Controller.ViewModels.NewAccess
{
    /// <summary>
    /// 隧道信息业务实体
    /// Descriptoion : 隧道信息界面实体
    /// </summary>
   public class TunnelInfo:ViewModelBase
   {
       private bool _selected = false;

      /// <summary>
      /// This constructor leaves Visible false, name null, and id and tunnelIndex zero.
      /// </summary>
      public TunnelInfo( )
      {
      }

      /// <summary>
      /// Invoked with this instance whenever Selected is set to true. Setting it to false never
      /// calls it.
      /// </summary>
      public Action<TunnelInfo> selected { get; set; }
      public TunnelInfo(AccessTunnel tunnel)
      {
          name = tunnel.tuunelString;
          id = tunnel.id;
          Visible = true;
          tunnelIndex = tunnel.tunnelIndex;
      }
      public bool Visible { get; set; }
      public string name { get; set; }
      public bool Selected {
          get { return _selected; }
          set
          {
              _selected = value;
              // Notification fires even when the value is unchanged, and the callback runs after
              // it.
              this.RaisePropertyChanged("Selected");
              if(value && selected !=null )
              {
                  selected(this);
              }
              
          }
      }
      public int id { get; set; }
      public int tunnelIndex { get; set; }
   }

    
}
