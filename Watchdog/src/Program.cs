/*
 * Sets up the shared config, tracing, database and testpoint factory, then runs the watchdog. It
 * runs as a Windows service, or in the console until a key is pressed when the first argument is
 * -c.
 */
#pragma warning disable 1591

using System;
using System.ServiceProcess;
using System.Threading;
using LibWatchdog;

namespace Watchdog
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
			Config config = new Config();
			Config.Default = config;
			
			// Disposing the config at the end of Main covers both the service path and the console
			// path.
			using (config)
			{
				TraceHelp.Default = new TraceHelp();
				TraceHelp.Default.Initialize(TraceHelp.ApplicationID.Watchdog, args, true);

            	bool consoleMode = false;

				if (args.Length > 0 && args[0] == "-c")
				{
					consoleMode = true;
				}

				LibWatchdog.Database.Default		= LibWatchdog.Database.CreateAndOpen();
				// The database must be open before Load, and the factory is built from the loaded
				// config.
				LibWatchdog.Config.Default.Load(LibWatchdog.Database.Default);

				TestpointFactory.Default		= new TestpointFactory(Config.Default);

				if (consoleMode == false)
				{
					ServiceBase[] ServicesToRun;
						ServicesToRun = new ServiceBase[] { new WatchdogService() };
					ServiceBase.Run(ServicesToRun);
				}
				else
				{
					WatchdogMain wd = new WatchdogMain();
					wd.Execute();

					Console.WriteLine(Properties.Resources.ConsoleModeService);
					while (Console.KeyAvailable == false) Thread.Sleep(500);
					// Reached after the loop above polls every 500 ms and sees a key.
					wd.Shutdown();
				}
			}
        }
    }
}
