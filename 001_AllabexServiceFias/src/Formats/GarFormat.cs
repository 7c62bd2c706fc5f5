/*
 * Supplies the settings for the format reported as FiasType.Gar as overrides of DataFormat: fixed
 * names, download links read from a DownloadFileInfo, a map from upper-case file-name keys to
 * PostgreSQL table layouts, and SQL text to run around a load. Every member builds its result from
 * literals or from embedded SQL resources, and the class itself keeps no state, though the SQL it
 * returns has to reach the database in a working order. The rum index in the map needs the
 * extension from GetExtentions. GetQueryAfterUpdate calls getregion, which in this class only
 * GetFunctions supplies. The post-insert updates fill the searchtext column that addr_obj, houses
 * and apartaments declare.
 */
using System.Text;
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Tools;
using NalogFiasService;

namespace Allabex.ServiceFias.Formats;

/// <summary>
/// In the table map, desc and number are column names wrapped in double quotes, which PostgreSQL
/// needs for desc because it is a reserved word. Text columns carry NpgsqlDbType.Unknown, with the
/// length given only in the SQL type text. isactive is boolean in object_levels and in each _types
/// table that has it, and integer in all other tables that have it. Only normative_docs sets
/// IsDuplicate. change_history, reestr_objects and object_levels key on changeid, objectid and
/// level instead of id. Steads keeps id, objectid, changeid, previd and nextid as 32-bit integer,
/// so values above 2147483647 do not fit, while steads_params uses bigint.
/// </summary>
public class GarFormat : DataFormat
{
	/// <summary>
	/// As an expression-bodied, get-only property, it yields the same enum member on every access
	/// and cannot be set per instance.
	/// </summary>
	public override FiasType FormatType => FiasType.Gar;

	/// <summary>
	/// The value is Cyrillic text returned as is. Any output showing it must carry non-ASCII
	/// characters, and any comparison against it must use the same Cyrillic letters, not the Latin
	/// A and P that look alike.
	/// </summary>
	public override string FormatName => "ГАР";

	/// <summary>
	/// A constant for the incremental variant, paired by name with GetUrlDeltaFile. It is the same
	/// for every instance and does not depend on any DownloadFileInfo.
	/// </summary>
	public override string DeltaName => "gar_delta_xml";

	/// <summary>
	/// A constant for the full variant, paired by name with GetUrlCompleteFile. It differs from
	/// DeltaName only by the _delta part.
	/// </summary>
	public override string CompleteName => "gar_xml";

	/// <summary>
	/// Returns info.GarXMLFullURL without checks. A null info throws NullReferenceException here,
	/// and a null or empty property value is handed back unchanged for the caller to deal with.
	/// </summary>
	public override string GetUrlCompleteFile(DownloadFileInfo info) => info.GarXMLFullURL;

	/// <summary>
	/// Mirrors GetUrlCompleteFile but reads GarXMLDeltaURL, with the same behaviour on a null info
	/// or a null property.
	/// </summary>
	public override string GetUrlDeltaFile(DownloadFileInfo info) => info.GarXMLDeltaURL;

