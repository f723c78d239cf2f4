/*
 * Entry point. It sets up tracing, opens the database, loads configuration from it and builds the
 * testpoint factory, in that order. It then starts the watchdog as a Windows service, or in the
 * console when -c is the first argument.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using LibWatchdog;
using Microsoft.Win32;
using Watchdog.Properties;

namespace Watchdog {
    static class Program {
        static void Main(string[] args)
        {
            // Created outside the try so the finally can dispose it even when startup throws.
            Config config = new Config();
            Config.Default = config;

            try
            {
                TraceHelp.Default = new TraceHelp();
                TraceHelp.Default.Initialize(TraceHelp.ApplicationID.Watchdog, args, true);
                bool console = false;
                if (args.Length > 0 && args[0] == "-c")
                    console = true;
                Database.Default = Database.CreateAndOpen();
                Config.Default.Load(Database.Default);
                TestpointFactory.Default = new TestpointFactory(Config.Default); 

                if (!console) {
                    ServiceBase[] ServicesToRun = new ServiceBase[] { new WatchdogService() };
                    ServiceBase.Run(ServicesToRun);
                }
                else {
                    WatchdogMain m = new WatchdogMain();
                    m.Execute();
                    Console.WriteLine(Properties.Resources.ConsoleModeService);
                    // Console mode runs until a key is pressed, polling every 500 ms, and then
                    // shuts the watchdog down.
                    while (!Console.KeyAvailable)
                        Thread.Sleep(500);
                    m.Shutdown();
                }
                
            }
            finally
            {
                if (config != null)
                    config.Dispose();
            }
        }
    }
}
