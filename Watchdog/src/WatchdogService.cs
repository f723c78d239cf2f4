/*
 * Windows service wrapper. OnStart creates and runs a WatchdogMain, and OnStop shuts it down. It
 * relies on Program having set the configuration and database defaults before ServiceBase.Run.
 */
using System.ServiceProcess;
using LibWatchdog;
using Microsoft.Win32;

namespace Watchdog
{
    public class WatchdogService : ServiceBase
    {
        private System.ComponentModel.IContainer components = null;
        private WatchdogMain _main;

        protected override void Dispose(bool disposing) {
            try {
                if (disposing && (components != null))
                    components.Dispose();
            }
            finally {
                base.Dispose(disposing);
            }
        } 

        private void InitializeComponent() {
            this.ServiceName = "belnotix";
        }

        public WatchdogService() {
            InitializeComponent();
        }

        protected override void OnStart(string[] args) {
            _main = new WatchdogMain();
            _main.Execute();

        }

        protected override void OnStop() {
            _main.Shutdown();
        }
    }
}
