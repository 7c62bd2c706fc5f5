using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Archiver;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Desktop;
using Allabex.Core.DomainObjects.Desktop;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Controllers.Desktop
{
    /// <summary>
    /// The desktops' jobs between the page and the desktop models: files posted and written, archives of
    /// exported desktops (a "&lt;link&gt;.&lt;name&gt;.desktop" JSON file each) and the desktop opened.
    /// </summary>
    public static class DesktopUtils
    {
        /// <summary>
        /// Saves the first file posted with the request into the folder; its path. A request without a file is refused.
        /// </summary>
        public static async Task<string> GetImportFileAsync(HttpContext context, DirectoryInfo directory)
        {
            var file = context.Request.HasFormContentType ? context.Request.Form.Files.FirstOrDefault() : null;
            if (file == null)
                throw new Allabex.Core.Exceptions.SoftException("Файл не передан");
            var path = Path.Combine(directory.FullName, Path.GetFileName(file.FileName));
            await using (var stream = File.Create(path))
                await file.CopyToAsync(stream);
            return path;
        }

        public static Task<DesktopExportResult> ExportAsync(List<string> links, DesktopHierarchyModel model, CancellationToken cancellationToken) =>
            model.ExportAsync(links, cancellationToken);

        /// <summary>
        /// Saves the picture posted with the request as the background "bg_&lt;id&gt;.jpg" of the user's desktops,
        /// where the desktop's save takes it.
        /// </summary>
        public static async Task<object> SaveImage(HttpContext context, UserSession userSession, string id, CancellationToken cancellationToken)
        {
            var file = context.Request.Form.Files.FirstOrDefault() ?? throw new Allabex.Core.Exceptions.SoftException("Файл не передан");
            var fileName = $"bg_{id}.jpg";
            await using (var stream = File.Create(PathProvider.DesktopPathPhis(userSession, fileName)))
                await file.CopyToAsync(stream, cancellationToken);
            return new { success = true, fileName };
        }

        public static Task<bool> RenameAsync(List<string> links, string name, DesktopHierarchyModel model) => model.RenameAsync(links, name);

        public static async Task<object> GetUsersAsync(string link, DesktopHierarchyModel model) =>
            (await model.GetUsersAsync(link)).Rows.Cast<System.Data.DataRow>()
                .Select(r => new { link = Convert.ToInt32(r["link"]), name = Convert.ToString(r["name"]), @checked = Convert.ToBoolean(r["checked"]) }).ToList();

        public static Task<bool> SetUsersAsync(string link, List<string> users, DesktopHierarchyModel model) => model.SetUsersAsync(link, users);

        public static Task<bool> ResetUsersAsync(string link, DesktopHierarchyModel model) => model.ResetUsersAsync(link);

        public static Task<bool> SetOwnerAsync(string link, string owner, DesktopHierarchyModel model) => model.SetOwnerAsync(link, owner);

        public static Task<bool> DeleteAsync(List<string> links, DesktopHierarchyModel model) => model.DeleteAsync(links);

        public static Task<DesktopHierarchyOutcome> GetDesktopListAsync(DesktopHierarchyModel model, bool checkExists, CancellationToken cancellationToken) =>
            model.GetDesktopListAsync(checkExists, cancellationToken);

        public static Task<byte[]> LoadImageBytes(DesktopGroupModel model, int link, CancellationToken cancellationToken) => model.LoadImageAsync(link, cancellationToken);

        /// <summary>
        /// Adds the desktops of the archive posted with the request (its "*.desktop" files, as the export writes
        /// them) as the user's new desktops; how many were added.
        /// </summary>
        public static async Task<object> ImportAsync(ZipBuiltinArchiver archiver, HttpContext context, UserSession userSession, ModelProvider<DesktopGroupModel> modelProvider)
        {
            var uploads = PathProvider.GetUserPhysicalUploads(userSession);
            var directory = Directory.CreateDirectory(Path.Combine(uploads, "ImportDesktops_" + Guid.NewGuid().ToString("N")));
            try
            {
                var archive = await GetImportFileAsync(context, directory);
                var unpacked = Directory.CreateDirectory(Path.Combine(directory.FullName, "files"));
                archiver.UnPack(archive, unpacked.FullName);
                var model = modelProvider.ResolveModel(userSession.DataSource);
                var links = new List<int>();
                foreach (var file in Directory.GetFiles(unpacked.FullName, "*.desktop", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var desktop = JsonConvert.DeserializeObject<DesktopExportOutcome>(await File.ReadAllTextAsync(file));
                    links.Add(await model.ImportAsync(desktop));
                }
                return new { success = true, count = links.Count, links };
            }
            finally
            {
                directory.Delete(true);
            }
        }

        /// <summary>
        /// The desktop opened: by its link (Code), else by its name, else the user's first; null when the user sees none.
        /// </summary>
        public static async Task<object> GetDesktopAsync(HttpContext context, UserSession userSession, string link, string name,
            ModelProvider<DesktopGroupModel> deskModelProvider, ModelProvider<DesktopGroupModel> desktopGroupModelProvider, DesktopViewMode mode)
        {
            var model = deskModelProvider.ResolveModel(userSession.DataSource);
            var desktop = await model.GetDesktopAsync(mode == DesktopViewMode.Code ? link : null, mode == DesktopViewMode.Code ? null : name, context.RequestAborted);
            if (desktop == null)
                return null;
            return new
            {
                desktop.Link,
                desktop.Name,
                desktop.System,
                desktop.Desktop,
                desktop.Items,
                desktop.Widgets,
                HasImage = desktop.Image != null
            };
        }
    }
}
