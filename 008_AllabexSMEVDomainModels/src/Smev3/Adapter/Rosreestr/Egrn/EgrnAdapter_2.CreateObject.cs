/*
 * Builds an EGRN object element from a DataSet. The object type read from the data chooses the
 * concrete TBasicObject subclass, its cadastral-number class and which optional components get
 * filled. CreateObjectObjectAsync creates the instance, and FillEgrnObjectAsync sets the common
 * fields and then walks the component flags for that type to add a custom description, an address
 * or physical properties. Notes and addresses come from GetEditOutcome lookups. The cadastral
 * number and physical properties are produced by the v1_1_2 XML helper classes.
 */
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.XML;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using System.Data;
using System.Xml;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml>
	where TEgrnStatementXml : IEgrnStatementXml, new()
	where TEgrnRequestXml : IEgrnRequestXml, new()
{
	private async Task<T> CreateObjectObjectAsync<T>(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
		where T : TBasicObject
	{
		var objectType = GetXmlType<XmlObjectType>(data);
		var basicObject = CreateObject(objectType);
		await FillEgrnObjectAsync(parentProtocol, outData, data, basicObject, objectType, cancellationToken).ConfigureAwait(false);
		// The cast throws InvalidCastException if the subclass chosen from the object type is not
		// a T.
		return (T)basicObject;
	}

	private static TBasicObject CreateObject(XmlObjectType objectType)
	{
		return (TBasicObject)CreateInstance(GetObjectType(objectType));
	}

	private async Task FillEgrnObjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, TBasicObject basicObject, XmlObjectType objectType, CancellationToken cancellationToken)
	{
		basicObject.ID = data.GetCellValue(0, 0, "id").To<Guid>().To<string>();
		basicObject.ObjectTypeCode = data.GetCellValue(0, 0, "object_type_code").To<string>();
		// The cadastral number needs objectType because its class depends on the kind of object.
		basicObject.CadastralNumber = GetCadastralNumber(parentProtocol, objectType, data);
		basicObject.Notes = await GetObjectNotesAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

		// Only the flags set for this object type are visited; flags outside the three cases below
		// are skipped, and fields whose flag is absent stay unset.
		var objectComponents = GetObjectComponents(objectType).GetFlags();

		foreach (var component in objectComponents)
		{
			switch (component)
			{
				case ObjectComponent.CustomTypeDesc:
					basicObject.CustomTypeDesc = data.GetCellValue(0, 0, "custom_type_desc").To<string>();
					break;
				case ObjectComponent.Address:
					basicObject.Address = await GetObjectAddressAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
					break;
				case ObjectComponent.PhysicalProperties:
					basicObject.PhysicalProperties = GetPhysicalProperties(data);
					break;
			}
		}
	}

	private static TCadastralNumberBase GetCadastralNumber(Protocol parentProtocol, XmlObjectType objectType, DataSet data)
	{
		var cadastralNumberXml = new CadastralNumberXml_v1_1_2();
		var cadastralNumberType = GetCadastralNumberType(objectType);
		return cadastralNumberXml.GetCadastralNumber(parentProtocol, data, cadastralNumberType);
	}

	private static Type GetCadastralNumberType(XmlObjectType objectType)
	{
		// Maps each object type to its cadastral number class: TEGRNRequestObject gets
		// TRequestCadastralNumber, TInterdepObject and TObject share TCadastralNumber, and
		// TBasicObject and TPikObject use the base class. The dictionary is rebuilt on each call.
		var cadastralNumberTypes = new Dictionary<XmlObjectType, Type>
		{
			{ XmlObjectType.TBasicObject, typeof(TCadastralNumberBase) },
			{ XmlObjectType.TEGRNRequestObject, typeof(TRequestCadastralNumber) },
			{ XmlObjectType.TInterdepObject, typeof(TCadastralNumber) },
			{ XmlObjectType.TObject, typeof(TCadastralNumber) },
			{ XmlObjectType.TPikObject, typeof(TCadastralNumberBase) },
		};

		if (cadastralNumberTypes.TryGetValue(objectType, out var resultType))
		{
			return resultType;
		}

		// An object type missing from the table is rejected rather than given a default class.
		throw GetUnknownObjectTypeException(objectType);
	}

	private static TObjectPhysicalProperties GetPhysicalProperties(DataSet data)
	{
		var physicalValueXml = new PhysicalValueXml_v1_1_2();
		return physicalValueXml.GetPhysicalProperties(data);
	}

	private async Task<List<TAddress>?> GetObjectAddressAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
	{
		// address_link is the integer key of the address record, passed to the address lookup
		// together with ObjectAddressCreateObjectAsync.
		var addressLink = data.GetCellValue(0, 0, "address_link").To<int>();
		var getEditOutcome = CreateGetEditOutcomeAddress(outData);

		return await getEditOutcome.GetObjectAsync(parentProtocol, addressLink, ObjectAddressCreateObjectAsync, cancellationToken)
			.ConfigureAwait(false);
	}

	private async Task<TObjectNotes?> GetObjectNotesAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
	{
		var notes = await GetObjectNoteElementListAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

		// When there are no notes, the result is null rather than an empty TObjectNotes.
		if (notes.Count == 0)
		{
			return null;
		}

		var objectNotes = new TObjectNotes();

		foreach (var item in notes)
		{
			objectNotes.Note.Add(item);
		}

		return objectNotes;
	}

	private async Task<List<XmlElement>> GetObjectNoteElementListAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
	{
		var notes = await GetObjectNoteListAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

		// Each note is serialized into its own XmlElement, because the Note collection it feeds
		// takes elements, not typed notes.
		return notes.Select(note => Serializer.SerializeToXmlElement(note)).ToList();
	}

	private async Task<List<TSomeObjectNote>> GetObjectNoteListAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
	{
		var getEditOutcome = Deps.GetEditOutcomeFactory.Invoke(outData.DataSource, "EGRN_OBJECT_NOTE");

		// Rows are keyed by their id column read as a string; ObjectNoteCreateObject turns each
		// row into a TSomeObjectNote.
		return await getEditOutcome.GetObjectListOrEmptyAsync<string, TSomeObjectNote>(parentProtocol, row => row.GetCellValue(0, "id").To<string>()!, ObjectNoteCreateObject, cancellationToken)
			.ConfigureAwait(false);
	}
}
