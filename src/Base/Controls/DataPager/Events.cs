namespace W.Client.Base.Controls.DataPager
{
    /// <summary>
    /// 当页切换后的处理委托
    /// </summary>
    public delegate void PageChangedRouteEventHandler(object sender, PageChangedEventArgs e);
    /// <summary>
    /// 当页切换前的处理委托
    /// </summary>
    public delegate void PageChangingRouteEventHandler(object sender, PageChangingEventArgs e);
}
