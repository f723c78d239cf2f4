using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// Shows failed testpoints one after another in a small topmost window at the bottom right of
    /// the screen, when the desktop slideshow option is on. The window lives on the queue's own
    /// background STA thread (its own message loop), started on the first Add.
    /// </summary>
    internal class SlideshowQueue
    {
        public static SlideshowQueue Default { get; set; }

        /// <summary>How long each slide stays on screen</summary>
        private const int SlideMilliseconds = 4000;

        private readonly object _lock = new object();
        private readonly Queue<Testpoint> _queue = new Queue<Testpoint>();
        private readonly ManualResetEvent _ready = new ManualResetEvent(false);
        private Thread _thread;
        private SlideForm _form;
        private System.Windows.Forms.Timer _timer;
        private volatile Testpoint _showing;
        private bool _shutdown;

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
                if (_thread == null)
                {
                    _thread = new Thread(run) { IsBackground = true, Name = "Slideshow" };
                    _thread.SetApartmentState(ApartmentState.STA);
                    _thread.Start();
                }
            }
            post(delegate { if (_showing == null) { showNext(); } });
        }

        /// <summary>Drop the queue and hide the window; the idle background thread is left to end
        /// with the process, since under Mono ending a second message loop ends the first one too</summary>
        public void Shutdown()
        {
            lock (_lock) { _shutdown = true; _queue.Clear(); }
            post(delegate { _timer.Stop(); _form.Hide(); });
            _showing = null;
        }

        private static bool enabled()
        {
            Config c = Config.Default;
            return c != null && c.NotifyOptions.Desktop.SlideshowEnable;
        }

        // Run m on the slide thread; false when there is none
        private bool post(MethodInvoker m)
        {
            lock (_lock) { if (_thread == null || _thread == Thread.CurrentThread) { return false; } }
            if (!_ready.WaitOne(5000)) { return false; }
            try { _form.BeginInvoke(m); return true; }
            catch (Exception) { return false; }
        }

        private void run()
        {
            _form = new SlideForm();
            IntPtr handle = _form.Handle;
            _timer = new System.Windows.Forms.Timer();
            _timer.Tick += delegate { showNext(); };
            _ready.Set();
            try { Application.Run(); }
            finally { _showing = null; _timer.Dispose(); _form.Dispose(); }
        }

        // On the slide thread: show the next queued testpoint, or hide the window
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
            if (tp != null) { _timer.Interval = SlideMilliseconds; _timer.Start(); }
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
