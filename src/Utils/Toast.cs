using W.Client.Views.Common;

namespace W.Client.Utils
{
    /// <summary>
    /// toast弹窗类
    /// </summary>
    public static class Toast
    {
        public static void Show(string s)
        {
            ToastWindow toastWindow = new ToastWindow(s, 1.6);
        }

        public static void Show(string s, double time)
        {
            ToastWindow toastWindow = new ToastWindow(s, time);
        }
    }
}
