/*
 * Shows a short message by constructing a ToastWindow, with a time of 1.6 when none is given.
 */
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
            new ToastWindow(s, 1.6);
        }

        public static void Show(string s, double time)
        {
            new ToastWindow(s, time);
        }
    }
}
