/*
 * Shows either a host or a testpoint as name/value label rows in a table panel. Setting Target
 * picks the mode from the object's runtime type and rebuilds the rows. Each rebuild disposes the
 * old labels, adds one pair of labels per row, then fixes each row style to 20 pixels.
 * WriteToClipboard relies on those pairs, writing each name with a tab and each value as a line.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LibWatchdog;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using System.Globalization;

namespace User
{
    internal class StatusNodeDetail : TableLayoutPanel
    {
        public enum Mode { Device, Testpoint }
        private Object _target;
        private StatusNodeDetail.Mode _mode;
        private TestpointEventMessageFormatter _tpFmt;
        public Object Target
        {
            set
            {
                // The check is by reference, so assigning the same object again does not rebuild
                // the rows.
                if (_target != value)
                {
                    _target = value;
                    // Anything that is not a Testpoint is treated as a host address string.
                    if (_target is Testpoint) { _mode = Mode.Testpoint; }
                    else { _mode = Mode.Device; }
                    updateTableRows();
                }
            }
        }

        private void updateTableRows()
        {
            switch (_mode)
            {
                case Mode.Device: setDetailPane_Device(_target as String); break;
                case Mode.Testpoint: setDetailPane_Testpoint(_target as Testpoint); break;
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The testpoint pane formats source and values with this, so it is only set once the
            // control has been created.
            _tpFmt = new TestpointEventMessageFormatter(Config.Default);
        }

        private void setDetailPane_Testpoint(Testpoint tp)
        {
            // If no host matches the testpoint's hostname, the current rows stay as they are.
            Host h = Config.Default.Hosts.FindByHostAddress(tp.Moniker.Hostname);
            if (h == null)
            {
                return;
            }
            SuspendLayout();

            // The rows of the previous selection are disposed, not only removed.
            for (int i = Controls.Count - 1; i >= 0; i--) { Controls[i].Dispose(); }
            // Clear empties the collection after the disposals above.
            Controls.Clear();

            String hostInfo = String.Empty;
            // If formatting fails, the Host row is still added, but with an empty value.
            try
            {
                hostInfo = String.Format(CultureInfo.InvariantCulture, "{0} / {1}", h.FriendlyName, _tpFmt.FormatSource(tp.Moniker));
            }
            catch (Exception) { }
            addDetailRow(Properties.Resources.DetailPanelHost, hostInfo);
            
            addDetailRow(Properties.Resources.DetailPanelType, tp.Moniker.TestpoingClass.ToString());
            addDetailRow(Properties.Resources.DetailPanelInstance, tp.Moniker.TestpointInstance.ToString(CultureInfo.InvariantCulture));
            addDetailRow(Properties.Resources.DetailPanelState, tp.GetStateDescription());
            // DateTime.MinValue marks a testpoint that has never been updated.
            addDetailRow(Properties.Resources.DetailPanelUpdated, tp.LastUpdate == DateTime.MinValue ? Properties.Resources.DetailPanelNotUpdated : tp.LastUpdate.ToString());
            if (tp.TestpointValue != null)
            {
                String reading_label;
                // The formatter returns the value text and sets the row label through the out
                // parameter.
                String reading = _tpFmt.FormatValue(tp.Moniker.TestpoingClass, tp.TestpointValue.Value, out reading_label);
                addDetailRow(reading_label, reading);
            }
            if (!String.IsNullOrEmpty(tp.Message))
            {
                // Messages get a value label five lines tall.
                addDetailRow(Properties.Resources.DetailPanelMessage, tp.Message, 5);
            }
            setRowSize();
            ResumeLayout();
        }

        private void setRowSize()
        {
            // This covers every row style present, including any from earlier rows.
            foreach (RowStyle oRowStyle in RowStyles)
            {
                oRowStyle.SizeType = SizeType.Absolute;
                oRowStyle.Height = 20;
            }
        }

        private int addDetailRow(string nameText, string valueText, int linesOfText)
        {
            Label nameLabel = new Label();
            nameLabel.Text = nameText;
            Controls.Add(nameLabel);
            Label valueLabel = new Label();
            valueLabel.Text = valueText;
            // The line height is truncated before it is multiplied, so a 13-pixel font gives 16.9,
            // which becomes 16, and five lines make 80 pixels.
            double lineHeight = valueLabel.Font.Height * 1.3;

            int ColumnOneWidth = (int)this.ColumnStyles[0].Width;
            // With a 300-pixel panel and a 100-pixel first column, the value label is 180 pixels
            // wide.
            int ColumnTwoWidth = Width - ColumnOneWidth - 20;
            valueLabel.SetBounds(0, 0, ColumnTwoWidth, (int)lineHeight * linesOfText, BoundsSpecified.Size);
            Controls.Add(valueLabel);
            return RowCount - 1;
        }
        private int addDetailRow(string nameText, string valueText)
        {
            return addDetailRow(nameText, valueText, 1);
        }
        private void setDetailPane_Device(String hostAddr)
        {
            Host h = Config.Default.Hosts.FindByHostAddress(hostAddr);
            if (h == null)
            {
                return;
            }
            SuspendLayout();

            // The rows of the previous selection are disposed, not only removed.
            for (int i = Controls.Count - 1; i >= 0; i--) { Controls[i].Dispose(); }
            Controls.Clear();
            addDetailRow(Properties.Resources.DetailPanelName, h.Item.FriendlyName);
            addDetailRow(Properties.Resources.DetailPanelHostname, hostAddr);
            addDetailRow(Properties.Resources.DetailPanelDeviceType, ProductTypeDefinition.GetByType(h.Type).FriendlyTypeName);
            setRowSize();
            ResumeLayout();
        }


        internal void TestpointUpdated(Testpoint tp)
        {
            setDetailPane_Testpoint(tp);
        }

        internal void WriteToClipboard(ClipboardWriter cw)
        {
            // Controls alternate name then value, so a Host row writes "Host", a tab, and then the
            // value followed by a line end.
            bool value = false;
            foreach (Control c in Controls)
            {
                if (value) { cw.WriteLine(c.Text); }
                else { cw.Write(c.Text + "\t"); }
                value = !value;
            }
        }
    }
}
