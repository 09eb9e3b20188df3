using System.Windows;

namespace W.Client
{
    /// <summary>
    /// 程序入口
    /// </summary>
    public partial class App : Application
    {
    }
}
