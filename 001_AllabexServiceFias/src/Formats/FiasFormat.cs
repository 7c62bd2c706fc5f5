/*
 * Describes how the ФИАС registry is loaded into PostgreSQL. Eight kinds of XML file, each under a
 * key such as AS_HOUSE_, map onto a table, the element that holds one row, a key, indexes and
 * columns. Each column pairs the XML attribute it is read from with the NpgsqlDbType used to write
 * it and the SQL type used to define it. The connection string, paths and load mode are inherited,
 * read from the options the base class gets for FormatType. The download URLs come from the
 * DownloadFileInfo passed in, and every script method returns only a SQL comment.
 */
using Allabex.ServiceFias.Data;
using NalogFiasService;

namespace Allabex.ServiceFias.Formats;

/// <summary>
/// Describes the ФИАС XML export (fias_xml.zip, fias_delta_xml.zip): the tables and columns the
/// look-up API reads. ФИАС needs no extensions, functions, triggers or follow-up queries.
/// </summary>
public class FiasFormat : DataFormat
{
	/// <summary>
	/// The base class passes this value to GetFormatOptions, so ConnectionString, FileArchive,
	/// TossedFiles and LoadMode all come from the options returned for FiasType.Fias.
	/// </summary>
	public override FiasType FormatType => FiasType.Fias;

	/// <summary>
	/// A readable label in Russian; this class itself does not read it.
	/// </summary>
	public override string FormatName => "ФИАС";

	/// <summary>
	/// Base name of the incremental export, without extension. It is kept apart from CompleteName,
	/// which names the full export.
	/// </summary>
	public override string DeltaName => "fias_delta_xml";

	/// <summary>
	/// Base name of the full export; unlike DeltaName, it has no delta_ part.
	/// </summary>
	public override string CompleteName => "fias_xml";

	/// <summary>
	/// Returns the full-export URL from the DownloadFileInfo unchanged and unchecked, so whatever
	/// that property holds, null included, goes back to the caller.
	/// </summary>
	public override string GetUrlCompleteFile(DownloadFileInfo info) => info.FiasCompleteXmlUrl;

	/// <summary>
	/// Likewise, FiasDeltaXmlUrl is returned unchanged for the incremental export.
	/// </summary>
	public override string GetUrlDeltaFile(DownloadFileInfo info) => info.FiasDeltaXmlUrl;

