/*
 * Builds property-grid objects that describe one SQL Server database from a property hashtable.
 * CreateView picks one of four nested classes. A non-empty ComplexName adds the application
 * fields, and an IsOldVersion of "YES" leaves out the Trustworthy field. Each class writes values
 * into the ApplicationSettingsBase indexer under keys equal to its property names, so the getters
 * read back what the constructors stored. Constructors run base first, so the database fields are
 * filled before the subclass adds its own. The base class also acts as a details leaf whose Data
 * is the "FilesTable" entry, fetched on first access.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Nodes;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.SqlAdministrator.Views.Interface;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
	/// <summary>
	/// Представление характеристик базы данных SQL-сервера
	/// </summary>
	public class SQLDatabaseSettingsView
	{
		/// <summary>
		/// Examples: ComplexName "X" with IsOldVersion "yes" gives SettingsOurSQLDatabase, and a
		/// missing ComplexName with no IsOldVersion gives SettingsSQL5Database; callers only ever
		/// see the public base type.
		/// </summary>
		public static SettingsSQLDatabase CreateView(Hashtable props)
		{
			if(props == null) throw new ArgumentNullException("props", "Не инициализирован список свойств");
			// A ComplexName key holding an empty string is treated the same as a missing key.
			if(props.ContainsKey("ComplexName") && !String.IsNullOrEmpty(props["ComplexName"].ToString()))
			{
				// A missing IsOldVersion key or any value other than YES (case ignored) selects
				// the newer class that includes Trustworthy.
				if(props.ContainsKey("IsOldVersion") && "YES".Equals(props["IsOldVersion"].ToString(), StringComparison.InvariantCultureIgnoreCase))
				{
					return new SettingsOurSQLDatabase(props);
				}
				else
				{
					return new SettingsOurSQL5Database(props);
				}
			}
			else
			{
				if(props.ContainsKey("IsOldVersion") && "YES".Equals(props["IsOldVersion"].ToString(), StringComparison.InvariantCultureIgnoreCase))
				{
					return new SettingsSQLDatabase(props);
				}
				else
				{
					return new SettingsSQL5Database(props);
				}
			}
		}

		/// <summary>
		/// The private constructor stops instances being made, so the class only holds the factory
		/// and the nested types.
		/// </summary>
		private SQLDatabaseSettingsView()
		{ }
		#region gui structs
		/// <summary>
		/// Adds Trustworthy to the base database fields.
		/// </summary>
		private class SettingsSQL5Database : SettingsSQLDatabase
		{ 
			public SettingsSQL5Database(IDictionary Properties) : base(Properties)
			{
				// Uses the same empty-dictionary guard as the base constructor, so an empty
				// dictionary leaves Trustworthy unassigned.
				if( Properties.Count > 0 )
				{
					// Convert.ToBoolean accepts a bool, a "True"/"False" string or a number; for
					// example 1 gives true and null gives false.
					this["Trustworthy"] = Convert.ToBoolean(Properties["Trustworthy"]);
				}
			}

			[Category("Database")]
			[DisplayName("Trustworthy")]
			[TypeConverter(typeof(OnOffTypeConverter))]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public bool Trustworthy
			{
				get{ return (bool) this["Trustworthy"];}
				set{ this["Trustworthy"]=value;}
			}
		}

		/// <summary>
		/// Adds the application fields to the base. Unlike the base, its constructor reads without
		/// checking Count.
		/// </summary>
		private class SettingsOurSQLDatabase : SettingsSQLDatabase
		{
			public SettingsOurSQLDatabase(IDictionary Properties) : base(Properties)
			{
				// A missing key returns null from the dictionary, so ToString throws
				// NullReferenceException; all five keys must be present.
				this["ComplexName"] = Properties["ComplexName"].ToString();
				this["ComplexVersion"] = Properties["ComplexVersion"].ToString();
				this["ComplexCreateDate"] = Properties["ComplexCreateDate"].ToString();
				this["Build"] = Properties["Build"].ToString();
				// WorkUpdate is compared as text: "0" gives false, and any other text, such as "1"
				// or "00", gives true.
				this["UpdateReading"] = Properties["WorkUpdate"].ToString() != "0";
			}
			[DisplayName("Программный комплекс")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string ComplexName
			{
				get {return (string) this["ComplexName"];}
			}
			[DisplayName("Версия")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string ComplexVersion
			{
				get {return (string) this["ComplexVersion"];}
			}
			[DisplayName("Сборка")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string  Build
			{
				get {return (string) this["Build"];}
			}
			[DisplayName("Дата установки")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string ComplexCreateDate
			{
				get {return (string) this["ComplexCreateDate"];}
			}
			/// <summary>
			/// Of the application fields, only this one has a setter; OnOffTypeConverter shows it
			/// in the grid.
			/// </summary>
			[DisplayName("Подготовка к обновлению")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[TypeConverter(typeof(OnOffTypeConverter))]
			[DefaultSettingValue("")]
			public bool UpdateReading
			{
				get {return (bool) this["UpdateReading"];}
				set{ this["UpdateReading"]=value;}
			}
		}
		
		/// <summary>
		/// Derives from SettingsSQL5Database to get Trustworthy, so it repeats the
		/// application-field code of SettingsOurSQLDatabase instead of inheriting it; a change to
		/// one should be mirrored in the other.
		/// </summary>
		private class SettingsOurSQL5Database : SettingsSQL5Database
		{
			public SettingsOurSQL5Database(IDictionary Properties) : base(Properties)
			{
				this["ComplexName"] = Properties["ComplexName"].ToString();
				this["ComplexVersion"] = Properties["ComplexVersion"].ToString();
				this["ComplexCreateDate"] = Properties["ComplexCreateDate"].ToString();
				this["Build"] = Properties["Build"].ToString();
				this["UpdateReading"] = Properties["WorkUpdate"].ToString() != "0";
			}
			[DisplayName("Программный комплекс")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string ComplexName
			{
				get {return (string) this["ComplexName"];}
			}
			[DisplayName("Версия")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string ComplexVersion
			{
				get {return (string) this["ComplexVersion"];}
			}
			[DisplayName("Сборка")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string Build
			{
				get {return (string) this["Build"];}
			}
			[DisplayName("Дата установки")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string ComplexCreateDate
			{
				get {return (string) this["ComplexCreateDate"];}
			}
			[DisplayName("Подготовка к обновлению")]
			[Category("Приложение")]
			[ApplicationScopedSetting()]
			[TypeConverter(typeof(OnOffTypeConverter))]
			[DefaultSettingValue("")]
			public bool UpdateReading
			{
				get {return (bool) this["UpdateReading"];}
				set{ this["UpdateReading"]=value;}
			}
		}
		#region internal classes
		/// <summary>
		/// The public base returned by CreateView. It is both the property-grid object, through
		/// ILeafProperties returning itself, and a details leaf.
		/// </summary>
		public class SettingsSQLDatabase : ApplicationSettingsBase, ILeafProperties, ILeafDetails
		{
			/// <summary>
			/// Enum.Parse is case-sensitive here, so the "Recovery" text must match a member
			/// exactly: "FULL" parses, while "Full" throws ArgumentException.
			/// </summary>
			public enum RecoveryModelEnum
			{
				BULK_LOGGED, FULL, SIMPLE
			}

			/// <summary>
			/// Kept after construction so that Data can fetch "FilesTable" later.
			/// </summary>
			private readonly IDictionary m_props;
			private DataTable m_data;
			
			#region ILeafProperties Members

			[Browsable(false)]
			public object LeafProperties
			{
				get { return this; }
			}
			#endregion

			#region ILeafDetails Members

			[Browsable(false)]
			public bool HasContextMenu { get; private set; }
			[Browsable(false)]
			public virtual bool HasToolbar { get { return false; } }
			[Browsable(false)]
			public virtual ITreeStruct<ILeaf> ToolbarData
			{
				get { throw new NotImplementedException(); }
			}
			[Browsable(false)]
			public DataTable Data
			{
				get
				{
					// If "FilesTable" is missing, m_data stays null, so every later access repeats
					// the lookup.
					if(m_data == null) m_data = CreateDetails();
					return m_data;
				}
			}
			/// <summary>
			/// Not assigned anywhere in this class, so it stays null unless a caller sets it.
			/// </summary>
			[Browsable(false)]
			public System.Collections.Generic.Dictionary<string, ColumnView> Columns
			{get; set;}
			/// <summary>
			/// Every row maps to DataBase, whatever it holds.
			/// </summary>
			public SqlAdminNodeType ResolveItemType(DataRow row)
			{
				return SqlAdminNodeType.DataBase;
			}
			#endregion

			#region ILeafProperties Members

			public virtual bool KeyAllowsEnable(string key)
			{
				return true;
			}
			#endregion

			public SettingsSQLDatabase(IDictionary props)
			{
				m_props = props;
				// A Count of zero leaves every value at its settings default. With any entries
				// present, all the keys below are read, and a missing one throws
				// NullReferenceException.
				if(props.Count > 0)
				{

					// Some source keys differ from the setting names: LastBackupDate,
					// LastLogBackupDate, CreateDate, NumUsers and Recovery.
					this["LastDatabaseBackup"] = props["LastBackupDate"].ToString();
					this["LastDatabaseLogBackup"] = props["LastLogBackupDate"].ToString();

					this["Name"] = props["Name"].ToString();

					this["Owner"] = props["Owner"].ToString();
					this["Status"] = props["Status"].ToString();
					this["DateCreated"] = props["CreateDate"].ToString();
					this["Size"] = props["Size"].ToString();
					this["SpaceAvailable"] = props["SpaceAvailable"].ToString();
					this["NumberOfUsers"] = props["NumUsers"].ToString();
					this["Collation"] = props["Collation"].ToString();
					// Stored as an enum value, not a string, because the RecoveryModel getter
					// casts to RecoveryModelEnum.
					this["RecoveryModel"] = Enum.Parse(typeof(RecoveryModelEnum), props["Recovery"].ToString());
					this["CompatibilityLevel"] = props["CompatibilityLevel"].ToString();
					
				}

				HasContextMenu = false;
			}
			private DataTable CreateDetails()
			{
				return (DataTable)m_props[ "FilesTable" ];
			}
			[Category("Backup")]
			[DisplayName("Last Database Backup")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string LastDatabaseBackup
			{
				get {return (string) this["LastDatabaseBackup"];}
			}
			[Category("Backup")]
			[DisplayName("Last Database Log Backup")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string LastDatabaseLogBackup
			{
				get {return (string) this["LastDatabaseLogBackup"];}
			}
			[Category("Database")]
			[DisplayName("Name")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string Name
			{
				get {return (string) this["Name"];}
			}
			[Category("Database")]
			[DisplayName("Status")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string Status
			{
				get {return (string) this["Status"];}
			}
			[Category("Database")]
			[DisplayName("Owner")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string Owner
			{
				get {return (string) this["Owner"];}
			}
			[Category("Database")]
			[DisplayName("Date Created")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string DateCreated
			{
				get {return (string) this["DateCreated"];}
			}
			[Category("Database")]
			[DisplayName("Size")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string Size
			{
				get {return (string) this["Size"];}
			}
			[Category("Database")]
			[DisplayName("Space Available")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string SpaceAvailable
			{
				get
				{
					// A minus sign anywhere in the stored text, for example "-12,50 MB", makes the
					// getter show "0,00 MB".
					if(((string)this["SpaceAvailable"]).IndexOf("-")>=0) return "0,00 MB";
					return (string) this["SpaceAvailable"];
				}
			}
			[Category("Database")]
			[DisplayName("Number of Users")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string NumberOfUsers
			{
				get {return (string) this["NumberOfUsers"];}
			}
			[Category("Maintenance")]
			[DisplayName("Collation")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string Collation
			{
				get {return (string) this["Collation"];}
			}
			[Category("Database")]
			[DisplayName("Compatibility Level")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public string CompatibilityLevel
			{
				get {return (string) this["CompatibilityLevel"];}
			}
			[Category("Database")]
			[DisplayName("Recovery model")]
			[Editor(typeof(ComboBox), typeof(ListControl))]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			public RecoveryModelEnum RecoveryModel
			{
				get{ return (RecoveryModelEnum) this["RecoveryModel"];}
				set{ this["RecoveryModel"]=value;}
			}

			/// <summary>
			/// Hidden from the grid by Browsable(false), as is DB1Log below.
			/// </summary>
			[Category("Database files")]
			[DisplayName("db.1.dat")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			[Browsable(false)]
			public string DB1Dat
			{
				get {return (string) this["DB1Dat"];}
			}
			[Category("Database files")]
			[DisplayName("db.1.log")]
			[ApplicationScopedSetting()]
			[DefaultSettingValue("")]
			[Browsable(false)]
			public string DB1Log
			{
				get {return (string) this["DB1Log"];}
			}
		}
		#endregion 
		#endregion
	}
}
