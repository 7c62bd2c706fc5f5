/*
 * Builds and validates the signed zip package for a request for EGRN data over SMEV 3, and
 * processes the zipped answers that come back. On the request side,
 * MakeRequestMessagePrimaryContentAsync first writes and signs statement.xml from the subclass's
 * request object. It then moves the collected Attachments into a work directory, writes and signs
 * request.xml listing every file, and zips the directory. Next it validates the outer statement
 * using the zip size, and finally attaches the zip. While the request object is being built,
 * GetFileDescAsync downloads and signs document files and appends them to the shared Attachments
 * list, so that list must be filled before packaging starts. Addresses, documents, declarants,
 * objects and subjects are loaded from data sets through GetEditOutcome, keyed by strings such as
 * "EGRN_DOC". Their xml_type code picks a concrete class from a subclass dictionary and a set of
 * component flags from a fixed table, and an abstract Fill method then populates the object.
 */
#region using...

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainModels.Images;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.Images;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils.Tools;
using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.XML;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnAddress;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnCommons;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnDocument;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnObject;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequest;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnStatement;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnStatementCommons;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnSubject;
using Allabex.Utilities;

#endregion

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
	/// <summary>
	///     Адаптер к методам федерального сервиса ФГИС ЕГРН для работы с заявками на получение сведений,
	///     содержащихся в ЕГРН на основании запроса.
	/// </summary>
	public abstract class EgrnAdapter : Smev3Adapter
	{
		#region Fields

		/// <summary>
		/// Resolves an ImagesModel per data source; GetImagesDataInternalAsync uses it to read the
		/// image records linked to a document.
		/// </summary>
		private readonly ModelProvider<ImagesModel> m_imagesModelProvider;
		/// <summary>
		/// Downloads image records to local files for GetFileDescAsync; after the call, each
		/// ImageData carries its LocalFile path.
		/// </summary>
		private readonly ImagesTools                m_imagesTools;

		/// <summary>
		/// File name of the inner statement written into the work directory and signed before
		/// request.xml is built.
		/// </summary>
		protected const string STATEMENT_FILE_NAME = "statement.xml";
		/// <summary>
		/// Bare file name of the package description; MakeRequestFile appends it to the file list,
		/// so the description lists itself, and then writes it under the work directory.
		/// </summary>
		protected const string REQUEST_FILE_NAME   = "request.xml";

		#endregion

		#region Properties

		/// <summary>
		/// Makes every signature in this adapter come from outData.PersonalCertificate:
		/// statement.xml, request.xml and each attached document file.
		/// </summary>
		protected override Boolean UsePersonalCertificate => true;

		/// <summary>
		/// Paths of document files and their detached signatures, appended in pairs by
		/// GetFileDescAsync. MoveAttachmentsToWorkDirectory replaces them with their work-directory
		/// paths, and MakeEgrnStatementRequest later passes them to GetStatementRequest.
		/// </summary>
		protected List<String> Attachments { get; } = new List<String>();

		/// <summary>
		/// Documents loaded by GetDocumentReferAsync, keyed by their database link; Dictionary.Add
		/// means one link can be recorded only once per adapter instance.
		/// </summary>
		protected readonly Dictionary<Int32, IDocument> DocumentRefer = new Dictionary<Int32, IDocument>();

		#endregion

		#region .ctors

		/// <summary>
		/// Both image helpers are used only when a document row carries an images link, in
		/// GetFileDescAsync.
		/// </summary>
		protected EgrnAdapter(Smev3AdapterDeps deps, ModelProvider<ImagesModel> imagesModelProvider, ImagesTools imagesTools)
			: base(deps)
		{
			m_imagesModelProvider = imagesModelProvider;
			m_imagesTools         = imagesTools;
		}

		#endregion

		#region Requset with message primary content

		/// <summary>
		/// Runs the three steps in a fixed order: package, outer statement, attachment. The
		/// statement needs the finished zip's byte size, and the zip is attached only after the
		/// statement validated.
		/// </summary>
		protected override async Task MakeRequestMessagePrimaryContentAsync(Smev3OutData outData, CancellationToken cancellationToken)
		{
			// сформировать запрос
			String zip = await MakePackageAsync(outData, cancellationToken);

			// On the error paths MakePackageAsync returns null rather than a zip path; stopping
			// here keeps that null away from FileInfo in the next step.
			if (outData.Protocol.HasErrors)
				return;

			// сформировать и проверить запрос на выписку сведения ЕГРН
			MakeEgrnStatementRequest(outData, zip);

			// XmlValidate reports schema failures into outData, so a zip whose outer statement
			// failed validation is not attached.
			if (outData.Protocol.HasErrors)
				return;

			// добавить архив запроса во вложения
			AddAttachment(outData, zip);
		}

		/// <summary>
		/// Asks the subclass for the outer statement built from the moved attachment paths, the
		/// request data and the zip size, then validates it against the schema named by that
		/// statement. Only the validation result reaches outData; the statement object itself is
		/// not stored here.
		/// </summary>
		protected void MakeEgrnStatementRequest(Smev3OutData outData, String zipPackage)
		{
			// FileInfo.Length is the size in bytes of the zip on disk; it throws
			// FileNotFoundException when the path does not exist.
			var fi = new FileInfo(zipPackage);
			var egrnStatement = GetStatementRequest(Attachments, outData.Data, fi.Length);

			// The cast to IXml throws InvalidCastException if the subclass returns a request
			// object that does not implement IXml.
			XmlValidate(outData, (IXml)egrnStatement.Request, new[] { egrnStatement.XSD });
		}

		#endregion

		#region Make package

		/// <summary>
		/// Wraps the package build in a try/finally so the work directory for outData.WorkId is
		/// removed whether the build succeeds, reports errors or throws.
		/// </summary>
		private async Task<String> MakePackageAsync(Smev3OutData outData, CancellationToken cancellationToken)
		{
			var workPath = GetWorkPath(outData.WorkId);

			try
			{
				// ConfigureAwait(false) lets the rest of the build, including the finally,
				// continue on any thread pool thread.
				return await MakePackageAsync(outData, workPath, cancellationToken)
					.ConfigureAwait(false);
			}
			finally
			{
				// The zip survives this deletion because Compress writes it beside the directory,
				// not inside it. Statement, description, signatures and moved attachments are all
				// deleted.
				PathHelper.DeleteDirectory(workPath);
			}
		}

		/// <summary>
		/// Returns the zip path, or null once the statement or the description protocol has errors.
		/// Each protocol is added to outData.Protocol.InnerProtocols before it is checked, so its
		/// messages stay visible.
		/// </summary>
		private async Task<String> MakePackageAsync(Smev3OutData outData, String workPath, CancellationToken cancellationToken)
		{
			// формирование и проверка запроса в XML
			var encoding = EncodingExtension.UTF8;
			// Builds, validates and writes statement.xml; StatementFile stays null when its
			// protocol has errors.
			var egrnRequestFile = await MakeEgrnRequestFileAsync(workPath, encoding, outData, cancellationToken)
				.ConfigureAwait(false);

			// Added before the error check so that a failed statement still shows its messages
			// under the request protocol.
			outData.Protocol.InnerProtocols.Add(egrnRequestFile.Protocol);

			if (egrnRequestFile.Protocol.HasErrors)
				return null;

			// подписание файла запроса
			SignFile(egrnRequestFile.StatementFile, outData.PersonalCertificate);

			// The signed statement is kept apart from the other files because GetRequest receives
			// statement files and other files as separate lists.
			var statementFileList = new List<String> { egrnRequestFile.StatementFile };
			// Collects every non-statement file for the description; MakeRequestFile later appends
			// request.xml to it.
			var fileList = new List<String>();

			// перенести вложения в рабочий каталог
			MoveAttachmentsToWorkDirectory(workPath);
			// Must follow the move so the description refers to the work-directory copies that end
			// up in the zip.
			fileList.AddRange(Attachments);

			// Checks that the files exist, builds request.xml against its schema and writes it;
			// requestFileName is null whenever the returned protocol has errors.
			var requestFile = MakeRequestFile(workPath, encoding, statementFileList, fileList, out var requestFileName);
			// Recorded before the check for the same reason as the statement protocol: its errors
			// stay visible to the caller.
			outData.Protocol.InnerProtocols.Add(requestFile);

			if (requestFile.HasErrors)
				return null;

			// Signed only after it was written, so the detached signature covers the final
			// description; the signature path returned by SignFile is not used here.
			SignFile(requestFileName, outData.PersonalCertificate);

			// сформировать пакет запроса
			var zipFile = Compress(workPath);

			// Example: for a work path of C:\work\42\ the returned path is C:\work\42.zip.
			return zipFile;
		}

		/// <summary>
		/// Delegates to the shared SMEV 3 signer for a detached PKCS#7 signature using the given
		/// certificate from the CurrentUser store, and returns the path of the signature file it
		/// produced.
		/// </summary>
		private static String SignFile(String file, X509Certificate2 certificate)
		{
			return Smev3SignerManager.Signer.SignPKCS7Detached(file, certificate, StoreLocation.CurrentUser);
		}

		/// <summary>
		/// Moves each attachment into workDir under its own file name and then swaps the list
		/// contents for the new paths. Two attachments with the same file name would collide,
		/// because File.Move throws IOException when the destination already exists.
		/// </summary>
		private void MoveAttachmentsToWorkDirectory(String workDir)
		{
			var list = new List<String>();
			foreach (var attachment in Attachments)
			{
				// Path.GetFileName returns null only for null input, so the fallback just keeps
				// the later Path.Combine from receiving null.
				var attachmentFileName = Path.GetFileName(attachment) ?? String.Empty;
				var attachmentFile = Path.Combine(workDir, attachmentFileName);

				// A move, not a copy: the source file no longer exists afterwards, and the finally
				// in MakePackageAsync deletes the moved copy along with the directory.
				File.Move(attachment, attachmentFile);

				list.Add(attachmentFile);
			}

			// Attachments has no setter, so the list is refilled in place instead of being
			// replaced.
			Attachments.Clear();
			Attachments.AddRange(list);
		}

		/// <summary>
		/// Zips the directory contents into a sibling file; with includeBaseDirectory false the
		/// entries sit at the archive root rather than under the folder name.
		/// </summary>
		private static String Compress(String workPath)
		{
			// Trailing slashes are trimmed first so that C:\tmp\abc\ becomes C:\tmp\abc.zip
			// instead of C:\tmp\abc\.zip inside the directory being zipped.
			var zipFile = workPath.TrimEnd('\\', '/') + ".zip";

			// CreateFromDirectory throws IOException if a zip of that name already exists.
			ZipFile.CreateFromDirectory(workPath, zipFile, CompressionLevel.Optimal, false);

			return zipFile;
		}

		/// <summary>
		/// Asks the subclass for the EGRN request object, validates it against REQUEST_EGRN_XSD and
		/// writes the verified XML text with an XML declaration in the given encoding.
		/// </summary>
		private async Task<EgrnRequestFile> MakeEgrnRequestFileAsync(String workPath, Encoding encoding, Smev3OutData outData,
		                                                       CancellationToken cancellationToken)
		{
			// The protocol is created here and handed to the subclass, so errors it records while
			// building the request object show up under this protocol.
			var egrnRequestFile = new EgrnRequestFile { Protocol = new Protocol("Формирование заявления") };

			var requestEGRN = await GetEgrnRequestEGRNAsync(egrnRequestFile.Protocol, outData, cancellationToken)
				.ConfigureAwait(false);

			// The subclass reports failures through the protocol rather than by return value; on
			// error the request object is not validated or written.
			if (egrnRequestFile.Protocol.HasErrors)
			{
				return egrnRequestFile;
			}

			// VerifyXml returns both the errors and the serialized XmlString, so the file content
			// is exactly the text that was verified.
			var verifyXml = VerifyXml((IXml)requestEGRN, encoding, new[] { REQUEST_EGRN_XSD });

			// Schema errors are copied into this protocol so that MakePackageAsync sees them
			// through egrnRequestFile.Protocol.HasErrors.
			if (verifyXml.HasErrors)
			{
				egrnRequestFile.Protocol.Errors.AddRange(verifyXml.Errors);
				return egrnRequestFile;
			}

			// The path is set only after validation passed, so StatementFile being non-null means
			// the file is written.
			egrnRequestFile.StatementFile = Path.Combine(workPath, STATEMENT_FILE_NAME);

			// записать файл заявления
			var contents = verifyXml.XmlString.AddXmlDeclaration(encoding);

			// Overwrites any existing statement.xml in the work directory.
			File.WriteAllText(egrnRequestFile.StatementFile, contents, encoding);

			return egrnRequestFile;
		}

		/// <summary>
		/// Builds the package description from the statement and the other files, validates it and
		/// writes request.xml. Returns the protocol; requestFileName is set only on success.
		/// </summary>
		private Protocol MakeRequestFile(String workPath, Encoding encoding, List<String> statementFileList, 
		                                 List<String> fileList, out String requestFileName)
		{
			requestFileName = null;

			var protocol = new Protocol("Формирование технического описания пакета электронных документов");

			// At least one statement file is required; an empty or null list fails before any file
			// check.
			if (statementFileList == null || statementFileList.Count == 0)
			{
				protocol.Errors.Add("Отсутствует файл заявления.");
				return protocol;
			}

			// проверка наличия файлов
			var listForChek = statementFileList.Union(fileList).ToList();
			// Union also drops duplicate paths, so a file named in both lists is checked once.
			CheckFilesExists(protocol, listForChek, false);

			if (protocol.HasErrors)
			{
				requestFileName = null;
				return protocol;
			}

			// Appended after the existence check because request.xml does not exist yet; this
			// changes the caller's list, which then also names the description itself.
			fileList.Add(REQUEST_FILE_NAME);

			// The subclass decides how statement and file lists map into its description type and
			// which schema applies.
			var request = GetRequest(statementFileList, fileList);

			// проверка соответствия запроса XML-схеме
			var verifyXml = VerifyXml((IXml)request.Request, encoding, new[] { request.XSD });

			// A schema failure leaves requestFileName null and request.xml unwritten.
			if (verifyXml.HasErrors)
			{
				protocol.Errors.AddRange(verifyXml.Errors);
				return protocol;
			}

			// сформировать файл запроса
			requestFileName    = Path.Combine(workPath, REQUEST_FILE_NAME);
			// Adds the XML declaration for the chosen encoding to the verified string before
			// writing.
			var contents = verifyXml.XmlString.AddXmlDeclaration(encoding);

			File.WriteAllText(requestFileName, contents, encoding);

			return protocol;
		}

		#endregion

		#region Check

		/// <summary>
		/// Records errorMessage in outData.Errors only when check is false, for example
		/// Check(outData, value != null, message) adds nothing when a value exists.
		/// </summary>
		protected static void Check(Smev3OutData outData, Boolean check, String errorMessage)
		{
			if (check)
				return;

			outData.Errors.Add(errorMessage);
		}

		#endregion

		#region Create instance

		/// <summary>
		/// Creates an instance of the type named by T itself, so T must be a concrete class with a
		/// public parameterless constructor.
		/// </summary>
		protected static T CreateInstance<T>()
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>
		/// T is only the cast target; type is the concrete class to build and must be assignable to
		/// T, or the cast throws InvalidCastException.
		/// </summary>
		protected static T CreateInstance<T>(Type type)
		{
			return (T)CreateInstance(type);
		}

		protected static Object CreateInstance(Type type)
		{
			// Activator.CreateInstance requires a public parameterless constructor on type and
			// throws MissingMethodException otherwise.
			if (type == null) throw new ArgumentNullException(nameof(type));

			return Activator.CreateInstance(type);
		}

		#endregion

		#region Response processing

		/// <summary>
		/// Does nothing when the shown response has no path; otherwise each normal response
		/// attachment is unpacked and its XML files are transformed. The work is synchronous, and
		/// awaiting Task.CompletedTask only satisfies the async signature.
		/// </summary>
		protected override async Task ProcessingResponseAsync(DataSource dataSource, Smev3RequestInfo requestInfo, CancellationToken cancellationToken)
		{
			if (String.IsNullOrWhiteSpace(requestInfo.ShowResponse.ResponsePath))
				return;

			var attachmentFiles = requestInfo.GetNormalResponsesAttachmentFiles();
			ProcessingAttachmentFiles(dataSource, attachmentFiles);

			await Task.CompletedTask;
		}

		/// <summary>
		/// A null or empty file list is a normal outcome and leaves the data source untouched.
		/// </summary>
		private void ProcessingAttachmentFiles(DataSource dataSource, List<String> files)
		{
			if (files == null || files.Count == 0)
				return;

			foreach (var file in files)
			{
				ProcessingAttachmentFile(dataSource, file);
			}
		}

		/// <summary>
		/// Each attachment is treated as a zip archive; the unpacked folder path is what gets
		/// searched for XML.
		/// </summary>
		private void ProcessingAttachmentFile(DataSource dataSource, String file)
		{
			var unpackPath = UnPackZip(file);
			FindXmlAndApplyXslt(dataSource, unpackPath);
		}

		/// <summary>
		/// Skips work when unpacking produced no path.
		/// </summary>
		private void FindXmlAndApplyXslt(DataSource dataSource, String path)
		{
			if (String.IsNullOrWhiteSpace(path))
				return;

			// Directory.GetFiles without a search option looks only in the top folder, so XML in
			// subfolders of the archive is not transformed.
			var xmlFiles = Directory.GetFiles(path, "*.xml").ToList();

			foreach (var xmlFile in xmlFiles)
			{
				// The third argument of ApplyXslt is passed as null for every file here.
				ApplyXslt(dataSource, xmlFile, null);
			}
		}

		#endregion

		#region GetSubordinateElement

		/// <summary>
		/// Reads the subordinate element columns of the first row of the first table; the nine
		/// address-element getters below differ only in the column prefix they pass.
		/// </summary>
		protected static T GetSubordinateElement<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "subordinate_element");
		}

		#endregion

		#region GetAdditionalElement

		/// <summary>
		/// Uses the additional_element column prefix.
		/// </summary>
		protected static T GetAdditionalElement<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "additional_element");
		}

		#endregion

		#region GetStreet

		/// <summary>
		/// Uses the street column prefix: street_code, street_type and street_name.
		/// </summary>
		protected static T GetStreet<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "street");
		}

		#endregion

		#region GetLocality

		/// <summary>
		/// Uses the locality column prefix.
		/// </summary>
		protected static T GetLocality<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "locality");
		}

		#endregion

		#region GetUrbanDistrict

		/// <summary>
		/// Uses the urban_district column prefix.
		/// </summary>
		protected static T GetUrbanDistrict<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "urban_district");
		}

		#endregion

		#region GetCity

		/// <summary>
		/// Uses the city column prefix.
		/// </summary>
		protected static T GetCity<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "city");
		}

		#endregion

		#region GetDistrict

		/// <summary>
		/// Uses the district column prefix.
		/// </summary>
		protected static T GetDistrict<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "district");
		}

		#endregion

		#region GetAutonomy

		/// <summary>
		/// Uses the autonomy column prefix.
		/// </summary>
		protected static T GetAutonomy<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "autonomy");
		}

		#endregion

		#region GetRegion

		/// <summary>
		/// Uses the region column prefix.
		/// </summary>
		protected static T GetRegion<T>(DataSet data) where T : class, IAddressElement, new()
		{
			return GetAddressElement<T>(data, "region");
		}

		#endregion

		#region GetAddressElement

		/// <summary>
		/// Builds an address element from three columns named after the component, all read from
		/// row 0 of table 0. Example: component "city" reads city_code, city_type and city_name.
		/// </summary>
		private static T GetAddressElement<T>(DataSet data, String component) where T : class, IAddressElement, new()
		{
			// Throws for a null data set or a blank component name instead of reading columns with
			// malformed names.
			if (data == null)                         throw new ArgumentNullException(nameof(data));
			if (String.IsNullOrWhiteSpace(component)) throw new ArgumentNullException(nameof(component));

			var codeAttribute = component + "_code";
			var typeAttribute = component + "_type";
			var nameAttribute = component + "_name";

			var codeValue = data.GetCellValue(0, 0, codeAttribute).To<String>();
			var typeValue = data.GetCellValue(0, 0, typeAttribute).To<String>();
			var nameValue = data.GetCellValue(0, 0, nameAttribute).To<String>();

			// An element whose three columns are all blank is reported as absent (null) rather
			// than as an empty object; a single filled column is enough to create it.
			if (String.IsNullOrWhiteSpace(codeValue) && String.IsNullOrWhiteSpace(typeValue) && String.IsNullOrWhiteSpace(nameValue))
				return null;

			return new T
			{
				Code = data.GetCellValue(0, 0, codeAttribute).To<String>(),
				Type = data.GetCellValue(0, 0, typeAttribute).To<String>(),
				Name = data.GetCellValue(0, 0, nameAttribute).To<String>()
			};
		}

		#endregion

		#region GetHouseElement

		/// <summary>
		/// Builds a house-like element from the columns component + "_type_code" and component +
		/// "_value". Example: "house" reads house_type_code and house_value; a blank value makes
		/// the element null even when a type code is present.
		/// </summary>
		protected static THouse GetHouseElement<THouse, THouseType>(DataSet data, String component)
			where THouse : class, IHouse<THouseType>, new()
			where THouseType : struct
		{
			var typeAttribute = component + "_type_code";
			var valueAttribute = component + "_value";

			var valueValue = data.GetCellValue(0, 0, valueAttribute).To<String>();

			if (String.IsNullOrWhiteSpace(valueValue))
				return null;

			// The stored type code is mapped to the nullable THouseType? by the enum's XML values,
			// so the element's Type may be null while its Value is set.
			var typeValue = data.GetCellValue(0, 0, typeAttribute).To<String>().GetEnumValueByXmlEnumValue<THouseType?>();

			return new THouse
			{
				Type = typeValue,
				Value = valueValue
			};
		}

		#endregion

		#region GetApartmentElement

		/// <summary>
		/// Same column pattern as GetHouseElement, but the type is mapped to the non-nullable
		/// TApartmentType and the value goes into Name.
		/// </summary>
		protected static TApartment GetApartmentElement<TApartment, TApartmentType>(DataSet data, String component)
			where TApartment : class, IApartment<TApartmentType>, new()
			where TApartmentType : struct

		{
			var typeAttribute = component + "_type_code";
			var valueAttribute = component + "_value";

			var valueValue = data.GetCellValue(0, 0, valueAttribute).To<String>();

			if (String.IsNullOrWhiteSpace(valueValue))
				return null;

			var typeValue = data.GetCellValue(0, 0, typeAttribute).To<String>().GetEnumValueByXmlEnumValue<TApartmentType>();

			return new TApartment
			{
				Type = typeValue,
				Name = valueValue
			};
		}

		#endregion

		#region Address

		/// <summary>
		/// Numbers stored in the xml_type column of an address row; GetXmlType casts that integer
		/// straight to this enum.
		/// </summary>
		protected enum XmlAddressType
		{
			AddressCity = 1,
			Address = 2,
			AddressCityBorder = 3,
			AddressLocality = 4,
			AddressRegion = 5,
			PersonAddress = 6
		}

		/// <summary>
		/// One bit per address part; GetAdrComponents combines them per address type, and the
		/// subclass fills only the parts present.
		/// </summary>
		[Flags]
		protected enum AdrComponent
		{
			KladrCode = 0x1,
			Region = 0x2,
			Autonomy = 0x4,
			District = 0x8,
			City = 0x10,
			UrbanDistrict = 0x20,
			Locality = 0x40,
			Street = 0x80,
			AdditionalElement = 0x100,
			SubordinateElement = 0x200,
			House = 0x400,
			Building = 0x800,
			Structure = 0x1000,
			Apartment = 0x2000,
			Other = 0x4000,
			Note = 0x8000
		}

		/// <summary>
		/// Schema name used by CheckAddressByXsd; supplied by the subclass.
		/// </summary>
		protected abstract String ADDRESS_XSD { get; }

		/// <summary>
		/// Reads the xml_type integer from row 0 of table 0 and unboxes it as T. This works only
		/// for enums whose underlying type is Int32, and a number with no named member still passes
		/// and fails later in the dictionary lookups. Example: xml_type 5 read as XmlAddressType
		/// gives AddressRegion.
		/// </summary>
		public static T GetXmlType<T>(DataSet data) where T : struct
		{
			var dataType = data.GetCellValue(0, 0, "xml_type").To<Int32>();
			var addressType = (T)(object)dataType;

			return addressType;
		}

		/// <summary>
		/// Validates one address against ADDRESS_XSD with a fresh verifier; the address must also
		/// implement IXml or the cast throws.
		/// </summary>
		protected XmlVerifyResult CheckAddressByXsd<T>(T address) where T : IAddress
		{
			var xmlVerify = Deps.XmlVerifyFactory();
			var result = xmlVerify.Verify((IXml)(object)address, Encoding.UTF8, new[] { ADDRESS_XSD });

			return result;
		}

		/// <summary>
		///     Получить адреса объектов недвижимости из БД.
		///     Метод используется в случае, если в методе CreateAddressObjectAsync другие операции помимо
		///     формирования объекта адреса.
		/// </summary>
		/// <typeparam name="T">Тип объектов.</typeparam>
		protected async Task<Dictionary<String, T>> GetEgrnAddressAsync<T>(Protocol parentProtocol, Smev3OutData outData, List<Int32> links, CancellationToken cancellationToken)
			where T : class, IAddress
		{
			// Each call gets its own GetEditOutcome for the "EGRN_ADR" data set.
			var getEditOutcome = CreateGetEditOutcomeAddress(outData);

			// GetObjectAsync loads the rows for every link and calls the lambda with each row's
			// data set; the results come back keyed by string.
			var result = await getEditOutcome.GetObjectAsync<T>(parentProtocol, links,
			                                                    (protocol, dataSource, data, ct) => CreateAddressObjectAsync<T>(protocol, outData, data, ct),
			                                                    cancellationToken)
				.ConfigureAwait(false);

			return result;
		}

		/// <summary>
		///     Получить адрес объекта недвижимости из БД.
		///     Метод используется в случае, если в методе CreateAddressObjectAsync другие операции помимо
		///     формирования объекта адреса.
		/// </summary>
		/// <typeparam name="T">Тип объектов.</typeparam>
		protected async Task<T> GetEgrnAddressAsync<T>(Protocol parentProtocol, Smev3OutData outData, Int32 link, CancellationToken cancellationToken)
			where T : class, IAddress
		{
			// Single-link variant of the address load, with the same factory callback.
			var getEditOutcome = CreateGetEditOutcomeAddress(outData);

			var address = await getEditOutcome.GetObjectAsync<T>(parentProtocol, link,
			                                                     (protocol, dataSource, data, ct) => CreateAddressObjectAsync<T>(protocol, outData, data, ct),
			                                                     cancellationToken)
				.ConfigureAwait(false);

			return address;
		}

		/// <summary>
		/// The string names the data set that supplies address rows; the other loaders use
		/// "EGRN_DOC", "EGRN_DECLARANT", "EGRN_OBJECT" and "EGRN_SUBJECT".
		/// </summary>
		private GetEditOutcome CreateGetEditOutcomeAddress(Smev3OutData outData)
		{
			return Deps.GetEditOutcomeFactory(outData.DataSource, "EGRN_ADR");
		}

		/// <summary>
		///     Создать объект адреса.
		/// </summary>
		/// <typeparam name="T">Тип создаваемого объекта.</typeparam>
		protected async Task<T> CreateAddressObjectAsync<T>(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
			where T : class, IAddress
		{
			// One xml_type value decides both the concrete class created and which components are
			// filled.
			var addressType = GetXmlType<XmlAddressType>(data);
			var address = CreateAddress<T>(addressType);

			// заполнение данных без обращения к медиа-серверу
			FillEgrnAddress(data, address, addressType);

			// No asynchronous work happens here; Task.FromResult wraps the filled address for the
			// awaiting signature.
			return await Task.FromResult(address);
		}

		/// <summary>
		///     Создать объект адреса.
		/// </summary>
		/// <typeparam name="T">Тип создаваемого объекта.</typeparam>
		private T CreateAddress<T>(XmlAddressType addressType) where T : IAddress
		{
			// Throws for an address type absent from the subclass dictionary, so every type stored
			// in the data must have a class there.
			var exampleType = GetAddressType(addressType);
			var address = CreateInstance<T>(exampleType);

			return address;
		}

		/// <summary>
		///     Заполнить объект адреса.
		/// </summary>
		private void FillEgrnAddress(DataSet data, IAddress address, XmlAddressType addressType)
		{
			// Example: AddressRegion yields only the Region flag, so the subclass is asked to fill
			// just the region; GetFlags expands the combined value for it.
			var addrComponent = GetAdrComponents(addressType);
			var components = addrComponent.GetFlags();

			FillEgrnAddress(data, address, components);
		}

		/// <summary>
		/// Implemented by the subclass; it receives the expanded flags and reads the matching
		/// columns for each one.
		/// </summary>
		protected abstract void FillEgrnAddress(DataSet data, IAddress address, IEnumerable<AdrComponent> adrComponents);

		/// <summary>
		///     Получить список компонентов для методов адреса.
		/// </summary>
		private static AdrComponent GetAdrComponents(XmlAddressType addressType)
		{
			// Rebuilt on every call. Address and PersonAddress include all sixteen flags, and
			// AddressCityBorder is the only one that includes City but not KladrCode.
			var adrComponentDict = new Dictionary<XmlAddressType, AdrComponent>
			{
				{ XmlAddressType.AddressCity, AdrComponent.KladrCode | AdrComponent.Region | AdrComponent.Autonomy | AdrComponent.District | AdrComponent.City | AdrComponent.UrbanDistrict | AdrComponent.Locality },
				{ XmlAddressType.Address, AdrComponent.KladrCode | AdrComponent.Region | AdrComponent.Autonomy | AdrComponent.District | AdrComponent.City | AdrComponent.UrbanDistrict | AdrComponent.Locality | AdrComponent.Street | AdrComponent.AdditionalElement | AdrComponent.SubordinateElement | AdrComponent.House | AdrComponent.Building | AdrComponent.Structure | AdrComponent.Apartment | AdrComponent.Other | AdrComponent.Note },
				{ XmlAddressType.AddressCityBorder, AdrComponent.Region | AdrComponent.Autonomy | AdrComponent.District | AdrComponent.City },
				{ XmlAddressType.AddressLocality, AdrComponent.Region | AdrComponent.Autonomy | AdrComponent.District | AdrComponent.City | AdrComponent.UrbanDistrict | AdrComponent.Locality },
				{ XmlAddressType.AddressRegion, AdrComponent.Region },
				{ XmlAddressType.PersonAddress, AdrComponent.KladrCode | AdrComponent.Region | AdrComponent.Autonomy | AdrComponent.District | AdrComponent.City | AdrComponent.UrbanDistrict | AdrComponent.Locality | AdrComponent.Street | AdrComponent.AdditionalElement | AdrComponent.SubordinateElement | AdrComponent.House | AdrComponent.Building | AdrComponent.Structure | AdrComponent.Apartment | AdrComponent.Other | AdrComponent.Note }
			};

			if (adrComponentDict.TryGetValue(addressType, out var component))
				return component;

			// Reached for an xml_type number that has no entry here, for example 7.
			throw GetUnknownAddressTypeException(addressType);
		}

		/// <summary>
		///     Получить тип адреса для создания объекта.
		/// </summary>
		private Type GetAddressType(XmlAddressType addressType)
		{
			// Fetches the subclass's mapping from address type to concrete class on every call.
			var classAsDictionary = GetAddressTypesDict();

			if (classAsDictionary.TryGetValue(addressType, out var exampleType))
				return exampleType;

			throw GetUnknownAddressTypeException(addressType);
		}

		/// <summary>
		/// Shared message for both the component lookup and the class lookup, so either failure
		/// reads the same.
		/// </summary>
		private static Exception GetUnknownAddressTypeException(XmlAddressType addressType)
		{
			return new Exception($"Неизвестный тип адреса {addressType}.");
		}

		/// <summary>
		/// Must map each XmlAddressType that can occur in the data to a concrete class with a
		/// public parameterless constructor that implements the requested address interface.
		/// </summary>
		protected abstract Dictionary<XmlAddressType, Type> GetAddressTypesDict();

		#endregion

		#region Statement request

		/// <summary>
		/// Outer statement returned by the subclass together with the schema name used to validate
		/// it.
		/// </summary>
		protected class EgrnStatement
		{
			public String XSD { get; set; }

			public IRequestType Request { get; set; }
		}

		/// <summary>
		/// Result of writing statement.xml: StatementFile is null whenever Protocol has errors.
		/// </summary>
		private class EgrnRequestFile
		{
			public Protocol Protocol { get; set; }

			public String StatementFile { get; set; }
		}
		/// <summary>
		/// Package description returned by the subclass together with the schema name used to
		/// validate it.
		/// </summary>
		protected class EgrnRequest
		{
			public String XSD { get; set; }

			public IRequest Request { get; set; }
		}

		/// <summary>
		/// Receives attachment paths after they were moved into the work directory, and zipSize as
		/// the zip's length in bytes.
		/// </summary>
		protected abstract EgrnStatement GetStatementRequest(List<String> attachments, DataSet data, Int64 zipSize);
		/// <summary>
		/// statementFileList holds full paths; fileList holds full attachment paths plus the bare
		/// request.xml name.
		/// </summary>
		protected abstract EgrnRequest GetRequest(List<String> statementFileList, List<String> fileList);

		#endregion

		#region Declarant

		/// <summary>
		///     Получить заявителя из БД по ID. Если у заявки нет заявителя, то будет добавлен протокол с ошибкой.
		/// </summary>
		/// <typeparam name="TEGRNRequestDeclarant">Тип заявителя.</typeparam>
		protected async Task<TEGRNRequestDeclarant> GetEgrnRequestDeclarantAsync<TEGRNRequestDeclarant>(Protocol parentProtocol, Smev3OutData outData, DataSet data, 
		                                                                                              CancellationToken cancellationToken)
			where TEGRNRequestDeclarant : class, IEGRNRequestDeclarant
		{
			// A missing link_declarant column value produces a separate error protocol under
			// parentProtocol and a null declarant, without querying the declarant data set.
			var linkDeclarant = data.GetCellValue(0, 0, "link_declarant").To<Int32?>();

			if (linkDeclarant == null)
			{
				var protocol = new Protocol("Формирование заявителя, представителя заявителя");
				protocol.Errors.Add("У заявки отсутствует заявитель");
				parentProtocol.InnerProtocols.Add(protocol);

				return null;
			}

			// The link has already been checked, so Value is safe to read here.
			var declarant = await GetEgrnDeclarantAsync<TEGRNRequestDeclarant>(parentProtocol, outData, linkDeclarant.Value, cancellationToken)
				.ConfigureAwait(false);

			return declarant;
		}

		/// <summary>
		///     Получить заявителя из БД по ID. 
		/// </summary>
		/// <typeparam name="TEGRNRequestDeclarant">Тип заявителя.</typeparam>
		protected async Task<TEGRNRequestDeclarant> GetEgrnDeclarantAsync<TEGRNRequestDeclarant>(Protocol parentProtocol, Smev3OutData outData, Int32 link, 
		                                                                                    CancellationToken cancellationToken)
			where TEGRNRequestDeclarant : IEGRNRequestDeclarant
		{
			// Declarants come from the "EGRN_DECLARANT" data set; each row is turned into an
			// object by CreateDeclarantAsync.
			var getEditOutcome = CreateGetEditOutcomeDeclarant(outData);

			return await getEditOutcome.GetObjectAsync<TEGRNRequestDeclarant>
				(parentProtocol, link, (protocol, dataSource, data, ct) => CreateDeclarantAsync<TEGRNRequestDeclarant>(protocol, outData, data, ct), cancellationToken).ConfigureAwait(false);
		}

		private GetEditOutcome CreateGetEditOutcomeDeclarant(Smev3OutData outData)
		{
			// Key of the data set that supplies declarant rows.
			return Deps.GetEditOutcomeFactory(outData.DataSource, "EGRN_DECLARANT");
		}

		/// <summary>
		///     Создать объект заявителя по ID из БД.
		/// </summary>
		/// <typeparam name="TEGRNRequestDeclarant">Тип заявителя.</typeparam>
		private async Task<TEGRNRequestDeclarant> CreateDeclarantAsync<TEGRNRequestDeclarant>(Protocol parentProtocol, Smev3OutData outData, DataSet data, 
		                                                                                      CancellationToken cancellationToken)
			where TEGRNRequestDeclarant : IEGRNRequestDeclarant
		{
			// Unlike addresses and documents, the declarant class is TEGRNRequestDeclarant itself,
			// not chosen through xml_type.
			var declarant = CreateDeclarant<TEGRNRequestDeclarant>();

			await FillEgrnDeclarantAsync(parentProtocol, outData, data, declarant, cancellationToken)
				.ConfigureAwait(false);

			return declarant;
		}

		/// <summary>
		///     Создать объект заявителя.
		/// </summary>
		/// <typeparam name="TEGRNRequestDeclarant">Тип заявителя.</typeparam>
		private static TEGRNRequestDeclarant CreateDeclarant<TEGRNRequestDeclarant>()
			where TEGRNRequestDeclarant : IEGRNRequestDeclarant
		{
			// Needs a concrete TEGRNRequestDeclarant with a public parameterless constructor.
			var declarant = CreateInstance<TEGRNRequestDeclarant>();
			return declarant;
		}

		/// <summary>
		/// Implemented by the subclass to copy declarant columns into the new object and report
		/// problems through parentProtocol.
		/// </summary>
		protected abstract Task FillEgrnDeclarantAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, IEGRNRequestDeclarant declarant,
											        CancellationToken cancellationToken);

		/// <summary>
		/// Reads five notary columns from row 0; when all are blank or null the result is null, and
		/// otherwise any subset may be filled.
		/// </summary>
		protected static TNotary GetDeclarantNotary<TNotary>(DataSet data)
			where TNotary : class, INotary, new()
		{
			var surname = data.GetCellValue(0, 0, "notary_surname").To<String>();
			var firstname = data.GetCellValue(0, 0, "notary_firstname").To<String>();
			var patronymic = data.GetCellValue(0, 0, "notary_patronymic").To<String>();
			var inn = data.GetCellValue(0, 0, "notary_inn").To<String>();
			var incomingDate = data.GetCellValue(0, 0, "notary_incoming_date").To<DateTime?>();

			if (String.IsNullOrWhiteSpace(surname)    &&
			    String.IsNullOrWhiteSpace(firstname)  &&
			    String.IsNullOrWhiteSpace(patronymic) &&
			    String.IsNullOrWhiteSpace(inn)        &&
			    incomingDate == null)
				return null;

			return new TNotary
			{
				Surname = surname,
				Firstname = firstname,
				Patronymic = patronymic,
				INN = inn,
				IncomingDate = incomingDate
			};
		}

		#endregion

		#region Document

		/// <summary>
		///     Получить ссылку на документ.
		/// </summary>
		/// <typeparam name="TDocumentRefer">Тип ссылки на документ.</typeparam>
		/// <typeparam name="TDocument">Тип документа.</typeparam>
		protected async Task<TDocumentRefer> GetDocumentReferAsync<TDocumentRefer, TDocument>(Protocol parentProtocol, Smev3OutData outData, Int32 link, 
		                                                                                      CancellationToken cancellationToken)
			where TDocumentRefer : class, IDocumentRefer, new()
			where TDocument : class, IDocument
		{
			// Loads the document from the "EGRN_DOC" data set, remembers it under its link and
			// returns a reference that carries only the document ID.
			var doc = await GetEgrnDocAsync<TDocument>(parentProtocol, outData, link, cancellationToken)
				.ConfigureAwait(false);

			// Dictionary.Add throws ArgumentException when the same link is referenced a second
			// time on this adapter instance.
			DocumentRefer.Add(link, doc);
			return new TDocumentRefer { DocumentID = doc.ID };
		}

		/// <summary>
		/// Validates a document against DOCUMENT_XSD with a fresh verifier; the document must
		/// implement IXml or the cast throws.
		/// </summary>
		protected XmlVerifyResult CheckDocByXsd<T>(T document) where T : class, IDocument
		{
			var xmlVerify = Deps.XmlVerifyFactory();
			var result = xmlVerify.Verify((IXml)(object)document, Encoding.UTF8, new[] { DOCUMENT_XSD });

			return result;
		}

		/// <summary>
		///     Получить свойства документа.
		/// </summary>
		protected async Task<Dictionary<String, T>> GetEgrnDocAsync<T>(Protocol parentProtocol, Smev3OutData outData, List<Int32> links, 
		                                                              CancellationToken cancellationToken)
			where T : class, IDocument
		{
			// Multi-link document load; each row's xml_type picks the document class and its
			// components.
			var getEditOutcome = CreateGetEditOutcomeDoc(outData);

			var result = await getEditOutcome.GetObjectAsync<T>(parentProtocol, links, (protocol, dataSource, data, ct) => CreateDocObjectAsync<T>(protocol, outData, data, ct), cancellationToken)
				.ConfigureAwait(false);

			return result;
		}

		/// <summary>
		///     Получить свойства документа.
		/// </summary>
		protected async Task<T> GetEgrnDocAsync<T>(Protocol parentProtocol, Smev3OutData outData, Int32 link,
		                                           CancellationToken cancellationToken)
			where T : class, IDocument
		{
			// Single-link document load with the same factory callback as the list variant.
			var getEditOutcome = CreateGetEditOutcomeDoc(outData);

			return await getEditOutcome.GetObjectAsync<T>(parentProtocol, link, (protocol, dataSource, data, ct) => CreateDocObjectAsync<T>(protocol, outData, data, ct), cancellationToken)
				.ConfigureAwait(false);
		}

		private GetEditOutcome CreateGetEditOutcomeDoc(Smev3OutData outData)
		{
			// Key of the data set that supplies document rows.
			return Deps.GetEditOutcomeFactory(outData.DataSource, "EGRN_DOC");
		}

		/// <summary>
		/// Reads xml_type as XmlDocType, creates the concrete class from the subclass dictionary,
		/// then lets the subclass fill the selected components.
		/// </summary>
		private async Task<T> CreateDocObjectAsync<T>(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
			where T : IDocument
		{
			var docType = GetXmlType<XmlDocType>(data);
			var document = CreateDocument<T>(docType);

			await FillEgrnDocAsync(parentProtocol, outData, data, document, docType, cancellationToken)
				.ConfigureAwait(false);

			return document;
		}

		/// <summary>
		/// Throws for document types missing from GetDocTypesDict.
		/// </summary>
		private T CreateDocument<T>(XmlDocType docType) where T : IDocument
		{
			var exampleType = GetDocType(docType);
			var document = CreateInstance<T>(exampleType);

			return document;
		}

		private async Task FillEgrnDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, IDocument document, 
		                                    XmlDocType docType, CancellationToken cancellationToken)
		{
			// Example: BasicRequestDocument expands to Name, Number, IssueDate, Attachment, Notes
			// and Series, with no DocumentType or Issuer.
			var docComponent = GetDocComponents(docType);
			var components = docComponent.GetFlags();

			await FillEgrnDocAsync(parentProtocol, outData, data, document, components, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Implemented by the subclass, which reads the columns for each flag it receives.
		/// </summary>
		protected abstract Task FillEgrnDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, IDocument document,
		                                         IEnumerable<DocComponent> docComponents, CancellationToken cancellationToken);

		/// <summary>
		/// Reads issuer_code and issuer_name from row 0; null when both are blank.
		/// </summary>
		protected static TIssuerInfo GetIssuerInfo<TIssuerInfo>(DataSet data) where TIssuerInfo : class, IIssuerInfo, new()
		{
			var code = data.GetCellValue(0, 0, "issuer_code").To<String>();
			var name = data.GetCellValue(0, 0, "issuer_name").To<String>();

			if (String.IsNullOrWhiteSpace(code) && String.IsNullOrWhiteSpace(name))
				return null;

			return new TIssuerInfo
			{
				Code = code,
				Name = name
			};
		}

		/// <summary>
		/// Document notes come from table 1 of the document data set.
		/// </summary>
		protected static List<TNote> GetDocNotes<TNote>(DataSet data) where TNote : INote, new()
		{
			return GetNotes<TNote>(data, 1);
		}

		/// <summary>
		/// Returns null when the row has no downloadable file, even if paper copies or a
		/// description are recorded, so an attachment always carries a file description.
		/// </summary>
		protected async Task<TAttachment> GetAttachmentAsync<TAttachment, TFileDesc, TAttachmentFile, TReceivedInPaper, TQuantity>
			(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
			where TAttachment : class, IAttachment<TFileDesc, TAttachmentFile, TReceivedInPaper, TQuantity>, new()
			where TFileDesc : class, IFileDesc<TAttachmentFile>, new()
			where TAttachmentFile : class, IAttachmentFile, new()
			where TReceivedInPaper : class, IReceivedInPaper<TQuantity>, new()
			where TQuantity : class, IQuantity, new()
		{
			var fileDesc = await GetFileDescAsync<TFileDesc, TAttachmentFile>(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

			if (fileDesc == null)
				return null;

			var receivedInPaper = GetReceivedInPaper<TReceivedInPaper, TQuantity>(data);
			var desc = data.GetCellValue(0, 0, "attachment_desc").To<String>();

			if (fileDesc == null && receivedInPaper == null && String.IsNullOrWhiteSpace(desc))
				return null;

			var attachment = new TAttachment
			{
				Desc = desc,
				ReceivedInPaper = receivedInPaper,
				FileDesc = fileDesc
			};

			return attachment;
		}

		/// <summary>
		/// Combines the original and copy quantities; null only when both have neither a document
		/// count nor a page count. Example: copy_doc_count 1 and nothing else gives Original null
		/// and Copy with DocCount 1.
		/// </summary>
		private static TReceivedInPaper GetReceivedInPaper<TReceivedInPaper, TQuantity>(DataSet data)
			where TReceivedInPaper : class, IReceivedInPaper<TQuantity>, new()
			where TQuantity : class, IQuantity, new()
		{
			var original = GetQuantity<TQuantity>(data, "original_doc_count", "original_page_count");
			var copy = GetQuantity<TQuantity>(data, "copy_doc_count", "copy_page_count");

			if (original == null && copy == null)
				return null;

			var receivedInPaper = new TReceivedInPaper
			{
				Original = original,
				Copy = copy
			};

			return receivedInPaper;
		}

		/// <summary>
		/// Reads the two count columns named by the caller; null when both are null.
		/// </summary>
		private static TQuantity GetQuantity<TQuantity>(DataSet data, String docCountField, String pageCountField)
			where TQuantity : class, IQuantity, new()
		{
			var docCount = data.GetCellValue(0, 0, docCountField).To<Int32?>();
			var pageCount = data.GetCellValue(0, 0, pageCountField).To<Int32?>();

			if (docCount == null && pageCount == null)
				return null;

			var quantity = new TQuantity();

			if (docCount != null)
			{
				// Set only when present, so a missing document count leaves DocCount at whatever
				// TQuantity initializes it to.
				quantity.DocCount = docCount.Value;
			}

			if (pageCount != null)
			{
				// Example: doc count 2 and page count null gives DocCount 2, with PageCount
				// untouched.
				quantity.PageCount = pageCount.Value;
			}

			return quantity;
		}

		/// <summary>
		/// Turns the images link of a document row into a signed, embedded file. It looks up the
		/// image records, requires exactly one, downloads it, signs it and appends the file and
		/// signature to Attachments, which later go into the zip. Errors go into a per-document
		/// protocol under parentProtocol, and null is returned.
		/// </summary>
		private async Task<TFileDesc> GetFileDescAsync<TFileDesc, TAttachmentFile>(Protocol parentProtocol, Smev3OutData outData, DataSet data, 
		                                                                           CancellationToken cancellationToken)
			where TFileDesc : class, IFileDesc<TAttachmentFile>, new()
			where TAttachmentFile : IAttachmentFile, new()
		{
			var images = data.GetCellValue(0, 0, "images").To<Int32?>();

			if (images == null)
				return null;

			var linkDoc = data.GetCellValue(0, 0, "link").To<String>();
			var docProtocol = new Protocol("Файлы документа (ИД = " + linkDoc + ")");
			parentProtocol.InnerProtocols.Add(docProtocol);

			// Проверить файлы
			var imagesData = await GetImagesDataAsync(outData.DataSource, new List<Int32> { images.Value }, cancellationToken)
				.ConfigureAwait(false);

			if (imagesData == null || imagesData.Count == 0)
				return null;

			var imageData = CheckDocImagesData(docProtocol, imagesData);

			if (docProtocol.HasErrors)
			{
				// The image records did not resolve to exactly one file, so nothing is downloaded.
				return null;
			}

			// Скачать файлы
			var imagesList = new List<ImageData> { imageData };
			await m_imagesTools.DownloadFilesAsync(outData.DataSource, imagesList, cancellationToken).ConfigureAwait(false);
			CheckImagesFiles(docProtocol, imagesList);

			if (docProtocol.HasErrors)
			{
				// CheckImagesFiles recorded a missing or unusable downloaded file, so nothing is
				// signed or attached.
				return null;
			}

			// Подписать вложения
			var file = imagesList[0].LocalFile;
			var sigFile = SignFile(file, outData.PersonalCertificate);

			var fileDesc = GetFileDesc<TFileDesc, TAttachmentFile>(file, sigFile);

			Attachments.AddRange(new[] { file, sigFile });

			return fileDesc;
		}

		/// <summary>
		/// Builds a file description with the document file and a one-element signature list.
		/// </summary>
		private static TFileDesc GetFileDesc<TFileDesc, TAttachmentFile>(String file, String sigFile)
			where TFileDesc : class, IFileDesc<TAttachmentFile>, new()
			where TAttachmentFile : IAttachmentFile, new()
		{
			var fileDesc = new TFileDesc
			{
				File = GetAttachmentFile<TAttachmentFile>(file),
				Signature = new List<TAttachmentFile>
				{
					GetAttachmentFile<TAttachmentFile>(sigFile)
				}
			};

			return fileDesc;
		}

		private static TAttachmentFile GetAttachmentFile<TAttachmentFile>(String file)
			where TAttachmentFile : IAttachmentFile, new()
		{
			var fileName = Path.GetFileName(file);

			var attachmentFile = new TAttachmentFile
			{
				FileURI = "embedded://" + fileName,
				MD5Sum = CryptographyTools.GetMD5String(file)
			};

			return attachmentFile;
		}

		/// <summary>
		/// Loads image records for the given links and groups them by their Images value, so each
		/// link maps to the records attached to it. Example: link 17 with two records gives {17:
		/// [r1, r2]}.
		/// </summary>
		private async Task<Dictionary<Int32, List<ImageData>>> GetImagesDataAsync(DataSource dataSource,
		                                                                            List<Int32> imagesLinks,
		                                                                            CancellationToken cancellationToken)
		{
			// A null or empty link list returns null without querying the model.
			if (imagesLinks == null || imagesLinks.Count == 0)
				return null;

			var imagesData = await GetImagesDataInternalAsync(dataSource, imagesLinks, cancellationToken).ConfigureAwait(false);

			// GroupBy keeps only links that have records, so a link with no records produces no
			// key at all.
			var dict = imagesData 
				.GroupBy(data => data.Images, data => data)
				.ToDictionary(grouping => grouping.Key, grouping => new List<ImageData>(grouping));

			return dict;
		}

		private async Task<List<ImageData>> GetImagesDataInternalAsync(DataSource dataSource, List<int> imagesLinks, CancellationToken cancellationToken)
		{
			// The model is resolved per data source for each call rather than held per adapter.
			var result = await m_imagesModelProvider.ResolveModel(dataSource).GetImagesDataAsync(imagesLinks, cancellationToken).ConfigureAwait(false);

			return result;
		}

		/// <summary>
		/// Accepts exactly one group holding exactly one record. More than one group, or a group
		/// with several records, records an error and returns null; no groups returns null without
		/// an error.
		/// </summary>
		private static ImageData CheckDocImagesData(Protocol protocol, Dictionary<Int32, List<ImageData>> imagesData)
		{
			// More than one group means records for more than one link came back for a single-link
			// request.
			if (imagesData.Count > 1)
			{
				protocol.Errors.Add("Ошибка 1 при получении информации о файлах документа.");
				return null;
			}

			// The single group's records decide the outcome.
			if (imagesData.Count == 1)
			{
				var imagesValue = imagesData.First();

				if (imagesValue.Value.Count == 0)
				{
					protocol.Errors.Add("Ошибка 2 при получении информации о файлах документа.");
				}

				// A document can carry one file only; several records linked to it are rejected
				// with a message asking for a single file.
				if (imagesValue.Value.Count > 1)
				{
					protocol.Errors.Add("К документу привязано несколько файлов. Необходимо привязять только один файл.");
					return null;
				}

				// The lone record, which GetFileDescAsync then downloads.
				return imagesValue.Value[0];
			}

			// No records for the link: the document simply has no file.
			return null;
		}

		/// <summary>
		///     Признаки наличия свойств для различных компонентов документа.
		/// </summary>
		[Flags]
		protected enum DocComponent
		{
			/// <summary>
			/// One bit per document part; GetDocComponents combines them per document type, and the
			/// subclass fills only those parts.
			/// </summary>
			DocumentType = 0x1,
			RepresentativeDocType = 0x2,
			Name = 0x4,
			Number = 0x8,
			IssueDate = 0x10,
			Attachment = 0x20,
			Notes = 0x40,
			Series = 0x80,
			Issuer = 0x100,
			DurationStart = 0x200,
			DurationStop = 0x400,
			NotaryInfo = 0x800,
			RequestDocumentType = 0x1000,
			OfficialPublicationSource = 0x2000,
			AccountNumber = 0x4000,
			PaymentInfo = 0x8000
		}

		/// <summary>
		/// Numbers stored in the xml_type column of a document row, unboxed directly by GetXmlType.
		/// </summary>
		protected enum XmlDocType
		{
			Document = 1,
			BasicStrictDocument = 2,
			BasicRequestDocument = 3,
			RequestDocument = 4,
			StrictDocument = 5,
			ConfirmPrivilege = 6,
			DocumentSeries = 7,
			DocumentWithNumber = 8,
			IdDocumentRestr = 9,
			LegalAct = 10,
			InterdepDocument = 11,
			LegalActRestr = 12,
			MapPlanDocumentRestr = 13,
			OtherDocumentRestr = 14,
			PaymentDocument = 15,
			PaymentDocumentRestr = 16,
			PowerOfAttorneyRestr = 17,
			DecisionAuthority = 18
		}

		/// <summary>
		/// Schema name used by CheckDocByXsd; supplied by the subclass.
		/// </summary>
		protected abstract String DOCUMENT_XSD { get; }

		/// <summary>
		/// Must map every XmlDocType found in the data to a concrete class that implements the
		/// requested document interface.
		/// </summary>
		protected abstract Dictionary<XmlDocType, Type> GetDocTypesDict();

		/// <summary>
		/// Rebuilt on every call. InterdepDocument is the only type with AccountNumber,
		/// PaymentDocument and PaymentDocumentRestr the only ones with PaymentInfo, and
		/// RequestDocument the only one with RequestDocumentType.
		/// </summary>
		private static DocComponent GetDocComponents(XmlDocType docType)
		{
			var docComponentDict = new Dictionary<XmlDocType, DocComponent>
			{
				{ XmlDocType.Document, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes },
				{ XmlDocType.BasicStrictDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
				{ XmlDocType.BasicRequestDocument, DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series },
				{ XmlDocType.RequestDocument, DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.RequestDocumentType },
				{ XmlDocType.StrictDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
				{ XmlDocType.ConfirmPrivilege, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
				{ XmlDocType.DocumentSeries, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series },
				{ XmlDocType.DocumentWithNumber, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
				{ XmlDocType.IdDocumentRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
				{ XmlDocType.LegalAct, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.OfficialPublicationSource },
				{ XmlDocType.InterdepDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.OfficialPublicationSource | DocComponent.AccountNumber },
				{ XmlDocType.LegalActRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.OfficialPublicationSource },
				{ XmlDocType.MapPlanDocumentRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.OfficialPublicationSource },
				{ XmlDocType.OtherDocumentRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
				{ XmlDocType.PaymentDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.PaymentInfo },
				{ XmlDocType.PaymentDocumentRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.PaymentInfo },
				{ XmlDocType.PowerOfAttorneyRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
				{ XmlDocType.DecisionAuthority, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer }
			};

			// An xml_type number such as 19 has no entry and falls through to the exception.
			if (docComponentDict.TryGetValue(docType, out var component))
				return component;

			throw GetUnknownDocTypeException(docType);
		}

		/// <summary>
		///     Получить тип документа для создания объекта.
		/// </summary>
		private Type GetDocType(XmlDocType docType)
		{
			// Fetches the subclass's mapping from document type to class on every call.
			var classAsDictionary = GetDocTypesDict();

			if (classAsDictionary.TryGetValue(docType, out var exampleType))
				return exampleType;

			throw GetUnknownDocTypeException(docType);
		}

		/// <summary>
		/// Shared by the component and class lookups.
		/// </summary>
		private static Exception GetUnknownDocTypeException(XmlDocType docType)
		{
			return new Exception($"Неизвестный тип документа {docType}.");
		}

		#endregion

		#region Object

		/// <summary>
		/// Validates each object against OBJECT_XSD and builds one protocol per failing object,
		/// titled with its key. All of them are attached to parentProtocol together, and the result
		/// is false if any failed; an empty dictionary returns true.
		/// </summary>
		protected Boolean CheckObjectByXsd<TBasicObject>(Protocol parentProtocol, Dictionary<String, TBasicObject> objectDict)
			where TBasicObject : IBasicObject
		{
			var protocolList = new List<Protocol>();
			var xmlVerify = Deps.XmlVerifyFactory();

			foreach (var objProperties in objectDict)
			{
				var result = xmlVerify.Verify((IXml)(object)objProperties.Value, Encoding.UTF8, new[] { OBJECT_XSD });

				// Valid objects add nothing, so a fully valid set leaves parentProtocol unchanged.
				if (result.NoErrors)
					continue;

				var objProtocol = new Protocol($"Объект (ИД: {objProperties.Key})");
				objProtocol.Errors.AddRange(result.Errors);

				protocolList.Add(objProtocol);
			}

			if (protocolList.Count != 0)
			{
				parentProtocol.InnerProtocols.AddRange(protocolList);
				return false;
			}

			return true;
		}

		/// <summary>
		///     Возвращает список объектов.
		/// </summary>
		/// <typeparam name="TBasicObject">Тип объекта.</typeparam>
		protected async Task<List<TBasicObject>> GetReqObjectsAsync<TBasicObject>(Protocol parentProtocol, Smev3OutData outData, DataSet data,
		                                                                          Int32               tableIndex,
		                                                                          CancellationToken   cancellationToken)
			where TBasicObject : IBasicObject
		{
			// Reads object links from the table at tableIndex; an empty table returns null rather
			// than an empty list.
			if (data.Tables[tableIndex].Rows.Count == 0)
				return null;

			// Each row must have a link_object column convertible to Int32.
			var links = data.Tables[tableIndex].Rows.Cast<DataRow>()
				.Select(row => row["link_object"].To<Int32>())
				.ToList();

			var dict = await GetEgrnObjectAsync<TBasicObject>(parentProtocol, outData, links, cancellationToken)
				.ConfigureAwait(false);

			// Objects are returned only when every one passes the schema; a single failure makes
			// the whole list null, with the errors under parentProtocol.
			if (CheckObjectByXsd(parentProtocol, dict))
			{
				var list = dict.Select((pair => pair.Value)).ToList();
				return list;
			}

			return null;
		}

		/// <summary>
		///     Получить истребуемый объект.
		/// </summary>
		private async Task<Dictionary<String, TBasicObject>> GetEgrnObjectAsync<TBasicObject>(Protocol parentProtocol, Smev3OutData outData, List<Int32> links, CancellationToken cancellationToken) where TBasicObject : IBasicObject
		{
			// Objects come from the "EGRN_OBJECT" data set.
			var getEditOutcome = CreateGetEditOutcomeObject(outData);

			return await getEditOutcome.GetObjectAsync<TBasicObject>(parentProtocol, links, (protocol, dataSource, data, ct) => CreateObjectObjectAsync<TBasicObject>(protocol, outData, data, ct), cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		///     Получить истребуемый объект.
		/// </summary>
		protected async Task<TBasicObject> GetEgrnObjectAsync<TBasicObject>(Protocol parentProtocol, Smev3OutData outData, Int32 link, CancellationToken cancellationToken)
			where TBasicObject : IBasicObject
		{
			// Single-link object load, not checked against the schema here.
			var getEditOutcome = CreateGetEditOutcomeObject(outData);

			return await getEditOutcome.GetObjectAsync<TBasicObject>(parentProtocol, link, (protocol, dataSource, data, ct) => CreateObjectObjectAsync<TBasicObject>(protocol, outData, data, ct), cancellationToken)
				.ConfigureAwait(false);
		}

		private GetEditOutcome CreateGetEditOutcomeObject(Smev3OutData outData)
		{
			// Key of the data set that supplies object rows.
			return Deps.GetEditOutcomeFactory(outData.DataSource, "EGRN_OBJECT");
		}

		/// <summary>
		/// Reads xml_type as XmlObjectType, creates the concrete class and fills the components
		/// chosen for that type.
		/// </summary>
		private async Task<TBasicObject> CreateObjectObjectAsync<TBasicObject>(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken) where TBasicObject : IBasicObject
		{
			var objectType = GetXmlType<XmlObjectType>(data);
			var basicObject = CreateObject<TBasicObject>(objectType);

			// Unlike the address and document fill steps, the subclass also receives the object
			// type itself, which GetCadastralNumber uses.
			await FillEgrnObjectAsync(parentProtocol, outData, data, basicObject, objectType, cancellationToken).ConfigureAwait(false);

			return basicObject;
		}

		/// <summary>
		/// Throws for object types missing from GetObjectTypesDict.
		/// </summary>
		private TBasicObject CreateObject<TBasicObject>(XmlObjectType objectType) where TBasicObject : IBasicObject
		{
			var exampleType = GetObjectType(objectType);

			return CreateInstance<TBasicObject>(exampleType);
		}

		private async Task FillEgrnObjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, IBasicObject basicObject, XmlObjectType objectType, CancellationToken cancellationToken)
		{
			// Example: InterdepObject expands to Address only, so only the address is filled.
			var objectComponent = GetObjectComponents(objectType);
			var components = objectComponent.GetFlags();

			await FillEgrnObjectAsync(parentProtocol, outData, data, basicObject, objectType, components, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Implemented by the subclass to copy the selected components into the object.
		/// </summary>
		protected abstract Task FillEgrnObjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, IBasicObject basicObject, XmlObjectType objectType,
		                                            IEnumerable<ObjectComponent> components, CancellationToken cancellationToken);

		/// <summary>
		///     Получить объект "A_CadastralNumberBase".
		/// </summary>
		protected TCadastralNumberBase GetCadastralNumber<TCadastralNumberBase, TCadastralNumberType>(CadastralNumberType numberType, DataSet data, String numberColumn)
			where TCadastralNumberBase : class, ICadastralNumberBase<TCadastralNumberType>
			where TCadastralNumberType : struct
		{
			// Builds a cadastral number from a caller-named column with a caller-chosen number
			// type and no completeness check; a blank column still produces an object.
			var number = data.GetCellValue(0, 0, numberColumn).To<String>();

			return GetCadastralNumber<TCadastralNumberBase, TCadastralNumberType>(numberType, number);
		}

		/// <summary>
		///     Получить объект "A_CadastralNumberBase".
		/// </summary>
		protected TCadastralNumberBase GetCadastralNumber<TCadastralNumberBase, TCadastralNumberType>(Protocol parentProtocol, XmlObjectType objectType, DataSet data)
			where TCadastralNumberBase : class, ICadastralNumberBase<TCadastralNumberType>
			where TCadastralNumberType : struct
		{
			// Throws for object types missing from GetCadastralNumberTypesDict, so every object
			// type that needs a cadastral number must be listed there.
			var cadNumObjType = GetCadastralNumberType(objectType);
			var obj = GetCadastralNumber<TCadastralNumberBase, TCadastralNumberType>(parentProtocol, data, cadNumObjType);

			return obj;
		}

		/// <summary>
		///     Получить объект "A_CadastralNumberBase".
		/// </summary>
		private TCadastralNumberBase GetCadastralNumber<TCadastralNumberBase, TCadastralNumberType>(Protocol parentProtocol, DataSet data, Type cadNumObjType)
			where TCadastralNumberBase : class, ICadastralNumberBase<TCadastralNumberType>
			where TCadastralNumberType : struct
		{
			// Reads num_type and num from row 0. Both empty means no number (null); exactly one
			// empty records an error protocol and also returns null.
			var numType = data.GetCellValue(0, 0, "num_type").To<Int32?>();
			var num = data.GetCellValue(0, 0, "num").To<String>();

			if (numType == null && String.IsNullOrWhiteSpace(num))
				return null;

			if (!CheckCadastralNumber(parentProtocol, numType, num))
				return null;

			// Example: num_type 3 becomes CadastralNumberType.Cadastre, while 4 throws
			// UnexpectedValueException.
			var numberType = GetCadastralNumberType(numType);
			var cadastralNumber = GetCadastralNumber<TCadastralNumberBase, TCadastralNumberType>(numberType, num);

			return cadastralNumber;
		}

		/// <summary>
		/// Numbers stored in the xml_type column of an object row.
		/// </summary>
		protected enum XmlObjectType
		{
			BasicObject = 1,
			EGRNRequestObject = 2,
			InterdepObject = 3,
			Object = 4,
			PikObject = 5
		}

		/// <summary>
		/// One bit per optional object part filled by the subclass.
		/// </summary>
		[Flags]
		protected enum ObjectComponent
		{
			CustomTypeDesc = 0x1,
			Address = 0x2,
			PhysicalProperties = 0x4
		}

		/// <summary>
		/// Maps the stored number-type code 1, 2 or 3; any other value, including null, throws.
		/// </summary>
		private static CadastralNumberType GetCadastralNumberType(Int32? numType)
		{
			switch (numType)
			{
				case 1:  return CadastralNumberType.OldNumber;
				case 2:  return CadastralNumberType.Uncadastre;
				case 3:  return CadastralNumberType.Cadastre;
				default: throw new UnexpectedValueException(numType);
			}
		}

		/// <summary>
		/// Creates TCadastralNumberBase through the no-argument CreateInstance, so that type must
		/// be a concrete class with a public parameterless constructor.
		/// </summary>
		private TCadastralNumberBase GetCadastralNumber<TCadastralNumberBase, TCadastralNumberType>(CadastralNumberType numberType, String number)
			where TCadastralNumberBase : class, ICadastralNumberBase<TCadastralNumberType>
			where TCadastralNumberType : struct
		{
			var cadastralNumber = CreateInstance<TCadastralNumberBase>();
			// Converts between the two enums by number, not by name.
			cadastralNumber.NumberType = GetCadastralNumberType<TCadastralNumberType>(numberType);
			cadastralNumber.Number = number;

			return cadastralNumber;
		}

		/// <summary>
		/// Casts via Int32, so the target enum must give the same numbers to the same meanings as
		/// CadastralNumberType and have an Int32 underlying type, or unboxing throws.
		/// </summary>
		private static TCadastralNumberType GetCadastralNumberType<TCadastralNumberType>(CadastralNumberType numberType) where TCadastralNumberType : struct
		{
			return (TCadastralNumberType)(Object)(Int32)numberType;
		}

		/// <summary>
		/// Collects both missing-field errors at once and attaches the protocol only when there is
		/// at least one; returns true when both fields are present.
		/// </summary>
		private static Boolean CheckCadastralNumber(Protocol parentProtocol, Int32? numType, String num)
		{
			var protocol = new Protocol("Объект");

			if (numType == null)
				protocol.Errors.Add("Необходимо заполнить поле \"Тип номера\"");

			if (string.IsNullOrWhiteSpace(num))
				protocol.Errors.Add("Необходимо заполнить поле \"Номер\"");

			if (protocol.HasErrors)
			{
				parentProtocol.InnerProtocols.Add(protocol);
			}

			return !protocol.HasErrors;
		}

		/// <summary>
		/// Looks up the class registered for the object type in the subclass dictionary.
		/// </summary>
		private Type GetCadastralNumberType(XmlObjectType objectType)
		{
			var classAsDictionary = GetCadastralNumberTypesDict();

			if (classAsDictionary.TryGetValue(objectType, out var exampleType))
				return exampleType;

			throw GetUnknownObjectTypeException(objectType);
		}

		/// <summary>
		///     Получить объект "O_ObjectPhysicalProperties".
		/// </summary>
		protected TObjectPhysicalProperties GetPhysicalProperties<TObjectPhysicalProperties, TPhysicalValue, TDUnitType, TPhysicalValueType>(DataSet data)
			where TObjectPhysicalProperties : class, IObjectPhysicalProperties<TPhysicalValue, TDUnitType, TPhysicalValueType>, new()
			where TPhysicalValue : IPhysicalValue<TDUnitType, TPhysicalValueType>
			where TDUnitType : struct
			where TPhysicalValueType : struct
		{
			// Physical properties come from table 2; no rows gives null, not an empty Items list.
			var physicalProperties = GetPhysicalValues<TPhysicalValue, TDUnitType, TPhysicalValueType>(data);

			if (physicalProperties == null || physicalProperties.Count == 0)
				return null;

			var objektPhysicalProperties = new TObjectPhysicalProperties
			{
				Items = physicalProperties
			};

			return objektPhysicalProperties;
		}

		/// <summary>
		/// Turns each row of table 2 into a physical value, whose class depends on prop_type. Every
		/// row must have prop_type, unit_type_code and value columns; an unknown prop_type throws.
		/// </summary>
		private List<TPhysicalValue> GetPhysicalValues<TPhysicalValue, TDUnitType, TPhysicalValueType>(DataSet data)
			where TPhysicalValue : IPhysicalValue<TDUnitType, TPhysicalValueType>
			where TDUnitType : struct
			where TPhysicalValueType : struct
		{
			// An empty table returns null, which GetPhysicalProperties treats as no properties.
			if (data.Tables[2].Rows.Count == 0)
				return null;

			// The capacity is sized to the row count, because each row produces exactly one value.
			var list = new List<TPhysicalValue>(data.Tables[2].Rows.Count);
			foreach (var row in data.Tables[2].Rows.Cast<DataRow>())
			{
				// prop_type picks both the physical value kind and the concrete class to create.
				var rawValue = row["prop_type"].To<Int32>();
				var rawUnitType = row["unit_type_code"].To<String>();
				var value = row["value"].To<Decimal>();

				// Example: prop_type 1 becomes PhysicalValueType.Area.
				var physicalValueType = GetPhysicalValueType(rawValue);
				// The unit code is mapped through the unit enum's XML values into a nullable unit
				// type.
				var unitType = rawUnitType.GetEnumValueByXmlEnumValue<TDUnitType?>();

				// Throws when the subclass dictionary has no class for that kind.
				var converted = CreatePhysicalValue<TPhysicalValue, TDUnitType, TPhysicalValueType>(physicalValueType);

				// The same number-based cast as for cadastral numbers, so the target enum must
				// share numbering with PhysicalValueType.
				converted.Type = GetPhysicalValueType<TPhysicalValueType>(physicalValueType);
				converted.UnitType = unitType;
				converted.Value = value;

				list.Add(converted);
			}

			return list;
		}

		/// <summary>
		/// Ковертировать значение енама в енам.
		/// </summary>
		private static TPhysicalValueType GetPhysicalValueType<TPhysicalValueType>(PhysicalValueType value) where TPhysicalValueType : struct
		{
			// The target enum needs an Int32 underlying type and the same numbering, or unboxing
			// throws InvalidCastException.
			return (TPhysicalValueType)(Object)(Int32)value;
		}

		/// <summary>
		/// Ковертировать код типа параметра в енам.
		/// </summary>
		private static PhysicalValueType GetPhysicalValueType(Int32 value)
		{
			// Accepts codes 1 through 8; for example 6 is Length, and 9 or 0 throws
			// UnexpectedValueException.
			switch (value)
			{
				case 1:  return PhysicalValueType.Area;
				case 2:  return PhysicalValueType.Radius;
				case 3:  return PhysicalValueType.VolumeMerit;
				case 4:  return PhysicalValueType.Light;
				case 5:  return PhysicalValueType.Temperature;
				case 6:  return PhysicalValueType.Length;
				case 7:  return PhysicalValueType.Height;
				case 8:  return PhysicalValueType.Depth;
				default: throw new UnexpectedValueException(value);
			}
		}

		/// <summary>
		///     Создать объект физического свойства.
		/// </summary>
		private TPhysicalValue CreatePhysicalValue<TPhysicalValue, TDUnitType, TPhysicalValueType>(PhysicalValueType physicalValueType)
			where TPhysicalValue : IPhysicalValue<TDUnitType, TPhysicalValueType>
			where TDUnitType : struct
			where TPhysicalValueType : struct
		{
			// Picks the concrete class for this kind from the subclass mapping before
			// instantiating it.
			var exampleType = GetPhysicalValueObjType(physicalValueType);

			return CreateInstance<TPhysicalValue>(exampleType);
		}

		/// <summary>
		/// Throws for kinds the subclass does not map.
		/// </summary>
		private Type GetPhysicalValueObjType(PhysicalValueType physicalValueType)
		{
			var classAsDictionary = GetPhysicalValueObjTypeDict();

			if (classAsDictionary.TryGetValue(physicalValueType, out var exampleType))
				return exampleType;

			throw GetUnknownPhysicalValueTypeException(physicalValueType);
		}

		/// <summary>
		/// Schema name used by CheckObjectByXsd; supplied by the subclass.
		/// </summary>
		protected abstract String OBJECT_XSD { get; }

		/// <summary>
		///     Возвращает список соответствия между типами объектов и типами кадастровых номеров.
		/// </summary>
		protected abstract Dictionary<XmlObjectType, Type> GetCadastralNumberTypesDict();

		/// <summary>
		/// Must map each PhysicalValueType that may appear in table 2 to a concrete class.
		/// </summary>
		protected abstract Dictionary<PhysicalValueType, Type> GetPhysicalValueObjTypeDict();

		/// <summary>
		///     Возвращает список соответствия между типами объектов и классами объектов.
		/// </summary>
		protected abstract Dictionary<XmlObjectType, Type> GetObjectTypesDict();

		/// <summary>
		///     Получить структуру компонентов объекта.
		/// </summary>
		private static ObjectComponent GetObjectComponents(XmlObjectType objectType)
		{
			// Rebuilt on every call. BasicObject, EGRNRequestObject and Object get all three
			// components; InterdepObject gets Address only and PikObject gets PhysicalProperties
			// only.
			var dict = new Dictionary<XmlObjectType, ObjectComponent> 
			{ 
				{ XmlObjectType.BasicObject, ObjectComponent.CustomTypeDesc | ObjectComponent.Address | ObjectComponent.PhysicalProperties }, 
				{ XmlObjectType.EGRNRequestObject, ObjectComponent.CustomTypeDesc | ObjectComponent.Address | ObjectComponent.PhysicalProperties }, 
				{ XmlObjectType.InterdepObject, ObjectComponent.Address }, 
				{ XmlObjectType.Object, ObjectComponent.CustomTypeDesc | ObjectComponent.Address | ObjectComponent.PhysicalProperties }, 
				{ XmlObjectType.PikObject, ObjectComponent.PhysicalProperties } 
			};

			if (dict.TryGetValue(objectType, out var component))
				return component;

			throw GetUnknownObjectTypeException(objectType);
		}

		/// <summary>
		///     Получить тип объекта для создания объекта.
		/// </summary>
		private Type GetObjectType(XmlObjectType objectType)
		{
			// Fetches the subclass mapping from object type to class on every call.
			var classAsDictionary = GetObjectTypesDict();

			if (classAsDictionary.TryGetValue(objectType, out var exampleType))
				return exampleType;

			throw GetUnknownObjectTypeException(objectType);
		}

		/// <summary>
		/// Protected so subclasses can report unknown object types with the same message.
		/// </summary>
		protected static Exception GetUnknownObjectTypeException(XmlObjectType objectType)
		{
			return new Exception($"Неизвестный тип объекта {objectType}.");
		}

		/// <summary>
		/// Raised when a physical value kind has no class in GetPhysicalValueObjTypeDict.
		/// </summary>
		private static Exception GetUnknownPhysicalValueTypeException(PhysicalValueType type)
		{
			return new Exception($"Неизвестный тип физического свойства {type}.");
		}

		#endregion

		#region RequestEGRN

		/// <summary>
		/// Schema name used to validate the request object before statement.xml is written.
		/// </summary>
		protected abstract String REQUEST_EGRN_XSD { get; }

		/// <summary>
		///     Получить объект "EGRNRequestEGRN".
		/// </summary>
		protected abstract Task<IEGRNRequest> GetEgrnRequestEGRNAsync(Protocol parentProtocol, Smev3OutData outData, CancellationToken cancellationToken);

		/// <summary>
		///     Проверить удостоверенность подписи заявителя.
		/// </summary>
		protected static Boolean CheckGenuinenessOfSignature(Protocol parentProtocol, String surname, String firstname, DateTime? dateGenuineness, String innNotary)
		{
			// Collects all missing-field errors into one protocol and attaches it only when there
			// are errors. Example: surname and date given but first name and notary INN blank give
			// two errors and false. Patronymic is not required.
			var protocol = new Protocol("Заверение подлинности подписи заявителя (представителя заявителя)");

			if (string.IsNullOrWhiteSpace(surname))
				protocol.Errors.Add("Необходимо заполнить поле \"Фамилия\"");

			if (string.IsNullOrWhiteSpace(firstname))
				protocol.Errors.Add("Необходимо заполнить поле \"Имя\"");

			if (dateGenuineness == null)
				protocol.Errors.Add("Необходимо заполнить поле \"Дата заверения\"");

			if (string.IsNullOrWhiteSpace(innNotary))
				protocol.Errors.Add("Необходимо заполнить поле \"ИНН нотариуса\"");

			if (protocol.HasErrors)
			{
				parentProtocol.InnerProtocols.Add(protocol);
			}

			return !protocol.HasErrors;
		}

		/// <summary>
		///     Получить ссылки на истребуемые документы.
		/// </summary>
		/// <typeparam name="TRequestDocument">Тип документа.</typeparam>
		/// <typeparam name="TDRequestDocument">Тип документа-запроса.</typeparam>
		protected async Task<List<TRequestDocument>> GetRequestDocumentsAsync<TRequestDocument, TDRequestDocument>
			(Protocol parentProtocol, Smev3OutData outData, DataSet data, Int32 tableIndex, CancellationToken cancellationToken)
			where TRequestDocument : class, IRequestDocument<TDRequestDocument>
			where TDRequestDocument : struct
		{
			// Reads document links from the link_doc column of the table at tableIndex; an empty
			// table returns null.
			if (data.Tables[tableIndex].Rows.Count == 0)
				return null;

			var links = data.Tables[tableIndex].Rows.Cast<DataRow>()
				.Select(row => row["link_doc"].To<Int32>())
				.ToList();

			var doc = await GetEgrnDocAsync<TRequestDocument>(parentProtocol, outData, links, cancellationToken)
				.ConfigureAwait(false);

			// Only the loaded documents are kept; the string keys from GetObjectAsync are dropped.
			return doc.Select(pair => pair.Value).ToList();
		}

		/// <summary>
		///     Получить уведомление запроса ЕГРН.
		/// </summary>
		/// <typeparam name="TRequestEGRNNotification">Тип уведомления запроса ЕГРН</typeparam>
		protected static TRequestEGRNNotification GetTRequestEGRNNotification<TRequestEGRNNotification>(DataSet data)
			where TRequestEGRNNotification : IRequestEGRNNotification, new()
		{
			var result = new TRequestEGRNNotification
			{
				ObjectCadastralNumber = data.GetCellValue(0, 0, "notification_cad_num").To<String>()
			};

			return result;
		}

		/// <summary>
		///     Получить примечания заявки ЕГРН.
		/// </summary>
		/// <typeparam name="TNote">Тип примечания</typeparam>
		protected static List<TNote> GetEgrnRequestDetailsNote<TNote>(DataSet data) where TNote : INote, new()
		{
			// Request notes come from table 7 of the request data set.
			return GetNotes<TNote>(data, 7);
		}

		/// <summary>
		///     Получить соглашения о согласие заявки ЕГРН.
		/// </summary>
		protected static TEGRNRequestAgreements GetEgrnRequestAgreements<TEGRNRequestAgreements, TDPersDataAgreements, TDActualDataAgreements, TDQualityOfServiceAgreements>
			(DataSet data)
			where TEGRNRequestAgreements : class, IBasicStatementAgreements<TDPersDataAgreements, TDActualDataAgreements, TDQualityOfServiceAgreements>, new()
			where TDPersDataAgreements : struct
			where TDActualDataAgreements : struct
			where TDQualityOfServiceAgreements : struct
		{
			// Both agreement codes are mapped by XML enum values into nullable enums, so a blank
			// code leaves that agreement null.
			var result = new TEGRNRequestAgreements
			{
				PersDataProcessingAgreement = data.GetCellValue(0, 0, "person_data_processing_agreement_code").To<String>().GetEnumValueByXmlEnumValue<TDPersDataAgreements?>(),
				ActualDataAgreement = data.GetCellValue(0, 0, "actual_data_agreement_code").To<String>().GetEnumValueByXmlEnumValue<TDActualDataAgreements?>()
			};

			// When quality_of_service is false, the telephone number and the service-quality
			// agreement are left unset.
			var isQualityOfService = data.GetCellValue(0, 0, "quality_of_service").To<Boolean>();

			if (isQualityOfService)
			{
				result.QualityOfServiceTelephoneNumber = data.GetCellValue(0, 0, "quality_of_service_telephone_number").To<String>();

				var qualityOfServiceAgreement = data.GetCellValue(0, 0, "quality_of_service_agreement_code").To<String>();

				// A blank agreement code keeps QualityOfServiceAgreement unset while the telephone
				// number is still copied.
				if (!String.IsNullOrWhiteSpace(qualityOfServiceAgreement))
				{
					result.QualityOfServiceAgreement = qualityOfServiceAgreement.GetEnumValueByXmlEnumValue<TDQualityOfServiceAgreements?>();
				}
			}

			return result;
		}

		/// <summary>
		///     Получить период.
		/// </summary>
		protected TPeriod GetPeriod<TPeriod, TPeriodType, TInterval>(Protocol parentProtocol, DataSet data, PeriodType? periodType,
		                                                     String dateColumn, String dateEndColumn, String dateStartColumn,
		                                                     String dateBeginIntervalColumn, String dateEndIntervalColumn)
			where TPeriod : class, IBasePeriod<TPeriodType>
			where TPeriodType : struct
			where TInterval : IInterval, new()
		{
			var protocol = new Protocol(parentProtocol, "Период");

			if (periodType == null)
			{
				// With no period type there is nothing to build; the error is recorded and null
				// returned.
				return AddPeriodError<TPeriod>(protocol, "Не указан тип периода");
			}

			var period = CreateInstance<TPeriod>();
			period.PeriodType = GetPeriodType<TPeriodType>((Int32)periodType.Value);

			switch (periodType)
			{
				// Each case reads only its own column, so the other column names passed in may be
				// anything for that call.
				case PeriodType.DateValue:
				{
					var date = data.GetCellValue(0, 0, dateColumn).To<DateTime?>();

					// A missing date gives null and an error rather than a period without a value.
					if (date == null)
						return AddPeriodError<TPeriod>(protocol, "Не указана дата");

					period.Period = date.Value;
					break;
				}
				// Same pattern as DateValue but reads the end-date column.
				case PeriodType.DateEnd:
				{
					var dateEnd = data.GetCellValue(0, 0, dateEndColumn).To<DateTime?>();

					if (dateEnd == null)
						return AddPeriodError<TPeriod>(protocol, "Не указана дата");

					period.Period = dateEnd.Value;
					break;
				}
				// Same pattern again, using the start-date column.
				case PeriodType.DateStart:
				{
					var dateStart = data.GetCellValue(0, 0, dateStartColumn).To<DateTime?>();

					if (dateStart == null)
						return AddPeriodError<TPeriod>(protocol, "Не указана дата");

					period.Period = dateStart.Value;
					break;
				}
				// An interval needs both ends; either missing gives null with a message naming
				// which end is absent.
				case PeriodType.Interval:
				{
					var dateBeginInterval = data.GetCellValue(0, 0, dateBeginIntervalColumn).To<DateTime?>();

					if (dateBeginInterval == null)
						return AddPeriodError<TPeriod>(protocol, "Не указана дата начала");

					var dateEndInterval = data.GetCellValue(0, 0, dateEndIntervalColumn).To<DateTime?>();

					if (dateEndInterval == null)
						return AddPeriodError<TPeriod>(protocol, "Не указана дата конца");

					// The ends are copied as given; their order is not checked here.
					var interval = new TInterval
					{
						DateStart = dateBeginInterval.Value,
						DateEnd = dateEndInterval.Value
					};

					period.Period = interval;
					break;
				}

				// Any period type outside the four handled values gives null with an error, even
				// though PeriodType was already set on the created object.
				default:
					return AddPeriodError<TPeriod>(protocol, "Некорректный тип периода");
			}

			return period;
		}

		/// <summary>
		/// Unboxes the period number straight into TPeriodType, so that enum must have an Int32
		/// underlying type and numbering that matches PeriodType.
		/// </summary>
		private static TPeriodType GetPeriodType<TPeriodType>(Int32 value) where TPeriodType : struct
		{
			return (TPeriodType)(Object)value;
		}

		/// <summary>
		/// Returns null typed as T so that callers can record the error and return in one
		/// statement.
		/// </summary>
		private static T AddPeriodError<T>(Protocol protocol, String error) where T : class
		{
			protocol.Errors.Add(error);
			return null;
		}

		#endregion

		#region Common notes

		/// <summary>
		///     Получить примечания.
		/// </summary>
		/// <typeparam name="TNote">Тип примечания</typeparam>
		protected static List<TNote> GetNotes<TNote>(DataSet data, Int32 tableIndex) where TNote : INote, new()
		{
			// An empty table yields null rather than an empty list; otherwise each row's code and
			// text become one note, in row order.
			if (data.Tables[tableIndex].Rows.Count == 0)
				return null;

			var notes = data.Tables[tableIndex].Rows.Cast<DataRow>()
				.Select(row => new TNote
				{
					Code = row["code"].To<String>(),
					Text = row["text"].To<String>()
				})
				.ToList();

			return notes;
		}

		#endregion

		#region Subject

		/// <summary>
		/// Pairs a created subject with a subject type value chosen by the caller.
		/// </summary>
		protected class SubjectObj<TSubject, TSubjectType>
			where TSubject : ISubject
			where TSubjectType : struct
		{
			public TSubject Subject { get; set; }

			public TSubjectType SubjectType { get; set; }
		}

		/// <summary>
		///     Получить субъекты из БД по ID.
		/// </summary>
		/// <typeparam name="TSubject">Тип обрабатываемого субъекта.</typeparam>
		protected async Task<Dictionary<String, TSubject>> GetEgrnSubjectAsync<TSubject>(Protocol parentProtocol, Smev3OutData outData,
		                                                                       List<Int32> links, CancellationToken cancellationToken)
			where TSubject : ISubject
		{
			// Subjects come from the "EGRN_SUBJECT" data set; each row's xml_type picks its class
			// and components.
			var getEditOutcome = CreateGetEditOutcomeSubject(outData);

			return await getEditOutcome.GetObjectAsync<TSubject>(parentProtocol, links, (protocol, dataSource, data, ct) => CreateSubjectObjectAsync<TSubject>(protocol, outData, data, ct), cancellationToken)
				.ConfigureAwait(false);
		}

		/// <summary>
		///     Получить субъект из БД по ID.
		/// </summary>
		/// <typeparam name="TSubject">Тип обрабатываемого субъекта.</typeparam>
		protected async Task<TSubject> GetEgrnSubjectAsync<TSubject>(Protocol parentProtocol, Smev3OutData outData, Int32 link, CancellationToken cancellationToken)
			where TSubject : ISubject
		{
			// Single-link subject load with the same factory callback.
			var getEditOutcome = CreateGetEditOutcomeSubject(outData);

			return await getEditOutcome.GetObjectAsync<TSubject>(parentProtocol, link, (protocol, dataSource, data, ct) => CreateSubjectObjectAsync<TSubject>(protocol, outData, data, ct), cancellationToken)
				.ConfigureAwait(false);
		}

		private GetEditOutcome CreateGetEditOutcomeSubject(Smev3OutData outData)
		{
			// Key of the data set that supplies subject rows.
			return Deps.GetEditOutcomeFactory(outData.DataSource, "EGRN_SUBJECT");
		}

		/// <summary>
		///     Создать объект субъекта по ID из БД.
		/// </summary>
		/// <typeparam name="TSubject">Тип обрабатываемого субъекта.</typeparam>
		private async Task<TSubject> CreateSubjectObjectAsync<TSubject>(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
			where TSubject : ISubject
		{
			// Reads xml_type as XmlSubjectType; a number with no entry in either lookup throws.
			var subjectType = GetXmlType<XmlSubjectType>(data);

			// создать объект субъекта
			var subject = CreateSubject<TSubject>(subjectType);

			// заполнить объект субъекта
			await FillEgrnSubjectAsync(parentProtocol, outData, data, subject, subjectType, cancellationToken).ConfigureAwait(false);

			return subject;
		}

		/// <summary>
		///     Создать объект субъекта.
		/// </summary>
		/// <typeparam name="TSubject">Тип обрабатываемого субъекта.</typeparam>
		private TSubject CreateSubject<TSubject>(XmlSubjectType subjectType)
			where TSubject : ISubject
		{
			// Throws for subject types missing from GetSubjectTypesDict.
			var exampleType = GetSubjectType(subjectType);
			var subject = CreateInstance<TSubject>(exampleType);

			return subject;
		}

		/// <summary>
		///     Заполнить объект субъекта.
		/// </summary>
		private async Task FillEgrnSubjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, ISubject subject, XmlSubjectType subjectType, CancellationToken cancellationToken)
		{
			// Example: Country expands to the single Country flag, so only that part is filled.
			var subjectComponent = GetSubjectComponents(subjectType);
			var components = subjectComponent.GetFlags();

			await FillEgrnSubjectAsync(parentProtocol, outData, data, subject, components, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Implemented by the subclass to read the columns belonging to each flag it receives.
		/// </summary>
		protected abstract Task FillEgrnSubjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, ISubject subject,
		                                             IEnumerable<SubjectComponent> components, CancellationToken cancellationToken);

		/// <summary>
		///     Признаки наличия свойств для различных компонентов субъекта.
		/// </summary>
		[Flags]
		protected enum SubjectComponent
		{
			/// <summary>
			/// One bit per subject part; organisation, person and territory parts share one enum,
			/// and GetSubjectComponents picks the relevant subset.
			/// </summary>
			Name = 0x1,
			Kpp = 0x2,
			OrgParams = 0x4,
			OrgRegDoc = 0x8,
			OrgAdr = 0x10,
			OrgPreviousData = 0x20,
			Ogrn = 0x40,
			OrgInn = 0x80,
			RegDate = 0x100,
			Fio = 0x200,
			Sex = 0x400,
			BirthDate = 0x800,
			BirthPlace = 0x1000,
			PersonDoc = 0x2000,
			PersonAdr = 0x4000,
			Citizenship = 0x8000,
			Snils = 0x10000,
			PersonInn = 0x20000,
			PersonPreviousData = 0x40000,
			Registrator = 0x80000,
			Country = 0x100000,
			Subject = 0x200000
		}

		/// <summary>
		/// Rebuilt on every call. Organisation types draw from Name to OrgPreviousData, persons
		/// from Fio to PersonPreviousData, registrars add Registrator, and City, Country and
		/// RFSubject each get one flag.
		/// </summary>
		private static SubjectComponent GetSubjectComponents(XmlSubjectType subjectType)
		{
			var subjectDict = new Dictionary<XmlSubjectType, SubjectComponent>
			{
				{ XmlSubjectType.BasicOrganization, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.OrgParams | SubjectComponent.OrgRegDoc | SubjectComponent.OrgAdr | SubjectComponent.OrgPreviousData }, 
				{ XmlSubjectType.EGRNRequestOrganization, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.OrgParams | SubjectComponent.OrgRegDoc | SubjectComponent.OrgAdr | SubjectComponent.OrgPreviousData }, 
				{ XmlSubjectType.InterdepOrganization, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.OrgParams | SubjectComponent.OrgRegDoc | SubjectComponent.OrgAdr | SubjectComponent.OrgPreviousData }, 
				{ XmlSubjectType.Organization, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.OrgParams }, 
				{ XmlSubjectType.BasicOtherSubject, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.Ogrn | SubjectComponent.OrgInn | SubjectComponent.RegDate }, 
				{ XmlSubjectType.EGRNRequestOtherSubject, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.Ogrn | SubjectComponent.OrgInn | SubjectComponent.RegDate }, 
				{ XmlSubjectType.OtherSubject, SubjectComponent.Name | SubjectComponent.Ogrn | SubjectComponent.OrgInn }, 
				{ XmlSubjectType.BasicPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn | SubjectComponent.PersonPreviousData }, 
				{ XmlSubjectType.BasicRegistrar, SubjectComponent.Fio | SubjectComponent.PersonDoc | SubjectComponent.Snils }, 
				{ XmlSubjectType.StructRegistrar, SubjectComponent.Fio | SubjectComponent.PersonDoc | SubjectComponent.Snils | SubjectComponent.Registrator }, 
				{ XmlSubjectType.Registrar, SubjectComponent.Fio | SubjectComponent.PersonDoc | SubjectComponent.Snils | SubjectComponent.Registrator }, 
				{ XmlSubjectType.EGRNRequestOwner, SubjectComponent.Fio | SubjectComponent.BirthDate | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Snils | SubjectComponent.PersonPreviousData }, 
				{ XmlSubjectType.EGRNRequestPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonPreviousData }, 
				{ XmlSubjectType.EGRNRequestPreviligedPerson, SubjectComponent.Fio | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonPreviousData }, 
				{ XmlSubjectType.InterdepPreviligedPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn | SubjectComponent.PersonPreviousData }, 
				{ XmlSubjectType.Person, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn | SubjectComponent.PersonPreviousData }, 
				{ XmlSubjectType.StrictPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils }, 
				{ XmlSubjectType.PersonForm2, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils }, 
				{ XmlSubjectType.PreviligedPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn }, 
				{ XmlSubjectType.PreviligedPersonForm2, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn }, 
				{ XmlSubjectType.City, SubjectComponent.Name }, 
				{ XmlSubjectType.Country, SubjectComponent.Country }, 
				{ XmlSubjectType.RFSubject, SubjectComponent.Subject } 
			};

			// An unmapped number, for example 24, reaches the exception.
			if (subjectDict.TryGetValue(subjectType, out var component))
				return component;

			throw GetUnknownSubjectTypeException(subjectType);
		}

		/// <summary>
		///     тип субъекта объекта параметров права собственности.
		/// </summary>
		protected enum EGRNRequestOwnerParamsSubjectType
		{
			/// <summary>
			/// Unlike the xml_type enums, numbering starts at 0 here.
			/// </summary>
			EGRNRequestOwner = 0,
			EGRNRequestOrganization = 1,
			Country = 2,
			RFSubject = 3,
			City = 4
		}

		/// <summary>
		/// Numbers stored in the xml_type column of a subject row, unboxed directly by GetXmlType.
		/// </summary>
		protected enum XmlSubjectType
		{
			BasicOrganization = 1,
			EGRNRequestOrganization = 2,
			InterdepOrganization = 3,
			Organization = 4,
			BasicOtherSubject = 5,
			EGRNRequestOtherSubject = 6,
			OtherSubject = 7,
			BasicPerson = 8,
			BasicRegistrar = 9,
			StructRegistrar = 10,
			Registrar = 11,
			EGRNRequestOwner = 12,
			EGRNRequestPerson = 13,
			EGRNRequestPreviligedPerson = 14,
			InterdepPreviligedPerson = 15,
			Person = 16,
			StrictPerson = 17,
			PersonForm2 = 18,
			PreviligedPerson = 19,
			PreviligedPersonForm2 = 20,
			City = 21,
			Country = 22,
			RFSubject = 23
		}

		/// <summary>
		/// The parameter holds a subject type; the class comes from the subclass mapping.
		/// </summary>
		private System.Type GetSubjectType(XmlSubjectType docType)
		{
			var classAsDictionary = GetSubjectTypesDict();

			if (classAsDictionary.TryGetValue(docType, out var exampleType))
				return exampleType;

			throw GetUnknownSubjectTypeException(docType);
		}

		/// <summary>
		/// Shared by the component and class lookups for subjects.
		/// </summary>
		private static Exception GetUnknownSubjectTypeException(XmlSubjectType docType)
		{
			return new Exception($"Неизвестный тип субъекта {docType}.");
		}

		/// <summary>
		///     Имя схемы для проверки файлов по XSD.
		/// </summary>
		protected virtual String SUBJECT_XSD { get; }

		/// <summary>
		/// Must map each XmlSubjectType found in the data to a concrete class implementing the
		/// requested subject interface.
		/// </summary>
		protected abstract Dictionary<XmlSubjectType, System.Type> GetSubjectTypesDict();

		#endregion
	}
}
