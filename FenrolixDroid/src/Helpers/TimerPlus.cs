/*
 * Wraps a threading Timer and tracks when it will next fire, so DueTime reports the time
 * remaining. Each tick first moves Next one Period ahead and then calls the wrapped callback.
 * Change updates Period and Next before rescheduling. Dispose sets IsDead, which outside code can
 * also set.
 */
using System;
using System.Threading;

namespace Fenrolix.Droid.Helpers
{
    public class TimerPlus : IDisposable
    {
        private readonly TimerCallback _realCallback;
        private readonly Timer _timer;
        public TimerPlus(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period)
        {
            _realCallback = callback;
            Period = period;
            Next = DateTime.Now.Add(dueTime);
            // Started last: with a zero due time the first tick may come at once.
            _timer = new Timer(Callback, state, dueTime, period);
        }
        public TimeSpan Period { get; private set; }
        public DateTime Next { get; private set; }
        public TimeSpan DueTime
        {
            // Negative once the expected tick is overdue or has not yet updated Next.
            get { return Next - DateTime.Now; }
        }
        
        public bool IsDead { get; set; }

        public void Dispose()
        {
            IsDead = true;
            _timer.Dispose();
        }
        private void Callback(object state)
        {
            Next = DateTime.Now.Add(Period);
            _realCallback(state);
        }
        public bool Change(TimeSpan dueTime, TimeSpan period)
        {
            Period = period;
            Next = DateTime.Now.Add(dueTime);
            return _timer.Change(dueTime, period);
        }
    }
}
