using System;
using System.Windows.Threading;

namespace W.Client.Utils
{
    public class Interval
    {
        public Handle handle;
        private DispatcherTimer timer;
        private double _time;
        public double time
        {
            get { return _time; }
            set { _time = value; timer.Interval = TimeSpan.FromSeconds(value); }
        }

        /// <summary>
        /// The timer starts inside the constructor; setting time, in an object initializer or
        /// later, restarts it with that interval.
        /// </summary>
        public Interval()
        {
            StartTimer();
        }

        private void StartTimer()
        {
            timer = new DispatcherTimer();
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
