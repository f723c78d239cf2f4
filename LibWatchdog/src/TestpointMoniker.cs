/*
 * Identifies a testpoint by host name, TestpointClass value and instance number, and converts it
 * to and from the text form host/class/instance. ToString writes the three fields with the
 * invariant culture, and Parse reads them back, so a value round-trips when the host name is
 * non-null and has no slash. The text constructor and ParseCreate both go through Parse. Clone
 * builds a new moniker from the three fields.
 */
using System;

namespace LibWatchdog
{
    /// <summary>
    /// Monikes are like pathnames. There are implied objects that they reference.
    /// They are a universal way of identifying a testpoint. 
    /// </summary>
    [Serializable()]
    public class TestpointMoniker : ICloneable
    {
        private string hostname;
        private TestpointClass testpoingClass;
        private int testpointInstance;

        public string Hostname
        {
            get
            {
                return hostname;
            }
            set
            {
                hostname = value;
            }
        }
        public TestpointClass TestpoingClass
        {
            get
            {
                return testpoingClass;
            }
            set
            {
                testpoingClass = value;
            }
        }
        public int TestpointInstance
        {
            get
            {
                return testpointInstance;
            }
            set
            {
                testpointInstance = value;
            }
        }

        public TestpointMoniker(string hostName, TestpointClass xclass, int instance)
        {
            hostname = hostName;
            testpoingClass = xclass;
            testpointInstance = instance;
        }

        public TestpointMoniker(string text)
        {
            Parse(text);
        }

        /// <summary>
        /// Leaves hostname null, the class at default(TestpointClass) and the instance at 0;
        /// ToString then prints an empty host part.
        /// </summary>
        public TestpointMoniker()
        {
        }

        public override string ToString()
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}/{1}/{2}", hostname, testpoingClass, testpointInstance);
        }

        public void Parse(string txt)
        {
            if (txt == null)
                throw new ArgumentNullException("txt");
            
            string[] parts = txt.Split(new char[] { '/' });
            // Exactly three parts are required: "a/b" gives 2 and is rejected, as does a host name
            // containing '/'.
            if (parts.Length != 3)
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.TestpointMonikerNotValid, txt));
            hostname = parts[0];
            // Enum.Parse here is case-sensitive, accepts numeric text and throws ArgumentException
            // for an unknown name; hostname has already been overwritten by then.
            testpoingClass = (TestpointClass)Enum.Parse(typeof(TestpointClass), parts[1]);
            // Non-numeric or out-of-range text throws FormatException or OverflowException,
            // leaving the earlier fields changed.
            testpointInstance = int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
        }

        public static TestpointMoniker ParseCreate(string txt)
        {
            return new TestpointMoniker(txt);
        }



        #region ICloneable Members

        public object Clone()
        {
            return new TestpointMoniker(hostname, testpoingClass, testpointInstance);
        }

        #endregion
    }
}
