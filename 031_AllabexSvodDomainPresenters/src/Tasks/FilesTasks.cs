/*
 * Downloads stored files and opens them for the user, either directly by file link, by looking a
 * file name up first, by fetching a help file into the user profile, or by unpacking base64
 * attachments embedded in an XML document. The presenter-bound tasks run their work in a
 * background command and do the follow-up in OnCompleted or OnFailed callbacks. Those callbacks
 * read values that the background delegate assigned to captured locals, so the background step
 * must finish before the callbacks use them. OpenFileByName chains into OpenFile, and
 * ShowFilesFromXml routes every attachment name through GetTempFilePath before writing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;

using ICSharpCode.SharpZipLib.Zip;

using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.EOD.Skif;
using Allabex.Svod.Views.UI.Options;
using Allabex.Svod.Views.UI.Planner;
using Allabex.Svod.Views.UI.RPN;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public partial class FilesTasks
    {
        /// <summary>
        /// Starts one background command that downloads the file with the given link and saves it
        /// through ModelUtils.LoadAndSaveFile, then opens the saved copy once the command
        /// completes.
        /// </summary>
        [Task("Svod.OpenFile")]
        public static void OpenFile(ISimplePresenter presenter, int link)
        {
            // Captured by both delegates: the background delegate creates it, and OnCompleted
            // later reads PathToSave from it, which LoadAndSaveFile is expected to fill in.
            SvodLoadFileArguments loadArgs = null;
            presenter.BeginBackgroundCommand("Загрузка файла...",
                BghInViewContextBuilder
                    .FromBackgroundCommand((BackgroundCommand)delegate(IBackgroundHandler bgHandler, out object result, object[] args)
                                               {
                                                   result = null;
                                                   loadArgs = new SvodLoadFileArguments(link);
                                                   ModelUtils.LoadAndSaveFile(
                                                       bgHandler, presenter.DataSource, loadArgs);
                                                   return true;
                                               })
                    .OnCompleted((OnCompletedCommand)delegate(object s, CompleteState e)
                                                         {
                                                             // Nothing happens for any state other than
                                                             // Completed. The warning shows only when no save
                                                             // path was produced, while a path that is set but
                                                             // has no file on disk is silently ignored.
                                                             if (e == CompleteState.Completed)
                                                             {
                                                                 if (loadArgs != null && !string.IsNullOrEmpty(loadArgs.PathToSave))
                                                                 {
                                                                     if (File.Exists(loadArgs.PathToSave))
                                                                     {
                                                                         // ErrorDialog asks the shell to show its own error
                                                                         // dialog when the saved file cannot be started.
                                                                         ProcessStartInfo psi =
                                                                             new ProcessStartInfo(loadArgs.PathToSave)
                                                                                 {
                                                                                     ErrorDialog = true
                                                                                 };

                                                                         Process.Start(psi);
                                                                     }
                                                                 }
                                                                 else
                                                                 {
                                                                     ChooseBox.Show("Не удалось открыть запрашиваемый файл",
                                                                                    "Внимание",
                                                                                    ChooseBoxButtons.OK,
                                                                                    ChooseIcons.Warning);
                                                                 }
                                                             }
                                                         })
                    .OnFailed((OnFailedCommand)delegate(object s, Exception e)
                                                   {
                                                       // Any exception from the download reaches this
                                                       // handler and is saved and shown with a fixed
                                                       // caption.
                                                       DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке файла", e);
                                                   })
                    .OnProgress(BaseSvodPresenterUtils.OnProgress)
                    .BGHandlerType(BGHandlerTypes.ViewContext));
        }

        /// <summary>
        /// Runs in two stages: a background search for the file row by name, and then, if a row is
        /// found, a separate OpenFile call that starts its own background command.
        /// </summary>
        [Task("Svod.OpenFileByName")]
        public static void OpenFileByName(ISimplePresenter presenter, ISimpleModel outcomeInfo, string fileName)
        {
            DataRow fileRow = null;
            presenter.BeginBackgroundCommand("Поиск файла...",
                BghInViewContextBuilder
                    .FromBackgroundCommand((BackgroundCommand)delegate(IBackgroundHandler bgHandler, out object result, object[] args)
                                                                  {
                                                                      result = null;
                                                                      fileRow = SvodFileListModel.FindFile(bgHandler, outcomeInfo, fileName);
                                                                      return true;
                                                                  })
                    .OnCompleted((OnCompletedCommand)delegate(object s, CompleteState e)
                                                         {
                                                             // A missing row leaves fileRow null, so an unknown
                                                             // name ends here with no message.
                                                             if (e == CompleteState.Completed && fileRow != null)
                                                             {
                                                                 // The LINK_FILE column of the found row supplies the
                                                                 // link that OpenFile downloads.
                                                                 OpenFile(presenter, Core.Utils.Utils.ConvertToInt(fileRow["LINK_FILE"]));
                                                             }
                                                         })
                    .OnFailed((OnFailedCommand)delegate(object s, Exception e)
                    {
                        DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке файла", e);
                    })
                    .OnProgress(BaseSvodPresenterUtils.OnProgress)
                    .BGHandlerType(BGHandlerTypes.ViewContext));
        }

        /// <summary>
        /// Opens a help file from the user profile folder, downloading it there first only when no
        /// copy exists yet.
        /// </summary>
        [Task("Svod.OpenHelpFile")]
        public static void OpenHelpFile(ISimpleModel outcomeInfo, string help_file)
        {
            // An empty or null name does nothing, so no download is attempted.
            if (string.IsNullOrEmpty(help_file))
                return;

            string savePath = PathHelper.GetUserProfilePath(string.Empty);
            var fileName = PathHelper.Combine(PartCombineStrategy.ForFile, savePath,
                                                                  help_file);

            // A copy already in the profile folder is opened at once, with no background work, so
            // later calls reuse the first download.
            if (File.Exists(fileName))
            {
                Win32.OpenFile(fileName);
                return;
            }

            // The handler is built with its own fresh context and key rather than through a
            // presenter, and the download saves into the same folder that fileName points into.
            IBackgroundHandler backgroundHandler = BghBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        SvodFileListModel.LoadAndSaveFile(bgHandler, outcomeInfo, savePath, help_file);
                        return true;
                    }, Guid.NewGuid())
                .BGHandlerType(BGHandlerTypes.ViewContext)
                .OnCompleted((o, e) =>
                    {
                        // Checked again after the download, because the model may finish without
                        // writing the file. In that case a warning is shown instead.
                        if (File.Exists(fileName))
                        {
                            Win32.OpenFile(fileName);
                        }
                        else
                        {
                            ChooseBox.Show("Не удалось открыть файл со справкой", "Внимание", ChooseBoxButtons.OK,
                                           ChooseIcons.Warning);
                        }
                    })
                .OnFailed((o, e) =>
                    {
                        DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при чтении файла", e);
                    })
                .Build(new BackgroundHandlerContext(),
                       new BackgroundHandlerKey(Guid.NewGuid().ToString()));

            // The operation runs only when the built handler reports it is ready; otherwise the
            // call returns having done nothing.
            if (backgroundHandler.IsReady)
                backgroundHandler.ExecuteOperation("Чтение файла");
        }

        /// <summary>
        /// показывает пользователю те файлы, которые считаются приложенными к xml
        /// </summary>
        [Task("Svod.ShowFilesFromXml")]
        public static void ShowFilesFromXml(string xml, SvodTaskDescription tasks)
        {
            // An empty XML string or missing task description returns without showing anything.
            if (string.IsNullOrEmpty(xml) || tasks == null)
                return;

            var pars = tasks.GetParams();
            // The document itself is always the first entry, stored in base64 like the attachments
            // so both can be decoded the same way. The list is therefore never empty.
            var namesAndFiles = new List<KeyValuePair<string, string>>()
                                    {
                                        new KeyValuePair<string, string>("_putDocument.xml",
                                                                         xml.ConvertToBase64String())
                                    };

            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // document.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            foreach (var item in pars)
            {
                // A parameter whose key starts with xmltag describes one attachment layout as
                // element:nameChild:dataChild. For example, the value Attach:FName:Body yields tag
                // attach, name child fname and data child body. The value needs at least three
                // colon-separated parts.
                if (item.Key.ToLowerInvariant().StartsWith("xmltag", StringComparison.InvariantCultureIgnoreCase))
                {
                    string[] values = item.Value.ToLowerInvariant().Split(':');
                    string tagName = values[0];
                    string fileNameTag = values[1];
                    string fileDataTag = values[2];

                    // Every element anywhere in the document whose name matches the tag, ignoring
                    // case, is treated as one attachment candidate.
                    foreach (XmlNode file in doc.GetElementsByTagName("*").OfType<XmlNode>().Where(
                                 n => string.Equals(n.Name, tagName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // An element becomes an attachment only when it has both a name child and
                        // a data child. The data child's inner text must be base64, because it is
                        // decoded with Convert.FromBase64String later.
                        var fileNameNode =
                            file.ChildNodes.OfType<XmlNode>().Find(
                                n => string.Equals(n.Name, fileNameTag, StringComparison.InvariantCultureIgnoreCase));
                        if (fileNameNode != null)
                        {
                            var fileDataNode =
                                file.ChildNodes.OfType<XmlNode>().Find(
                                    n => string.Equals(n.Name, fileDataTag, StringComparison.InvariantCultureIgnoreCase));
                            if (fileDataNode != null)
                                namesAndFiles.Add(new KeyValuePair<string, string>(fileNameNode.InnerText,
                                                                                   fileDataNode.InnerText));
                        }
                    }
                }
            }

            // A count of 1 means no attachments were found, so only the document is written to the
            // temp folder and started.
            if (namesAndFiles.Count == 1)
            {
                string path = Path.GetTempPath();
                var pair = namesAndFiles[0];
                string tempFile = GetTempFilePath(path, pair.Key);
                pair = namesAndFiles[0];
                File.WriteAllBytes(tempFile, Convert.FromBase64String(pair.Value));
                Process.Start(tempFile);
            }
            else if (namesAndFiles.Count > 1)
            {
                // With attachments, every entry, the document included, goes into a zip in the
                // temp folder. The archive gets a random base name with a .zip extension, for
                // example q3x1z0ab.zip.
                ZipFile zipFile =
                    ZipFile.Create(
                        Path.Combine(
                            Path.GetTempPath(),
                            Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".zip"));
                try
                {
                    zipFile.BeginUpdate();
                    foreach (var pair in namesAndFiles)
                    {
                        string tempFile = GetTempFilePath(Path.GetTempPath(), pair.Key);
                        File.WriteAllBytes(tempFile, Convert.FromBase64String(pair.Value));
                        // Each entry is first written as a temp file, then added under its bare
                        // file name so the archive holds no folder structure.
                        zipFile.Add(tempFile, new FileInfo(tempFile).Name);
                    }
                    zipFile.CommitUpdate();
                }
                finally
                {
                    // Closing in finally releases the archive even when writing or adding an entry
                    // throws. The archive is started only after a successful commit and close.
                    zipFile.Close();
                }

                Process.Start(zipFile.Name);
            }
        }

        /// <summary>
        /// Builds a path for an attachment directly inside basePath. Path.GetFileName drops any
        /// directory parts, so a/b/report.pdf becomes report.pdf under the base folder. An
        /// ArgumentException is thrown when the result is not a file strictly inside the base.
        /// </summary>
        private static string GetTempFilePath(string basePath, string fileName)
        {
            string fullBase = Path.GetFullPath(basePath);
            // The trailing separator keeps the prefix test in line with folder boundaries, so a
            // sibling folder whose name only begins with the base name does not match.
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(Path.Combine(fullBase, Path.GetFileName(fileName) ?? string.Empty));
            // An empty or null name resolves to the base folder itself, which has the same length
            // and fails. The name .. resolves to the parent folder, which is shorter and also
            // fails.
            if (fullPath.Length <= fullBase.Length ||
                !fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Недопустимое имя файла: " + fileName);

            return fullPath;
        }
    }
}
