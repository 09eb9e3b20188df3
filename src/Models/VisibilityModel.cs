/*
 * Holds the visibility state names Visible, Collapsed and Hidden as static strings.
 */
namespace W.Client.Models
{
    class VisibilityModel
    {
        //静态初始化
        public static string VISIBLE = "Visible";
        public static string COLLAPSED = "Collapsed";
        public static string HIDDEN = "Hidden";
    }
}
