/*
 * Lists X83CardHolder access events in a read-only data grid window. addEvent adds each event's
 * matching employee number, name, department and company, appends the event to evtList and
 * triggers a refresh. doRefresh copies the whole evtList into the grid's backing list. Closing the
 * window publishes CloseAccess0X83Event, so ToolBarViewModel drops its reference and the next
 * event opens a fresh window with an empty list.
 */
using DalsaVo;
using TorriMex.Common.CustomControl;
using TorriMex.ServiceOperation.AccessSystem;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TorriMex.Module.MainFrame.Events;
using TorriMex.ServiceOperation.Report;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class X83EventListViewModel : DataGridWindowViewModelBase
    {
        /// <summary>
        /// One EmployeeManagement instance is reused for every lookup made by addEvent.
        /// </summary>
        private EmployeeManagement fd = new EmployeeManagement();

        public X83EventListViewModel()
            : base(WindowNames.X83EventList)
        {
            evtList = new List<X83CardHolder>();
        }

        public void addEvent(X83CardHolder evt)
        {
            // The lookup key is eventInfo.cardID; when no employee matches, the name, number,
            // department and company fields keep whatever the event already carried.
            Employee employee = fd.getEmployeeByID(evt.eventInfo.cardID);

            if (employee != null)
            {
                evt.employeeId = employee.employeeID.ToString();
                evt.name = employee.name;
                evt.department = employee.department;
                evt.company = employee.company;
            }

            // Events are only appended, and nothing here removes them, so the list grows for as
            // long as this window stays open.
            evtList.Add(evt);
            doStartRefresh();
        }

        public List<X83CardHolder> evtList
        {
            get;
            private set;
        }

        #region  params

        public override void doInitDataGrid()
        {
            // All three edit buttons are hidden, which makes the grid a view-only list.
            AddButtonVisibility = false;
            EditButtonVisibility = false;
            DeleteButtonVisibility = false;

            DataGridTextColumn dc1 = new DataGridTextColumn();
            dc1.IsReadOnly = true;
            dc1.Header = "控制器名称";
            dc1.Binding = new Binding("deviceName");
            MainGrid.Columns.Add(dc1);

            DataGridTextColumn dc2 = new DataGridTextColumn();
            dc2.IsReadOnly = true;
            dc2.Header = "门号";
            dc2.Binding = new Binding("extraEventInfo");
            MainGrid.Columns.Add(dc2);

            DataGridTextColumn dc3 = new DataGridTextColumn();
            dc3.IsReadOnly = true;
            dc3.Header = "事件名称";
            // This column is bound through a nested path, so it shows the eventDetail of each
            // row's eventInfo object.
            dc3.Binding = new Binding("eventInfo.eventDetail");
            MainGrid.Columns.Add(dc3);

            DataGridTextColumn dc4 = new DataGridTextColumn();
            dc4.IsReadOnly = true;
            dc4.Header = "事件发生时间";
            dc4.Binding = new Binding("eventTime");
            MainGrid.Columns.Add(dc4);

            DataGridTextColumn dc5 = new DataGridTextColumn();
            dc5.IsReadOnly = true;
            dc5.Header = "卡号/手指";
            dc5.Binding = new Binding("cardId");
            MainGrid.Columns.Add(dc5);

            DataGridTextColumn dc6 = new DataGridTextColumn();
            dc6.IsReadOnly = true;
            dc6.Header = "姓名";
            dc6.Binding = new Binding("name");
            MainGrid.Columns.Add(dc6);

            DataGridTextColumn dc7 = new DataGridTextColumn();
            dc7.IsReadOnly = true;
            dc7.Header = "工号";
            dc7.Binding = new Binding("employeeId");
            MainGrid.Columns.Add(dc7);

            DataGridTextColumn dc8 = new DataGridTextColumn();
            dc8.IsReadOnly = true;
            dc8.Header = "单位";
            dc8.Binding = new Binding("company");
            MainGrid.Columns.Add(dc8);

            DataGridTextColumn dc9 = new DataGridTextColumn();
            dc9.IsReadOnly = true;
            dc9.Header = "部门";
            dc9.Binding = new Binding("department");
            MainGrid.Columns.Add(dc9);

        }
        #endregion

        public override void doRefresh()
        {
            // Clearing and re-adding all of evtList rebuilds the grid on every refresh; for
            // example, the fifth addEvent copies five rows, not one.
            _dataList.Clear();
            _dataList.AddRange(evtList);
        }

        public override void Close()
        {
            // This is published before base.Close so that ToolBarViewModel clears its x83 field.
            EventAggregator.GetEvent<CloseAccess0X83Event>().Publish(null);

            base.Close();
        }
    }
}
