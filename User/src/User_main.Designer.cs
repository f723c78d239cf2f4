using LibWatchdog;
namespace User {
   partial class User_main {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose( bool disposing ) {
         if( disposing && ( components != null ) ) {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( User_main ) );
         this._clientPanel = new System.Windows.Forms.Panel();
         this.statusView_ctl1 = new User.StatusView_ctl();
         this._mainTools = new System.Windows.Forms.ToolStrip();
         this._tbStatus = new System.Windows.Forms.ToolStripButton();
         this._tbHistory = new System.Windows.Forms.ToolStripButton();
         this._tbLog = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this._tbAlerts = new System.Windows.Forms.ToolStripButton();
         this._tbConfig = new System.Windows.Forms.ToolStripButton();
         this._tbHelp = new System.Windows.Forms.ToolStripButton();
         this._tbAbout = new System.Windows.Forms.ToolStripButton();
         this._trayIcon = new System.Windows.Forms.NotifyIcon( this.components );
         this._trayContextMenu = new System.Windows.Forms.ContextMenuStrip( this.components );
         this.alertsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.restoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.logoBanner1 = new LibWatchdog.LogoBanner();
         this._clientPanel.SuspendLayout();
         this._mainTools.SuspendLayout();
         this._trayContextMenu.SuspendLayout();
         this.SuspendLayout();
         // 
         // _clientPanel
         // 
         this._clientPanel.Controls.Add( this.statusView_ctl1 );
         this._clientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._clientPanel.Location = new System.Drawing.Point( 0, 75 );
         this._clientPanel.Name = "_clientPanel";
         this._clientPanel.Size = new System.Drawing.Size( 800, 424 );
         this._clientPanel.TabIndex = 4;
         // 
         // statusView_ctl1
         // 
         this.statusView_ctl1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.statusView_ctl1.Location = new System.Drawing.Point( 0, 0 );
         this.statusView_ctl1.Name = "statusView_ctl1";
         this.statusView_ctl1.Size = new System.Drawing.Size( 800, 424 );
         this.statusView_ctl1.TabIndex = 1;
         // 
         // _mainTools
         // 
         this._mainTools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this._mainTools.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this._tbStatus,
            this._tbHistory,
            this._tbLog,
            this.toolStripSeparator1,
            this._tbAlerts,
            this._tbConfig,
            this._tbHelp,
            this._tbAbout} );
         this._mainTools.Location = new System.Drawing.Point( 0, 50 );
         this._mainTools.Name = "_mainTools";
         this._mainTools.Size = new System.Drawing.Size( 800, 25 );
         this._mainTools.TabIndex = 0;
         // 
         // _tbStatus
         // 
         this._tbStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this._tbStatus.Image = ( (System.Drawing.Image)( resources.GetObject( "_tbStatus.Image" ) ) );
         this._tbStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
         this._tbStatus.Name = "_tbStatus";
         this._tbStatus.Size = new System.Drawing.Size( 42, 22 );
         this._tbStatus.Text = global::User.Properties.Resources.MainStatus;
         this._tbStatus.ToolTipText = global::User.Properties.Resources.MainStatusTooltip;
         this._tbStatus.Click += new System.EventHandler( this.StatusView_click );
         // 
         // _tbHistory
         // 
         this._tbHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this._tbHistory.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
         this._tbHistory.Image = ( (System.Drawing.Image)( resources.GetObject( "_tbHistory.Image" ) ) );
         this._tbHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
         this._tbHistory.Name = "_tbHistory";
         this._tbHistory.Size = new System.Drawing.Size( 43, 22 );
         this._tbHistory.Text = global::User.Properties.Resources.MainHistory;
         this._tbHistory.ToolTipText = global::User.Properties.Resources.MainHistoryToolTip;
         this._tbHistory.Click += new System.EventHandler( this.HistoryView_click );
         // 
         // _tbLog
         // 
         this._tbLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this._tbLog.Image = ( (System.Drawing.Image)( resources.GetObject( "_tbLog.Image" ) ) );
         this._tbLog.ImageTransparentColor = System.Drawing.Color.Magenta;
         this._tbLog.Name = "_tbLog";
         this._tbLog.Size = new System.Drawing.Size( 28, 22 );
         this._tbLog.Text = global::User.Properties.Resources.MainLog;
         this._tbLog.ToolTipText = global::User.Properties.Resources.MainLogToolTip;
         this._tbLog.Click += new System.EventHandler( this.LogView_click );
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new System.Drawing.Size( 6, 25 );
         // 
         // _tbAlerts
         // 
         this._tbAlerts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this._tbAlerts.Image = ( (System.Drawing.Image)( resources.GetObject( "_tbAlerts.Image" ) ) );
         this._tbAlerts.ImageTransparentColor = System.Drawing.Color.Magenta;
         this._tbAlerts.Name = "_tbAlerts";
         this._tbAlerts.Size = new System.Drawing.Size( 51, 22 );
         this._tbAlerts.Text = global::User.Properties.Resources.MainAlerts;
         this._tbAlerts.ToolTipText = global::User.Properties.Resources.MainAlertsToolTip;
         this._tbAlerts.Click += new System.EventHandler( this.Alerts_click );
         // 
         // _tbConfig
         // 
         this._tbConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this._tbConfig.Image = ( (System.Drawing.Image)( resources.GetObject( "_tbConfig.Image" ) ) );
         this._tbConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
         this._tbConfig.Name = "_tbConfig";
         this._tbConfig.Size = new System.Drawing.Size( 88, 22 );
         this._tbConfig.Text = global::User.Properties.Resources.MainConfiguration;
         this._tbConfig.ToolTipText = global::User.Properties.Resources.MainConfigurationToolTip;
         this._tbConfig.Click += new System.EventHandler( this.Configuration_click );
         // 
         // _tbHelp
         // 
         this._tbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this._tbHelp.Image = ( (System.Drawing.Image)( resources.GetObject( "_tbHelp.Image" ) ) );
         this._tbHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
         this._tbHelp.Name = "_tbHelp";
         this._tbHelp.Size = new System.Drawing.Size( 32, 22 );
         this._tbHelp.Text = global::User.Properties.Resources.MainHelp;
         this._tbHelp.ToolTipText = global::User.Properties.Resources.MainHelpToolTip;
         this._tbHelp.Click += new System.EventHandler( this.Help_click );
         // 
         // _tbAbout
         // 
         this._tbAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this._tbAbout.Image = ( (System.Drawing.Image)( resources.GetObject( "_tbAbout.Image" ) ) );
         this._tbAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
         this._tbAbout.Name = "_tbAbout";
         this._tbAbout.Size = new System.Drawing.Size( 52, 22 );
         this._tbAbout.Text = global::User.Properties.Resources.MainAbout;
         this._tbAbout.ToolTipText = global::User.Properties.Resources.MainAboutToolTip;
         this._tbAbout.Click += new System.EventHandler( this.About_click );
         // 
         // _trayIcon
         // 
         this._trayIcon.BalloonTipText = global::User.Properties.Resources.ProductName;
         this._trayIcon.ContextMenuStrip = this._trayContextMenu;
         this._trayIcon.Icon = ( (System.Drawing.Icon)( resources.GetObject( "_trayIcon.Icon" ) ) );
         this._trayIcon.Text = global::User.Properties.Resources.ProductName;
         this._trayIcon.Visible = true;
         this._trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.TrayIcon_doubleClick );
         // 
         // _trayContextMenu
         // 
         this._trayContextMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.alertsToolStripMenuItem,
            this.restoreToolStripMenuItem,
            this.exitToolStripMenuItem} );
         this._trayContextMenu.Name = "_trayContextMenu";
         this._trayContextMenu.Size = new System.Drawing.Size( 125, 70 );
         // 
         // alertsToolStripMenuItem
         // 
         this.alertsToolStripMenuItem.Name = "alertsToolStripMenuItem";
         this.alertsToolStripMenuItem.Size = new System.Drawing.Size( 124, 22 );
         this.alertsToolStripMenuItem.Text = global::User.Properties.Resources.MainAlerts;
         this.alertsToolStripMenuItem.Click += new System.EventHandler( this.Alerts_click );
         // 
         // restoreToolStripMenuItem
         // 
         this.restoreToolStripMenuItem.Name = "restoreToolStripMenuItem";
         this.restoreToolStripMenuItem.Size = new System.Drawing.Size( 124, 22 );
         this.restoreToolStripMenuItem.Text = global::User.Properties.Resources.MainRestore;
         this.restoreToolStripMenuItem.Click += new System.EventHandler( this.OnTrayRestore );
         // 
         // exitToolStripMenuItem
         // 
         this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
         this.exitToolStripMenuItem.Size = new System.Drawing.Size( 124, 22 );
         this.exitToolStripMenuItem.Text = "E&xit GUI";
         this.exitToolStripMenuItem.Click += new System.EventHandler( this.OnTrayExit );
         // 
         // logoBanner1
         // 
         this.logoBanner1.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "logoBanner1.BackgroundImage" ) ) );
         this.logoBanner1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
         this.logoBanner1.Dock = System.Windows.Forms.DockStyle.Top;
         this.logoBanner1.Location = new System.Drawing.Point( 0, 0 );
         this.logoBanner1.Name = "logoBanner1";
         this.logoBanner1.Size = new System.Drawing.Size( 800, 50 );
         this.logoBanner1.TabIndex = 5;
         // 
         // User_main
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size( 800, 499 );
         this.Controls.Add( this._clientPanel );
         this.Controls.Add( this._mainTools );
         this.Controls.Add( this.logoBanner1 );
         this.HelpButton = true;
         this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
         this.MinimumSize = new System.Drawing.Size( 780, 355 );
         this.Name = "User_main";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "MELVERIO Appliance Watchdog";
         this.Load += new System.EventHandler( this.OnLoad );
         this.Shown += new System.EventHandler( this.OnFirstShow );
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.OnFormClosing );
         this._clientPanel.ResumeLayout( false );
         this._mainTools.ResumeLayout( false );
         this._mainTools.PerformLayout();
         this._trayContextMenu.ResumeLayout( false );
         this.ResumeLayout( false );
         this.PerformLayout();

      }

      #endregion
      private System.Windows.Forms.Panel _clientPanel;
      private System.Windows.Forms.ToolStrip _mainTools;
      private System.Windows.Forms.ToolStripButton _tbStatus;
      private System.Windows.Forms.ToolStripButton _tbHistory;
      private System.Windows.Forms.ToolStripButton _tbConfig;
      private StatusView_ctl statusView_ctl1;
      private System.Windows.Forms.NotifyIcon _trayIcon;
      private System.Windows.Forms.ContextMenuStrip _trayContextMenu;
      private System.Windows.Forms.ToolStripMenuItem alertsToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem restoreToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
      private System.Windows.Forms.ToolStripButton _tbLog;
      private LogoBanner logoBanner1;
      private System.Windows.Forms.ToolStripButton _tbAlerts;
      private System.Windows.Forms.ToolStripButton _tbAbout;
      private System.Windows.Forms.ToolStripButton _tbHelp;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
   }
}
