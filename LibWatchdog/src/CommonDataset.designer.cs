#pragma warning disable 1591

using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace LibWatchdog {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [HelpKeyword("vs.data.DataSet")]
    [DesignerCategory("code")]
    [ToolboxItem(true)]
    [Serializable]
    [XmlSchemaProvider("GetTypedDataSetSchema")]
    [XmlRoot("CommonDataset")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public class CommonDataset : DataSet
    {

        private vw_HostDataTable tablevw_Host;

        private vw_TestpointDataTable tablevw_Testpoint;

        private vw_TestpointOptionDataTable tablevw_TestpointOption;

        private vw_EmailNotifySettingsDataTable tablevw_EmailNotifySettings;

        private vw_TestpointEventDataTable tablevw_TestpointEvent;

        private vw_HADataTable tablevw_HA;

        private SchemaSerializationMode _schemaSerializationMode = SchemaSerializationMode.IncludeSchema;

		#region == INITIALIZE ====================================================================================================

		[System.Diagnostics.DebuggerNonUserCode()]
		public CommonDataset()
		{
			this.BeginInit();
			this.InitClass();
			CollectionChangeEventHandler schemaChangedHandler1 = new CollectionChangeEventHandler(this.SchemaChanged);
			base.Tables.CollectionChanged += schemaChangedHandler1;
			base.Relations.CollectionChanged += schemaChangedHandler1;
			this.EndInit();
		}
        
		[System.Diagnostics.DebuggerNonUserCode()]
		protected CommonDataset(SerializationInfo info, StreamingContext context) : 
		        base(info, context, false) 
		{
			if ((this.IsBinarySerialized(info, context) == true))
			{
				this.InitVars(false);
				CollectionChangeEventHandler schemaChangedHandler1 = new CollectionChangeEventHandler(this.SchemaChanged);
				this.Tables.CollectionChanged += schemaChangedHandler1;
				this.Relations.CollectionChanged += schemaChangedHandler1;
				return;
			}
			string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
			if ((this.DetermineSchemaSerializationMode(info, context) == SchemaSerializationMode.IncludeSchema))
			{
				DataSet ds = new DataSet();
				ds.ReadXmlSchema(new System.Xml.XmlTextReader(new System.IO.StringReader(strSchema)) { XmlResolver = null });
				if ((ds.Tables["vw_Host"] != null))
				{
					base.Tables.Add(new vw_HostDataTable(ds.Tables["vw_Host"]));
				}
				if ((ds.Tables["vw_Testpoint"] != null))
				{
					base.Tables.Add(new vw_TestpointDataTable(ds.Tables["vw_Testpoint"]));
				}
				if ((ds.Tables["vw_TestpointOption"] != null))
				{
					base.Tables.Add(new vw_TestpointOptionDataTable(ds.Tables["vw_TestpointOption"]));
				}
				if ((ds.Tables["vw_EmailNotifySettings"] != null))
				{
					base.Tables.Add(new vw_EmailNotifySettingsDataTable(ds.Tables["vw_EmailNotifySettings"]));
				}
				if ((ds.Tables["vw_TestpointEvent"] != null))
				{
					base.Tables.Add(new vw_TestpointEventDataTable(ds.Tables["vw_TestpointEvent"]));
				}
				if ((ds.Tables["vw_HA"] != null))
				{
					base.Tables.Add(new vw_HADataTable(ds.Tables["vw_HA"]));
				}
				this.DataSetName = ds.DataSetName;
				this.Prefix = ds.Prefix;
				this.Namespace = ds.Namespace;
				this.Locale = ds.Locale;
				this.CaseSensitive = ds.CaseSensitive;
				this.EnforceConstraints = ds.EnforceConstraints;
				this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
				this.InitVars();
			}
			else
			{
				this.ReadXmlSchema(new System.Xml.XmlTextReader(new System.IO.StringReader(strSchema)) { XmlResolver = null });
			}
			this.GetSerializationData(info, context);
			CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
			base.Tables.CollectionChanged += schemaChangedHandler;
			this.Relations.CollectionChanged += schemaChangedHandler;
		}
        #endregion

	 	#region === PROPERTIES ==================================================================================================

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public vw_HostDataTable vw_Host
		{
			get
			{
				return this.tablevw_Host;
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public vw_TestpointDataTable vw_Testpoint
		{
			get
			{
				return this.tablevw_Testpoint;
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public vw_TestpointOptionDataTable vw_TestpointOption
		{
			get
			{
				return this.tablevw_TestpointOption;
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [Browsable(false)]
		public vw_EmailNotifySettingsDataTable vw_EmailNotifySettings
		{
			get
			{
				return this.tablevw_EmailNotifySettings;
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public vw_TestpointEventDataTable vw_TestpointEvent
		{
			get
			{
				return this.tablevw_TestpointEvent;
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public vw_HADataTable vw_HA
		{
			get
			{
				return this.tablevw_HA;
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public override SchemaSerializationMode SchemaSerializationMode
		{
			get
			{
				return this._schemaSerializationMode;
			}
			set
			{
				this._schemaSerializationMode = value;
			}
		}
        #endregion

		#region === COLLECTIONS =================================================================================================

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public new DataTableCollection Tables
		{
			get
			{
				return base.Tables;
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new DataRelationCollection Relations
		{
			get
			{
				return base.Relations;
			}
		}
        #endregion 

		#region == METHODS =======================================================================================================

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void InitializeDerivedDataSet()
		{
			this.BeginInit();
			this.InitClass();
			this.EndInit();
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public override DataSet Clone()
		{
			CommonDataset cln = ((CommonDataset)(base.Clone()));
			cln.InitVars();
			cln.SchemaSerializationMode = this.SchemaSerializationMode;
			return cln;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override bool ShouldSerializeTables()
		{
			return false;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override bool ShouldSerializeRelations()
		{
			return false;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void ReadXmlSerializable(System.Xml.XmlReader reader)
		{
			if ((this.DetermineSchemaSerializationMode(reader) == SchemaSerializationMode.IncludeSchema))
			{
				this.Reset();
				DataSet ds = new DataSet();
				ds.ReadXml(reader);
				if ((ds.Tables["vw_Host"] != null))
				{
					base.Tables.Add(new vw_HostDataTable(ds.Tables["vw_Host"]));
				}
				if ((ds.Tables["vw_Testpoint"] != null))
				{
					base.Tables.Add(new vw_TestpointDataTable(ds.Tables["vw_Testpoint"]));
				}
				if ((ds.Tables["vw_TestpointOption"] != null))
				{
					base.Tables.Add(new vw_TestpointOptionDataTable(ds.Tables["vw_TestpointOption"]));
				}
				if ((ds.Tables["vw_EmailNotifySettings"] != null))
				{
					base.Tables.Add(new vw_EmailNotifySettingsDataTable(ds.Tables["vw_EmailNotifySettings"]));
				}
				if ((ds.Tables["vw_TestpointEvent"] != null))
				{
					base.Tables.Add(new vw_TestpointEventDataTable(ds.Tables["vw_TestpointEvent"]));
				}
				if ((ds.Tables["vw_HA"] != null))
				{
					base.Tables.Add(new vw_HADataTable(ds.Tables["vw_HA"]));
				}
				this.DataSetName = ds.DataSetName;
				this.Prefix = ds.Prefix;
				this.Namespace = ds.Namespace;
				this.Locale = ds.Locale;
				this.CaseSensitive = ds.CaseSensitive;
				this.EnforceConstraints = ds.EnforceConstraints;
				this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
				this.InitVars();
			}
			else
			{
				this.ReadXml(reader);
				this.InitVars();
			}
		}

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override System.Xml.Schema.XmlSchema GetSchemaSerializable()
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			this.WriteXmlSchema(new System.Xml.XmlTextWriter(stream, null));
			stream.Position = 0;
			return System.Xml.Schema.XmlSchema.Read(new System.Xml.XmlTextReader(stream), null);
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		internal void InitVars()
		{
			this.InitVars(true);
		}

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		internal void InitVars(bool initTable)
		{
			this.tablevw_Host = ((vw_HostDataTable)(base.Tables["vw_Host"]));
			if ((initTable == true))
			{
				if ((this.tablevw_Host != null))
				{
					this.tablevw_Host.InitVars();
				}
			}
			this.tablevw_Testpoint = ((vw_TestpointDataTable)(base.Tables["vw_Testpoint"]));
			if ((initTable == true))
			{
				if ((this.tablevw_Testpoint != null))
				{
					this.tablevw_Testpoint.InitVars();
				}
			}
			this.tablevw_TestpointOption = ((vw_TestpointOptionDataTable)(base.Tables["vw_TestpointOption"]));
			if ((initTable == true))
			{
				if ((this.tablevw_TestpointOption != null))
				{
					this.tablevw_TestpointOption.InitVars();
				}
			}
			this.tablevw_EmailNotifySettings = ((vw_EmailNotifySettingsDataTable)(base.Tables["vw_EmailNotifySettings"]));
			if ((initTable == true))
			{
				if ((this.tablevw_EmailNotifySettings != null))
				{
					this.tablevw_EmailNotifySettings.InitVars();
				}
			}
			this.tablevw_TestpointEvent = ((vw_TestpointEventDataTable)(base.Tables["vw_TestpointEvent"]));
			if ((initTable == true))
			{
				if ((this.tablevw_TestpointEvent != null))
				{
					this.tablevw_TestpointEvent.InitVars();
				}
			}
			this.tablevw_HA = ((vw_HADataTable)(base.Tables["vw_HA"]));
			if ((initTable == true))
			{
				if ((this.tablevw_HA != null))
				{
					this.tablevw_HA.InitVars();
				}
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private void InitClass()
		{
			this.DataSetName = "CommonDataset";
			this.Prefix = "";
			this.Namespace = "http://tempuri.org/CommonDataset.xsd";
			this.EnforceConstraints = true;
			this.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
			this.tablevw_Host = new vw_HostDataTable();
			base.Tables.Add(this.tablevw_Host);
			this.tablevw_Testpoint = new vw_TestpointDataTable();
			base.Tables.Add(this.tablevw_Testpoint);
			this.tablevw_TestpointOption = new vw_TestpointOptionDataTable();
			base.Tables.Add(this.tablevw_TestpointOption);
			this.tablevw_EmailNotifySettings = new vw_EmailNotifySettingsDataTable();
			base.Tables.Add(this.tablevw_EmailNotifySettings);
			this.tablevw_TestpointEvent = new vw_TestpointEventDataTable();
			base.Tables.Add(this.tablevw_TestpointEvent);
			this.tablevw_HA = new vw_HADataTable();
			base.Tables.Add(this.tablevw_HA);
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private bool ShouldSerializevw_Host()
		{
			return false;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private bool ShouldSerializevw_Testpoint()
		{
			return false;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private bool ShouldSerializevw_TestpointOption()
		{
			return false;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private bool ShouldSerializevw_EmailNotifySettings()
		{
			return false;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private bool ShouldSerializevw_TestpointEvent()
		{
			return false;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private bool ShouldSerializevw_HA()
		{
			return false;
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove))
			{
				this.InitVars();
			}
		}
        
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public static System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(System.Xml.Schema.XmlSchemaSet xs)
		{
			CommonDataset ds = new CommonDataset();
			System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
			System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
			xs.Add(ds.GetSchemaSerializable());
			System.Xml.Schema.XmlSchemaAny any = new System.Xml.Schema.XmlSchemaAny();
			any.Namespace = ds.Namespace;
			sequence.Items.Add(any);
			type.Particle = sequence;
			return type;
		}
		#endregion

		#region == DELEGATE DEFS =================================================================================================

		public delegate void vw_HostRowChangeEventHandler(object sender, vw_HostRowChangeEvent e);
        
		public delegate void vw_TestpointRowChangeEventHandler(object sender, vw_TestpointRowChangeEvent e);
        
		public delegate void vw_TestpointOptionRowChangeEventHandler(object sender, vw_TestpointOptionRowChangeEvent e);
        
		public delegate void vw_EmailNotifySettingsRowChangeEventHandler(object sender, vw_EmailNotifySettingsRowChangeEvent e);
        
		public delegate void vw_TestpointEventRowChangeEventHandler(object sender, vw_TestpointEventRowChangeEvent e);
        
		public delegate void vw_HARowChangeEventHandler(object sender, vw_HARowChangeEvent e);
		#endregion

		#region == TYPED TABLE CLASSES ===========================================================================================

		[System.Serializable()]
		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_HADataTable : DataTable, System.Collections.IEnumerable
		{
			private DataColumn columnHAID;
			private DataColumn columnBackup;
			private DataColumn columnNode;
			private DataColumn columnTaskID;
			private DataColumn columnState;

			#region === INITIALIZE ============================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HADataTable()
			{
				this.TableName = "vw_HA";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_HADataTable(DataTable table)
			{
				this.TableName = table.TableName;
				if ((table.CaseSensitive != table.DataSet.CaseSensitive))
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString()))
				{
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace))
				{
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected vw_HADataTable(SerializationInfo info, StreamingContext context) : 
					base(info, context)
			{
				this.InitVars();
			}
            #endregion

			#region === PROPERTIES ============================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn HAIDColumn
			{
				get
				{
					return this.columnHAID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn BackupColumn
			{
				get
				{
					return this.columnBackup;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn NodeColumn
			{
				get
				{
					return this.columnNode;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TaskIDColumn
			{
				get
				{
					return this.columnTaskID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn StateColumn
			{
				get
				{
					return this.columnState;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HARow this[int index]
			{
				get
				{
					return ((vw_HARow)(this.Rows[index]));
				}
			}
            #endregion

			#region == EVENTS ==================================================================================================

			public event vw_HARowChangeEventHandler vw_HARowChanging;
            
			public event vw_HARowChangeEventHandler vw_HARowChanged;
            
			public event vw_HARowChangeEventHandler vw_HARowDeleting;
            
			public event vw_HARowChangeEventHandler vw_HARowDeleted;
            #endregion

			#region == METHODS =================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Addvw_HARow(vw_HARow row)
			{
				this.Rows.Add(row);
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HARow Addvw_HARow(string Backup, string Node, string TaskID, int State)
			{
				vw_HARow rowvw_HARow = ((vw_HARow)(this.NewRow()));
				rowvw_HARow.ItemArray = new object[] {
						null,
						Backup,
						Node,
						TaskID,
						State};
				this.Rows.Add(rowvw_HARow);
				return rowvw_HARow;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HARow FindByHAID(int HAID)
			{
				return ((vw_HARow)(this.Rows.Find(new object[] {
							HAID})));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public override DataTable Clone()
			{
				vw_HADataTable cln = ((vw_HADataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataTable CreateInstance()
			{
				return new vw_HADataTable();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal void InitVars()
			{
				this.columnHAID = base.Columns["HAID"];
				this.columnBackup = base.Columns["Backup"];
				this.columnNode = base.Columns["Node"];
				this.columnTaskID = base.Columns["TaskID"];
				this.columnState = base.Columns["State"];
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			private void InitClass()
			{
				this.columnHAID = new DataColumn("HAID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnHAID);
				this.columnBackup = new DataColumn("Backup", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnBackup);
				this.columnNode = new DataColumn("Node", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnNode);
				this.columnTaskID = new DataColumn("TaskID", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTaskID);
				this.columnState = new DataColumn("State", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnState);
				this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
								this.columnHAID}, true));
				this.columnHAID.AutoIncrement = true;
				this.columnHAID.AllowDBNull = false;
				this.columnHAID.Unique = true;
				this.columnBackup.MaxLength = 255;
				this.columnNode.MaxLength = 255;
				this.columnTaskID.DefaultValue = global::System.Convert.ChangeType("", typeof(string));
				this.columnState.DefaultValue = ((int)(0));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HARow Newvw_HARow()
			{
				return ((vw_HARow)(this.NewRow()));
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new vw_HARow(builder);
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override System.Type GetRowType()
			{
				return typeof(vw_HARow);
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
				if ((this.vw_HARowChanged != null))
				{
					this.vw_HARowChanged(this, new vw_HARowChangeEvent(((vw_HARow)(e.Row)), e.Action));
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
				if ((this.vw_HARowChanging != null))
				{
					this.vw_HARowChanging(this, new vw_HARowChangeEvent(((vw_HARow)(e.Row)), e.Action));
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				if ((this.vw_HARowDeleted != null))
				{
					this.vw_HARowDeleted(this, new vw_HARowChangeEvent(((vw_HARow)(e.Row)), e.Action));
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
				if ((this.vw_HARowDeleting != null))
				{
					this.vw_HARowDeleting(this, new vw_HARowChangeEvent(((vw_HARow)(e.Row)), e.Action));
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Removevw_HARow(vw_HARow row)
			{
				this.Rows.Remove(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public static System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(System.Xml.Schema.XmlSchemaSet xs)
			{
				System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
				System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
				CommonDataset ds = new CommonDataset();
				xs.Add(ds.GetSchemaSerializable());
				System.Xml.Schema.XmlSchemaAny any1 = new System.Xml.Schema.XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				System.Xml.Schema.XmlSchemaAny any2 = new System.Xml.Schema.XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);
				any2.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				System.Xml.Schema.XmlSchemaAttribute attribute1 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				System.Xml.Schema.XmlSchemaAttribute attribute2 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "vw_HADataTable";
				type.Attributes.Add(attribute2);
				type.Particle = sequence;
				return type;
			}
			#endregion 
		}
        
		[System.Serializable()]
		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_HostDataTable : DataTable, System.Collections.IEnumerable
		{
			
			private DataColumn columnHostID;
            
			private DataColumn columnFriendlyName;
            
			private DataColumn columnAddress;
            
			private DataColumn columnHostType;
            
			private DataColumn columnTypeName;
            
			private DataColumn columnTypeValue;
            
			private DataColumn columnSqlAuthName;
            
			private DataColumn columnSqlAuthPwd;

			#region === INITIALIZE ============================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HostDataTable()
			{
				this.TableName = "vw_Host";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_HostDataTable(DataTable table)
			{
				this.TableName = table.TableName;
				if ((table.CaseSensitive != table.DataSet.CaseSensitive))
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString()))
				{
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace))
				{
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected vw_HostDataTable(SerializationInfo info, StreamingContext context) : 
					base(info, context)
			{
				this.InitVars();
			}
            #endregion

			#region === PROPERTIES ============================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn HostIDColumn
			{
				get
				{
					return this.columnHostID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn FriendlyNameColumn
			{
				get
				{
					return this.columnFriendlyName;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn AddressColumn
			{
				get
				{
					return this.columnAddress;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn HostTypeColumn
			{
				get
				{
					return this.columnHostType;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TypeNameColumn
			{
				get
				{
					return this.columnTypeName;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TypeValueColumn
			{
				get
				{
					return this.columnTypeValue;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn SqlAuthNameColumn
			{
				get
				{
					return this.columnSqlAuthName;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn SqlAuthPwdColumn
			{
				get
				{
					return this.columnSqlAuthPwd;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HostRow this[int index]
			{
				get
				{
					return ((vw_HostRow)(this.Rows[index]));
				}
			}
            #endregion

			#region === EVENTS ================================================================================================
			
			public event vw_HostRowChangeEventHandler vw_HostRowChanging;
            
			public event vw_HostRowChangeEventHandler vw_HostRowChanged;
            
			public event vw_HostRowChangeEventHandler vw_HostRowDeleting;
            
			public event vw_HostRowChangeEventHandler vw_HostRowDeleted;
            #endregion

			#region === METHODS ===============================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Addvw_HostRow(vw_HostRow row)
			{
				this.Rows.Add(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HostRow Addvw_HostRow(int HostID, string FriendlyName, string Address, int HostType, string TypeName, int TypeValue, string SqlAuthName, string SqlAuthPwd)
			{
				vw_HostRow rowvw_HostRow = ((vw_HostRow)(this.NewRow()));
				rowvw_HostRow.ItemArray = new object[] {
						HostID,
						FriendlyName,
						Address,
						HostType,
						TypeName,
						TypeValue,
						SqlAuthName,
						SqlAuthPwd};
				this.Rows.Add(rowvw_HostRow);
				return rowvw_HostRow;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HostRow FindByHostID(int HostID)
			{
				return ((vw_HostRow)(this.Rows.Find(new object[] {
							HostID})));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public override DataTable Clone()
			{
				vw_HostDataTable cln = ((vw_HostDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataTable CreateInstance()
			{
				return new vw_HostDataTable();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal void InitVars()
			{
				this.columnHostID = base.Columns["HostID"];
				this.columnFriendlyName = base.Columns["FriendlyName"];
				this.columnAddress = base.Columns["Address"];
				this.columnHostType = base.Columns["HostType"];
				this.columnTypeName = base.Columns["TypeName"];
				this.columnTypeValue = base.Columns["TypeValue"];
				this.columnSqlAuthName = base.Columns["SqlAuthName"];
				this.columnSqlAuthPwd = base.Columns["SqlAuthPwd"];
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			private void InitClass()
			{
				this.columnHostID = new DataColumn("HostID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnHostID);
				this.columnFriendlyName = new DataColumn("FriendlyName", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnFriendlyName);
				this.columnAddress = new DataColumn("Address", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnAddress);
				this.columnHostType = new DataColumn("HostType", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnHostType);
				this.columnTypeName = new DataColumn("TypeName", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTypeName);
				this.columnTypeValue = new DataColumn("TypeValue", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTypeValue);
				this.columnSqlAuthName = new DataColumn("SqlAuthName", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnSqlAuthName);
				this.columnSqlAuthPwd = new DataColumn("SqlAuthPwd", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnSqlAuthPwd);
				this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
								this.columnHostID}, true));
				this.columnHostID.AllowDBNull = false;
				this.columnHostID.Unique = true;
				this.columnFriendlyName.MaxLength = 50;
				this.columnAddress.MaxLength = 128;
				this.columnTypeName.MaxLength = 50;
				this.columnSqlAuthName.MaxLength = 50;
				this.columnSqlAuthPwd.MaxLength = 50;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HostRow Newvw_HostRow()
			{
				return ((vw_HostRow)(this.NewRow()));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new vw_HostRow(builder);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override System.Type GetRowType()
			{
				return typeof(vw_HostRow);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
				if ((this.vw_HostRowChanged != null))
				{
					this.vw_HostRowChanged(this, new vw_HostRowChangeEvent(((vw_HostRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
				if ((this.vw_HostRowChanging != null))
				{
					this.vw_HostRowChanging(this, new vw_HostRowChangeEvent(((vw_HostRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				if ((this.vw_HostRowDeleted != null))
				{
					this.vw_HostRowDeleted(this, new vw_HostRowChangeEvent(((vw_HostRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
				if ((this.vw_HostRowDeleting != null))
				{
					this.vw_HostRowDeleting(this, new vw_HostRowChangeEvent(((vw_HostRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Removevw_HostRow(vw_HostRow row)
			{
				this.Rows.Remove(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public static System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(System.Xml.Schema.XmlSchemaSet xs)
			{
				System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
				System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
				CommonDataset ds = new CommonDataset();
				xs.Add(ds.GetSchemaSerializable());
				System.Xml.Schema.XmlSchemaAny any1 = new System.Xml.Schema.XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				System.Xml.Schema.XmlSchemaAny any2 = new System.Xml.Schema.XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);
				any2.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				System.Xml.Schema.XmlSchemaAttribute attribute1 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				System.Xml.Schema.XmlSchemaAttribute attribute2 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "vw_HostDataTable";
				type.Attributes.Add(attribute2);
				type.Particle = sequence;
				return type;
			}
			#endregion 
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointDataTable : DataTable, System.Collections.IEnumerable
		{
			private DataColumn columnTestpointID;
            private DataColumn columnHostID;
            private DataColumn columnClass;
            private DataColumn columnInstance;

            #region === INITIALIZE ===================================================================================================

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public vw_TestpointDataTable()
			{
				this.TableName = "vw_Testpoint";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_TestpointDataTable(System.Data.DataTable table)
			{
				this.TableName = table.TableName;
				if ((table.CaseSensitive != table.DataSet.CaseSensitive))
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString()))
				{
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace))
				{
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected vw_TestpointDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
					base(info, context)
			{
				this.InitVars();
			}
            #endregion

			#region === PROPERTIES ===================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TestpointIDColumn
			{
				get
				{
					return this.columnTestpointID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn HostIDColumn
			{
				get
				{
					return this.columnHostID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn ClassColumn
			{
				get
				{
					return this.columnClass;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn InstanceColumn
			{
				get
				{
					return this.columnInstance;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[System.ComponentModel.Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointRow this[int index]
			{
				get
				{
					return ((vw_TestpointRow)(this.Rows[index]));
				}
			}
            #endregion

			#region === EVENTS =======================================================================================================

			public event vw_TestpointRowChangeEventHandler vw_TestpointRowChanging;
            
			public event vw_TestpointRowChangeEventHandler vw_TestpointRowChanged;
            
			public event vw_TestpointRowChangeEventHandler vw_TestpointRowDeleting;
            
			public event vw_TestpointRowChangeEventHandler vw_TestpointRowDeleted;
            #endregion

			#region === METHODS ======================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Addvw_TestpointRow(vw_TestpointRow row)
			{
				this.Rows.Add(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointRow Addvw_TestpointRow(int HostID, int Class, string Instance)
			{
				vw_TestpointRow rowvw_TestpointRow = ((vw_TestpointRow)(this.NewRow()));
				rowvw_TestpointRow.ItemArray = new object[] {
						null,
						HostID,
						Class,
						Instance};
				this.Rows.Add(rowvw_TestpointRow);
				return rowvw_TestpointRow;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointRow FindByTestpointID(int TestpointID)
			{
				return ((vw_TestpointRow)(this.Rows.Find(new object[] {
							TestpointID})));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public override DataTable Clone()
			{
				vw_TestpointDataTable cln = ((vw_TestpointDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataTable CreateInstance()
			{
				return new vw_TestpointDataTable();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal void InitVars()
			{
				this.columnTestpointID = base.Columns["TestpointID"];
				this.columnHostID = base.Columns["HostID"];
				this.columnClass = base.Columns["Class"];
				this.columnInstance = base.Columns["Instance"];
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			private void InitClass()
			{
				this.columnTestpointID = new DataColumn("TestpointID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTestpointID);
				this.columnHostID = new DataColumn("HostID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnHostID);
				this.columnClass = new DataColumn("Class", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnClass);
				this.columnInstance = new DataColumn("Instance", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnInstance);
				this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
								this.columnTestpointID}, true));
				this.columnTestpointID.AutoIncrement = true;
				this.columnTestpointID.AllowDBNull = false;
				this.columnTestpointID.Unique = true;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointRow Newvw_TestpointRow()
			{
				return ((vw_TestpointRow)(this.NewRow()));
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new vw_TestpointRow(builder);
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override System.Type GetRowType()
			{
				return typeof(vw_TestpointRow);
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
				if ((this.vw_TestpointRowChanged != null))
				{
					this.vw_TestpointRowChanged(this, new vw_TestpointRowChangeEvent(((vw_TestpointRow)(e.Row)), e.Action));
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
				if ((this.vw_TestpointRowChanging != null))
				{
					this.vw_TestpointRowChanging(this, new vw_TestpointRowChangeEvent(((vw_TestpointRow)(e.Row)), e.Action));
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				if ((this.vw_TestpointRowDeleted != null))
				{
					this.vw_TestpointRowDeleted(this, new vw_TestpointRowChangeEvent(((vw_TestpointRow)(e.Row)), e.Action));
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
				if ((this.vw_TestpointRowDeleting != null))
				{
					this.vw_TestpointRowDeleting(this, new vw_TestpointRowChangeEvent(((vw_TestpointRow)(e.Row)), e.Action));
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Removevw_TestpointRow(vw_TestpointRow row)
			{
				this.Rows.Remove(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public static System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(System.Xml.Schema.XmlSchemaSet xs)
			{
				System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
				System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
				CommonDataset ds = new CommonDataset();
				xs.Add(ds.GetSchemaSerializable());
				System.Xml.Schema.XmlSchemaAny any1 = new System.Xml.Schema.XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				System.Xml.Schema.XmlSchemaAny any2 = new System.Xml.Schema.XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);
				any2.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				System.Xml.Schema.XmlSchemaAttribute attribute1 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				System.Xml.Schema.XmlSchemaAttribute attribute2 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "vw_TestpointDataTable";
				type.Attributes.Add(attribute2);
				type.Particle = sequence;
				return type;
			}
			#endregion 
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointOptionDataTable : DataTable, System.Collections.IEnumerable
		{
			
			private DataColumn columnTestpointOptionID;
            
			private DataColumn columnHostID;
            
			private DataColumn columnTestpointClassID;
            
			private DataColumn columnTestFreqSeconds;
            
			private DataColumn columnWarningStateThreshold;
            
			private DataColumn columnFailedStateThreshold;
            
			private DataColumn columnHAstateThreshold;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointOptionDataTable()
			{
				this.TableName = "vw_TestpointOption";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_TestpointOptionDataTable(DataTable table)
			{
				this.TableName = table.TableName;
				if ((table.CaseSensitive != table.DataSet.CaseSensitive))
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString()))
				{
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace))
				{
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected vw_TestpointOptionDataTable(SerializationInfo info, StreamingContext context) : 
					base(info, context)
			{
				this.InitVars();
			}
            #endregion

			#region === PROPERTIES ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TestpointOptionIDColumn
			{
				get
				{
					return this.columnTestpointOptionID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn HostIDColumn
			{
				get
				{
					return this.columnHostID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TestpointClassIDColumn
			{
				get
				{
					return this.columnTestpointClassID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TestFreqSecondsColumn
			{
				get
				{
					return this.columnTestFreqSeconds;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn WarningStateThresholdColumn
			{
				get
				{
					return this.columnWarningStateThreshold;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn FailedStateThresholdColumn
			{
				get
				{
					return this.columnFailedStateThreshold;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn HAstateThresholdColumn
			{
				get
				{
					return this.columnHAstateThreshold;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointOptionRow this[int index]
			{
				get
				{
					return ((vw_TestpointOptionRow)(this.Rows[index]));
				}
			}
            #endregion

			#region === EVENTS =======================================================================================================
			
			public event vw_TestpointOptionRowChangeEventHandler vw_TestpointOptionRowChanging;
            
			public event vw_TestpointOptionRowChangeEventHandler vw_TestpointOptionRowChanged;
            
			public event vw_TestpointOptionRowChangeEventHandler vw_TestpointOptionRowDeleting;
            
			public event vw_TestpointOptionRowChangeEventHandler vw_TestpointOptionRowDeleted;
            #endregion

			#region === METHODS ======================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Addvw_TestpointOptionRow(vw_TestpointOptionRow row)
			{
				this.Rows.Add(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointOptionRow Addvw_TestpointOptionRow(int HostID, int TestpointClassID, int TestFreqSeconds, int WarningStateThreshold, int FailedStateThreshold, int HAstateThreshold)
			{
				vw_TestpointOptionRow rowvw_TestpointOptionRow = ((vw_TestpointOptionRow)(this.NewRow()));
				rowvw_TestpointOptionRow.ItemArray = new object[] {
						null,
						HostID,
						TestpointClassID,
						TestFreqSeconds,
						WarningStateThreshold,
						FailedStateThreshold,
						HAstateThreshold};
				this.Rows.Add(rowvw_TestpointOptionRow);
				return rowvw_TestpointOptionRow;
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointOptionRow FindByTestpointOptionID(int TestpointOptionID)
			{
				return ((vw_TestpointOptionRow)(this.Rows.Find(new object[] {
							TestpointOptionID})));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public override DataTable Clone()
			{
				vw_TestpointOptionDataTable cln = ((vw_TestpointOptionDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataTable CreateInstance()
			{
				return new vw_TestpointOptionDataTable();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal void InitVars()
			{
				this.columnTestpointOptionID = base.Columns["TestpointOptionID"];
				this.columnHostID = base.Columns["HostID"];
				this.columnTestpointClassID = base.Columns["TestpointClassID"];
				this.columnTestFreqSeconds = base.Columns["TestFreqSeconds"];
				this.columnWarningStateThreshold = base.Columns["WarningStateThreshold"];
				this.columnFailedStateThreshold = base.Columns["FailedStateThreshold"];
				this.columnHAstateThreshold = base.Columns["HAstateThreshold"];
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			private void InitClass()
			{
				this.columnTestpointOptionID = new DataColumn("TestpointOptionID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTestpointOptionID);
				this.columnHostID = new DataColumn("HostID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnHostID);
				this.columnTestpointClassID = new DataColumn("TestpointClassID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTestpointClassID);
				this.columnTestFreqSeconds = new DataColumn("TestFreqSeconds", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTestFreqSeconds);
				this.columnWarningStateThreshold = new DataColumn("WarningStateThreshold", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnWarningStateThreshold);
				this.columnFailedStateThreshold = new DataColumn("FailedStateThreshold", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnFailedStateThreshold);
				this.columnHAstateThreshold = new DataColumn("HAstateThreshold", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnHAstateThreshold);
				this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
								this.columnTestpointOptionID}, true));
				this.columnTestpointOptionID.AutoIncrement = true;
				this.columnTestpointOptionID.AllowDBNull = false;
				this.columnTestpointOptionID.Unique = true;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointOptionRow Newvw_TestpointOptionRow()
			{
				return ((vw_TestpointOptionRow)(this.NewRow()));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new vw_TestpointOptionRow(builder);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override System.Type GetRowType()
			{
				return typeof(vw_TestpointOptionRow);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
				if ((this.vw_TestpointOptionRowChanged != null))
				{
					this.vw_TestpointOptionRowChanged(this, new vw_TestpointOptionRowChangeEvent(((vw_TestpointOptionRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
				if ((this.vw_TestpointOptionRowChanging != null))
				{
					this.vw_TestpointOptionRowChanging(this, new vw_TestpointOptionRowChangeEvent(((vw_TestpointOptionRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				if ((this.vw_TestpointOptionRowDeleted != null))
				{
					this.vw_TestpointOptionRowDeleted(this, new vw_TestpointOptionRowChangeEvent(((vw_TestpointOptionRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
				if ((this.vw_TestpointOptionRowDeleting != null))
				{
					this.vw_TestpointOptionRowDeleting(this, new vw_TestpointOptionRowChangeEvent(((vw_TestpointOptionRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Removevw_TestpointOptionRow(vw_TestpointOptionRow row)
			{
				this.Rows.Remove(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public static System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(System.Xml.Schema.XmlSchemaSet xs)
			{
				System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
				System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
				CommonDataset ds = new CommonDataset();
				xs.Add(ds.GetSchemaSerializable());
				System.Xml.Schema.XmlSchemaAny any1 = new System.Xml.Schema.XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				System.Xml.Schema.XmlSchemaAny any2 = new System.Xml.Schema.XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);
				any2.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				System.Xml.Schema.XmlSchemaAttribute attribute1 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				System.Xml.Schema.XmlSchemaAttribute attribute2 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "vw_TestpointOptionDataTable";
				type.Attributes.Add(attribute2);
				type.Particle = sequence;
				return type;
			}
			#endregion 
		}
		
		[System.Serializable()]
		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_EmailNotifySettingsDataTable : DataTable, System.Collections.IEnumerable
		{
			
			private DataColumn columnEmailNotifySettingsID;
            
			private DataColumn columnEnabled;
            
			private DataColumn columnRecipient;
            
			private DataColumn columnServerAddress;
            
			private DataColumn columnPort;
            
			private DataColumn columnSenderAddress;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_EmailNotifySettingsDataTable()
			{
				this.TableName = "vw_EmailNotifySettings";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_EmailNotifySettingsDataTable(DataTable table)
			{
				this.TableName = table.TableName;
				if ((table.CaseSensitive != table.DataSet.CaseSensitive))
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString()))
				{
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace))
				{
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected vw_EmailNotifySettingsDataTable(SerializationInfo info, StreamingContext context) : 
					base(info, context)
			{
				this.InitVars();
			}
            #endregion

			#region === PROPERTIES ===================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn EmailNotifySettingsIDColumn
			{
				get
				{
					return this.columnEmailNotifySettingsID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn EnabledColumn
			{
				get
				{
					return this.columnEnabled;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn RecipientColumn
			{
				get
				{
					return this.columnRecipient;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn ServerAddressColumn
			{
				get
				{
					return this.columnServerAddress;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn PortColumn
			{
				get
				{
					return this.columnPort;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn SenderAddressColumn
			{
				get
				{
					return this.columnSenderAddress;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_EmailNotifySettingsRow this[int index]
			{
				get
				{
					return ((vw_EmailNotifySettingsRow)(this.Rows[index]));
				}
			}
            #endregion

			#region === EVENTS =======================================================================================================

			public event vw_EmailNotifySettingsRowChangeEventHandler vw_EmailNotifySettingsRowChanging;
            
			public event vw_EmailNotifySettingsRowChangeEventHandler vw_EmailNotifySettingsRowChanged;
            
			public event vw_EmailNotifySettingsRowChangeEventHandler vw_EmailNotifySettingsRowDeleting;
            
			public event vw_EmailNotifySettingsRowChangeEventHandler vw_EmailNotifySettingsRowDeleted;
            #endregion

			#region === METHODS ======================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Addvw_EmailNotifySettingsRow(vw_EmailNotifySettingsRow row)
			{
				this.Rows.Add(row);
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_EmailNotifySettingsRow Addvw_EmailNotifySettingsRow(int EmailNotifySettingsID, bool Enabled, string Recipient, string ServerAddress, int Port, string SenderAddress)
			{
				vw_EmailNotifySettingsRow rowvw_EmailNotifySettingsRow = ((vw_EmailNotifySettingsRow)(this.NewRow()));
				rowvw_EmailNotifySettingsRow.ItemArray = new object[] {
						EmailNotifySettingsID,
						Enabled,
						Recipient,
						ServerAddress,
						Port,
						SenderAddress};
				this.Rows.Add(rowvw_EmailNotifySettingsRow);
				return rowvw_EmailNotifySettingsRow;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_EmailNotifySettingsRow FindByEmailNotifySettingsID(int EmailNotifySettingsID)
			{
				return ((vw_EmailNotifySettingsRow)(this.Rows.Find(new object[] {
							EmailNotifySettingsID})));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public override DataTable Clone()
			{
				vw_EmailNotifySettingsDataTable cln = ((vw_EmailNotifySettingsDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataTable CreateInstance()
			{
				return new vw_EmailNotifySettingsDataTable();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal void InitVars()
			{
				this.columnEmailNotifySettingsID = base.Columns["EmailNotifySettingsID"];
				this.columnEnabled = base.Columns["Enabled"];
				this.columnRecipient = base.Columns["Recipient"];
				this.columnServerAddress = base.Columns["ServerAddress"];
				this.columnPort = base.Columns["Port"];
				this.columnSenderAddress = base.Columns["SenderAddress"];
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			private void InitClass()
			{
				this.columnEmailNotifySettingsID = new DataColumn("EmailNotifySettingsID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnEmailNotifySettingsID);
				this.columnEnabled = new DataColumn("Enabled", typeof(bool), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnEnabled);
				this.columnRecipient = new DataColumn("Recipient", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnRecipient);
				this.columnServerAddress = new DataColumn("ServerAddress", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnServerAddress);
				this.columnPort = new DataColumn("Port", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnPort);
				this.columnSenderAddress = new DataColumn("SenderAddress", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnSenderAddress);
				this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
								this.columnEmailNotifySettingsID}, true));
				this.columnEmailNotifySettingsID.AllowDBNull = false;
				this.columnEmailNotifySettingsID.Unique = true;
				this.columnRecipient.MaxLength = 255;
				this.columnServerAddress.MaxLength = 255;
				this.columnSenderAddress.MaxLength = 50;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_EmailNotifySettingsRow Newvw_EmailNotifySettingsRow()
			{
				return ((vw_EmailNotifySettingsRow)(this.NewRow()));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new vw_EmailNotifySettingsRow(builder);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override System.Type GetRowType()
			{
				return typeof(vw_EmailNotifySettingsRow);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
				if ((this.vw_EmailNotifySettingsRowChanged != null))
				{
					this.vw_EmailNotifySettingsRowChanged(this, new vw_EmailNotifySettingsRowChangeEvent(((vw_EmailNotifySettingsRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
				if ((this.vw_EmailNotifySettingsRowChanging != null))
				{
					this.vw_EmailNotifySettingsRowChanging(this, new vw_EmailNotifySettingsRowChangeEvent(((vw_EmailNotifySettingsRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				if ((this.vw_EmailNotifySettingsRowDeleted != null))
				{
					this.vw_EmailNotifySettingsRowDeleted(this, new vw_EmailNotifySettingsRowChangeEvent(((vw_EmailNotifySettingsRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
				if ((this.vw_EmailNotifySettingsRowDeleting != null))
				{
					this.vw_EmailNotifySettingsRowDeleting(this, new vw_EmailNotifySettingsRowChangeEvent(((vw_EmailNotifySettingsRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Removevw_EmailNotifySettingsRow(vw_EmailNotifySettingsRow row)
			{
				this.Rows.Remove(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public static System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(System.Xml.Schema.XmlSchemaSet xs)
			{
				System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
				System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
				CommonDataset ds = new CommonDataset();
				xs.Add(ds.GetSchemaSerializable());
				System.Xml.Schema.XmlSchemaAny any1 = new System.Xml.Schema.XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				System.Xml.Schema.XmlSchemaAny any2 = new System.Xml.Schema.XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);
				any2.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				System.Xml.Schema.XmlSchemaAttribute attribute1 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				System.Xml.Schema.XmlSchemaAttribute attribute2 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "vw_EmailNotifySettingsDataTable";
				type.Attributes.Add(attribute2);
				type.Particle = sequence;
				return type;
			}
			#endregion 
		}
		
		[System.Serializable()]
		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointEventDataTable : DataTable, System.Collections.IEnumerable
		{
			
			private DataColumn columnTestpointID;
            
			private DataColumn columnHostID;
            
			private DataColumn columnHostAddr;
            
			private DataColumn columnClass;
            
			private DataColumn columnInstance;
            
			private DataColumn columnEventID;
            
			private DataColumn columnNewState;
            
			private DataColumn columnOldState;
            
			private DataColumn columnMessage;
            
			private DataColumn columnUpdatedZ;
            
			private DataColumn columnValue;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointEventDataTable()
			{
				this.TableName = "vw_TestpointEvent";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_TestpointEventDataTable(DataTable table)
			{
				this.TableName = table.TableName;
				if ((table.CaseSensitive != table.DataSet.CaseSensitive))
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString()))
				{
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace))
				{
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected vw_TestpointEventDataTable(SerializationInfo info, StreamingContext context) : 
					base(info, context)
			{
				this.InitVars();
			}
            #endregion

			#region === PROPERTIES ===================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TestpointIDColumn
			{
				get
				{
					return this.columnTestpointID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn HostIDColumn
			{
				get
				{
					return this.columnHostID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn HostAddrColumn
			{
				get
				{
					return this.columnHostAddr;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn ClassColumn
			{
				get
				{
					return this.columnClass;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn InstanceColumn
			{
				get
				{
					return this.columnInstance;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn EventIDColumn
			{
				get
				{
					return this.columnEventID;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn NewStateColumn
			{
				get
				{
					return this.columnNewState;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn OldStateColumn
			{
				get
				{
					return this.columnOldState;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn MessageColumn
			{
				get
				{
					return this.columnMessage;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn UpdatedZColumn
			{
				get
				{
					return this.columnUpdatedZ;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn ValueColumn
			{
				get
				{
					return this.columnValue;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointEventRow this[int index]
			{
				get
				{
					return ((vw_TestpointEventRow)(this.Rows[index]));
				}
			}
            #endregion

			#region === EVENTS =======================================================================================================
			
			public event vw_TestpointEventRowChangeEventHandler vw_TestpointEventRowChanging;
            
			public event vw_TestpointEventRowChangeEventHandler vw_TestpointEventRowChanged;
            
			public event vw_TestpointEventRowChangeEventHandler vw_TestpointEventRowDeleting;
            
			public event vw_TestpointEventRowChangeEventHandler vw_TestpointEventRowDeleted;
            #endregion

			#region === METHODS ======================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Addvw_TestpointEventRow(vw_TestpointEventRow row)
			{
				this.Rows.Add(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointEventRow Addvw_TestpointEventRow(int HostID, string HostAddr, int Class, int Instance, int NewState, int OldState, string Message, System.DateTime UpdatedZ, double Value)
			{
				vw_TestpointEventRow rowvw_TestpointEventRow = ((vw_TestpointEventRow)(this.NewRow()));
				rowvw_TestpointEventRow.ItemArray = new object[] {
						null,
						HostID,
						HostAddr,
						Class,
						Instance,
						null,
						NewState,
						OldState,
						Message,
						UpdatedZ,
						Value};
				this.Rows.Add(rowvw_TestpointEventRow);
				return rowvw_TestpointEventRow;
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public override DataTable Clone()
			{
				vw_TestpointEventDataTable cln = ((vw_TestpointEventDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataTable CreateInstance()
			{
				return new vw_TestpointEventDataTable();
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal void InitVars()
			{
				this.columnTestpointID = base.Columns["TestpointID"];
				this.columnHostID = base.Columns["HostID"];
				this.columnHostAddr = base.Columns["HostAddr"];
				this.columnClass = base.Columns["Class"];
				this.columnInstance = base.Columns["Instance"];
				this.columnEventID = base.Columns["EventID"];
				this.columnNewState = base.Columns["NewState"];
				this.columnOldState = base.Columns["OldState"];
				this.columnMessage = base.Columns["Message"];
				this.columnUpdatedZ = base.Columns["UpdatedZ"];
				this.columnValue = base.Columns["Value"];
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			private void InitClass()
			{
				this.columnTestpointID = new DataColumn("TestpointID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTestpointID);
				this.columnHostID = new DataColumn("HostID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnHostID);
				this.columnHostAddr = new DataColumn("HostAddr", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnHostAddr);
				this.columnClass = new DataColumn("Class", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnClass);
				this.columnInstance = new DataColumn("Instance", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnInstance);
				this.columnEventID = new DataColumn("EventID", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnEventID);
				this.columnNewState = new DataColumn("NewState", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnNewState);
				this.columnOldState = new DataColumn("OldState", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnOldState);
				this.columnMessage = new DataColumn("Message", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnMessage);
				this.columnUpdatedZ = new DataColumn("UpdatedZ", typeof(System.DateTime), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnUpdatedZ);
				this.columnValue = new DataColumn("Value", typeof(double), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnValue);
				this.columnTestpointID.AutoIncrement = true;
				this.columnHostAddr.MaxLength = 128;
				this.columnEventID.AutoIncrement = true;
				this.columnMessage.MaxLength = 255;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointEventRow Newvw_TestpointEventRow()
			{
				return ((vw_TestpointEventRow)(this.NewRow()));
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new vw_TestpointEventRow(builder);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override System.Type GetRowType()
			{
				return typeof(vw_TestpointEventRow);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
				if ((this.vw_TestpointEventRowChanged != null))
				{
					this.vw_TestpointEventRowChanged(this, new vw_TestpointEventRowChangeEvent(((vw_TestpointEventRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
				if ((this.vw_TestpointEventRowChanging != null))
				{
					this.vw_TestpointEventRowChanging(this, new vw_TestpointEventRowChangeEvent(((vw_TestpointEventRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				if ((this.vw_TestpointEventRowDeleted != null))
				{
					this.vw_TestpointEventRowDeleted(this, new vw_TestpointEventRowChangeEvent(((vw_TestpointEventRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
				if ((this.vw_TestpointEventRowDeleting != null))
				{
					this.vw_TestpointEventRowDeleting(this, new vw_TestpointEventRowChangeEvent(((vw_TestpointEventRow)(e.Row)), e.Action));
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void Removevw_TestpointEventRow(vw_TestpointEventRow row)
			{
				this.Rows.Remove(row);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public static System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(System.Xml.Schema.XmlSchemaSet xs)
			{
				System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
				System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
				CommonDataset ds = new CommonDataset();
				xs.Add(ds.GetSchemaSerializable());
				System.Xml.Schema.XmlSchemaAny any1 = new System.Xml.Schema.XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				System.Xml.Schema.XmlSchemaAny any2 = new System.Xml.Schema.XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);
				any2.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				System.Xml.Schema.XmlSchemaAttribute attribute1 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				System.Xml.Schema.XmlSchemaAttribute attribute2 = new System.Xml.Schema.XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "vw_TestpointEventDataTable";
				type.Attributes.Add(attribute2);
				type.Particle = sequence;
				return type;
			}
			#endregion 
		}
		#endregion 
        
		#region == ROW CLASSES ===================================================================================================
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_HostRow : DataRow
		{
			private vw_HostDataTable tablevw_Host;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_HostRow(DataRowBuilder rb) : 
					base(rb)
			{
				this.tablevw_Host = ((vw_HostDataTable)(this.Table));
			}
            #endregion

			#region === PROPERTIES ==================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int HostID
			{
				get
				{
					return ((int)(this[this.tablevw_Host.HostIDColumn]));
				}
				set
				{
					this[this.tablevw_Host.HostIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string FriendlyName
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_Host.FriendlyNameColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_Host\' 中資料行 \'FriendlyName\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_Host.FriendlyNameColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string Address
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_Host.AddressColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_Host\' 中資料行 \'Address\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_Host.AddressColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int HostType
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_Host.HostTypeColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_Host\' 中資料行 \'HostType\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_Host.HostTypeColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string TypeName
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_Host.TypeNameColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_Host\' 中資料行 \'TypeName\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_Host.TypeNameColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int TypeValue
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_Host.TypeValueColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_Host\' 中資料行 \'TypeValue\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_Host.TypeValueColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string SqlAuthName
			{
				get
				{
					if (this.IsSqlAuthNameNull())
					{
						return null;
					}
					else
					{
						return ((string)(this[this.tablevw_Host.SqlAuthNameColumn]));
					}
				}
				set
				{
					this[this.tablevw_Host.SqlAuthNameColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string SqlAuthPwd
			{
				get
				{
					if (this.IsSqlAuthPwdNull())
					{
						return null;
					}
					else
					{
						return ((string)(this[this.tablevw_Host.SqlAuthPwdColumn]));
					}
				}
				set
				{
					this[this.tablevw_Host.SqlAuthPwdColumn] = value;
				}
			}
            #endregion

			#region == METHODS =======================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsFriendlyNameNull()
			{
				return this.IsNull(this.tablevw_Host.FriendlyNameColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetFriendlyNameNull()
			{
				this[this.tablevw_Host.FriendlyNameColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAddressNull()
			{
				return this.IsNull(this.tablevw_Host.AddressColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAddressNull()
			{
				this[this.tablevw_Host.AddressColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsHostTypeNull()
			{
				return this.IsNull(this.tablevw_Host.HostTypeColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetHostTypeNull()
			{
				this[this.tablevw_Host.HostTypeColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsTypeNameNull()
			{
				return this.IsNull(this.tablevw_Host.TypeNameColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetTypeNameNull()
			{
				this[this.tablevw_Host.TypeNameColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsTypeValueNull()
			{
				return this.IsNull(this.tablevw_Host.TypeValueColumn);
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetTypeValueNull()
			{
				this[this.tablevw_Host.TypeValueColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsSqlAuthNameNull()
			{
				return this.IsNull(this.tablevw_Host.SqlAuthNameColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetSqlAuthNameNull()
			{
				this[this.tablevw_Host.SqlAuthNameColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsSqlAuthPwdNull()
			{
				return this.IsNull(this.tablevw_Host.SqlAuthPwdColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetSqlAuthPwdNull()
			{
				this[this.tablevw_Host.SqlAuthPwdColumn] = global::System.Convert.DBNull;
			}
			#endregion
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointRow : DataRow
		{
			private vw_TestpointDataTable tablevw_Testpoint;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_TestpointRow(DataRowBuilder rb) : 
					base(rb)
			{
				this.tablevw_Testpoint = ((vw_TestpointDataTable)(this.Table));
			}
            #endregion

			#region === PROPERTIES ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int TestpointID
			{
				get
				{
					return ((int)(this[this.tablevw_Testpoint.TestpointIDColumn]));
				}
				set
				{
					this[this.tablevw_Testpoint.TestpointIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int HostID
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_Testpoint.HostIDColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_Testpoint\' 中資料行 \'HostID\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_Testpoint.HostIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int Class
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_Testpoint.ClassColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_Testpoint\' 中資料行 \'Class\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_Testpoint.ClassColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string Instance
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_Testpoint.InstanceColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_Testpoint\' 中資料行 \'Instance\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_Testpoint.InstanceColumn] = value;
				}
			}
            #endregion
			
			#region === METHODS ===================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsHostIDNull()
			{
				return this.IsNull(this.tablevw_Testpoint.HostIDColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetHostIDNull()
			{
				this[this.tablevw_Testpoint.HostIDColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsClassNull()
			{
				return this.IsNull(this.tablevw_Testpoint.ClassColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetClassNull()
			{
				this[this.tablevw_Testpoint.ClassColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsInstanceNull()
			{
				return this.IsNull(this.tablevw_Testpoint.InstanceColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetInstanceNull()
			{
				this[this.tablevw_Testpoint.InstanceColumn] = global::System.Convert.DBNull;
			}
			#endregion

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointOptionRow : DataRow
		{
			private vw_TestpointOptionDataTable tablevw_TestpointOption;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_TestpointOptionRow(DataRowBuilder rb) : 
					base(rb)
			{
				this.tablevw_TestpointOption = ((vw_TestpointOptionDataTable)(this.Table));
			}
            #endregion

			#region === PROPERTIES ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int TestpointOptionID
			{
				get
				{
					return ((int)(this[this.tablevw_TestpointOption.TestpointOptionIDColumn]));
				}
				set
				{
					this[this.tablevw_TestpointOption.TestpointOptionIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int HostID
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointOption.HostIDColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointOption\' 中資料行 \'HostID\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointOption.HostIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int TestpointClassID
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointOption.TestpointClassIDColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointOption\' 中資料行 \'TestpointClassID\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointOption.TestpointClassIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int TestFreqSeconds
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointOption.TestFreqSecondsColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointOption\' 中資料行 \'TestFreqSeconds\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointOption.TestFreqSecondsColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int WarningStateThreshold
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointOption.WarningStateThresholdColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointOption\' 中資料行 \'WarningStateThreshold\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointOption.WarningStateThresholdColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int FailedStateThreshold
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointOption.FailedStateThresholdColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointOption\' 中資料行 \'FailedStateThreshold\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointOption.FailedStateThresholdColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int HAstateThreshold
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointOption.HAstateThresholdColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointOption\' 中資料行 \'HAstateThreshold\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointOption.HAstateThresholdColumn] = value;
				}
			}
            #endregion
			
			#region === METHODS =======================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsHostIDNull()
			{
				return this.IsNull(this.tablevw_TestpointOption.HostIDColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetHostIDNull()
			{
				this[this.tablevw_TestpointOption.HostIDColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsTestpointClassIDNull()
			{
				return this.IsNull(this.tablevw_TestpointOption.TestpointClassIDColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetTestpointClassIDNull()
			{
				this[this.tablevw_TestpointOption.TestpointClassIDColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsTestFreqSecondsNull()
			{
				return this.IsNull(this.tablevw_TestpointOption.TestFreqSecondsColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetTestFreqSecondsNull()
			{
				this[this.tablevw_TestpointOption.TestFreqSecondsColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsWarningStateThresholdNull()
			{
				return this.IsNull(this.tablevw_TestpointOption.WarningStateThresholdColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetWarningStateThresholdNull()
			{
				this[this.tablevw_TestpointOption.WarningStateThresholdColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsFailedStateThresholdNull()
			{
				return this.IsNull(this.tablevw_TestpointOption.FailedStateThresholdColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetFailedStateThresholdNull()
			{
				this[this.tablevw_TestpointOption.FailedStateThresholdColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsHAstateThresholdNull()
			{
				return this.IsNull(this.tablevw_TestpointOption.HAstateThresholdColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetHAstateThresholdNull()
			{
				this[this.tablevw_TestpointOption.HAstateThresholdColumn] = global::System.Convert.DBNull;
			}
			#endregion

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_EmailNotifySettingsRow : DataRow
		{
			private vw_EmailNotifySettingsDataTable tablevw_EmailNotifySettings;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_EmailNotifySettingsRow(DataRowBuilder rb) : 
					base(rb)
			{
				this.tablevw_EmailNotifySettings = ((vw_EmailNotifySettingsDataTable)(this.Table));
			}
            #endregion

			#region === PROPERTIES ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int EmailNotifySettingsID
			{
				get
				{
					return ((int)(this[this.tablevw_EmailNotifySettings.EmailNotifySettingsIDColumn]));
				}
				set
				{
					this[this.tablevw_EmailNotifySettings.EmailNotifySettingsIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool Enabled
			{
				get
				{
					try
					{
						return ((bool)(this[this.tablevw_EmailNotifySettings.EnabledColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_EmailNotifySettings\' 中資料行 \'Enabled\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_EmailNotifySettings.EnabledColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string Recipient
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_EmailNotifySettings.RecipientColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_EmailNotifySettings\' 中資料行 \'Recipient\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_EmailNotifySettings.RecipientColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string ServerAddress
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_EmailNotifySettings.ServerAddressColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_EmailNotifySettings\' 中資料行 \'ServerAddress\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_EmailNotifySettings.ServerAddressColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int Port
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_EmailNotifySettings.PortColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_EmailNotifySettings\' 中資料行 \'Port\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_EmailNotifySettings.PortColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string SenderAddress
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_EmailNotifySettings.SenderAddressColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_EmailNotifySettings\' 中資料行 \'SenderAddress\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_EmailNotifySettings.SenderAddressColumn] = value;
				}
			}
            #endregion
			
			#region === METHODS =======================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsEnabledNull()
			{
				return this.IsNull(this.tablevw_EmailNotifySettings.EnabledColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetEnabledNull()
			{
				this[this.tablevw_EmailNotifySettings.EnabledColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsRecipientNull()
			{
				return this.IsNull(this.tablevw_EmailNotifySettings.RecipientColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetRecipientNull()
			{
				this[this.tablevw_EmailNotifySettings.RecipientColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsServerAddressNull()
			{
				return this.IsNull(this.tablevw_EmailNotifySettings.ServerAddressColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetServerAddressNull()
			{
				this[this.tablevw_EmailNotifySettings.ServerAddressColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsPortNull()
			{
				return this.IsNull(this.tablevw_EmailNotifySettings.PortColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetPortNull()
			{
				this[this.tablevw_EmailNotifySettings.PortColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsSenderAddressNull()
			{
				return this.IsNull(this.tablevw_EmailNotifySettings.SenderAddressColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetSenderAddressNull()
			{
				this[this.tablevw_EmailNotifySettings.SenderAddressColumn] = global::System.Convert.DBNull;
			}
			#endregion

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointEventRow : DataRow
		{
			private vw_TestpointEventDataTable tablevw_TestpointEvent;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_TestpointEventRow(DataRowBuilder rb) : 
					base(rb)
			{
				this.tablevw_TestpointEvent = ((vw_TestpointEventDataTable)(this.Table));
			}
            #endregion

			#region === PROPERTIES ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int TestpointID
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointEvent.TestpointIDColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'TestpointID\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.TestpointIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int HostID
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointEvent.HostIDColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'HostID\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.HostIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string HostAddr
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_TestpointEvent.HostAddrColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'HostAddr\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.HostAddrColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int Class
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointEvent.ClassColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'Class\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.ClassColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int Instance
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointEvent.InstanceColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'Instance\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.InstanceColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int EventID
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointEvent.EventIDColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'EventID\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.EventIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int NewState
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointEvent.NewStateColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'NewState\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.NewStateColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int OldState
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_TestpointEvent.OldStateColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'OldState\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.OldStateColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string Message
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_TestpointEvent.MessageColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'Message\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.MessageColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public System.DateTime UpdatedZ
			{
				get
				{
					try
					{
						return ((global::System.DateTime)(this[this.tablevw_TestpointEvent.UpdatedZColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'UpdatedZ\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.UpdatedZColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double Value
			{
				get
				{
					try
					{
						return ((double)(this[this.tablevw_TestpointEvent.ValueColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_TestpointEvent\' 中資料行 \'Value\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_TestpointEvent.ValueColumn] = value;
				}
			}
            #endregion
			
			#region === METHODS =======================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsTestpointIDNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.TestpointIDColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetTestpointIDNull()
			{
				this[this.tablevw_TestpointEvent.TestpointIDColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsHostIDNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.HostIDColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetHostIDNull()
			{
				this[this.tablevw_TestpointEvent.HostIDColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsHostAddrNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.HostAddrColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetHostAddrNull()
			{
				this[this.tablevw_TestpointEvent.HostAddrColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsClassNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.ClassColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetClassNull()
			{
				this[this.tablevw_TestpointEvent.ClassColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsInstanceNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.InstanceColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetInstanceNull()
			{
				this[this.tablevw_TestpointEvent.InstanceColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsEventIDNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.EventIDColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetEventIDNull()
			{
				this[this.tablevw_TestpointEvent.EventIDColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsNewStateNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.NewStateColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetNewStateNull()
			{
				this[this.tablevw_TestpointEvent.NewStateColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsOldStateNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.OldStateColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetOldStateNull()
			{
				this[this.tablevw_TestpointEvent.OldStateColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsMessageNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.MessageColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetMessageNull()
			{
				this[this.tablevw_TestpointEvent.MessageColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsUpdatedZNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.UpdatedZColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetUpdatedZNull()
			{
				this[this.tablevw_TestpointEvent.UpdatedZColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsValueNull()
			{
				return this.IsNull(this.tablevw_TestpointEvent.ValueColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetValueNull()
			{
				this[this.tablevw_TestpointEvent.ValueColumn] = global::System.Convert.DBNull;
			}
			#endregion
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_HARow : DataRow
		{
			private vw_HADataTable tablevw_HA;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal vw_HARow(DataRowBuilder rb) : 
					base(rb)
			{
				this.tablevw_HA = ((vw_HADataTable)(this.Table));
			}
            #endregion

			#region === PROPERTIES ==================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int HAID
			{
				get
				{
					return ((int)(this[this.tablevw_HA.HAIDColumn]));
				}
				set
				{
					this[this.tablevw_HA.HAIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string Backup
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_HA.BackupColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_HA\' 中資料行 \'Backup\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_HA.BackupColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string Node
			{
				get
				{
					try
					{
						return ((string)(this[this.tablevw_HA.NodeColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_HA\' 中資料行 \'Node\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_HA.NodeColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string TaskID
			{
				get
				{
					if (this.IsTaskIDNull())
					{
						return string.Empty;
					}
					else
					{
						return ((string)(this[this.tablevw_HA.TaskIDColumn]));
					}
				}
				set
				{
					this[this.tablevw_HA.TaskIDColumn] = value;
				}
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int State
			{
				get
				{
					try
					{
						return ((int)(this[this.tablevw_HA.StateColumn]));
					}
					catch (InvalidCastException e)
					{
						throw new StrongTypingException("資料表 \'vw_HA\' 中資料行 \'State\' 的值是 DBNull。", e);
					}
				}
				set
				{
					this[this.tablevw_HA.StateColumn] = value;
				}
			}
            #endregion

			#region == METHODS =======================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsBackupNull()
			{
				return this.IsNull(this.tablevw_HA.BackupColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetBackupNull()
			{
				this[this.tablevw_HA.BackupColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsNodeNull()
			{
				return this.IsNull(this.tablevw_HA.NodeColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetNodeNull()
			{
				this[this.tablevw_HA.NodeColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsTaskIDNull()
			{
				return this.IsNull(this.tablevw_HA.TaskIDColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetTaskIDNull()
			{
				this[this.tablevw_HA.TaskIDColumn] = global::System.Convert.DBNull;
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsStateNull()
			{
				return this.IsNull(this.tablevw_HA.StateColumn);
			}
            
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetStateNull()
			{
				this[this.tablevw_HA.StateColumn] = global::System.Convert.DBNull;
			}
			#endregion

		}
		#endregion 

		#region == EVENT ARGS CLASSES ============================================================================================

		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_HostRowChangeEvent : EventArgs
		{
			private vw_HostRow eventRow;
			private DataRowAction eventAction;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HostRowChangeEvent(vw_HostRow row, DataRowAction action)
			{
				this.eventRow = row;
				this.eventAction = action;
			}
            #endregion

			#region == PROPERTIES ====================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HostRow Row
			{
				get
				{
					return this.eventRow;
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataRowAction Action
			{
				get
				{
					return this.eventAction;
				}
			}
            #endregion
		}
        
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointRowChangeEvent : EventArgs
		{
			private vw_TestpointRow eventRow;
			private DataRowAction eventAction;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointRowChangeEvent(vw_TestpointRow row, DataRowAction action)
			{
				this.eventRow = row;
				this.eventAction = action;
			}
            #endregion

			#region === PROPERTIES ===================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointRow Row
			{
				get
				{
					return this.eventRow;
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataRowAction Action
			{
				get
				{
					return this.eventAction;
				}
			}
            #endregion
		}
        
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointOptionRowChangeEvent : EventArgs
		{
			private vw_TestpointOptionRow eventRow;
			private DataRowAction eventAction;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointOptionRowChangeEvent(vw_TestpointOptionRow row, DataRowAction action)
			{
				this.eventRow = row;
				this.eventAction = action;
			}
            #endregion

			#region === PROPERTIES ====================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointOptionRow Row
			{
				get
				{
					return this.eventRow;
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataRowAction Action
			{
				get
				{
					return this.eventAction;
				}
			}
			#endregion
		}
        
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_EmailNotifySettingsRowChangeEvent : EventArgs
		{
			private vw_EmailNotifySettingsRow eventRow;
			private DataRowAction eventAction;

			#region === INITIALIZE ===================================================================================================

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_EmailNotifySettingsRowChangeEvent(vw_EmailNotifySettingsRow row, DataRowAction action)
			{
				this.eventRow = row;
				this.eventAction = action;
			}
            #endregion

			#region === PROPERTIES ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_EmailNotifySettingsRow Row
			{
				get
				{
					return this.eventRow;
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataRowAction Action
			{
				get
				{
					return this.eventAction;
				}
			}
			#endregion
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_TestpointEventRowChangeEvent : EventArgs
		{
			private vw_TestpointEventRow eventRow;
			private DataRowAction eventAction;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointEventRowChangeEvent(vw_TestpointEventRow row, DataRowAction action)
			{
				this.eventRow = row;
				this.eventAction = action;
			}
            #endregion

			#region === PROPERTIES ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_TestpointEventRow Row
			{
				get
				{
					return this.eventRow;
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataRowAction Action
			{
				get
				{
					return this.eventAction;
				}
			}
			#endregion
		}
        
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class vw_HARowChangeEvent : EventArgs
		{
			private vw_HARow eventRow;
			private DataRowAction eventAction;

			#region === INITIALIZE ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HARowChangeEvent(vw_HARow row, DataRowAction action)
			{
				this.eventRow = row;
				this.eventAction = action;
			}
            #endregion
			
			#region === PROPERTIES ===================================================================================================
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public vw_HARow Row
			{
				get
				{
					return this.eventRow;
				}
			}

			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataRowAction Action
			{
				get
				{
					return this.eventAction;
				}
			}
			#endregion
		}
		#endregion
	}
}

#pragma warning restore 1591
