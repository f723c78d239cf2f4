/*
 * Checks the client's main window and its views. Without a service the link's Init gives false.
 * With the shared service, the window can start hidden in the tray and be restored, and closing it
 * only hides it. The status view shows the hosts' testpoints and their pushed state changes, and
 * the history, log, help keywords and About box follow the selected view. Each UI test runs inside
 * Ui.Run, starts User_main with Ui.Start and ends with Ui.Stop.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LibWatchdog;
using User;
using Watchdog.Tests.Service;
using Xunit;
using Help = LibWatchdog.Help;

namespace Watchdog.Tests.Client
{
    public class ClientWithoutServiceTests
    {
        [Fact]
        public void WithoutTheServiceTheLinkFails()
        {
            TestDb.Open();
            // Init catches whatever reaching the service throws, traces it and returns false, so
            // no exception reaches the test.
            Assert.False(new WatchdogComm().Init());
        }
    }

    [Collection("service")]
    public class ClientTests
    {
        private readonly RunningService _service;

        public ClientTests(RunningService service)
        {
            _service = service;
        }

        /// <summary>
        /// Finds a view by its control name, which is the ModeId name; Single fails the test if no
        /// control or several controls have that name.
        /// </summary>
        private static Control view(Form form, User_main.ModeId mode)
        {
            return form.Controls.Find(mode.ToString(), true).Single();
        }

        [Fact]
        public void MainWindowOpensOnTheStatusViewOrHiddenInTheTray()
        {
            Ui.Run(() =>
            {
                // true starts the form hidden in the tray, as the asserts below check.
                User_main form = Ui.Start(true);
                // Waits until TrayIconFSM.Default is set before inspecting or clicking anything on
                // the form.
                Ui.WaitFor(() => TrayIconFSM.Default != null);
                Assert.False(form.Visible);
                Ui.Click(form, "restoreToolStripMenuItem");
                Assert.True(form.Visible);
                Assert.True(view(form, User_main.ModeId.Status).Visible);
                Assert.False(view(form, User_main.ModeId.History).Visible);

                // closing the window hides it to the tray; Exit GUI ends it
                form.Close();
                Application.DoEvents();
                Assert.False(form.Visible);
                Assert.False(form.IsDisposed);
                Ui.Stop(form);
                // Ui.Stop is expected to clear TrayIconFSM.Default, so no later test sees this
                // test's tray icon.
                Assert.Null(TrayIconFSM.Default);
            });
        }

        [Fact]
        public void StatusViewShowsTestpointsTheirDetailAndPushedChanges()
        {
            Ui.Run(() =>
            {
                User_main form = Ui.Start(false);
                StatusView_ctl status = (StatusView_ctl)view(form, User_main.ModeId.Status);
                // The tree fills after start, so the test waits for the first host node before
                // searching it.
                Ui.WaitFor(() => status.Tree.Nodes.Count > 0);
                TreeNode host = status.Tree.Nodes.Cast<TreeNode>().Single(n => (string)n.Tag == "127.0.0.41");
                Assert.Equal("host 951 (127.0.0.41)", host.Text);
                Assert.Equal(6, host.Nodes.Count);
                TreeNode sim = host.Nodes.Cast<TreeNode>().Single(n => ((Testpoint)n.Tag).Moniker.ToString() == RunningService.SimMoniker);

                status.Tree.SelectedNode = sim;
                _service.SetSimulated("-1", "simulated warning");
                // Tag is cast afresh on each poll, so the wait sees whatever Testpoint the node
                // holds after the push.
                Ui.WaitFor(() => ((Testpoint)sim.Tag).State == TestpointState.Warning);
                Assert.EndsWith(": Warning", sim.Text);
                string[] cells = status.Detail.Controls.Cast<Control>().Select(c => c.Text).ToArray();
                Assert.Contains("Warning", cells);
                Assert.Contains("simulated warning", cells);

                status.CopyDetail();
                string[] lines = Clipboard.GetText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                // The detail pane holds label and value controls in pairs, so the copied text has
                // one tab-separated line per pair; for example, eight controls give four lines,
                // the first being cells[0], a tab and cells[1].
                Assert.Equal(cells.Length / 2, lines.Length);
                Assert.Equal(cells[0] + "\t" + cells[1], lines[0]);

                // selecting the host rebuilds the detail: the testpoint's rows are disposed
                Control[] shown = status.Detail.Controls.Cast<Control>().ToArray();
                status.Tree.SelectedNode = host;
                // Waits until the first control is a new one, which shows the rebuild has
                // happened, before checking that the old ones were disposed.
                Ui.WaitFor(() => status.Detail.Controls.Count > 0 && status.Detail.Controls[0] != shown[0]);
                Assert.All(shown, c => Assert.True(c.IsDisposed));
                Ui.Stop(form);
            });
        }

        [Fact]
        public void HistoryLogHelpAndAboutFollowTheSelectedView()
        {
            Ui.Run(() =>
            {
                User_main form = Ui.Start(false);
                Ui.Click(form, "_tbHistory");
                EventHistory_ctl history = (EventHistory_ctl)view(form, User_main.ModeId.History);
                Assert.True(history.Visible);
                // the simulated failure at the service's start is recorded within a few seconds
                Ui.WaitFor(() => { history.Reload(); return history.List.Items.Count > 0; });
                // Rows must be newest first: the parsed times must equal the same times sorted in
                // descending order.
                DateTime[] times = history.List.Items.Cast<ListViewItem>().Select(i => DateTime.Parse(i.Text)).ToArray();
                Assert.Equal(times.OrderByDescending(t => t), times);
                // The help keyword depends on the visible pane: the history pane here, the log
                // pane after the switch below.
                Assert.Equal("preproc\\" + Help.Content.History_pane, Help.Default.Provider.GetHelpKeyword(form));
                Help.Default.Launch(form);

                Ui.Click(form, "_tbLog");
                Ctrl_mon_activity log = (Ctrl_mon_activity)view(form, User_main.ModeId.Log);
                Assert.True(log.Visible);
                // The log view must show the pushed update with its message in the fourth column,
                // so this message tells the new row apart from older ones.
                _service.SetSimulated("-2", "logged failure");
                Ui.WaitFor(() => log.List.Items.Cast<ListViewItem>().Any(i => i.SubItems[3].Text == "logged failure"));
                Assert.Equal("preproc\\" + Help.Content.Log_pane, Help.Default.Provider.GetHelpKeyword(form));

                using (About about = new About())
                {
                    about.Show();
                    // The first control of the About box must contain the product name from the
                    // resources.
                    Assert.Contains(User.Properties.Resources.ProductName, about.Controls.Cast<Control>().Select(c => c.Text).First());
                }
                Ui.Stop(form);
            });
        }
    }
}
