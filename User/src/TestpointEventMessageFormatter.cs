using System;
using System.Globalization;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// Display texts for testpoints: their friendly names and their readings with units
    /// </summary>
    internal class TestpointEventMessageFormatter
    {
        private TestpointFactory _factory;

        public TestpointEventMessageFormatter(Config cfg)
        {
            _factory = new TestpointFactory(cfg);
        }

        /// <summary>
        /// The testpoint's friendly name
        /// </summary>
        public string FormatSource(TestpointMoniker mon)
        {
            return _factory.GetTestpointFriendlyName(mon, true);
        }

        /// <summary>
        /// The reading with its unit, and the label it goes under
        /// </summary>
        public string FormatValue(TestpointClass testpointClass, double value, out string label)
        {
            switch (testpointClass)
            {
                case TestpointClass.SQL_ER_LastLogTime:
                    label = "Last log time";
                    return DateTime.FromOADate(value).ToString(CultureInfo.CurrentCulture);
                case TestpointClass.SQL_ER_DB_DiskUsed:
                    label = "Disk used";
                    return value.ToString("0.##", CultureInfo.CurrentCulture) + " %";
                case TestpointClass.SQL_ER_PassedSites:
                    label = "Passed sites";
                    return value.ToString("0.##", CultureInfo.CurrentCulture) + " %";
                default:
                    label = "Value";
                    return value.ToString(CultureInfo.CurrentCulture);
            }
        }
    }
}
