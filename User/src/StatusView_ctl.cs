/*
 * Shows a tree with one node per configured host and a child node per testpoint, next to a detail
 * table for the selected node's Tag. Reload makes host nodes from Config.Default.Hosts, keyed by
 * address in _nodes, then testpoint nodes from ClientRoot.Root.States, keyed by moniker text.
 * Updates from WatchdogComm.Default reach show on the UI thread through BeginInvoke, which adds a
 * node the first time a moniker appears and refreshes its text, colour and Tag. The Copy menu item
 * sends the detail table through ClipboardWriter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// The status pane: the configured appliances with their testpoints and states, kept current
    /// by the service's pushes, and the detail table of the selected appliance or testpoint
    /// </summary>
    internal class StatusView_ctl : UserControl
    {
        internal TreeView Tree = new TreeView();
        internal StatusNodeDetail Detail = new StatusNodeDetail();
        /// <summary>
        /// Holds both host addresses and moniker strings as keys; show finds a testpoint's host
        /// node by Moniker.Hostname, which must equal host.Address.
        /// </summary>
        private Dictionary<string, TreeNode> _nodes = new Dictionary<string, TreeNode>();
        /// <summary>
        /// Null until Reload runs; show ignores new monikers until then.
        /// </summary>
        private TestpointEventMessageFormatter _fmt;
        private SplitContainer _split = new SplitContainer();

        public StatusView_ctl()
        {
            SplitContainer split = _split;
            split.Dock = DockStyle.Fill;
            // The tree keeps its 320-pixel width when the control is resized.
            split.FixedPanel = FixedPanel.Panel1;
            split.Size = new Size(800, 424);
            split.SplitterDistance = 320;
            Tree.Dock = DockStyle.Fill;
            Tree.HideSelection = false;
            // Host nodes carry the address string and testpoint nodes the Testpoint, so
            // Detail.Target gets either type.
            Tree.AfterSelect += (s, e) => { Detail.Target = e.Node.Tag; };
            Detail.Dock = DockStyle.Fill;
            Detail.AutoScroll = true;
            Detail.ColumnCount = 2;
            Detail.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
            Detail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("Copy", null, (s, e) => CopyDetail());
            Tree.ContextMenuStrip = Detail.ContextMenuStrip = menu;
            split.Panel1.Controls.Add(Tree);
            split.Panel2.Controls.Add(Detail);
            Controls.Add(split);
            WatchdogComm.Default.TestpointUpdated += onUpdate;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Reload();
        }

        /// <summary>
        /// Rebuild from the service's configuration and testpoint states
        /// </summary>
        public void Reload()
        {
            _fmt = new TestpointEventMessageFormatter(Config.Default);
            TestpointStates states = ClientRoot.Root.States;
            Tree.BeginUpdate();
            Tree.Nodes.Clear();
            // Cleared together with the tree so that no key points at a removed node.
            _nodes.Clear();
            foreach (CommonDataset.vw_HostRow host in Config.Default.Hosts)
            {
                TreeNode hostNode = Tree.Nodes.Add(host.FriendlyName + " (" + host.Address + ")");
                hostNode.Tag = host.Address;
                _nodes[host.Address] = hostNode;
            }
            foreach (string moniker in states.GetMonikerList())
            {
                show(states.QueryState(moniker));
            }
            Tree.ExpandAll();
            Tree.EndUpdate();
            // nothing selected until the user picks a node: the detail sizes its cells to its width then
            Tree.SelectedNode = null;
            Detail.Controls.Clear();
        }

        private void onUpdate(object sender, WatchdogCommTestpointUpdateEventArgs e)
        {
            // Pushes that arrive before the handle exists are dropped; the next Reload brings in
            // their state.
            if (IsHandleCreated) { BeginInvoke(new Action<Testpoint>(show), e.New); }
        }

        private void show(Testpoint tp)
        {
            TreeNode node;
            string moniker = tp.Moniker.ToString();
            if (!_nodes.TryGetValue(moniker, out node))
            {
                TreeNode hostNode;
                // A testpoint whose host isn't a configured address, or one arriving before Reload
                // set _fmt, gets no node.
                if (_fmt == null || !_nodes.TryGetValue(tp.Moniker.Hostname, out hostNode)) { return; }
                // Starts with the moniker as its text; the lines below replace it with the
                // friendly name and state.
                node = hostNode.Nodes.Add(moniker);
                _nodes[moniker] = node;
            }
            string name;
            try { name = _fmt.FormatSource(tp.Moniker); }
            catch (Exception) { name = tp.Moniker.TestpoingClass.ToString(); }
            node.Text = name + ": " + tp.GetStateDescription();
            // Failed is red, Warning orange, OK green, and any other state grey.
            node.ForeColor = tp.State == TestpointState.Failed ? Color.Red :
                tp.State == TestpointState.Warning ? Color.DarkOrange :
                tp.State == TestpointState.OK ? Color.DarkGreen : SystemColors.GrayText;
            node.Tag = tp;
            // Refreshes the detail only when this node is selected, so an open detail follows live
            // updates.
            if (Tree.SelectedNode == node) { Detail.Target = tp; }
        }

        /// <summary>
        /// Put the detail table on the clipboard, a name and its value on each line
        /// </summary>
        internal void CopyDetail()
        {
            // Disposing the writer at the end of the using block is what puts the collected text
            // on the clipboard.
            using (ClipboardWriter cw = new ClipboardWriter())
            {
                Detail.WriteToClipboard(cw);
            }
        }

        protected override void Dispose(bool disposing)
        {
            WatchdogComm.Default.TestpointUpdated -= onUpdate;
            base.Dispose(disposing);
        }
    }
}
