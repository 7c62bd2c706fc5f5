/*
 * Unpacks a base64 zip attachment from a request's application document into a per-request folder
 * under the user profile, uploads each listed file and its detached .sig through the file loader
 * set up by the constructor, and adds a row per file and type to a caller's DataTable. The file
 * list comes from a name-to-types collection or, when none is given, from the AppliedDocuments of
 * an XML file unpacked beside the zip. Signatures are checked before a row is completed,
 * EnsureInsideFolder checks every path built from request data, and a finally block deletes the
 * work folder.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.Pkcs;
using System.Xml;
using Allabex.Core;
using Allabex.Core.Chips.Archivers;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Images;
using Allabex.Smev.DomainObjects;
using Allabex.Smev.Exceptions;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev
{
    /// <summary>
    /// Cервис работы с Web сервером и его функциями SMEV
    /// </summary>
    public class SmevServiceWithAttachment : SmevService
    {
        /// <summary>
        /// Namespace for the AppliedDocuments, AppliedDocument, URL, CodeDocument and Name lookups
        /// inside the unpacked XML file; elements in any other namespace are not found, and that
        /// branch then adds no rows.
        /// </summary>
        private const string SMEV_REQUEST_NAMESPACE = "http://smev.gosuslugi.ru/request/rev111111";

        /// <summary>
        /// Root folder computed once from the application's startup path; each request gets a
        /// subfolder named by its RequestCode, which is created and removed per call.
        /// </summary>
        private readonly string m_profilePath;
        /// <summary>
        /// Assigned in the constructor, which throws rather than leave it null; every upload in
        /// ProcessAppDocumentElement goes through it.
        /// </summary>
        private FileLoader m_fileLoader;

        /// <summary>
        /// Bit flags for MoveFileEx, combined with bitwise OR; both calls below pass
        /// ReplaceExisting alone.
        /// </summary>
        [Flags]
        public enum MoveFileFlags
        {
            None = 0,
            ReplaceExisting = 1,
            CopyAllowed = 2,
            DelayUntilReboot = 4,
            WriteThrough = 8,
            CreateHardlink = 16,
            FailIfNotTrackable = 32
        }

        /// <summary>
        /// Native Windows move. SetLastError = true lets the failure paths read the error code with
        /// Marshal.GetLastWin32Error right after a false return.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags);

        public SmevServiceWithAttachment()
        {
            m_profilePath = PathHelper.GetUserProfilePath(ApplicationContext.Current.StartupPath);

            // Existence is checked first because the ConnectionStrings indexer returns null for an
            // unknown name, and reading ConnectionString from it would throw a
            // NullReferenceException instead of this logged message.
            if (!ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>().Any(settings => settings.Name == "UploadServiceUrl"))
            {
                var exception = new Exception("Не удалось считать настройку \"UploadServiceUrl\"");
                Logger.Error(exception.Message, exception);
                throw exception;
            }
            string uploadServiceUrl = ConfigurationManager.ConnectionStrings["UploadServiceUrl"].ConnectionString;

            // Storage is the upload service at the configured URL, keyed by the ServiceCode
            // inherited from SmevService.
            var imagesSettings = new ImagesSettings(ImagesSettings.StorageTypes.Service, uploadServiceUrl, ServiceCode);
            // Initialize runs before Get, so the loader obtained below is built from these
            // settings.
            FileLoader.Initialize(null, imagesSettings);

            if (m_fileLoader == null)
            {
                m_fileLoader = FileLoader.Get(null);
            }

            // If no loader is available the constructor logs and throws, so no instance exists
            // without one.
            if (m_fileLoader == null)
            {
                var exception = new Exception("Не удалось проинициализировать загрузчик файлов");
                Logger.Error(exception.Message, exception);
                throw exception;
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and throws XmlDataException unless path lies below
        /// basePath, compared ignoring case. A null or empty base stands for the current directory.
        /// A path equal to the base itself fails, since the base always carries a trailing
        /// separator.
        /// </summary>
        private static void EnsureInsideFolder(string basePath, string path)
        {
            // Exactly one trailing separator is kept so prefixes match whole folder names: with
            // base C:\p\ab the path C:\p\abc\f fails, while C:\p\ab\f passes. GetFullPath also
            // resolves "..": C:\p\ab\..\x becomes C:\p\x and fails.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new XmlDataException(string.Format("Недопустимое имя \"{0}\".", path));
            }
        }

        /// <summary>
        /// Requires RequestCode and a non-empty BinaryData in SmevNameSpace, and a table with NUM,
        /// NAME, TYPE, DATA and SIGN columns; SIGN_INFO is filled only when present. Rows already
        /// added stay in the table if a later step throws.
        /// </summary>
        protected void ProcessAppDocumentElement(XmlElement appDocument, DataTable table, NameValueCollection description)
        {
            // Longest stem kept for a file name taken from CodeDocument; the extra 4 in the check
            // below leaves room for an extension such as ".pdf".
            const int maxLength = 30;

            XmlElement requestCodeElement = appDocument.GetElementByTagName("RequestCode", SmevNameSpace);
            if (requestCodeElement == null) throw new Exception("Отсутствует элемент RequestCode");

            XmlElement binaryDataElement = appDocument.GetElementByTagName("BinaryData", SmevNameSpace);
            if (binaryDataElement == null || binaryDataElement.InnerText.IsNullOrEmpty()) throw new Exception("Отсутствует элемент BinaryData");

            // RequestCode names both the work folder and the zip; a code such as "..\x" resolves
            // outside the profile folder and is rejected before anything is deleted or written.
            string profilePath = Path.Combine(m_profilePath, requestCodeElement.InnerText);
            EnsureInsideFolder(m_profilePath, profilePath);
            // The separator is a literal backslash: for RequestCode R1 the zip is
            // <profile>\R1\R1.zip, and the XML branch later gets <profile>\R1\R1.xml by swapping
            // the last four characters.
            string zipFilePath = string.Format(@"{0}\{1}.zip", profilePath, requestCodeElement.InnerText);

            try
            {
                // Row number shared by every file and type in this call, starting at 1 and
                // advancing only when a row is completed.
                int i = 1;
                // Leftovers from an earlier call with the same code are removed so the archive
                // unpacks into an empty folder.
                if (Directory.Exists(profilePath))
                {
                    Directory.Delete(profilePath, true);
                }

                Directory.CreateDirectory(profilePath);

                // Invalid base64 makes FromBase64String throw FormatException; the finally block
                // still removes the folder.
                File.WriteAllBytes(zipFilePath, Convert.FromBase64String(binaryDataElement.InnerText));

                var zipArchiver = new ZipBuiltinArchiver { Extension = ".zip" };
                zipArchiver.UnPack(zipFilePath, profilePath);
                // Each key is a file name and GetValues returns all of its types, so a file listed
                // with two types gets two rows and is uploaded twice.
                if (description != null)
                    foreach (var fileName in description.AllKeys)
                    {
                        // Names come from the caller, so they are checked against the work folder
                        // before any existence test or read.
                        EnsureInsideFolder(profilePath, Path.Combine(profilePath, fileName));
                        // Names missing from the archive are skipped without a row and without
                        // advancing the number.
                        if (!File.Exists(Path.Combine(profilePath, fileName))) continue;
                        var types = description.GetValues(fileName);
                        if (types == null) continue;
                        foreach (var type in types)
                        {
                            var row = table.AddNewRow("", null);
                            row["NUM"] = i;
                            row["NAME"] = fileName;
                            row["TYPE"] = type;

                            var fileInfo = new FileInfo(Path.Combine(profilePath, fileName));
                            // An empty file aborts the whole call, not only this row; the row just
                            // added remains in the table without DATA.
                            if (fileInfo.Length == 0)
                            {
                                throw new Exception(string.Format("Файл вложения {0} пуст.", fileName));
                            }

                            string saveFilePath = m_fileLoader.Upload(Path.Combine(profilePath, fileName));
                            row["DATA"] = saveFilePath;

                            // Detached signature convention: the signature of a.pdf is expected in
                            // a.pdf.sig in the same folder.
                            string signatureFileName = fileName + ".sig";
                            if (File.Exists(Path.Combine(profilePath, signatureFileName)))
                            {
                                saveFilePath = m_fileLoader.Upload(Path.Combine(profilePath, signatureFileName));
                                row["SIGN"] = saveFilePath;

                                var data = File.ReadAllBytes(Path.Combine(profilePath, fileName));
                                var content = new ContentInfo(data);
                                // The true flag marks the CMS as detached: the .sig holds only the
                                // signature, and the data file supplies the signed content.
                                // CheckSignature(true) checks the signature value without
                                // validating the certificate chain.
                                var signedCms = new SignedCms(content, true);
                                var encodedSignature = File.ReadAllBytes(Path.Combine(profilePath, signatureFileName));
                                signedCms.Decode(encodedSignature);

                                try
                                {
                                    signedCms.CheckSignature(true);
                                }
                                catch (Exception e)
                                {
                                    // Only a failed check is wrapped as DigitalSignatureException;
                                    // a .sig that cannot be decoded throws from Decode unchanged.
                                    throw new DigitalSignatureException(e.Message);
                                }

                                if (row.Table.Columns.Contains("SIGN_INFO"))
                                {
                                    row["SIGN_INFO"] = CertificateUtils.GetSignInfo(
                                    Path.Combine(profilePath, fileName),
                                    Path.Combine(profilePath, signatureFileName));
                                }
                            }

                            i++;
                        }
                    }
                else
                {
                    // With no description, the file list is read from the XML file unpacked next
                    // to the zip.
                    var document = new XmlDocument();
                    document.Load(zipFilePath.Substring(0, zipFilePath.Length - 4) + ".xml");

                    XmlElement appliedDocumentsElement = XmlUtils.GetElementByTagName(document, "AppliedDocuments", SMEV_REQUEST_NAMESPACE);
                    // A missing AppliedDocuments element or an empty list ends the call with no
                    // rows added; the finally block still runs.
                    if (appliedDocumentsElement == null) return;
                    XmlNodeList appliedDocumentList = appliedDocumentsElement.GetElementsByTagName("AppliedDocument", SMEV_REQUEST_NAMESPACE);
                    if (appliedDocumentList.Count == 0) return;

                    foreach (XmlElement appliedDocumentElement in appliedDocumentList)
                    {
                        var urlElement = XmlUtils.GetElementByTagName(appliedDocumentElement, "URL", SMEV_REQUEST_NAMESPACE);
                        // Entries whose URL ends in ".sig" are skipped because signatures are
                        // handled together with their data file; the ordinal test means ".SIG" is
                        // not skipped.
                        if (urlElement == null || urlElement.InnerText.IsNullOrEmpty() ||
                            urlElement.InnerText.EndsWith(".sig", StringComparison.Ordinal)) continue;

                        // Counts URL elements under the whole AppliedDocuments with this exact
                        // text, and the loop below adds that many rows for this entry; a URL
                        // appearing in two entries gives 2 for each of them.
                        var count = appliedDocumentsElement.GetElementsByTagName("URL", SMEV_REQUEST_NAMESPACE).Cast<XmlElement>().Where(element => element.InnerText == urlElement.InnerText).Count();

                        string fileName = urlElement.InnerText;
                        EnsureInsideFolder(profilePath, Path.Combine(profilePath, fileName));
                        string signFileName = fileName + ".sig";

                        var codeDocumentElement = XmlUtils.GetElementByTagName(
                            appliedDocumentElement, "CodeDocument", SMEV_REQUEST_NAMESPACE);
                        // A URL without an extension is renamed on disk to the CodeDocument name,
                        // so the file and its row carry a meaningful name.
                        if (Path.GetExtension(fileName).IsNullOrEmpty() &&
                            codeDocumentElement != null && !codeDocumentElement.InnerText.IsNullOrEmpty())
                        {
                            var newSizeFileName = codeDocumentElement.InnerText;
                            // Example: a 40-character CodeDocument ending in ".pdf" exceeds 34, so
                            // it becomes its first 30 characters plus ".pdf", 34 in all. Names of
                            // 34 characters or fewer are kept as they are, and an extensionless
                            // long name is cut to 30.
                            if (newSizeFileName.Length > maxLength + 4)
                            {
                                newSizeFileName = newSizeFileName.Substring(0, maxLength) + Path.GetExtension(codeDocumentElement.InnerText);
                            }

                            // The derived name comes from request XML too, so it is checked before
                            // the rename.
                            EnsureInsideFolder(profilePath, Path.Combine(profilePath, newSizeFileName));

                            // An existing target is deleted first, and MoveFileEx also replaces
                            // one.
                            if (File.Exists(Path.Combine(profilePath, newSizeFileName)))
                            {
                                File.Delete(Path.Combine(profilePath, newSizeFileName));
                            }
                            Logger.Info(string.Format("Перемещение файла из {0} в {1}", Path.Combine(profilePath, fileName), Path.Combine(profilePath, newSizeFileName)));
                            if (!MoveFileEx(Path.Combine(profilePath, fileName), Path.Combine(profilePath, newSizeFileName), MoveFileFlags.ReplaceExisting))
                            {
                                throw new Exception(string.Format("Не удалось переместить файл {0} в {1}, код ошибки {2}",
                                    Path.Combine(profilePath, fileName), Path.Combine(profilePath, newSizeFileName), Marshal.GetLastWin32Error()));
                            }
                            // From here fileName is the new name, and a signature follows it: URL
                            // doc1 with CodeDocument passport.pdf turns doc1 into passport.pdf and
                            // doc1.sig into passport.pdf.sig.
                            fileName = newSizeFileName;
                            if (File.Exists(Path.Combine(profilePath, signFileName)))
                            {
                                if (File.Exists(Path.Combine(profilePath, fileName + ".sig")))
                                {
                                    File.Delete(Path.Combine(profilePath, fileName + ".sig"));
                                }
                                if (!MoveFileEx(Path.Combine(profilePath, signFileName), Path.Combine(profilePath, fileName + ".sig"), MoveFileFlags.ReplaceExisting))
                                {
                                    throw new Exception(string.Format("Не удалось переместить файл {0} в {1}, код ошибки {2}",
                                        Path.Combine(profilePath, signFileName), Path.Combine(profilePath, fileName + ".sig"), Marshal.GetLastWin32Error()));
                                }
                                signFileName = fileName + ".sig";
                            }
                        }

                        // Each of the count rows uploads the file again and repeats the signature
                        // check.
                        for (int index = 0; index < count; index++)
                        {
                            var row = table.AddNewRow("", null);
                            row["NUM"] = i;
                            row["NAME"] = fileName;
                            // TYPE comes from this entry's Name element rather than from a
                            // description.
                            row["TYPE"] = XmlUtils.GetElementByTagName(appliedDocumentElement, "Name", SMEV_REQUEST_NAMESPACE).InnerText;

                            var fileInfo = new FileInfo(Path.Combine(profilePath, fileName));
                            if (fileInfo.Length == 0)
                            {
                                throw new Exception(string.Format("Файл вложения {0} пуст.", fileName));
                            }

                            string saveFilePath = m_fileLoader.Upload(Path.Combine(profilePath, fileName));
                            row["DATA"] = saveFilePath;

                            // signFileName is either the original name plus ".sig" or the renamed
                            // one set above.
                            if (File.Exists(Path.Combine(profilePath, signFileName)))
                            {
                                saveFilePath = m_fileLoader.Upload(Path.Combine(profilePath, signFileName));
                                row["SIGN"] = saveFilePath;

                                var data = File.ReadAllBytes(Path.Combine(profilePath, fileName));
                                var content = new ContentInfo(data);
                                var signedCms = new SignedCms(content, true);
                                var encodedSignature = File.ReadAllBytes(Path.Combine(profilePath, signFileName));
                                signedCms.Decode(encodedSignature);

                                try
                                {
                                    signedCms.CheckSignature(true);
                                }
                                catch (Exception e)
                                {
                                    throw new DigitalSignatureException(e.Message);
                                }

                                if (row.Table.Columns.Contains("SIGN_INFO"))
                                {
                                    row["SIGN_INFO"] = CertificateUtils.GetSignInfo(
                                    Path.Combine(profilePath, fileName),
                                    Path.Combine(profilePath, signFileName));
                                }
                            }

                            i++;
                        }
                    }
                }
            }
            finally
            {
                // Runs whether processing succeeds or throws, removing the zip, the XML and every
                // unpacked file.
                if (Directory.Exists(profilePath))
                {
                    Directory.Delete(profilePath, true);
                }
            }
        }
    }
}
