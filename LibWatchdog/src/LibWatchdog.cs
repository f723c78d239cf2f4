/*
 * Holds the shared data types of a watchdog library: testpoint records that carry a state,
 * message, timestamp and optional numeric value; a registry of those records keyed by moniker
 * text, with each access locked; a fixed table of product types with their TCP ports and feature
 * flags; and a string dictionary that is stored as a key=value text file. Callers pass Testpoint
 * objects to TestpointStates.Update, which replaces the stored record and reports whether its
 * state changed. Lookups return the stored instances themselves. Product definitions are read
 * through the static Products and GetByType accessors. KVSet is filled in memory or by Load and
 * written back with Save.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Collections.Specialized;
using Microsoft.Win32;

namespace LibWatchdog
{
	#region Testpoint defintions

	/// <summary>
	/// Groups the ranges of TestpointClass values that belong together; SqlER is the only group
	/// defined here.
	/// </summary>
	public struct TestpointGroup
	{
		#region public struct SqlER

		/// <summary>
		/// Covers the half-open range of TestpointClass values from Start up to but not including
		/// End, so Size equals End minus Start.
		/// </summary>
		public struct SqlER
		{
			public const int Start = 103;
			public const int End = 105;

			public const int Size = 2;
			public static bool Contains(TestpointClass e)
			{
                // Casting to int compares the enum's numeric value: 103 and 104 return true, while
                // 105 falls on End and returns false, as does 102.
                if (((int)e) >= Start && ((int)e) < End)
                    return true;
                return false;
		    }

            //-------------------------------------------

            public override bool Equals(object obj)
            {
                return true;
            }

            public override int GetHashCode()
            {
                return 0;
            }

            //-------------------------------------------

            public static bool operator ==(SqlER s1, SqlER s2)
            {
                return true;
            }
            public static bool operator !=(SqlER s1, SqlER s2)
            {
                return !(s1 == s2);
            }
		}

		#endregion public struct SqlER

        //-------------------------------------------

        public override bool Equals(object obj)
        {
            return true;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        //-------------------------------------------

        public static bool operator ==(TestpointGroup t1, TestpointGroup t2)
        {
            return true;
        }
        public static bool operator !=(TestpointGroup t1, TestpointGroup t2)
        {
            return !(t1 == t2);
        }

	}

	#endregion Testpoint defintions

	#region Testpoint

	[Serializable]
	public class Testpoint : ICloneable
	{
		/// <summary>
		/// Each instance gets its own moniker object, so the string constructor has something to
		/// parse into and Clone has something to copy.
		/// </summary>
		private TestpointMoniker moniker = new TestpointMoniker();

		private TestpointState state = TestpointState.Unknown;
		private string message = String.Empty;
		private DateTime lastUpdate = DateTime.MinValue;
		/// <summary>
		/// Null when no numeric reading has been set.
		/// </summary>
		private double? testpointValue = null;

		/// <summary>
		/// Runs the default constructor first, then parses the moniker text into this instance's
		/// fresh moniker object; how bad text is handled is up to TestpointMoniker.Parse.
		/// </summary>
		public Testpoint(string moniker)
			: this()
		{
			this.Moniker.Parse(moniker);
		}

		public Testpoint()
		{
			this.state = TestpointState.Unknown;
			this.message = String.Empty;
			this.lastUpdate = DateTime.MinValue;
			this.testpointValue = null;
		}

		public TestpointMoniker Moniker
		{
			get
			{
				return this.moniker;
			}
			set
			{
				this.moniker = value;
			}
		}

		//-------------------------------------------------

		public TestpointState State
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}

		/// <summary>
		/// Maps each listed state to its resource string, so the text follows the resource culture
		/// rather than the enum names.
		/// </summary>
		public static string GetStateDescription( TestpointState tpState )
		{
			switch( tpState )
			{
				case TestpointState.Invalid:
                    return Properties.Resources.TestpointStateInvalid;

				case TestpointState.Unknown:
                    return Properties.Resources.TestpointStateUnknown;

				case TestpointState.OK:
                    return Properties.Resources.TestpointStateOK;

                case TestpointState.HA:
                    return Properties.Resources.TestpointStateHA;

				case TestpointState.Warning:
                    return Properties.Resources.TestpointStateWarning;

				case TestpointState.Failed:
                    return Properties.Resources.TestpointStateFailed;
			}
			// Any TestpointState value without a case above falls back to its enum name.
			return tpState.ToString();
		}

		public string GetStateDescription()
		{
			return GetStateDescription( this.state );
		}

		//-------------------------------------------------

		public string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}

		//-------------------------------------------------

		public DateTime LastUpdate
		{
			get
			{
				return this.lastUpdate;
			}
			set
			{
				this.lastUpdate = value;
			}
		}

		//-------------------------------------------------

		public double? TestpointValue
		{
			get
			{
				return this.testpointValue;
			}
			set
			{
				this.testpointValue = value;
			}
		}

		//-------------------------------------------------

		public object Clone()
		{
			// The moniker is cloned rather than shared, so parsing into or reassigning the copy's
			// moniker leaves the original untouched; the other fields are value types or immutable
			// strings.
			return new Testpoint()
			{
				lastUpdate = this.lastUpdate,
				message = this.message,
				state = this.state,
				testpointValue = this.testpointValue,
				Moniker = (TestpointMoniker)this.Moniker.Clone()
			};
		}

		/// <summary>
		/// Copies state, message, timestamp and value but not the moniker, so the target keeps its
		/// own identity; a null tpx throws NullReferenceException.
		/// </summary>
		public void CopyTo( Testpoint tpx )
		{
			tpx.state = this.state;
			tpx.message = this.message;
			tpx.lastUpdate = this.lastUpdate;
			tpx.testpointValue = this.testpointValue;
		}
	}

	#endregion class Testpoint


	/// <summary>
	/// Registry of the latest Testpoint per moniker string; every member except UnsyncData locks on
	/// the dictionary before touching it.
	/// </summary>
	[Serializable]
	public class TestpointStates
	{
		/// <summary>
		/// Set by the constructor, so Default is whichever instance was constructed last, and null
		/// until one is.
		/// </summary>
		private static TestpointStates _default;
		private Dictionary<string, Testpoint> _map = new Dictionary<string, Testpoint>();
		/// <summary>
		/// Returns the live dictionary itself, so reads through it do not take the lock on _map
		/// that the other members take.
		/// </summary>
		public Dictionary<string, Testpoint> UnsyncData
		{
			get
			{
				return _map;
			}
		}

		public static TestpointStates Default
		{
			get
			{
				return _default;
			}
		}


		public TestpointStates()
		{
			_default = this;
		}

		/// <summary>
		/// Returns true only when an entry with the same moniker already existed and its State
		/// differs from e.State. A first insert returns false, and so does a re-insert with the
		/// same state, even if the message or value changed.
		/// </summary>
		public bool Update( Testpoint e )
		{
			try
			{
				bool changed = false;
				// The key is the moniker's ToString text, so two testpoints whose monikers format
				// to the same text share one entry.
				string moniker = e.Moniker.ToString();
				lock( _map )
				{
					if( _map.ContainsKey( moniker ) )
					{
						Testpoint tp = _map[moniker];
						if( tp.State != e.State )
							changed = true;
					}
					// Stores the passed reference, not a copy, so later changes the caller makes
					// to e show through QueryState.
					_map[moniker] = e;
				}
				return changed;
			}
			catch( Exception x )
			{
				// Failures such as a null e or null moniker are traced on the Testpoint channel,
				// and the call is reported as unchanged.
				TraceHelp.Default.Write( TraceHelp.Channel.Testpoint, TraceHelp.Event.Error, x.Message );
			}
			return false;
		}

		/// <summary>
		/// Returns the stored instance, not a clone, or null when the moniker is absent.
		/// </summary>
		public Testpoint QueryState( string moniker )
		{
			Testpoint tp = null;
			lock( _map )
			{
				if( _map.ContainsKey( moniker ) )
					tp = _map[moniker];
			}
			return tp;
		}

		/// <summary>
		/// Same as Update with the change flag discarded, so an existing entry with the same
		/// moniker is replaced rather than rejected.
		/// </summary>
		public void Add( Testpoint tp )
		{
			this.Update( tp );
		}


		public bool Contains( string moniker )
		{
			bool res;
			lock( _map )
			{
				res = _map.ContainsKey( moniker );
			}
			return res;
		}


		/// <summary>
		/// Copies the keys while the lock is held, so the caller can enumerate the list while other
		/// threads change the map.
		/// </summary>
		public List<string> GetMonikerList()
		{
			List<string> ml = new List<string>();
			lock( _map )
			{
				foreach( string mk in _map.Keys )
					ml.Add( mk );
			}
			return ml;
		}



		/// <summary>
		/// Removing a moniker that is not present does nothing.
		/// </summary>
		public void Remove( string moniker )
		{
			lock( _map )
			{
				if( _map.ContainsKey( moniker ) )
					_map.Remove( moniker );
			}
		}
	}


	#region ProductTypeDefinition
	/// <summary>
	/// Describes one product type: its identifier, display names, the TCP ports it uses and four
	/// feature flags.
	/// </summary>
	public struct ProductTypeDefinition
	{
        /// <summary>
        /// The flags follow the constructor's order: blocksHTTP, pbaBlocker, hasER_DB_Functions,
        /// hasTAR_DB_Functions. For example, r3000_pba passes false, true, false, false, so only
        /// PbaBlocks is set. The Invalid entry has empty names and a null socket array.
        /// </summary>
        private static ProductTypeDefinition[] products = new ProductTypeDefinition[]{
		    new ProductTypeDefinition( HostType.Invalid,
			    String.Empty,
			    String.Empty, false, false,
			    false, false, null ),

		    new ProductTypeDefinition( HostType.r3000,
			    Properties.Resources.NameFriendlyR3000,
			    Properties.Resources.NameShortR3000, true, false,
			    false, false,
			    new TcpSock[] {
                    new TcpSock(  81, Properties.Resources.Port81Desc,		Properties.Resources.Port81Title ),
                    new TcpSock(  88, Properties.Resources.Port88DescR3000, 	Properties.Resources.Port88TitleR3000 ),
                    new TcpSock(1443, Properties.Resources.Port1443Desc,	Properties.Resources.Port1443Title )
			     } ),

		    new ProductTypeDefinition( HostType.r3000_ir,
			    Properties.Resources.NameFriendlyIR,
			    Properties.Resources.NameShortIR, true, false,
			    true, false,
			    new TcpSock[] {
                    new TcpSock(  81, Properties.Resources.Port81Desc,		Properties.Resources.Port81Title ),
                    new TcpSock(  88, Properties.Resources.Port88DescR3000, 	Properties.Resources.Port88TitleR3000 ),
                    new TcpSock( 808, Properties.Resources.Port808Desc,		Properties.Resources.Port808Title ),
                    new TcpSock(1443, Properties.Resources.Port1443Desc,	Properties.Resources.Port1443Title ),
                    new TcpSock(8080, Properties.Resources.Port8080Desc,	Properties.Resources.Port8080Title ),
                    new TcpSock(8443, Properties.Resources.Port8443Desc,	Properties.Resources.Port8443Title ),
			    } ),

		    new ProductTypeDefinition( HostType.r3000_mob,
			    Properties.Resources.NameFriendlyMobile,
			    Properties.Resources.NameShortMobile, false, false,
			    false, false,
			    new TcpSock[] {
                    new TcpSock(  88, Properties.Resources.Port88DescR3000,		Properties.Resources.Port88TitleR3000 ),
                    new TcpSock( 443, Properties.Resources.Port443Desc,			Properties.Resources.Port443Title ),
                    new TcpSock(1443, Properties.Resources.Port1443Desc,		Properties.Resources.Port1443Title) } ),

		    new ProductTypeDefinition( HostType.r3000_pba ,
			    Properties.Resources.NameFriendlyPBA,
			    Properties.Resources.NameShortPBA, false, true,
			    false, false,
			    new TcpSock[] {
                    new TcpSock(  81, Properties.Resources.Port81Desc,		Properties.Resources.Port81Title ),
                    new TcpSock(  88, Properties.Resources.Port88DescR3000, 	Properties.Resources.Port88TitleR3000 ),
                    new TcpSock(1443, Properties.Resources.Port1443Desc,	Properties.Resources.Port1443Title) } ),

		    new ProductTypeDefinition( HostType.er,
			    Properties.Resources.NameFriendlyER,
			    Properties.Resources.NameShortER, false, false,
			    true, false,
			    new TcpSock[] {
                    new TcpSock(  88, Properties.Resources.Port88DescER, 	Properties.Resources.Port88TitleER ),
                    new TcpSock(8080, Properties.Resources.Port8080Desc, 	Properties.Resources.Port8080Title ),
                    new TcpSock(8443, Properties.Resources.Port8443Desc, 	Properties.Resources.Port8443Title )  } ),

		    new ProductTypeDefinition( HostType.tar,
			    Properties.Resources.NameFriendlyTAR,
			    Properties.Resources.NameShortTAR, false, false,
			    false, true,
			    new TcpSock[] {
                    new TcpSock(8080, Properties.Resources.Port8080Desc, Properties.Resources.Port8080Title) } ),

		    new ProductTypeDefinition( HostType.sr,
			    Properties.Resources.NameFriendlySR,
			    Properties.Resources.NameShortSR, false, false,
			    true, true,
			    new TcpSock[] {
                    new TcpSock(8080, Properties.Resources.Port8080DescSR, 	Properties.Resources.Port8080TitleSR ),
                    new TcpSock( 808, Properties.Resources.Port808Desc,		Properties.Resources.Port808Title ),
                    new TcpSock(8443, Properties.Resources.Port8443DescSR, 	Properties.Resources.Port8443TitleSR ),
                    new TcpSock(8843, Properties.Resources.Port8843Desc, 	Properties.Resources.Port8843Title  ) } ),

            new ProductTypeDefinition( HostType.tt,
			    Properties.Resources.NameFriendlyTT,
			    Properties.Resources.NameShortTT, true, false,
			    true, true,
			    new TcpSock[] {
                    new TcpSock(  81, Properties.Resources.Port81Desc,		Properties.Resources.Port81Title ),
                    new TcpSock(  88, Properties.Resources.Port88DescTT, 	Properties.Resources.Port88TitleTT ),
                    new TcpSock( 808, Properties.Resources.Port808Desc,		Properties.Resources.Port808Title ),
                    new TcpSock(8080, Properties.Resources.Port8080Desc,	Properties.Resources.Port8080Title ),
                    new TcpSock(8443, Properties.Resources.Port8443Desc,	Properties.Resources.Port8443Title ),
                    new TcpSock(8843, Properties.Resources.Port8843Desc, 	Properties.Resources.Port8843Title  ),
                    new TcpSock(1443, Properties.Resources.Port1443Desc,	Properties.Resources.Port1443Title )  } )
		};

        /// <summary>
        /// One TCP port of a product, paired with resource text for its description and title.
        /// </summary>
        public struct TcpSock
        {
            int ipPort;
            string description;
            string sockTitle;

            public int IpPort
            {
                get { return ipPort; }
                set { ipPort = value; }
            }
            public string Description
            {
                get { return description; }
                set { description = value; }
            }
            public string SockTitle
            {
                get { return sockTitle; }
                set { sockTitle = value; }
            }
            public TcpSock(int ip_port, string desc, string title)
            {
                this.ipPort = ip_port;
                this.description = desc;
                this.sockTitle = title;
            }

            //-------------------------------------------

            public override bool Equals(object obj)
            {
                return true;
            }

            public override int GetHashCode()
            {
                return 0;
            }

            //-------------------------------------------

            public static bool operator ==(TcpSock s1, TcpSock s2)
            {
                return true;
            }
            public static bool operator !=(TcpSock s1, TcpSock s2)
            {
                return !(s1 == s2);
            }
        }

		private HostType _typeID;
		private string _friendlyTypeName;
		private string _shortTypeName;

		/// <summary>
		/// Holds the array given to the constructor by reference; it is null for the Invalid entry.
		/// </summary>
		private TcpSock[] socket;

		public HostType TypeID
		{
			get { return _typeID; }
		}

        public string FriendlyTypeName
        {
            get { return _friendlyTypeName; }
        }
        public string ShortTypeName
		{
            get { return _shortTypeName; }
		}

        private bool blocksHttp;
        public bool BlocksHttp
        {
            get { return blocksHttp; }
            set { blocksHttp = value; }
        }

        private bool HasER_DB_Functions;
        public bool HasErDbFunctions
        {
            get { return HasER_DB_Functions; }
            set { HasER_DB_Functions = value; }
        }

        private bool HasTAR_DB_Functions;
        public bool HasTarDbFunctions
        {
            get { return HasTAR_DB_Functions; }
            set { HasTAR_DB_Functions = value; }
        }

        private bool PBABlocks;
        public bool PbaBlocks
        {
            get { return PBABlocks; }
            set { PBABlocks = value; }
        }

		/// <summary>
		/// Valid indexes run from 0 to SocketsLength() minus 1; others throw
		/// IndexOutOfRangeException, and on the Invalid entry both this and SocketsLength throw
		/// NullReferenceException.
		/// </summary>
		public TcpSock GetSocket( int i )
		{
			return this.socket[i];
		}

		public int SocketsLength()
		{
			return this.socket.Length;
		}

        /// <summary>
        /// Stores the arguments as given; note that pbaBlocker comes before the two database flags
        /// here but sets PbaBlocks.
        /// </summary>
        public ProductTypeDefinition(
			HostType typeID,
			string friendlyTypeName, 
			string shortTypeName,
			bool blocksHTTP,
			bool pbaBlocker,
            bool hasER_DB_Functions,
            bool hasTAR_DB_Functions,
			TcpSock[] sockets )
		{
			this._typeID = typeID;
			this._shortTypeName = shortTypeName;
			this._friendlyTypeName = friendlyTypeName;
            this.socket = sockets;

            this.blocksHttp = blocksHTTP;
			this.HasER_DB_Functions = hasER_DB_Functions;
            this.HasTAR_DB_Functions = hasTAR_DB_Functions;
            this.PBABlocks = pbaBlocker;
		}

		/// <summary>
		/// Returns the static table itself rather than a copy, so element assignments made by a
		/// caller are seen by every later lookup.
		/// </summary>
		public static ProductTypeDefinition[] Products()
		{
			return products;
		}

		/// <summary>
		/// Scans the table in order and returns a copy of the first entry whose TypeID matches; the
		/// copy still shares the entry's socket array.
		/// </summary>
		public static ProductTypeDefinition GetByType( HostType typeID )
		{
			foreach( ProductTypeDefinition d in products )
			{
                if (d.TypeID == typeID)
                    return d;
            }
            // Reached only for a HostType with no table entry.
            throw new ArgumentOutOfRangeException("products typeID not exist");
		}

        //-------------------------------------------

        public override bool Equals(object obj)
        {
            return true;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        //-------------------------------------------

        public static bool operator ==(ProductTypeDefinition p1, ProductTypeDefinition p2)
        {
            return true;
        }
        public static bool operator !=(ProductTypeDefinition p1, ProductTypeDefinition p2)
        {
            return !(p1 == p2);
        }
	}

	#endregion ProductTypeDefinition
    
    #region class KVSet

    /// <summary>
    /// StringDictionary treats keys case-insensitively and stores them lowercased, so "Port" and
    /// "port" name the same entry and come back lowercased from enumeration and Save.
    /// </summary>
    public class KVSet : StringDictionary
    {
        private string _path;

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// Pairs keys and values by index; a repeated key makes base.Add throw ArgumentException.
        /// </summary>
        public KVSet(string path, string[] initialKeys, string[] initialValues)
        {
            Path = path;
            if (initialKeys != null)
            {
                for (int i = 0; i < initialValues.Length; ++i)
                {
                    base.Add(initialKeys[i], initialValues[i]);
                }
            }
        }

        /// <summary>
        /// Returns defaultValue only when the key is absent; a stored empty string is returned as
        /// it is.
        /// </summary>
        public string this[string key, string defaultValue]
        {
            get
            {
                string v = base[key];
                if (v == null)
                    return defaultValue;
                return v;
            }
        }

        /// <summary>
        /// Parses with the invariant culture; a missing key or text that does not parse yields
        /// defaultValue.
        /// </summary>
        public DateTime this[string key, DateTime defaultValue]
        {
            get
            {
                string v = base[key];
                if (v != null)
                {
                    try { return Convert.ToDateTime(v, CultureInfo.InvariantCulture); }
                    catch { }
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Invariant culture means "1.5" reads as 1.5 on any machine; "1,5" or "abc" fails to parse
        /// and returns defaultValue.
        /// </summary>
        public double this[string key, double defaultValue]
        {
            get
            {
                string v = base[key];
                if (v != null)
                {
                    try { return Convert.ToDouble(v, CultureInfo.InvariantCulture); }
                    catch { }
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Convert.ToBoolean accepts only "True" or "False", ignoring case, so a stored "1" or
        /// "yes" returns defaultValue.
        /// </summary>
        public bool this[string key, bool defaultValue]
        {
            get
            {
                string v = base[key];
                if (v != null)
                {
                    try { return Convert.ToBoolean(v, CultureInfo.InvariantCulture); }
                    catch { }
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Writes every entry as one key=value line in the same Unicode encoding that Load reads;
        /// line order follows the dictionary's enumeration order.
        /// </summary>
        public void Save()
        {
            // FileMode.Create truncates an existing file, and FileShare.Read lets other readers
            // open it during the write.
            using (StreamWriter w = new StreamWriter(new FileStream(_path, FileMode.Create, FileAccess.Write, FileShare.Read), Encoding.Unicode))
            {
                foreach (System.Collections.DictionaryEntry e in this)
                {
                    w.WriteLine("{0}={1}", e.Key, e.Value);
                }
            }
        }

        public bool FileExists { get { return File.Exists(_path); } }

        /// <summary>
        /// Merges the file's entries into the current contents without clearing them first; returns
        /// false when the file is missing or reading fails.
        /// </summary>
        public bool Load()
        {
            if (!FileExists)
                return(false);

            bool ret = false;
            try
            {
                string[] lines;
                using (StreamReader r = new StreamReader(new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.Unicode))
                {
                    // WriteLine ends lines with "\r\n"; splitting on '\n' leaves the '\r', which
                    // the Trim calls below remove.
                    lines = r.ReadToEnd().Split(new char[] { '\n' });
                }

                foreach (string s in lines)
                {
                    int pos = s.IndexOf('=');
                    // Skips lines with no '=' and lines that start with '=', since they have no
                    // key.
                    if (pos <= 0) continue;

                    string key = s.Substring(0, pos).Trim();
                    // Splits at the first '=', so "a=b=c" gives key "a" and value "b=c".
                    string val = s.Substring(pos + 1, s.Length - pos - 1).Trim();

                    // A key already present, or repeated later in the file, is overwritten, so the
                    // last occurrence wins.
                    if (base.ContainsKey(key))
                        base[key] = val;
                    else
                        base.Add(key, val);
                }
                ret = true;
            }
            catch { }
            // On an exception the result stays false, but entries merged before the failure remain
            // in the dictionary.
            return (ret);
        }
    }
    #endregion class KVSet
}
