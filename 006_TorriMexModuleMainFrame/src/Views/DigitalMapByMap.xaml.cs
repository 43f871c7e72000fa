/*
 * Hosts a GMap.NET map that reads tiles only from the local cache at mapFilePath through the AMap
 * provider, starting at zoom 6 around a fixed centre. Left-drag pans the map, and the pointer
 * entering gives the map keyboard focus. Two left clicks within 200 ms zoom in one level and
 * re-centre on the second click point.
 */
using System;
using DalsaVo;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsPresentation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorriMex.ServiceOperation.Region;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// DigitalMapByMap.xaml 的交互逻辑
    /// </summary>
    public partial class DigitalMapByMap : UserControl
    {
        public DigitalMapByMap()
        {
            InitializeComponent();
            // Setup errors are logged and swallowed, so the control still appears with whatever
            // settings were applied before the failure.
            try
            {
                this.MainMap.Manager.Mode = AccessMode.CacheOnly;//仅使用缓存
                this.MainMap.MapProvider = AMapProvider.Instance;//高德地图
                this.MainMap.CacheLocation = ApplicationFilePath .mapFilePath;//缓存路径
                this.MainMap.Position = new PointLatLng(39.67933703918d, 116.630859375d);//中心
                this.MainMap.Zoom = 6;//缩放级别
                this.MainMap.DragButton = MouseButton.Left;//拖动按钮               
                this.MainMap.ShowCenter = false;//取消中心位置符号
                this.MainMap.MouseLeftButtonDown += MainMap_MouseLeftButtonDown;
                this.MainMap.MouseEnter += MainMap_MouseEnter;

            }
            catch (Exception err)
            {
                Logger.Exception(err);
            }
        }

        #region 鼠标进入地图的时候，聚焦在地图上
        /// <summary>
        /// 鼠标进入地图的时候，聚焦在地图上
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainMap_MouseEnter(object sender, MouseEventArgs e)
        {
            MainMap.Focus();
        }

        /// <summary>
        /// Starts a day in the past so the very first click can never count as the second half of a
        /// double click.
        /// </summary>
        DateTime lastClick = DateTime.Now.AddDays(-1);//上一次点击时间
        bool clickOnce = false;//判断是否点击过
        private void MainMap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Example: a click at t=0 records the time and sets clickOnce, and a click at t=150 ms
            // zooms from 6 to 7, centres on that point and clears clickOnce. lastClick is not
            // updated there, so a third click inside the same 200 ms does nothing. Any click 200
            // ms or more after the recorded one starts a new pair.
            if ((new TimeSpan(DateTime.Now.Ticks - lastClick.Ticks)).TotalMilliseconds < 200.0)
            {//双击实现方案1
                
                
                if (clickOnce)
                {
                        Point point = e.GetPosition(MainMap);
                        MainMap.Zoom++;
                        MainMap.Position = MainMap.FromLocalToLatLng((int)point.X,(int)point.Y);                    
                    clickOnce = false;
                }
            }
            else
            {
                clickOnce = true;
                lastClick = DateTime.Now;
            }
        }
        #endregion
    }

}
