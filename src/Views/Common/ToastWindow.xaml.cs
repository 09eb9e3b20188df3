/*
 * Shows a topmost window with a message and closes it after a given number of seconds using a
 * one-shot DispatcherTimer.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace W.Client.Views.Common
{
    /// <summary>
    /// ToastWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ToastWindow : Window
    {
        public ToastWindow(string aTip, double time)
        {
            InitializeComponent();
            this.Topmost = true;

            this.Tip.Content = aTip;
            StartCloseTimer(time);
            this.Show();
        }

        private void StartCloseTimer(double time)
        {
            DispatcherTimer timer = new DispatcherTimer();
            // The time is in seconds, so 2.5 closes the toast after two and a half seconds.
            timer.Interval = TimeSpan.FromSeconds(time);
            timer.Tick += TimerTick;
            timer.Start();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            DispatcherTimer timer = (DispatcherTimer)sender;
            timer.Stop();
            // Stopping the timer and detaching the handler lets it fire only once.
            timer.Tick -= TimerTick;
            this.Close();
        }
    }
}
