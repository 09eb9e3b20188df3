using System;
using System.Windows.Threading;

namespace W.Client.Utils
{
    public class Interval
    {
        public Handle handle;
        public double time;

        /// <summary>
        /// The timer starts inside the constructor, before an object initializer can set time, so
        /// the interval is always zero seconds.
        /// </summary>
        public Interval()
        {
            StartCloseTimer();
        }

        private void StartCloseTimer()
        {
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(time);
            timer.Tick += TimerTick;
            timer.Start();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            var timer = (DispatcherTimer)sender;
            // The timer stops after the first tick, so handle runs once; a null handle throws
            // here.
            timer.Stop();
            timer.Tick -= TimerTick;
            handle();
        }

        public delegate void Handle();
    }
}
