/*
 * A TextBox that raises TextChangedDelayed only after typing pauses. Each text change restarts a
 * timer, and the timer's first tick stops it and raises the event. With the default 400 ms, three
 * keystrokes 100 ms apart give a single event about 400 ms after the last one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TordeNia
{
    class DelayedTextBox:TextBox
    {
        public event EventHandler TextChangedDelayed;

        private Timer _timer = new Timer();
        
        public DelayedTextBox()
        {
            _timer.Interval = 400;
            _timer.Tick += new EventHandler(_timer_Tick);
        }
      
        private void OnTextChangedDelayed()
        {
            if (TextChangedDelayed != null)
            {
                TextChangedDelayed(this, EventArgs.Empty);
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the event fire once per pause instead of repeating every
            // interval.
            _timer.Stop();
            OnTextChangedDelayed();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Stop followed by Start resets the countdown, so the delay is measured from the
            // latest change.
            _timer.Stop();
            _timer.Start();          
        }
        
        [DefaultValue(400)]
        [Category("Behavior")]
        public int Delay
        {
            get
            {
                return _timer.Interval;
            }
            set
            {
                _timer.Interval = value;
            }
        }
    }
}
