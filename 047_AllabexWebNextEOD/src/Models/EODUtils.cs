using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core.Hub;
using Allabex.Core.WebNext.Models.Utils;
using Microsoft.AspNetCore.SignalR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using Allabex.Core.WebNext.Models.Core;
using Allabex.EOD.Web.App;

namespace Allabex.WebNext.EOD.Models
{
    /// <summary>
    /// Класс инкапсулирующий вспомогательные методы для работы с классами библиотеки EOD
    /// </summary>
    public class EODUtils
    {
        /// <summary>
        /// Отпарвляет результат работы фоновой задачи
        /// </summary>
        public static async Task SendSignalrResponse(string clientId, object res, string methodName)
        {
            // The proxy is looked up before the null check, so GetClientProxy receives a null
            // clientId when none is given; the send happens only for a non-null clientId and proxy.
            IClientProxy clientProxy = SignalRHub.GetClientProxy(clientId);

            if (clientId != null && clientProxy != null)
            {
                await clientProxy.SendAsync(methodName, res);
            }
        }

        /// <summary>
        /// Builds "&lt;user name&gt;_&lt;task id&gt;", e.g. user "ivanov" and task "a/b" give
        /// "ivanov_a?b" style names with invalid path characters replaced first.
        /// </summary>
        public static string GetFolderName(UserSession user, string taskId)
        {
            string userName = user.Name;
            taskId = UtilsFile.ReplaceInvalidCharacters(taskId);
            string folderName = String.Format("{0}_{1}", userName, taskId);
            return folderName;
        }

        /// <summary>
        /// Returns absolute paths in the same order as files; an empty list gives an empty result.
        /// </summary>
        public static List<string> GetFilesPaths(List<string> files,  string folderName)
        {
            List<string> filesPaths = new List<string>();

            foreach (var fileName in files)
            {
                string filePath = PathProvider.IncomesEodFilesPathPhis(folderName, fileName);
                filesPaths.Add(Path.GetFullPath(filePath));
            }

            return filesPaths;
        }

        /// <summary>
        /// Создает идентификатор выгружаемого ЭРД на основе списка объектов
        /// </summary>
        /// <param name="exportDocumentObjects">список объектов экспорта</param>
        /// <returns>Идентификатор выгружаемого ЭРД</returns>
        public static ExportDocumentIdentifier CreateExportDocumentIdentifier(List<ExportDocumentObject> exportDocumentObjects, Allabex.Core.DomainObjects.EOD.EodEntryPoint entryPointId, Allabex.Core.DomainObjects.EOD.ExportTarget target, bool exportEds, SerializableStringDictionary parameters, ReportObjectUser reportObjectUser)
        {
            var identifier = new ExportDocumentIdentifier
            {
                Title = "",
                Target = target,
                EntryPoint = entryPointId,
                ExportEds = exportEds,
                ExportDocumentObjects = exportDocumentObjects,
                Parameters = parameters
            };

            // Mutates the passed objects after they are already referenced by the identifier, so
            // the identifier sees the updated VariantXML.
            ApplyReportObjectUserToExportObjects(exportDocumentObjects, reportObjectUser);

            return identifier;
        }

        private static void ApplyReportObjectUserToExportObjects(List<ExportDocumentObject> exportDocumentObjects, ReportObjectUser reportObjectUser)
        {
            // With no report user the objects keep whatever VariantXML they already had.
            if (reportObjectUser == null) return;
            // The XML is built once and shared by every object in the list.
            string variantXML = ReportUtils.PrepareUserXML(reportObjectUser, false);
            //  Если выгружено несколько документов, то  на каждом из документов проставится одно и тоже
            foreach (var exportDocumentObject in exportDocumentObjects)
            {
                exportDocumentObject.VariantXML = variantXML;
            }
        }
    }
}
