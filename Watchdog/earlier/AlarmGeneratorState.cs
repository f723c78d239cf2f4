using System;
using LibWatchdog;
using System.Globalization;

namespace Watchdog
{
    /// <summary>
    /// this object derives from KVSet object to self-persist state items cross
    /// power cycle of machine.  it serializes and deserializes keys it knows
    /// about to prevent spurious or null values from generating exceptions.
    /// </summary>
    class AlarmGeneratorState : KVSet
    {
        public AlarmGeneratorState(string path) : base(path, null, null) { }

        /// <summary>
        /// A missing key yields DateTime.MinValue, meaning a notification is due. Invariant culture
        /// keeps the stored text readable regardless of machine locale.
        /// </summary>
        public DateTime LastNotificationTime {
            get { return ContainsKey("LastNotificationTime") ? Convert.ToDateTime(this["LastNotificationTime"], CultureInfo.InvariantCulture) : DateTime.MinValue; }
            set { this["LastNotificationTime"] = value.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
