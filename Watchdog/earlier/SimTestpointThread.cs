/*
 * Simulates a testpoint from registry values. Every pulse it reads State and Message from the
 * given key and copies any difference onto the object returned by Clone. It raises an update only
 * when something changed or on the first pulse.
 */
using System;
using LibWatchdog;
using Microsoft.Win32;
using System.Diagnostics;
using System.Globalization;

namespace Watchdog {
    // a testpoint thread that loops periodically and reads a registry entry that is
    // set by a test group for simulation purposes
    class SimTestpointThread : TestpointThread {
        RegistryKey _reg;
        Testpoint _tp;
        bool _firstPass = true;

        public SimTestpointThread(Testpoint t, RegistryKey r) {
            _reg = r;
            _tp = (Testpoint)t.Clone();
            Monikers[0] = t.Moniker;
            PulseInterval = 1000;
        }

        TestpointState getRegistryState() {
            // A missing State value reads as "0", which is parsed and cast to the state enum.
            object state = _reg.GetValue("State", "0");
            if (state != null) {
                return (TestpointState)int.Parse((string)state, CultureInfo.InvariantCulture);
            }
            else
                return default(TestpointState);
        }

        protected override void  Pulse() {
            // we always at least do one update right off the bat
            bool changed = _firstPass;
            TestpointState tpState = _tp.State;
            TestpointState regState = getRegistryState();
            if (regState != tpState) {
                _tp.State = regState;
                changed = true;
            }

            string regMsg = getRegistryMessage();
            if (regMsg != _tp.Message) {
                _tp.Message = regMsg;
                changed = true;
            }

            if (changed) {
                MyTrace(TraceHelp.TraceLevel.Debug, "Testpoint simulated update: {0}, {1} => {2}", _tp.Moniker, tpState, _tp.State);
                _firstPass = false;
                // The event gets the registry state, the state before this pulse and the message.
                // LastUpdate is stamped afterwards.
                FireUpdated(regState, tpState, regMsg);
                _tp.LastUpdate = DateTime.Now;
            }
        }

        string getRegistryMessage() {
            string msg = (string)_reg.GetValue("Message", string.Empty);
            return msg;
        }
    }
}
