/*
 * The main window switches between views stacked in one panel and hides to the tray icon instead
 * of closing. OnLoad replaces the designer's status view with four docked controls, each named
 * after a ModeId value, and setMode shows the control whose Name matches. A close the user starts
 * only hides the form, unless the tray Exit item cleared _hideOnClose; any other close shuts down
 * the tray icon state machine and clears its shared default. Init and Reload both rebuild the
 * global Config and TestpointFactory defaults from WatchdogComm.
 */
using System;
using System.Windows.Forms;
using Help = LibWatchdog.Help;

namespace User {
   public partial class User_main : System.Windows.Forms.Form {
      /// <summary>
      /// Cleared only by OnTrayExit, so the next user close really closes the form.
      /// </summary>
      bool _hideOnClose = true;
      private StatusView_ctl _statusView_ctl;
      private EventHistory_ctl _eventHistory_ctl;
      /// <summary>
      /// Read in OnLoad and OnFirstShow; OnFirstShow clears it after the first hide.
      /// </summary>
      bool _hideMain = false;
      bool _restart = false;
      TrayIconFSM _trayIconFsm;

      public enum ModeId {
         None,
         Status,
         Alerts,
         History,
         Log
      }
      public User_main( bool hideMain ) {
         _hideMain = hideMain;
         InitializeComponent();
         Init();
      }

      public bool Restart{
         get {return _restart;}
      }
      /// <summary>
      /// Matching is by string: OnLoad names each view with ModeId.ToString(), so ModeId.History
      /// shows the second EventHistory_ctl. If no control matches, every view is hidden and the
      /// help context is left unchanged.
      /// </summary>
      private void setMode( ModeId mode ) {
         foreach ( Control ctrl in _clientPanel.Controls ) {
            if( ctrl.Name == mode.ToString() ) {
               Help.Default.BindContext( this, getHelpTopic(mode) );
               ctrl.Visible = true;
            } else {
               ctrl.Visible = false;
            }
         }
      }
      /// <summary>
      /// Alerts and None fall through to the main help topic.
      /// </summary>
      private static string getHelpTopic( ModeId mode ) {
         switch ( mode ) {
            case ModeId.History:
               return User.Properties.Resources.HelpURLHistory;
            case ModeId.Log:
               return User.Properties.Resources.HelpURLLog;
            case ModeId.Status:
               return User.Properties.Resources.HelpURLStatus;
            default:
               return User.Properties.Resources.HelpURLMain;
         }
      }

      private void StatusView_click( object sender,EventArgs e ) {
         setMode( ModeId.Status );
      }
      private void HistoryView_click( object sender,EventArgs e ) {
         setMode( ModeId.History );
      }
      private void LogView_click( object sender,EventArgs e ) {
         setMode( ModeId.Log );
      }
      private void Configuration_click( object sender,EventArgs e ) {
         using( ConfigMain dlg = new ConfigMain() ) {
            // Reload runs only on OK, so a cancelled dialog leaves the global defaults untouched.
            if( dlg.ShowDialog( this ) == DialogResult.OK ) {
               Reload();
            }
         }
      }

      private void OnLoad( object sender,EventArgs e ) {
         // Clearing drops the designer-placed statusView_ctl1, leaving only views named for
         // setMode.
         _clientPanel.Controls.Clear();

         Control c;
         c = new StatusView_ctl();
         c.Dock = DockStyle.Fill;
         c.Visible = true;
         c.Name = ModeId.Status.ToString();
         _clientPanel.Controls.Add( c );
         _statusView_ctl = (StatusView_ctl)c;

         c = new EventHistory_ctl();
         c.Visible = false;
         c.Dock = DockStyle.Fill;
         c.Name = ModeId.Alerts.ToString();
         _clientPanel.Controls.Add( c );

         c = new EventHistory_ctl();
         c.Visible = false;
         c.Dock = DockStyle.Fill;
         c.Name = ModeId.History.ToString();
         _clientPanel.Controls.Add( c );
         _eventHistory_ctl = (EventHistory_ctl)c;

         c = new Ctrl_mon_activity();
         c.Visible = false;
         c.Dock = DockStyle.Fill;
         c.Name = ModeId.Log.ToString();
         _clientPanel.Controls.Add( c );

         // Published as the shared default; OnFormClosing shuts it down and sets the default back
         // to null.
         _trayIconFsm = new TrayIconFSM( _trayIcon,UI_AlertFSM.Default );
         TrayIconFSM.Default = _trayIconFsm;
         if ( _hideMain ) {
            HideForm();
         }
         // The alerts dialog is created with this form as owner and then hidden, and stays
         // invisible until Alerts_click calls DoPopup.
         ActiveAlertsDlg.Default.WindowState = FormWindowState.Minimized;
         ActiveAlertsDlg.Default.Show( this );
         ActiveAlertsDlg.Default.Visible = false;
         Help.Default.BindContext( this,User.Properties.Resources.HelpURLMain );
      }

      private void OnFormClosing( object sender,FormClosingEventArgs e ) {
         // Only a close the user starts is cancelled; closes for any other reason reach the tray
         // shutdown branch.
         if ( _hideOnClose
               && e.CloseReason == CloseReason.UserClosing ) {
            e.Cancel = true;
            HideForm();
         } else {
            _trayIconFsm.Shutdown();
            TrayIconFSM.Default = null;
         }
      }

      private void HideForm() {
         this.WindowState = FormWindowState.Minimized;
         this.Visible = false;
      }
      private void OnTrayRestore( object sender,EventArgs e ) {

         this.Visible = true;
         this.WindowState = FormWindowState.Normal;
      }

      private void OnTrayExit( object sender,EventArgs e ) {
         _hideOnClose = false;
         Close();
      }

      // Hack to ensure the main form has finished being created
      private void OnFirstShow( object sender,EventArgs e ) {
         if ( _hideMain ) {
            // The flag is cleared so that a later restore from the tray is not hidden again.
            HideForm();
            _hideMain = false;
         }
      }

      private void Alerts_click( object sender,EventArgs e ) {
         ActiveAlertsDlg.Default.DoPopup();
      }

      private void About_click( object sender,EventArgs e ) {
         using( About dlg = new About() ) {
            dlg.ShowDialog( this );
         }
      }

      private void Help_click( object sender,EventArgs e ) {
         Help.Default.Launch( this );
      }

      private void TrayIcon_doubleClick( object sender,MouseEventArgs e ) {
         OnTrayRestore( sender,e );
      }

      /// <summary>
      /// Called from the constructor after InitializeComponent, so the global defaults are set
      /// before OnLoad builds the views.
      /// </summary>
      private void Init() {
         LibWatchdog.Config.Default = WatchdogComm.Default.Config;
         LibWatchdog.TestpointFactory.Default = new LibWatchdog.TestpointFactory( LibWatchdog.Config.Default );
      }
      /// <summary>
      /// Needs OnLoad to have run, because _statusView_ctl is assigned there.
      /// </summary>
      private void Reload() {
         LibWatchdog.Config.Default = WatchdogComm.Default.Config;
         LibWatchdog.TestpointFactory.Default = new LibWatchdog.TestpointFactory( LibWatchdog.Config.Default );
         _statusView_ctl.Reload();
      }
   }
}
