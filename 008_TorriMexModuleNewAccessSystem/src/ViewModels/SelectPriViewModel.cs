/*
 * Supplies the shared privilege picker from a list held in memory rather than from a query.
 * updateTotalList stores the privileges and indexes them by id in dic, and loadContoller turns
 * them into PriInfoView rows, filtered by the typed text when there is any.
 */
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Service;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.Local.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    /// <summary>
    /// 选择管理对象
    /// </summary>
    public class SelectPriViewModel : TorriMex.Module.NewAccessSystem.Local.ViewModels.LocalSelectPriViewModel
    {
        public SelectPriViewModel(bool mutileSelect) : base(mutileSelect) { }

        /// <summary>
        /// 更新总列表
        /// </summary>
        public override void updateTotalList(List<PriInfo> totalList)
        {
            // The entries are copied into totalList; each id is also added to dic, where a
            // repeated id throws.
            this.totalList.Clear();
            this.totalList.AddRange(totalList);
            foreach (var item in totalList)
            {
                dic.Add(item.id, item);
            }
 
        }

        protected override void loadContoller()
        {

            Tunnels.Clear();
            DeviceTunnelQuery query = new DeviceTunnelQuery();
            query.devName = _deviceName;
            List<PriInfo> list = totalList;
            // The filter is a case-sensitive Contains on PriInfo.name, while each row displays the
            // employee's name.
            if (!string.IsNullOrWhiteSpace(_deviceName))
            {
                list = totalList.Where(s => s.name.Contains(_deviceName)).ToList();
            }

            foreach (var item in list)
            {
                PriInfoView view = new PriInfoView();
                view.id = item.id;
                view.fingerInfo = item.fingerInfo;
                view.name = item.employee.name;
                view.cardNo = item.cardNo.ToString();
                // Each row's select callback is the base class's selectChanged.
                view.select = selectChanged;
                Tunnels.Add(view);

            }
            
        }
    }
}
