/*
 * Gives client tests one shared Windows Forms thread and starts the client on it. Run creates a
 * background STA thread with a message loop on first use, then passes each action to that thread
 * with Invoke and rethrows any exception on the calling test thread with its original stack. Start
 * links to the service once per process, replaces the client's global singletons and shows a new
 * main form, and Stop closes them again through the form's exit item. WaitFor, Click and Field
 * drive the form by pumping the calling thread's messages and reading private fields by
 * reflection, so they reach the form only when called inside Run.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LibWatchdog;
using User;
using Xunit;
using Help = LibWatchdog.Help;

namespace Watchdog.Tests.Client
{
    /// <summary>
    /// One Windows Forms thread for all client tests, and the client started on it as Program
    /// starts it
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Created once on the UI thread. Its window handle is the target for Invoke, and a null
        /// value means the thread has not been started yet.
        /// </summary>
        private static Control _invoker;
        private static bool _linked;

        public static void Run(Action action)
        {
            if (_invoker == null)
            {
                Control invoker = null;
                // The control is created on the new thread so its window belongs to that thread.
                // The event holds the caller until the handle exists, because Invoke below cannot
                // run before there is a window to post to.
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    invoker = new Control();
                    invoker.CreateControl();
                    ready.Set();
                    Application.Run();
                });
                // Windows Forms needs a single-threaded apartment, and the background flag lets
                // the test process end while this loop is still running.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                ready.WaitOne();
                _invoker = invoker;
            }
            ExceptionDispatchInfo error = null;
            // Invoke runs the action synchronously on the UI thread. The exception is captured
            // there and rethrown here with its original stack, so an assertion that fails inside
            // the action fails the calling test.
            _invoker.Invoke(new Action(() =>
            {
                try { action(); }
                catch (Exception x) { error = ExceptionDispatchInfo.Capture(x); }
            }));
            if (error != null) { error.Throw(); }
        }

        /// <summary>
        /// Pump messages until the condition holds
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMs = 20000)
        {
            // The condition is checked once more after the loop so the assertion reports its final
            // value. With a timeout of 0, the loop is skipped and only that final check runs.
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!condition() && DateTime.UtcNow < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Program.Main and main_inner up to Application.Run: the link, the globals, the main form
        /// </summary>
        public static User_main Start(bool hideMainForm)
        {
            // The service link and the testpoint handler are process-wide, so they are set up only
            // on the first Start. A second registration would add the handler twice.
            if (!_linked)
            {
                Assert.True(WatchdogComm.Default.Init());
                // The client's private static handler is bound by reflection, so state changes
                // from the service reach the client the same way they do in the program.
                WatchdogComm.Default.TestpointStateChanged += (EventHandler<WatchdogCommTestpointUpdateEventArgs>)Delegate.CreateDelegate(
                    typeof(EventHandler<WatchdogCommTestpointUpdateEventArgs>),
                    typeof(User.Program).GetMethod("OnTestpointStateChange", BindingFlags.NonPublic | BindingFlags.Static));
                _linked = true;
            }
            // Each Start replaces these globals before the form is built, so one test's dialogs,
            // queue and alert state do not carry over into the next.
            Config.Default = new Config();
            SlideshowQueue.Default = new SlideshowQueue();
            ActiveAlertsDlg.Default = new ActiveAlertsDlg();
            UI_AlertFSM.Default = new UI_AlertFSM();
            Help.Default = new Help();
            User_main form = new User_main(hideMainForm);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Exit GUI, as the tray menu does, and the teardown of a restart
        /// </summary>
        public static void Stop(User_main form)
        {
            // The exit item runs first, then the globals that Start created are closed in turn.
            Click(form, "exitToolStripMenuItem");
            UI_AlertFSM.Default.Close();
            ActiveAlertsDlg.Default.Dispose();
            SlideshowQueue.Default.Shutdown();
        }

        /// <summary>
        /// Reads a private instance field. A wrong name makes GetField return null, and the call
        /// then throws a NullReferenceException.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Clicks a private menu or tool item the way a user would, then pumps messages once so the
        /// work posted by the click runs before the test continues.
        /// </summary>
        public static void Click(object owner, string item)
        {
            Field<ToolStripItem>(owner, item).PerformClick();
            Application.DoEvents();
        }
    }
}
