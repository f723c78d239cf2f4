/*
 * Drives a testpoint from registry values instead of a real probe. Each pulse reads State and
 * Message from the key's path under HKEY_LOCAL_MACHINE and compares them with its own clone of the
 * testpoint. It fires an update on the first pass or whenever either value changed.
 */
using System;

using Microsoft.Win32;
using System.Globalization;
using LibWatchdog;

namespace Watchdog
{
    /// <summary>
    /// Simulate observation thread.  Accepts it's state from registry data.
    /// </summary>
    class SimTestpointThread : TestpointThread
    {
        private RegistryKey _reg;
        private Testpoint _tp;
        private Boolean _firstPass = true;

        public SimTestpointThread(Testpoint t, RegistryKey r)
        {
            _reg = r;
            // Keeps everything after the first backslash, dropping the hive name; readValue
            // reopens that path under LocalMachine on each read, which is why the passed key can
            // be closed here.
            _path = r.Name.Substring(r.Name.IndexOf('\\') + 1);
            r.Close();
            _tp = (Testpoint)t.Clone();
            this.Monikers[0] = t.Moniker;
            PulseInterval = 1000;
        }

        private TestpointState getRegistryState()
        {
		// A missing key or value yields "0", which parses to the state numbered 0; a stored value
		// must be a string holding an integer.
		object state = readValue("State", "0");

		if ( state != null ) return (TestpointState)int.Parse((string)state, CultureInfo.InvariantCulture);

		return default(TestpointState);
        }

        protected override void Pulse()
        {
                // The first pass always fires, so listeners get a starting state even when the
                // registry matches the clone.
                Boolean fireUpdate = _firstPass;

                TestpointState was = _tp.State;
                TestpointState now = getRegistryState();
                if (now != was)
                {
                    _tp.State = now;
                    fireUpdate = true;
                }

                string msg = getRegistryMessage();
                if (msg != _tp.Message)
                {
                    _tp.Message = msg;
                    fireUpdate = true;
                }

                if (fireUpdate)
                {
                    MyTrace(4, "Testpoint simulated update: {0}, {1} => {2}",
                            _tp.Moniker, was, _tp.State);
                    _firstPass = false;

                    FireUpdated(now, was, msg);
                    // Stamped after FireUpdated, and only on pulses that fired.
                    _tp.LastUpdate = DateTime.Now;
                }
        }

        // Mono keeps a key's values cached while a handle on it is open, misses other processes'
        // changes then, and empties them for every handle when one closes: each read opens its own
        private string _path;
        private object readValue(string name, object defaultValue)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_path))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }

        private string getRegistryMessage()
        {
            String message = (String)readValue("Message", "");

            return message;
        }
    }
}