	/// <summary>
	/// A new dictionary is built on each call, so a caller may change it freely. Five entries
	/// (socrbase, eststat, strstat, flattype, roomtype) set no Indexes, which stay null; addrobj,
	/// house and room each get two btree indexes on GUID columns. Text columns are written with
	/// NpgsqlDbType.Unknown and defined as character varying of the listed length, while uuid,
	/// integer and date columns get matching types. Column names are the lowercased attribute
	/// names, except ROOMTYPE, which is stored as roomtypeid. IsDuplicate is never set, so every
	/// entry keeps false.
	/// </summary>
	public override Dictionary<string, StructureFile> GetStructure() => new Dictionary<string, StructureFile>
	{
		{
			"AS_ADDROBJ_", new StructureFile
			{
				TableName = "addrobj",
				Node = "Object",
				PrimaryKey = "aoid",
				Indexes =
				[
					new StructureIndex("ix_addrobj_aoguid", ["aoguid"], "btree"),
					new StructureIndex("ix_addrobj_parentguid", ["parentguid"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("AOID", "aoid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("AOGUID", "aoguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("PARENTGUID", "parentguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("REGIONCODE", "regioncode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(2)"),
					new StructureAttributes("AREACODE", "areacode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(3)"),
					new StructureAttributes("CITYCODE", "citycode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(3)"),
					new StructureAttributes("PLACECODE", "placecode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(3)"),
					new StructureAttributes("PLANCODE", "plancode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("STREETCODE", "streetcode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("CODE", "code", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(17)"),
					new StructureAttributes("FORMALNAME", "formalname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(120)"),
					new StructureAttributes("OFFNAME", "offname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(120)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(10)"),
					new StructureAttributes("OKATO", "okato", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(11)"),
					new StructureAttributes("OKTMO", "oktmo", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(11)"),
					new StructureAttributes("AOLEVEL", "aolevel", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("POSTALCODE", "postalcode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(6)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ACTSTATUS", "actstatus", NpgsqlTypes.NpgsqlDbType.Integer, "integer")
				]
			}
		},
		{
			"AS_HOUSE_", new StructureFile
			{
				TableName = "house",
				Node = "House",
				PrimaryKey = "houseid",
				Indexes =
				[
					new StructureIndex("ix_house_houseguid", ["houseguid"], "btree"),
					new StructureIndex("ix_house_aoguid", ["aoguid"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("HOUSEID", "houseid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("HOUSEGUID", "houseguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("AOGUID", "aoguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("HOUSENUM", "housenum", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(20)"),
					new StructureAttributes("BUILDNUM", "buildnum", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(10)"),
					new StructureAttributes("STRUCNUM", "strucnum", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(10)"),
					new StructureAttributes("ESTSTATUS", "eststatus", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("STRSTATUS", "strstatus", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("OKATO", "okato", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(11)"),
					new StructureAttributes("OKTMO", "oktmo", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(11)"),
					new StructureAttributes("POSTALCODE", "postalcode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(6)"),
					new StructureAttributes("CADNUM", "cadnum", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(100)"),
					new StructureAttributes("DIVTYPE", "divtype", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("ENDDATE", "enddate", NpgsqlTypes.NpgsqlDbType.Date, "date")
				]
			}
		},
		{
			"AS_ROOM_", new StructureFile
			{
				TableName = "room",
				Node = "Room",
				PrimaryKey = "roomid",
				Indexes =
				[
					new StructureIndex("ix_room_roomguid", ["roomguid"], "btree"),
					new StructureIndex("ix_room_houseguid", ["houseguid"], "btree")
				],
				Attributes =
				[
					new StructureAttributes("ROOMID", "roomid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("ROOMGUID", "roomguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("HOUSEGUID", "houseguid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid"),
					new StructureAttributes("FLATNUMBER", "flatnumber", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("FLATTYPE", "flattype", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("ROOMNUMBER", "roomnumber", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)"),
					new StructureAttributes("ROOMTYPE", "roomtypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("CADNUM", "cadnum", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(100)"),
					new StructureAttributes("POSTALCODE", "postalcode", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(6)"),
					new StructureAttributes("UPDATEDATE", "updatedate", NpgsqlTypes.NpgsqlDbType.Date, "date"),
					new StructureAttributes("NEXTID", "nextid", NpgsqlTypes.NpgsqlDbType.Uuid, "uuid")
				]
			}
		},
		{
			"AS_SOCRBASE_", new StructureFile
			{
				TableName = "socrbase",
				Node = "AddressObjectType",
				PrimaryKey = "kod_t_st",
				Attributes =
				[
					new StructureAttributes("KOD_T_ST", "kod_t_st", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(4)"),
					new StructureAttributes("LEVEL", "level", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("SCNAME", "scname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(10)"),
					new StructureAttributes("SOCRNAME", "socrname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(50)")
				]
			}
		},
		{
			"AS_ESTSTAT_", new StructureFile
			{
				TableName = "eststat",
				Node = "EstateStatus",
				PrimaryKey = "eststatid",
				Attributes =
				[
					new StructureAttributes("ESTSTATID", "eststatid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(60)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(20)")
				]
			}
		},
		{
			"AS_STRSTAT_", new StructureFile
			{
				TableName = "strstat",
				Node = "StructureStatus",
				PrimaryKey = "strstatid",
				Attributes =
				[
					new StructureAttributes("STRSTATID", "strstatid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(60)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(20)")
				]
			}
		},
		{
			"AS_FLATTYPE_", new StructureFile
			{
				TableName = "flattype",
				Node = "FlatType",
				PrimaryKey = "fltypeid",
				Attributes =
				[
					new StructureAttributes("FLTYPEID", "fltypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(60)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(20)")
				]
			}
		},
		{
			"AS_ROOMTYPE_", new StructureFile
			{
				TableName = "roomtype",
				Node = "RoomType",
				PrimaryKey = "rmtypeid",
				Attributes =
				[
					new StructureAttributes("RMTYPEID", "rmtypeid", NpgsqlTypes.NpgsqlDbType.Integer, "integer"),
					new StructureAttributes("NAME", "name", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(60)"),
					new StructureAttributes("SHORTNAME", "shortname", NpgsqlTypes.NpgsqlDbType.Unknown, "character varying(20)")
				]
			}
		}
	};

	// The scripts are run as they are and an empty command is refused, so "none" is a comment.
	public override string GetFunctions() => "-- ФИАС: функций нет";

	/// <summary>
	/// Like GetFunctions, this returns nothing but a SQL comment, so no trigger is created for the
	/// ФИАС tables.
	/// </summary>
	public override string GetTriggers() => "-- ФИАС: триггеров нет";

	/// <summary>
	/// Also only a comment. All ФИАС indexes are btree, so none needs the rum index type named in
	/// StructureIndex.
	/// </summary>
	public override string GetExtentions() => "-- ФИАС: расширений нет";

	/// <summary>
	/// A new empty list on each call, so there is no query to run after an update.
	/// </summary>
	public override List<string> GetQueryAfterUpdate() => new List<string>();

	/// <summary>
	/// Likewise empty, leaving no query to run after an insert.
	/// </summary>
	public override List<string> GetQueryAfterInsert() => new List<string>();
}