	/// <summary>
	/// Builds a new dictionary on each call, so a caller can change it without affecting later
	/// results. A key repeated in the initializer makes Add throw ArgumentException when this runs.
	/// Some keys begin others: AS_ADDR_OBJ_ begins three longer keys, AS_NORMATIVE_DOCS_ begins its
	/// _KINDS_ and _TYPES_ keys, and AS_HOUSES_, AS_ROOMS_, AS_STEADS_, AS_CARPLACES_ and
	/// AS_APARTMENTS_ each begin their _PARAMS_ key. Node names repeat across entries (PARAM, ITEM,
	/// OBJECT, HOUSETYPE), so Node alone does not tell entries apart. Each StructureAttributes
	/// gives an upper-case name, the column name, an NpgsqlDbType and the SQL column type.
	/// </summary>
	public override Dictionary<string, StructureFile> GetStructure() => new Dictionary<string, StructureFile>
	{
		{
			"AS_ADDR_OBJ_TYPES_", new StructureFile
			{
				TableName = "addr_obj_types",
				Node = "ADDRESSOBJECTTYPE",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix__addr_obj_types__level_shortname", ["level", "shortname"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("LEVEL", "level", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("DESC", "\"desc\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Boolean, "boolean")
				]
			}
		},
		{
			"AS_ADDR_OBJ_", new StructureFile
			{
				TableName = "addr_obj",
				Node = "OBJECT",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix_addr_obj_objectid", ["objectid"], "btree"),
					new StructureIndex("ix_addr_obj_objectguid", ["objectguid"], "btree"),
					new StructureIndex("ix_addr_obj_regionid", ["regionid"], "btree"),
					new StructureIndex("ix_addr_obj_searchtext", ["searchtext"], "rum")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTGUID", "objectguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("TYPENAME", "typename", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("LEVEL", "level", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(2)"),
					new StructureAttributes("OPERTYPEID", "opertypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("PREVID", "previd", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTUAL", "isactual", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("REGIONID", "regionid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("SEARCHTEXT", "searchtext", NpgsqlTypes.NpgsqlDbType.TsVector, "tsvector")
				]
			}
		},
		{
			"AS_ADDR_OBJ_DIVISION_", new StructureFile
			{
				TableName = "addr_obj_division",
				Node = "ITEM",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("PARENTID", "parentid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHILDID", "childid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint")
				]
			}
		},
		{
			"AS_ADDR_OBJ_PARAMS_", new StructureFile
			{
				TableName = "addr_obj_params",
				Node = "PARAM",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix_addr_obj_params", ["objectid asc", "typeid asc", "updatedate desc"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEIDEND", "changeidend", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("TYPEID", "typeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("VALUE", "value", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(8000)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_ADM_HIERARCHY_", new StructureFile
			{
				TableName = "adm_hierarchy",
				Node = "ITEM",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix_adm_hierarchy_objectid", ["objectid asc", "isactive desc"], "btree"),
					new StructureIndex("ix_adm_hierarchy_parentobjid", ["parentobjid"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("PARENTOBJID", "parentobjid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("REGIONCODE", "regioncode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("AREACODE", "areacode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("CITYCODE", "citycode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("PLACECODE", "placecode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("PLANCODE", "plancode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("STREETCODE", "streetcode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("PREVID", "previd", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer")
				]
			}
		},
		{
			"AS_APARTMENTS_", new StructureFile
			{
				TableName = "apartaments",
				Node = "APARTMENT",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix_apartaments_objectid", ["objectid"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTGUID", "objectguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NUMBER", "\"number\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("APARTTYPE", "aparttype", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("OPERTYPEID", "opertypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("PREVID", "previd", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTUAL", "isactual", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("SEARCHTEXT", "searchtext", NpgsqlTypes.NpgsqlDbType.TsVector, "tsvector")
				]
			}
		},
		{
			"AS_APARTMENTS_PARAMS_", new StructureFile
			{
				TableName = "apartaments_params",
				Node = "PARAM",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix_apartaments_params", ["objectid", "typeid", "updatedate"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEIDEND", "changeidend", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("TYPEID", "typeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("VALUE", "value", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(8000)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_CARPLACES_", new StructureFile
			{
				TableName = "carplaces",
				Node = "CARPLACE",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTGUID", "objectguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NUMBER", "\"number\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("APARTTYPE", "aparttype", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("OPERTYPEID", "opertypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("PREVID", "previd", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTUAL", "isactual", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer")
				]
			}
		},
		{
			"AS_CARPLACES_PARAMS_", new StructureFile
			{
				TableName = "carplaces_params",
				Node = "PARAM",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEIDEND", "changeidend", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("TYPEID", "typeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("VALUE", "value", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(8000)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_CHANGE_HISTORY_", new StructureFile
			{
				TableName = "change_history",
				Node = "ITEM",
				PrimaryKey = "changeid",
				Attributes =
				[
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("ADROBJECTID", "adrobjectid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("OPERTYPEID", "opertypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NDOCID", "ndocid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEDATE", "changedate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_HOUSES_", new StructureFile
			{
				TableName = "houses",
				Node = "HOUSE",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix_houses_objectid", ["objectid"], "btree"),
					new StructureIndex("ix_houses_objectguid", ["objectguid"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTGUID", "objectguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("HOUSENUM", "housenum", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("ADDNUM1", "addnum1", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("ADDNUM2", "addnum2", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("HOUSETYPE", "housetype", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ADDTYPE1", "addtype1", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ADDTYPE2", "addtype2", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("OPERTYPEID", "opertypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("PREVID", "previd", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTUAL", "isactual", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("SEARCHTEXT", "searchtext", NpgsqlTypes.NpgsqlDbType.TsVector, "tsvector")
				]
			}
		},
		{
			"AS_HOUSES_PARAMS_", new StructureFile
			{
				TableName = "houses_params",
				Node = "PARAM",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix_houses_params", ["objectid", "typeid", "updatedate"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEIDEND", "changeidend", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("TYPEID", "typeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("VALUE", "value", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(8000)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_MUN_HIERARCHY_", new StructureFile
			{
				TableName = "mun_hierarchy",
				Node = "ITEM",
				PrimaryKey = "id",
				Indexes =
				[
					new StructureIndex("ix_mun_hierarchy_objectid", ["objectid"], "btree"),
					new StructureIndex("ix_mun_hierarchy_parentobjid", ["parentobjid"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("PARENTOBJID", "parentobjid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OKTMO", "oktmo", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(11)"),
					new StructureAttributes("PREVID", "previd", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer")
				]
			}
		},
		{
			"AS_NORMATIVE_DOCS_", new StructureFile
			{
				TableName = "normative_docs",
				Node = "NORMDOC",
				PrimaryKey = "id",
				IsDuplicate = true,
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(8000)"),
					new StructureAttributes("DATE", "date", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("NUMBER", "\"number\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(150)"),
					new StructureAttributes("TYPE", "type", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("KIND", "kind", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ORGNAME", "orgname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(510)"),
					new StructureAttributes("REGNUM", "regnum", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(100)"),
					new StructureAttributes("REGDATE", "regdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ACCDATE", "accdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("COMMENT", "comment", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(8000)")
				]
			}
		},
		{
			"AS_REESTR_OBJECTS_", new StructureFile
			{
				TableName = "reestr_objects",
				Node = "OBJECT",
				PrimaryKey = "objectid",
				Attributes =
				[
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CREATEDATE", "createdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("LEVELID", "levelid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("OBJECTGUID", "objectguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer")
				]
			}
		},
		{
			"AS_ROOMS_", new StructureFile
			{
				TableName = "rooms",
				Node = "ROOM",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTGUID", "objectguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NUMBER", "\"number\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("ROOMTYPE", "roomtype", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("OPERTYPEID", "opertypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("PREVID", "previd", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTUAL", "isactual", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer")
				]
			}
		},
		{
			"AS_ROOMS_PARAMS_", new StructureFile
			{
				TableName = "rooms_params",
				Node = "PARAM",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEIDEND", "changeidend", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("TYPEID", "typeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("VALUE", "value", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(8000)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_STEADS_", new StructureFile
			{
				TableName = "steads",
				Node = "STEAD",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("OBJECTGUID", "objectguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NUMBER", "\"number\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("PREVID", "previd", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTUAL", "isactual", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("OPERTYPEID", "opertypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer")
				]
			}
		},
		{
			"AS_STEADS_PARAMS_", new StructureFile
			{
				TableName = "steads_params",
				Node = "PARAM",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("OBJECTID", "objectid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEID", "changeid", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("CHANGEIDEND", "changeidend", NpgsqlTypes.NpgsqlDbType.Bigint, "bigint"),
					new StructureAttributes("TYPEID", "typeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("VALUE", "value", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(8000)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_ADDHOUSE_TYPES_", new StructureFile
			{
				TableName = "add_house_types",
				Node = "HOUSETYPE",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("DESC", "\"desc\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Boolean, "boolean")
				]
			}
		},
		{
			"AS_APARTMENT_TYPES_", new StructureFile
			{
				TableName = "apartament_types",
				Node = "APARTMENTTYPE",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("DESC", "\"desc\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Boolean, "boolean")
				]
			}
		},
		{
			"AS_HOUSE_TYPES_", new StructureFile
			{
				TableName = "house_types",
				Node = "HOUSETYPE",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("DESC", "\"desc\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Boolean, "boolean")
				]
			}
		},
		{
			"AS_NORMATIVE_DOCS_KINDS_", new StructureFile
			{
				TableName = "normative_docs_kinds",
				Node = "NDOCKIND",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(500)")
				]
			}
		},
		{
			"AS_NORMATIVE_DOCS_TYPES_", new StructureFile
			{
				TableName = "normative_docs_types",
				Node = "NDOCTYPE",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(500)"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_OBJECT_LEVELS_", new StructureFile
			{
				TableName = "object_levels",
				Node = "OBJECTLEVEL",
				PrimaryKey = "level",
				Attributes =
				[
					new StructureAttributes("LEVEL", "level", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Boolean, "boolean")
				]
			}
		},
		{
			"AS_OPERATION_TYPES_", new StructureFile
			{
				TableName = "operation_types",
				Node = "OPERATIONTYPE",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(100)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(100)"),
					new StructureAttributes("DESC", "\"desc\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Boolean, "boolean")
				]
			}
		},
		{
			"AS_PARAM_TYPES_", new StructureFile
			{
				TableName = "param_types",
				Node = "PARAMTYPE",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("CODE", "code", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("DESC", "\"desc\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(120)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Boolean, "boolean")
				]
			}
		},
		{
			"AS_ROOM_TYPES_", new StructureFile
			{
				TableName = "room_types",
				Node = "ROOMTYPE",
				PrimaryKey = "id",
				Attributes =
				[
					new StructureAttributes("ID", "id", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("DESC", "\"desc\"", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(250)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("STARTDATE", "startdate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ISACTIVE", "isactive", NpgsqlTypes.NpgsqlDbType.Boolean, "boolean")
				]
			}
		}
	};

	/// <summary>
	/// Reads one embedded SQL script by its backslash-separated resource path and decodes it as
	/// UTF-8. The script is reread on every call, and nothing is kept. In this class it is the only
	/// source for the getregion function that GetQueryAfterUpdate calls, so it has to be applied to
	/// the database before that update runs; otherwise PostgreSQL rejects the call to a function
	/// that does not exist.
	/// </summary>
	public override string GetFunctions() => ResourceTools.LoadStringFromCallingAssembly("Resources\\SQL\\GAR\\func\\getregion.sql", Encoding.UTF8);

	/// <summary>
	/// Returns three trigger scripts as one string. The resource file names match addr_obj, houses
	/// and apartaments, which are exactly the tables in GetStructure that declare a searchtext
	/// column. The apartaments spelling follows the TableName, not the AS_APARTMENTS_ key.
	/// </summary>
	public override string GetTriggers()
	{
		// The order of this list sets the order of the scripts in the returned text. Each path
		// uses the same backslash separators as the path in GetFunctions.
		var enumerable = new List<string>
		{
			"Resources\\SQL\\GAR\\trig\\addr_obj.sql",
			"Resources\\SQL\\GAR\\trig\\houses.sql",
			"Resources\\SQL\\GAR\\trig\\apartaments.sql"
		};
		// ToList runs all three loads, in list order and with UTF-8, before any joining starts.
		var values = enumerable.Select((string res) => ResourceTools.LoadStringFromCallingAssembly(res, Encoding.UTF8)).ToList();
		// Two newline characters go between consecutive scripts, so the last line of one cannot
		// run into the first line of the next, even if a file has no trailing newline. For
		// example, texts A and B become A, two newlines, then B. Nothing is added before the first
		// script or after the last.
		return string.Join("\n\n", values);
	}

	/// <summary>
	/// IF NOT EXISTS makes a repeat run do nothing once the extension is installed. Creating it
	/// needs the rum extension files on the PostgreSQL server and the right to create extensions.
	/// It must be in place before the ix_addr_obj_searchtext index, declared with method rum, can
	/// be built.
	/// </summary>
	public override string GetExtentions() => "CREATE EXTENSION IF NOT EXISTS rum;";

	/// <summary>
	/// The single statement has no WHERE clause, so every addr_obj row is rewritten each time,
	/// including rows whose regionid is already set, and its cost grows with the whole table rather
	/// than with the delta. getregion is called once per row with that row's id, the primary key of
	/// addr_obj. Its result is stored in the bigint regionid column that ix_addr_obj_regionid
	/// indexes.
	/// </summary>
	public override List<string> GetQueryAfterUpdate() => new List<string> { "update addr_obj set regionid = getregion(id)" };

	/// <summary>
	/// Each update touches only rows whose searchtext is still null. Running these after every load
	/// therefore computes vectors for new rows only and leaves existing vectors as they are.
	/// One-argument to_tsvector uses the server's default_text_search_config, so the stored words
	/// depend on that setting at load time. Changing the setting later does not rewrite vectors
	/// that are already stored. The || operator merges two vectors and shifts the positions of the
	/// right-hand one after those of the left. For houses and apartments, coalesce to '' keeps one
	/// missing part from turning the whole concatenation into null. The houses update takes the
	/// type short name from house_types for housetype, and from add_house_types for both addtype1
	/// and addtype2, each matched on id; a missing type adds nothing. The \r\n sequences and
	/// indentation inside the strings are only whitespace to PostgreSQL.
	/// </summary>
	public override List<string> GetQueryAfterInsert() => new List<string>
	{
		"\r\nupdate addr_obj as ao\r\nset searchtext = to_tsvector(ao.name) || to_tsvector(ao.typename)\r\nwhere (searchtext is null);",
		"\r\nupdate houses as h\r\nset searchtext = to_tsvector(coalesce(h.housenum, '')) ||\r\n                 to_tsvector(coalesce(h.addnum1, '')) ||\r\n                 to_tsvector(coalesce(h.addnum2, '')) ||\r\n                 to_tsvector(coalesce((select ht.shortname from house_types as ht where ht.id = h.housetype), '')) ||\r\n                 to_tsvector(coalesce((select ht1.shortname from add_house_types as ht1 where ht1.id = h.addtype1), '')) ||\r\n                 to_tsvector(coalesce((select ht2.shortname from add_house_types as ht2 where ht2.id = h.addtype2), ''))\r\nwhere (h.searchtext is null);",
		"\r\nupdate apartaments as a\r\nset searchtext = to_tsvector(coalesce(a.number, '')) ||\r\n                 to_tsvector(coalesce(at.shortname, ''))\r\nfrom apartament_types as at \r\nwhere (a.searchtext is null)\r\n  and (at.id = a.aparttype);"
	};
}
