/*
 * Drives the client's forms against the service shared by the "service" collection. One test
 * pushes the simulated testpoint into and out of alert and follows it through UI_AlertFSM, the
 * active alerts dialog, the tray icon text and the slideshow queue. The other edits the
 * configuration dialog and checks that Cancel leaves the service's configuration alone while OK
 * saves it there. Each test runs its body through Ui.Run, starts the main form with Ui.Start and
 * ends with Ui.Stop, and the second puts back the configuration it changed in a finally block.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LibWatchdog;
using User;
using Watchdog.Tests.Service;
using Xunit;

namespace Watchdog.Tests.Client
{
    /// <summary>
    /// Shares one RunningService with the other tests of this collection, so xUnit runs them one
    /// after another and each test should leave the service's state as it found it.
    /// </summary>
    [Collection("service")]
    public class AlertAndConfigTests
    {
        private readonly RunningService _service;

        public AlertAndConfigTests(RunningService service)
        {
            _service = service;
        }

        /// <summary>
        /// Reads the snapshot that UI_AlertFSM builds from pushed updates, so it turns true only
        /// once the service's push has reached the client, not when SetSimulated returns.
        /// </summary>
        private static bool inAlert(string moniker)
        {
            return UI_AlertFSM.Default.Alerts.Any(t => t.Moniker.ToString() == moniker);
        }

        [Fact]
        public void FailedTestpointIsShownInTrayQueueAndAlertsDialogUntilItRecovers()
        {
            Ui.Run(() =>
            {
                // Starting from a recovered state makes the later failure a fresh entry into the
                // alert set, which is the case where UI_AlertFSM raises AlertsChanged with
                // NewAlert set.
                _service.SetSimulated("2", "simulated recovery");
                User_main form = Ui.Start(false);
                Ui.WaitFor(() => !inAlert(RunningService.SimMoniker));
                // Set before the failure so these options are in force when the new alert arrives;
                // the waits below for the dialog and the slideshow follow from them.
                Config.Default.NotifyOptions.Desktop.PopupEnable = true;
                Config.Default.NotifyOptions.Desktop.SlideshowEnable = true;
                ActiveAlertsDlg dialog = ActiveAlertsDlg.Default;
                // Waiting for the dialog to be hidden first means the later wait for it to become
                // visible shows that the failure opened it.
                Ui.WaitFor(() => !dialog.Visible);

                _service.SetSimulated("-2", "simulated failure");
                Ui.WaitFor(() => inAlert(RunningService.SimMoniker));
                Ui.WaitFor(() => dialog.Visible);
                Ui.WaitFor(() => dialog.AlertList.Items.Count > 0);
                // The message passed to SetSimulated must appear in some subitem of some row,
                // which ties the row to this failure rather than to another alert.
                Assert.Contains(dialog.AlertList.Items.Cast<ListViewItem>(), i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => s.Text == "simulated failure"));
                Ui.WaitFor(() => Ui.Field<NotifyIcon>(form, "_trayIcon").Text.Contains("alert"));
                // Either state passes, since the slideshow may already have taken the alert from
                // the pending queue and be showing it.
                Ui.WaitFor(() => SlideshowQueue.Default.Showing != null || SlideshowQueue.Default.Pending > 0);

                dialog.Hide();
                // Clicking the toolbar button after hiding the dialog checks that the button alone
                // shows it again.
                Ui.Click(form, "_tbAlerts");
                Assert.True(dialog.Visible);

                _service.SetSimulated("2", "simulated recovery");
                Ui.WaitFor(() => !inAlert(RunningService.SimMoniker));
                // Compared with UI_AlertFSM's count rather than with zero, because other
                // testpoints of the shared service may be in alert too.
                Ui.WaitFor(() => dialog.AlertList.Items.Count == UI_AlertFSM.Default.Count);
                Ui.Stop(form);
            });
        }

        [Fact]
        public void ConfigurationDialogSavesAndReloadsOnOkOnly()
        {
            Ui.Run(() =>
            {
                User_main form = Ui.Start(false);
                // Kept to compare against after Cancel and to restore in the finally block.
                string recipient = Config.Default.NotifyOptions.Email.Recipient;
                using (ConfigMain cancelled = new ConfigMain())
                {
                    cancelled.Show();
                    // An edit that Cancel must discard; the assert after the using block reads the
                    // service's configuration through ClientRoot, not the dialog.
                    cancelled.EmailRecipient.Text = "nobody@localhost";
                    cancelled.CancelBtn.PerformClick();
                    Assert.Equal(DialogResult.Cancel, cancelled.DialogResult);
                }
                Assert.Equal(recipient, ClientRoot.Root.Config.NotifyOptions.Email.Recipient);

                ConfigMain dialog = new ConfigMain();
                dialog.Show();
                ((Button)dialog.AppliancesPage.Controls.OfType<FlowLayoutPanel>().Single().Controls[0]).PerformClick();
                DataRow added = ((DataRowView)dialog.HostsGrid.CurrentRow.DataBoundItem).Row;
                added["FriendlyName"] = "lab";
                added["Address"] = "127.0.0.43";
                added["HostType"] = (int)HostType.tar;
                dialog.Tabs.SelectedTab = dialog.TestpointsPage;
                // Application.DoEvents lets the tab switch be processed before the rows of
                // OptionsGrid are read.
                Application.DoEvents();
                DataGridViewRow ping = dialog.OptionsGrid.Rows.Cast<DataGridViewRow>()
                    .Single(r => (int)((DataRowView)r.DataBoundItem)["TestpointClassID"] == (int)TestpointClass.IP_Ping);
                // 45 differs from the 30 that the finally block restores, so the assert on the
                // saved value shows that the edit went through.
                ping.Cells["TestFreqSeconds"].Value = 45;
                dialog.EmailRecipient.Text = "ops@localhost";
                try
                {
                    dialog.OkBtn.PerformClick();
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);

                    // the service has saved and reloaded: its testpoints include the new host
                    Assert.NotNull(TestpointStates.Default.QueryState("127.0.0.43/SQL_TAR_DBStatus/1"));
                    Config saved = ClientRoot.Root.Config;
                    Assert.Equal(45, saved.TestpointOptions.FindByTestpointClass(TestpointClass.IP_Ping).TestFreqSeconds);
                    Assert.Equal("ops@localhost", saved.NotifyOptions.Email.Recipient);

                    // Reload is not public, hence the reflection; after it the status tree is
                    // expected to list the new host, tagged by its address.
                    typeof(User_main).GetMethod("Reload", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                    StatusView_ctl status = (StatusView_ctl)form.Controls.Find("Status", true).Single();
                    Assert.Contains(status.Tree.Nodes.Cast<TreeNode>(), n => (string)n.Tag == "127.0.0.43");
                }
                finally
                {
                    dialog.Dispose();
                    // Undoes each change on the service's configuration and assigns it back, so
                    // the host, the ping interval and the recipient are as before even when an
                    // assert above failed.
                    Config restore = ClientRoot.Root.Config;
                    restore.Hosts.FindByHostAddress("127.0.0.43").Item.Delete();
                    restore.TestpointOptions.FindByTestpointClass(TestpointClass.IP_Ping).TestFreqSeconds = 30;
                    restore.NotifyOptions.Email.Recipient = recipient;
                    ClientRoot.Root.Config = restore;
                    Ui.Stop(form);
                }
            });
        }
    }
}
