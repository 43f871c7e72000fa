/*
 * A Prism event-aggregator event whose subscribers receive the ControllerRegion passed when it is
 * published.
 */
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Module.Controller.Events
{
    /// <summary>
    /// 工具菜单区域发生改变事件
    /// Descriptoion : 主要用于消息界面展示区域列表树时，如果当前区域发生改变，触发消息界面刷新
    /// </summary>
    public class SelectedRegionChangedEvent : CompositePresentationEvent<ControllerRegion>
    {
        public SelectedRegionChangedEvent():base()
        {
            
        }
    }
}
