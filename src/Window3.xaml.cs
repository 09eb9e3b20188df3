/*
 * Builds 100 red rounded squares inside sp, grouped into vertical stacks of five, and lets the
 * user drag a box over sp to dim squares. A reset button restores them. A left-button press
 * records the start point and arms dragging. Mouse moves then create or resize an orange border.
 * On release, rectangles whose Canvas position and size intersect the box get Opacity 0.4, and the
 * border is removed. The three handlers share tempStartPoint, isCanMove and
 * currentBoxSelectedBorder. Pit is a separate data holder.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using W.Client;

namespace W.Client
{
    /// <summary>
    /// Holds a point, a type text, and an optional width and shift. The three-argument constructor
    /// leaves width at 0 and shift at null.
    /// </summary>
    public class Pit
    {
        public int x { get; set; }
        public int y { get; set; }
        public String type { get; set; }
        public int width { get; set; }
        public String shift { get; set; }

        public Pit(int x, int y, String type)
        {
            this.x = x;
            this.y = y;
            this.type = type;
        }

        public Pit(int x, int y, String type, int width, String shift)
        {
            this.x = x;
            this.y = y;
            this.type = type;
            this.width = width;
            this.shift = shift;
        }
    }

    /// <summary>
    /// Window3.xaml 的交互逻辑
    /// </summary>
    public partial class Window3 : Window
    {
        List<Pit> dots = new System.Collections.Generic.List<Pit>();
        /// <summary>
        /// The press point in sp coordinates, used as the fixed corner of the drag box during moves
        /// and on release.
        /// </summary>
        System.Windows.Point tempStartPoint;
        /// <summary>
        /// Null while no drag box is on screen. It is created on the first move after a press, so
        /// on release a null value means the mouse never moved.
        /// </summary>
        System.Windows.Controls.Border currentBoxSelectedBorder = null;
        /// <summary>
        /// True only between left-button down and up, so moving the mouse without pressing the
        /// button draws nothing.
        /// </summary>
        bool isCanMove = false; 

        public Window3()
        {
            InitializeComponent();
            List<Rectangle> list = new System.Collections.Generic.List<Rectangle>();
            // Rectangles are queued in list. When i % 5 == 4 (i = 4, 9, …), the five queued ones
            // go into a new StackPanel, giving 20 stacks of 5 in sp.
            for (int i = 0; i < 100; i++)
            {

                Rectangle items = new Rectangle();
                items.Width = 20;
                items.Height = 20;
                items.Fill = new SolidColorBrush(Colors.Red);
                items.RadiusX = 5;
                items.RadiusY = 5;
                if (i % 5 < 5)
                {
                    list.Add(items);
                    if (i % 5 == 4)
                    {
                        System.Windows.Controls.StackPanel stackPanel1 = new System.Windows.Controls.StackPanel();
                        foreach (Rectangle item in list)
                        {
                            stackPanel1.Children.Add(item);
                        }
                        // Clearing lets the next stack start empty; re-adding these rectangles to
                        // another panel would throw, since each already has a parent.
                        list.Clear();
                        sp.Children.Add(stackPanel1);


                    }
                }
            }

        }

        public void OK(object sender, RoutedEventArgs e)
        {
            // The cast throws if sender is not a Button.
            MessageBox.Show(((System.Windows.Controls.Button)sender).Content.ToString());
        }

        private void Sp_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            isCanMove = true;
            // Taken relative to sp, like the move and release points, so all share the coordinates
            // used for the border's Canvas offsets.
            tempStartPoint = e.GetPosition(sp);
        }

        private void Sp_OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (currentBoxSelectedBorder != null)
            {
                System.Windows.Point end = e.GetPosition(sp);
                Rect box = new Rect();
                System.Collections.Generic.List<Rectangle> list = new System.Collections.Generic.List<Rectangle>();
                bool isFirst = true;

                // Rect orders the corners itself: start (50,40) and end (10,10) give X=10, Y=10,
                // width 40, height 30.
                box = new Rect(tempStartPoint, end);
                // The recursive walk reaches rectangles nested inside the StackPanels, not just
                // sp's direct children.
                list = GetChildObjects<Rectangle>(sp);
                foreach (Rectangle item in list)
                {
                    Rect itemrect = new Rect(
                        System.Windows.Controls.Canvas.GetLeft(item),
                        System.Windows.Controls.Canvas.GetTop(item),
                        item.Width,
                        item.Height);
                    if (itemrect.IntersectsWith(box))

                        item.Opacity = 0.4;
                }
                // Removing and nulling the border makes the next drag build a fresh one.
                sp.Children.Remove(currentBoxSelectedBorder);
                currentBoxSelectedBorder = null;

            }
            isCanMove = false;
        }


        private void Sp_OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (isCanMove)
            {
                System.Windows.Point endPoint = e.GetPosition(sp);
                DrawMultiselectBorder(endPoint, tempStartPoint);
            }
        }

        /// <summary>
        /// Width and height are absolute differences, and each side uses the smaller coordinate.
        /// For example, start (50,40) and end (10,70) give width 40, height 30, Left 10, Top 40.
        /// </summary>
        void DrawMultiselectBorder(System.Windows.Point endPoint, System.Windows.Point startPoint)
        {
            if (currentBoxSelectedBorder == null)
            {
                currentBoxSelectedBorder = new System.Windows.Controls.Border();
                currentBoxSelectedBorder.Background = new SolidColorBrush(Colors.Orange);
                currentBoxSelectedBorder.Opacity = 0.4;
                currentBoxSelectedBorder.BorderThickness = new System.Windows.Thickness(2);
                currentBoxSelectedBorder.BorderBrush = new SolidColorBrush(Colors.OrangeRed);
                // A ZIndex of 100 draws the box above sp's children that have a lower ZIndex.
                System.Windows.Controls.Panel.SetZIndex(currentBoxSelectedBorder, 100);
                sp.Children.Add(currentBoxSelectedBorder);
            }

            currentBoxSelectedBorder.Width = Math.Abs(endPoint.X - startPoint.X);
            currentBoxSelectedBorder.Height = Math.Abs(endPoint.Y - startPoint.Y);

            if (endPoint.X - startPoint.X >= 0)
                System.Windows.Controls.Canvas.SetLeft(currentBoxSelectedBorder, startPoint.X);
            else
                System.Windows.Controls.Canvas.SetLeft(currentBoxSelectedBorder, endPoint.X);
            if (endPoint.Y - startPoint.Y >= 0)
                System.Windows.Controls.Canvas.SetTop(currentBoxSelectedBorder, startPoint.Y);
            else
                System.Windows.Controls.Canvas.SetTop(currentBoxSelectedBorder, endPoint.Y);

        }

        /// <summary>
        /// Walks the visual tree depth first. A match is added before its descendants, and the walk
        /// continues below matches. An element with no visual children yields an empty list.
        /// </summary>
        public static List<T> GetChildObjects<T>(System.Windows.DependencyObject obj) where T : FrameworkElement
        {
            System.Windows.DependencyObject child = null;
            System.Collections.Generic.List<T> childList = new System.Collections.Generic.List<T>();

            for (int i = 0; i <= System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);

                if (child is T)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child));
            }
            return childList;
        }


        /// <summary>
        /// Sets Opacity back to 1 on every Rectangle under sp, undoing the dimming done on release.
        /// </summary>
        private void ReSet_Click(object sender, RoutedEventArgs e)
        {
            List<Rectangle> list = new List<Rectangle>();
            list = GetChildObjects<Rectangle>(sp);
            foreach (Rectangle item in list)
            {
                if (item.Opacity != 1)
                    item.Opacity = 1;
            }

        }
    }
}
