using System;

namespace W.Client.Base.Controls.DataPager
{
    /// <summary>
    /// 页切换后的事件参数
    /// </summary>
    public class PageChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 页切换前的事件参数
    /// </summary>
    public class PageChangingEventArgs : EventArgs
    {
    }
}
