/*
 * Static helper Fun creates a new Window1 and calls Show.
 */
namespace W.Client
{
    public class Test
    {
        public static void Fun()
        {
            new Window1().Show();
        }
    }
}
