/*
 * Builds a fixed-size dialog with three tabs over the configuration taken from
 * ClientRoot.Root.Config: a hosts grid and a testpoint options grid bound directly to its tables,
 * and email and desktop controls filled from its notification options. The constructor fills every
 * control from Config before any tab is shown. The grids write into the bound tables as cells are
 * committed, while the notification controls are read back only in Save. OK runs Save, which
 * commits pending grid edits, drops blank added hosts, copies the control values into the
 * notification options and assigns Config back to ClientRoot.Root.Config; an exception there is
 * shown in a message box and keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LibWatchdog;
using Help = LibWatchdog.Help;

namespace User
{
    /// <summary>
    /// The configuration dialog: appliances, notifications and testpoint options of a copy of the
    /// service's configuration; OK saves it and returns once the service has reloaded
    /// </summary>
    internal class ConfigMain : Form
    {
        /// <summary>The edited copy of the configuration</summary>
        internal Config Config { get; private set; }

        internal readonly TabControl Tabs = new TabControl();
        internal readonly TabPage AppliancesPage = new TabPage("Appliances"), NotificationsPage = new TabPage("Notifications"), TestpointsPage = new TabPage("Testpoints");
        /// <summary>
        /// setupGrid turns off automatic columns, so both grids show only the columns declared in
        /// buildHosts and buildOptions.
        /// </summary>
        internal readonly DataGridView HostsGrid = new DataGridView(), OptionsGrid = new DataGridView();
        internal readonly GroupBox EmailGroup = new GroupBox();
        internal readonly CheckBox EmailEnabled = new CheckBox();
        internal readonly TextBox EmailRecipient = new TextBox(), EmailServer = new TextBox(), EmailSender = new TextBox();
        internal readonly NumericUpDown EmailPort = new NumericUpDown();
        internal readonly CheckBox PopupEnable = new CheckBox(), BeepEnable = new CheckBox(), SlideshowEnable = new CheckBox();
        internal readonly Button OkBtn = new Button(), CancelBtn = new Button();

        /// <summary>
        /// Indexed by tab position, so this order must match the order the pages are added to Tabs
        /// in the constructor, or a tab gets another tab's help topic.
        /// </summary>
        private static readonly string[] _helpTopics = { Help.Content.Cfg_appliances, Help.Content.Cfg_notifications, Help.Content.Cfg_testpoints };
        /// <summary>
        /// Highest HostID handed out in this dialog. An added row that is deleted again leaves the
        /// table entirely, so without this field its ID could be handed out a second time.
        /// </summary>
        private int _lastHostID;
        /// <summary>
        /// Built once and shared by every HostTypeCell, for both display and parsing, and by the
        /// Type column as its data source.
        /// </summary>
        private static readonly DataTable _hostTypes = hostTypes();

        public ConfigMain()
        {
            // Every build step below reads from Config, so it must be set first.
            Config = ClientRoot.Root.Config;
            Text = "Configuration";
            ClientSize = new Size(640, 420);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            buildHosts();
            buildNotifications();
            buildOptions();
            Tabs.Dock = DockStyle.Fill;
            // The pages are added after they are filled, in the order _helpTopics expects.
            Tabs.TabPages.AddRange(new TabPage[] { AppliancesPage, NotificationsPage, TestpointsPage });
            Tabs.SelectedIndexChanged += delegate { bindHelp(); };

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            CancelBtn.Text = "Cancel";
            // Cancel closes through its DialogResult alone, so Save is never run for it.
            CancelBtn.DialogResult = DialogResult.Cancel;
            OkBtn.Text = "OK";
            // OK has no DialogResult of its own: onOk sets one only after Save succeeds, so a
            // failed save keeps the dialog open.
            OkBtn.Click += delegate { onOk(); };
            buttons.Controls.AddRange(new Control[] { CancelBtn, OkBtn });
            Controls.Add(Tabs);
            Controls.Add(buttons);
            AcceptButton = OkBtn;
            CancelButton = CancelBtn;
            // Binds the help topic for the tab selected at start.
            bindHelp();
        }

        /// <summary>What OK does: commit the edits into the copy and hand it to the service</summary>
        internal void Save()
        {
            // A cell still being edited is pushed into its row, then each table's current row edit
            // is ended, so the last typed value is part of Config before it is handed over.
            HostsGrid.EndEdit();
            OptionsGrid.EndEdit();
            BindingContext[Config.Hosts].EndCurrentEdit();
            BindingContext[Config.TestpointOptions].EndCurrentEdit();
            // An added row left blank is not a host
            foreach (DataRow r in Config.Hosts.Select("", "", DataViewRowState.Added))
            {
                // Select returns an array, so deleting while looping is allowed; deleting an Added
                // row removes it outright. A row is dropped only when both Address and
                // FriendlyName are null, e.g. right after Add; a row with only a name is kept.
                if (r.IsNull("Address") && r.IsNull("FriendlyName")) { r.Delete(); }
            }
            EmailNotificationConfig mail = Config.NotifyOptions.Email;
            // The same condition that enabled EmailGroup in buildNotifications: without an email
            // row the control values are ignored and email stays as it was.
            if (mail != null && mail.Rows.Count > 0)
            {
                mail.Enabled = EmailEnabled.Checked;
                mail.Recipient = EmailRecipient.Text;
                mail.ServerAddress = EmailServer.Text;
                // The NumericUpDown range of 1 to 65535 keeps this cast a valid port.
                mail.Port = (int)EmailPort.Value;
                mail.SenderAddress = EmailSender.Text;
            }
            DesktopNotificationConfig desktop = Config.NotifyOptions.Desktop;
            desktop.PopupEnable = PopupEnable.Checked;
            desktop.BeepEnable = BeepEnable.Checked;
            desktop.SlideshowEnable = SlideshowEnable.Checked;
            // Hands the edited configuration back; any exception from here or above reaches onOk.
            ClientRoot.Root.Config = Config;
        }

        private void onOk()
        {
            // Setting DialogResult closes the modal dialog. On an exception the message is shown
            // and the dialog stays open with the edits still in place.
            try { Save(); DialogResult = DialogResult.OK; }
            catch (Exception x) { MessageBox.Show(this, x.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void bindHelp()
        {
            int i = Tabs.SelectedIndex;
            // Does nothing when no help object exists, when no tab is selected (-1) or when the
            // index has no topic.
            if (Help.Default != null && i >= 0 && i < _helpTopics.Length) { Help.Default.BindContext(this, _helpTopics[i]); }
        }

        private void buildHosts()
        {
            setupGrid(HostsGrid, AppliancesPage);
            HostsGrid.Columns.Add(textColumn("FriendlyName", "Name", 130));
            HostsGrid.Columns.Add(textColumn("Address", "Address", 110));
            // HostTypeCell maps between type number and name itself against _hostTypes, using the
            // same Value and FriendlyTypeName columns the combo column names.
            HostsGrid.Columns.Add(new DataGridViewComboBoxColumn {
                CellTemplate = new HostTypeCell(), Name = "HostType", DataPropertyName = "HostType", HeaderText = "Type",
                Width = 160, DataSource = _hostTypes, ValueMember = "Value", DisplayMember = "FriendlyTypeName" });
            HostsGrid.Columns.Add(textColumn("SqlAuthName", "SQL user", 90));
            HostsGrid.Columns.Add(textColumn("SqlAuthPwd", "SQL password", 90));
            // Rows are added and removed with the buttons: Mono's grid breaks on its own new row
            HostsGrid.AllowUserToAddRows = HostsGrid.AllowUserToDeleteRows = false;
            // Subscribed before binding, so every row made by NewRow, including the Add button's,
            // gets its ID and type before it joins the table.
            Config.Hosts.TableNewRow += onNewHost;
            HostsGrid.DataSource = Config.Hosts;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            Button add = new Button { Text = "Add" }, remove = new Button { Text = "Remove" };
            add.Click += delegate
            {
                // NewRow raises TableNewRow, which fills HostID and HostType; the row is then
                // appended and the current cell moves to the name of the grid's last row, ready
                // for typing.
                Config.Hosts.Rows.Add(Config.Hosts.NewRow());
                HostsGrid.CurrentCell = HostsGrid.Rows[HostsGrid.Rows.Count - 1].Cells["FriendlyName"];
            };
            remove.Click += delegate
            {
                // Deletes the bound DataRow, not the grid row. A host that existed before is only
                // marked Deleted and keeps its original HostID, which onNewHost still counts.
                if (HostsGrid.CurrentRow != null) { ((DataRowView)HostsGrid.CurrentRow.DataBoundItem).Row.Delete(); }
            };
            buttons.Controls.AddRange(new Control[] { add, remove });
            AppliancesPage.Controls.Add(buttons);
        }

        // A new host gets the next free HostID (never one of a deleted or pending row) and a default type
        private void onNewHost(object sender, DataTableNewRowEventArgs e)
        {
            // Example: rows with IDs 1 and 2, a deleted row whose original ID is 5, and
            // _lastHostID 0 give max 5, so the new host gets 6; a later Add gives 7 even if that
            // row was removed meanwhile.
            int max = _lastHostID;
            foreach (DataRow r in Config.Hosts.Rows)
            {
                // A deleted row's current values can't be read, so its Original version is used
                // instead.
                object id = r.RowState == DataRowState.Deleted ? r["HostID", DataRowVersion.Original] : r["HostID"];
                // Null or non-int IDs are skipped.
                if (id is int) { max = Math.Max(max, (int)id); }
            }
            _lastHostID = max + 1;
            e.Row["HostID"] = _lastHostID;
            e.Row["HostType"] = (int)HostType.r3000;
        }

        private void buildOptions()
        {
            setupGrid(OptionsGrid, TestpointsPage);
            DataGridViewTextBoxColumn cls = textColumn("TestpointClassID", "Testpoint", 180);
            // The testpoint class identifies the row, so it is shown but not edited; rows can't be
            // added or removed either.
            cls.ReadOnly = true;
            OptionsGrid.Columns.Add(cls);
            OptionsGrid.Columns.Add(textColumn("TestFreqSeconds", "Test every (s)", 95));
            OptionsGrid.Columns.Add(textColumn("WarningStateThreshold", "Warning threshold", 110));
            OptionsGrid.Columns.Add(textColumn("FailedStateThreshold", "Failed threshold", 100));
            OptionsGrid.Columns.Add(textColumn("HAstateThreshold", "HA threshold", 90));
            OptionsGrid.AllowUserToAddRows = OptionsGrid.AllowUserToDeleteRows = false;
            OptionsGrid.CellFormatting += (s, e) =>
            {
                // Column 0 holds the class number and is shown as the TestpointClass member name;
                // any other value keeps the default formatting.
                if (e.ColumnIndex == 0 && e.Value is int) { e.Value = ((TestpointClass)(int)e.Value).ToString(); e.FormattingApplied = true; }
            };
            OptionsGrid.DataSource = Config.TestpointOptions;
        }

        private void buildNotifications()
        {
            EmailGroup.Text = "Administrator email";
            EmailGroup.SetBounds(12, 12, 600, 190);
            EmailEnabled.Text = "Send alerts to the administrator by email";
            EmailEnabled.SetBounds(16, 24, 400, 22);
            EmailPort.Minimum = 1;
            EmailPort.Maximum = 65535;
            EmailGroup.Controls.Add(EmailEnabled);
            addRow(EmailGroup, "Recipient:", EmailRecipient, 56, 300);
            addRow(EmailGroup, "SMTP server:", EmailServer, 88, 300);
            addRow(EmailGroup, "Port:", EmailPort, 120, 80);
            addRow(EmailGroup, "Sender:", EmailSender, 152, 300);
            EmailNotificationConfig mail = Config.NotifyOptions.Email;
            // Email controls are usable only when the email table has a row to hold them;
            // otherwise they stay disabled and empty.
            EmailGroup.Enabled = mail != null && mail.Rows.Count > 0;
            if (EmailGroup.Enabled)
            {
                DataRow r = mail.Item;
                // Each null column is shown as a default instead of read through the property:
                // unchecked, empty text, port 25.
                EmailEnabled.Checked = !r.IsNull("Enabled") && mail.Enabled;
                EmailRecipient.Text = r.IsNull("Recipient") ? "" : mail.Recipient;
                EmailServer.Text = r.IsNull("ServerAddress") ? "" : mail.ServerAddress;
                // Setting Value outside Minimum and Maximum throws, so a stored port is clamped
                // first, e.g. 0 becomes 1 and 70000 becomes 65535.
                EmailPort.Value = r.IsNull("Port") ? 25 : Math.Max(1, Math.Min(65535, mail.Port));
                EmailSender.Text = r.IsNull("SenderAddress") ? "" : mail.SenderAddress;
            }

            GroupBox desktopGroup = new GroupBox { Text = "Desktop" };
            desktopGroup.SetBounds(12, 214, 600, 110);
            DesktopNotificationConfig desktop = Config.NotifyOptions.Desktop;
            addCheck(desktopGroup, PopupEnable, "Pop up the active alerts window on a new alert", 22, desktop.PopupEnable);
            addCheck(desktopGroup, BeepEnable, "Beep on a new alert", 48, desktop.BeepEnable);
            addCheck(desktopGroup, SlideshowEnable, "Show failed testpoints in a slideshow", 74, desktop.SlideshowEnable);
            NotificationsPage.Controls.AddRange(new Control[] { EmailGroup, desktopGroup });
        }

        /// <summary>
        /// Places the label at x 16 and the control at x 130 on the same y, both 22 pixels high;
        /// callers space rows 32 apart.
        /// </summary>
        private static void addRow(Control parent, string label, Control c, int y, int width)
        {
            Label l = new Label { Text = label, TextAlign = ContentAlignment.MiddleLeft };
            l.SetBounds(16, y, 110, 22);
            c.SetBounds(130, y, width, 22);
            parent.Controls.AddRange(new Control[] { l, c });
        }

        private static void addCheck(Control parent, CheckBox c, string text, int y, bool value)
        {
            c.Text = text;
            c.Checked = value;
            c.SetBounds(16, y, 400, 22);
            parent.Controls.Add(c);
        }

        private static void setupGrid(DataGridView grid, TabPage page)
        {
            grid.Dock = DockStyle.Fill;
            grid.AutoGenerateColumns = false;
            grid.RowHeadersWidth = 24;
            // A bad cell value, such as text in a number column, does not throw; its message
            // becomes the row's error text, which is cleared when the next cell edit in that row
            // ends.
            grid.DataError += (s, e) =>
            {
                e.ThrowException = false;
                if (e.RowIndex >= 0) { grid.Rows[e.RowIndex].ErrorText = e.Exception != null ? e.Exception.Message : "Invalid value"; }
            };
            grid.CellEndEdit += (s, e) => { if (e.RowIndex >= 0) { grid.Rows[e.RowIndex].ErrorText = String.Empty; } };
            page.Controls.Add(grid);
        }

        // The product types but Invalid: Value (the int HostType) and FriendlyTypeName
        private static DataTable hostTypes()
        {
            DataTable types = new DataTable("HostTypes");
            types.Columns.Add("Value", typeof(int));
            types.Columns.Add("FriendlyTypeName", typeof(string));
            foreach (ProductTypeDefinition p in ProductTypeDefinition.Products())
            {
                // Invalid is left out so it can't be picked in the Type combo.
                if (p.TypeID != HostType.Invalid) { types.Rows.Add((int)p.TypeID, p.FriendlyTypeName); }
            }
            return types;
        }

        /// <summary>A combo cell that maps between type number and name itself, as Mono's does not</summary>
        private class HostTypeCell : DataGridViewComboBoxCell
        {
            private static DataRow find(string filter)
            {
                // The filter is a DataTable expression; only the first match is used, and null
                // means none.
                DataRow[] rows = _hostTypes.Select(filter);
                return rows.Length > 0 ? rows[0] : null;
            }

            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
                TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                // An int found in the table displays as its name; anything else, such as DBNull on
                // an unset row, goes to the base formatting.
                DataRow r = value is int ? find("Value=" + (int)value) : null;
                return r != null ? r["FriendlyTypeName"] : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }

            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
                TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                // Single quotes in the name are doubled for the filter, so a name containing a
                // quote still matches; a name not in the table falls back to the base parsing.
                DataRow r = formattedValue is string ? find("FriendlyTypeName='" + ((string)formattedValue).Replace("'", "''") + "'") : null;
                return r != null ? r["Value"] : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
        }

        private static DataGridViewTextBoxColumn textColumn(string property, string header, int width)
        {
            return new DataGridViewTextBoxColumn { Name = property, DataPropertyName = property, HeaderText = header, Width = width };
        }
    }
}
