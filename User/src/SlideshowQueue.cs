using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// Shows failed testpoints one after another in a small topmost window at the bottom right of
    /// the screen, when the desktop slideshow option is on. Created on the UI thread, which owns
    /// the window and its timer.
    /// </summary>
    internal class SlideshowQueue
    {
        public static SlideshowQueue Default { get; set; }

        /// <summary>How long each slide stays on screen</summary>
        private const int SlideMilliseconds = 4000;

        private readonly object _lock = new object();
        private readonly Queue<Testpoint> _queue = new Queue<Testpoint>();
        private readonly SlideForm _form = new SlideForm();
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private volatile Testpoint _showing;
        private bool _shutdown;

        public SlideshowQueue()
        {
            // The window's handle, so that Add can hand over before the first slide
            IntPtr handle = _form.Handle;
            _timer.Interval = SlideMilliseconds;
            _timer.Tick += delegate { showNext(); };
        }

        /// <summary>Queued testpoints not yet shown</summary>
        public int Pending { get { lock (_lock) { return _queue.Count; } } }

        /// <summary>The testpoint on screen, or null</summary>
        public Testpoint Showing => _showing;

        /// <summary>Queue a testpoint; dropped when the slideshow is off. Thread-safe.</summary>
        public void Add(Testpoint tp)
        {
            if (tp == null || !enabled()) { return; }
            lock (_lock)
            {
                if (_shutdown) { return; }
                _queue.Enqueue(tp);
            }
            // The window is gone once Shutdown ran
            try { _form.BeginInvoke((MethodInvoker)delegate { if (_showing == null) { showNext(); } }); }
            catch (InvalidOperationException) { }
        }

        /// <summary>Drop the queue, stop the timer and the window; on the UI thread</summary>
        public void Shutdown()
        {
            lock (_lock) { _shutdown = true; _queue.Clear(); }
            _timer.Dispose();
            _form.Dispose();
            _showing = null;
        }

        private static bool enabled()
        {
            Config c = Config.Default;
            return c != null && c.NotifyOptions.Desktop.SlideshowEnable;
        }

        // On the UI thread: show the next queued testpoint, or hide the window
        private void showNext()
        {
            Testpoint tp = null;
            lock (_lock)
            {
                if (!enabled()) { _queue.Clear(); }
                if (!_shutdown && _queue.Count > 0) { tp = _queue.Dequeue(); }
            }
            _timer.Stop();
            _showing = tp;
            if (tp != null) { _timer.Start(); }
            try
            {
                if (tp == null) { _form.Hide(); } else { _form.ShowSlide(tp); }
            }
            catch (Exception x)
            {
                if (TraceHelp.Default != null) { TraceHelp.Default.Write(TraceHelp.Channel.General, TraceHelp.Event.Error, "SlideshowQueue\t{0}", x.Message); }
            }
        }

        /// <summary>The borderless slide window: host, testpoint, state and message</summary>
        private class SlideForm : Form
        {
            private readonly Label _host = new Label(), _testpoint = new Label(), _state = new Label(), _message = new Label();

            public SlideForm()
            {
                FormBorderStyle = FormBorderStyle.None;
                TopMost = true;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                ClientSize = new Size(320, 110);
                BackColor = Color.LightYellow;
                _host.Font = new Font(Font, FontStyle.Bold);
                _host.SetBounds(8, 6, 304, 18);
                _testpoint.SetBounds(8, 26, 304, 18);
                _state.SetBounds(8, 46, 304, 18);
                _message.SetBounds(8, 66, 304, 38);
                Controls.AddRange(new Control[] { _host, _testpoint, _state, _message });
            }

            protected override bool ShowWithoutActivation => true;

            public void ShowSlide(Testpoint tp)
            {
                _host.Text = ActiveAlertsDlg.HostName(tp.Moniker.Hostname);
                _testpoint.Text = ActiveAlertsDlg.TestpointName(tp);
                _state.Text = tp.GetStateDescription() + (tp.LastUpdate == DateTime.MinValue ? "" : "  " + tp.LastUpdate);
                _state.ForeColor = tp.State == TestpointState.Failed ? Color.DarkRed : Color.DarkOrange;
                _message.Text = tp.Message ?? String.Empty;
                Rectangle wa = Screen.PrimaryScreen.WorkingArea;
                Location = new Point(wa.Right - Width - 10, wa.Bottom - Height - 10);
                if (!Visible) { Show(); }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
            }
        }
    }
}
