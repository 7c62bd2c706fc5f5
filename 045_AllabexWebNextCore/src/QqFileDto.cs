/*
 * Describes an uploaded file and resolves its absolute path under the folder
 * PathProvider.GetCommonPhysicalToUploads returns.
 */
using System.IO;

namespace Allabex.WebNext.Core
{
    public class QqFileDto
    {
        public string Uuid { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }
        public string Status { get; set; }
        public int Size { get; set; }
        public string GetFullName()
        {
            // Path.GetFileName strips directory parts from Uuid and Name, so "../x" becomes "x"
            // and the file stays one folder below that root.
            return Path.GetFullPath(
                    Path.Combine(
                        PathProvider.GetCommonPhysicalToUploads(),
                        Path.GetFileName(this.Uuid),
                        Path.GetFileName(this.Name)
                        )
                );
        }
    }

}
