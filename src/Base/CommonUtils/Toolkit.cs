/*
 * Captures the primary screen into a bitmap and saves it to the given path, reporting success only
 * if a file exists there afterwards.
 */
using System;
using System.Windows.Forms;

namespace W.Client.Base.CommonUtils
{
    public class Toolkit
    {
        public bool getScreen(string aSavePath)
        {
            try
            {
                System.Drawing.Image img = new System.Drawing.Bitmap(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Bottom);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img);
                g.CopyFromScreen(new System.Drawing.Point(0, 0), new System.Drawing.Point(0, 0), new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height));
                g.ReleaseHdc(g.GetHdc());
                img.Save(aSavePath);
                g.Dispose();
                img.Dispose();
                // False here means Save returned without throwing, yet no file is found at the
                // path.
                if (System.IO.File.Exists(aSavePath))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as one from an invalid path, is written to the console and
                // reported as false instead of being thrown.
                Console.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
